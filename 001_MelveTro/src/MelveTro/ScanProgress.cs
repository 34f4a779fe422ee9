/*
 * Runs a ScanProgressForm as a modal dialog on its own thread, and other threads drive it by
 * marshaling each call onto that thread. Show starts the thread, which creates the form, hooks
 * HandleCreated and enters ShowDialog. Show then blocks until the handle exists, so later Invoke
 * and BeginInvoke calls have a window to post to. The progress and infected updates return at
 * once, while SetTexts, SetProgressSpeed and Hide wait for the form thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace MelveTro
{
    class ScanProgress
    {
        private ManualResetEvent m_eventFormCreated = new ManualResetEvent(false);
        private ScanProgressForm m_form = null;

        private Thread m_thread;

        public void Show()
        {
            m_thread = new Thread(new ThreadStart(ThreadFunction));
            m_thread.Start();
            // Blocks until m_form_HandleCreated signals; a call made before Show finds m_form
            // still null.
            m_eventFormCreated.WaitOne();
        }

        public void Hide()
        {
            // Invoke returns only after Dispose has run on the form's own thread.
            m_form.Invoke((MethodInvoker)(m_form.Dispose));
        }

        public void UpdateProgress(int percentage, String currentText, Color color, bool isSpamLabel)
        {
            m_form.BeginInvoke((MethodInvoker)(() => m_form.updateProgress(percentage, currentText, color , isSpamLabel)));
        }

        public void UpdateProgress(int percentage)
        {
            m_form.BeginInvoke((MethodInvoker)(() => m_form.updateProgress(percentage)));
        }

        public void SetInfected()
        {
            m_form.BeginInvoke((MethodInvoker)(() => m_form.SetInfected()));
        }

        public void SetTexts(String productName, String Subject, String from)
        {
            m_form.Invoke((MethodInvoker)(() => m_form.SetTexts(productName, Subject, from)));
        }

        public void SetProgressSpeed(int progressStep, int sleepTime)
        {
            m_form.Invoke((MethodInvoker)(() => m_form.SetProgressSpeed(progressStep, sleepTime)));
        }

        private void ThreadFunction()
        {
            m_form = new ScanProgressForm();
            m_form.HandleCreated += new EventHandler(m_form_HandleCreated);
            m_form.ShowDialog();
        }

        void m_form_HandleCreated(object sender, EventArgs args)
        {
            m_eventFormCreated.Set();
        }
    }
}
