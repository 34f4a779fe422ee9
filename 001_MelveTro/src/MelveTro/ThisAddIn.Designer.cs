namespace MelveTro
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public sealed partial class ThisAddIn
    {
        internal Microsoft.Office.Interop.Outlook.Application Application;
        private System.IServiceProvider serviceProvider;

        public event System.EventHandler Startup;
        public event System.EventHandler Shutdown;

        public ThisAddIn(global::Microsoft.Office.Tools.Outlook.Factory factory, global::System.IServiceProvider serviceProvider)
        {
            Globals.Factory = factory;
            this.serviceProvider = serviceProvider;
        }

        public void Initialize()
        {
            this.Application = (Microsoft.Office.Interop.Outlook.Application)this.serviceProvider.GetService(typeof(Microsoft.Office.Interop.Outlook.Application));
            Globals.ThisAddIn = this;
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        public void OnStartup()
        {
            if (this.Startup != null)
                this.Startup(this, System.EventArgs.Empty);
        }

        public void OnShutdown()
        {
            if (this.Shutdown != null)
                this.Shutdown(this, System.EventArgs.Empty);
        }

        internal System.Collections.Generic.IList<object> GetFormRegions()
        {
            return new object[0];
        }
    }

    internal sealed partial class Globals
    {
        private static ThisAddIn _ThisAddIn;
        private static global::Microsoft.Office.Tools.Outlook.Factory _factory;
        private static ThisRibbonCollection _ThisRibbonCollection;
        private static ThisFormRegionCollection _ThisFormRegionCollection;
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed partial class ThisRibbonCollection
    {
        internal ThisRibbonCollection(global::Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
        {
        }
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed partial class ThisFormRegionCollection
    {
        internal ThisFormRegionCollection(System.Collections.Generic.IList<object> formRegions)
        {
        }
    }
}
