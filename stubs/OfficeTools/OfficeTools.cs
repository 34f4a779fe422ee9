// Stand-in for the add-in runtime's types that the add-in names: the factory that the runtime hands
// to an Outlook add-in, and the ribbon factory it gives out. The add-in has no ribbons, so neither
// holds anything more.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public class Factory
    {
        readonly Microsoft.Office.Tools.Ribbon.RibbonFactory m_ribbonFactory = new Microsoft.Office.Tools.Ribbon.RibbonFactory();

        public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
        {
            return m_ribbonFactory;
        }
    }
}
