namespace MelveTro
{
    partial class ScanProgressForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.lblInfectionStatus = new System.Windows.Forms.Label();
            this.lblSpamStatus = new System.Windows.Forms.Label();
            this.progressBar = new MelveTro.CustomProgressBar();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblProduct.Location = new System.Drawing.Point(12, 9);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(360, 20);
            // 
            // lblSubject
            // 
            this.lblSubject.Location = new System.Drawing.Point(12, 34);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(360, 18);
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(12, 54);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(360, 18);
            // 
            // lblInfectionStatus
            // 
            this.lblInfectionStatus.Location = new System.Drawing.Point(12, 80);
            this.lblInfectionStatus.Name = "lblInfectionStatus";
            this.lblInfectionStatus.Size = new System.Drawing.Size(360, 18);
            // 
            // lblSpamStatus
            // 
            this.lblSpamStatus.Location = new System.Drawing.Point(12, 100);
            this.lblSpamStatus.Name = "lblSpamStatus";
            this.lblSpamStatus.Size = new System.Drawing.Size(360, 18);
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.White;
            this.progressBar.ForeColor = System.Drawing.Color.Green;
            this.progressBar.Location = new System.Drawing.Point(12, 126);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 20);
            // 
            // ScanProgressForm
            // 
            this.ClientSize = new System.Drawing.Size(384, 160);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.lblInfectionStatus);
            this.Controls.Add(this.lblSpamStatus);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ScanProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "E-mail scan";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.Label lblInfectionStatus;
        private System.Windows.Forms.Label lblSpamStatus;
        private MelveTro.CustomProgressBar progressBar;
    }
}
