using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MelveTro
{
    /*
     * This is a custom progress bar based on the official winform progressbar
     * http://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/ProgressBar.cs,3a069f4bef7d330d
     * In winforms, a progress bar has a max and a min value. As you set the value of the control, this progress bar set a
     * new expect actual value and then it starts to gradually fill up until it reaches the expected value.
     */
    public class CustomProgressBar : ProgressBar
    {
        //Defines the default value for the amount to increment.
        const int DEFAULT_PROGRESS_STEP = 1;
        //Defines the default value for the amount of time to delay before progressing.
        const int DEFAULT_SLEEP_TIME = 8;
        //Currently displayed progress bar value
        int actualValue = 0;
        /// <summary>
        /// Each instance has its own event, and each Set releases its waiting worker before the
        /// event resets itself.
        /// </summary>
        private AutoResetEvent valueChangedEvent = new AutoResetEvent(false);
        //Expected value of the progress bar
        int expectedValue = 0;
        CancellationTokenSource cts = new CancellationTokenSource();

        public CustomProgressBar()
        {
            //You need to set the Style before and also when you want to display a value
            SetStyle(ControlStyles.UserPaint, true);

            Task.Factory.StartNew(() =>
            {
                //Launch a thread that will check the expected value against the actual value in order to set them equal
                Thread.CurrentThread.Priority = ThreadPriority.Highest;

                //Need to use a loop otherwise the thread will be released at the end of this lambda
                while (!cts.Token.IsCancellationRequested)
                {
                    valueChangedEvent.WaitOne();

                    // The loop counts upward, or downward for a target below the shown value.
                    while (actualValue != expectedValue)
                    {
                        int step = actualValue < expectedValue ? _progressStep : -_progressStep;
                        actualValue += step;
                        // Clamps the last step so the target is never overshot. For example, a
                        // step of 3 from 8 towards 10 gives 11, which becomes 10.
                        if (step > 0 ? actualValue > expectedValue : actualValue < expectedValue) actualValue = expectedValue;

                        if (this.InvokeRequired)
                        {
                            // Value must be set on the UI thread, so each step is posted there
                            // without waiting.
                            this.BeginInvoke((MethodInvoker)(() => SetActualValue(actualValue)));
                        }
                        Thread.Sleep(_sleepTime);
                    }
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            // The worker is woken so that it sees the cancellation at its next check of the token.
            cts.Cancel();
            valueChangedEvent.Set();
            base.Dispose(disposing);
        }

        public void SetValue(int value)
        {
            //If we already go to this value, no need to reattribute it
            if (value != actualValue)
            {
                // The target is stored before the signal so the woken worker compares against it.
                this.expectedValue = value;
                //Send signal to work thread to continue
                valueChangedEvent.Set();
            }
        }
        int _progressStep = DEFAULT_PROGRESS_STEP;
        int _sleepTime = DEFAULT_SLEEP_TIME;
        /// <summary>
        /// the progress bar will progress by this value every each _sleepTime
        /// </summary>
        /// <param name="progressStep">how much should it gain each turn</param>
        /// <param name="sleepTime">how many ms between each turn</param>
        public void SetAnimationSpeed(int progressStep, int sleepTime)
        {
            this._progressStep = progressStep;
            this._sleepTime = sleepTime;
        }

        private void SetActualValue(int value)
        {
            actualValue = value;
            this.Value = value;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Need to stay empty, otherwise it clears the control each time
        }

        //Manually draw the progress bar on the graphic control
        protected override void OnPaint(PaintEventArgs e)
        {
            //Create the image onto which we will draw the progress bar
            using (Image img = new Bitmap(this.Width, this.Height))
            {
                using (Graphics g = System.Drawing.Graphics.FromImage(img))
                {
                    Rectangle rec = new Rectangle(0, 0, Width, Height);

                    if (ProgressBarRenderer.IsSupported)
                        ProgressBarRenderer.DrawHorizontalBar(g, rec);

                    // Shrinks the rectangle by 2 on each side, so 100x20 becomes 96x16. The fill
                    // below is drawn at (2,2) to match.
                    rec.Inflate(new Size(-2, -2));

                    //Needed for width smaller than 20
                    rec.Width = (int)((rec.Width * ((double)this.Value / (double)this.Maximum)));
                    // LinearGradientBrush rejects an empty rectangle, so the width is kept at 1 or
                    // more. For example, a width of 20 leaves 16 inside, and 5/100 of 16 truncates
                    // to 0, which becomes 1.
                    if (rec.Width == 0) rec.Width = 1;

                    //Fill with BackColor
                    LinearGradientBrush brush = new LinearGradientBrush(rec,
                        this.BackColor,
                        this.ForeColor,
                        LinearGradientMode.Vertical);

                    //Fill the inside of the progress bar
                    g.FillRectangle(brush, 2, 2, rec.Width, rec.Height);
                    brush.Dispose();

                    //Draw this instance on the control
                    e.Graphics.DrawImage(img, 0, 0);
                    img.Dispose();
                }
            }
        }

    }
}
