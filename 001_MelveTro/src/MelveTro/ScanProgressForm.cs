using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelveTro
{
    /// <summary>
    /// The progress window of one scan. ScanProgress calls it only on its own thread.
    /// </summary>
    public partial class ScanProgressForm : Form
    {
        public ScanProgressForm()
        {
            InitializeComponent();
        }

        public void SetTexts(String productName, String subject, String from)
        {
            lblProduct.Text = productName;
            lblSubject.Text = subject;
            lblFrom.Text = from;
        }

        public void SetProgressSpeed(int progressStep, int sleepTime)
        {
            progressBar.SetAnimationSpeed(progressStep, sleepTime);
        }

        public void updateProgress(int percentage)
        {
            progressBar.SetValue(percentage);
        }

        /// <summary>
        /// Shows the text in the spam line when isSpamLabel is set, else in the infection line.
        /// </summary>
        public void updateProgress(int percentage, String currentText, Color color, bool isSpamLabel)
        {
            Label label = isSpamLabel ? lblSpamStatus : lblInfectionStatus;
            label.Text = currentText;
            label.ForeColor = color;
            progressBar.SetValue(percentage);
        }

        public void SetInfected()
        {
            progressBar.ForeColor = Color.Red;
            progressBar.Invalidate();
        }
    }
}
