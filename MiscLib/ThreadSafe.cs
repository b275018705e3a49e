/*
 * Runs a callback on a control's UI thread. When constructed on that thread, it calls the callback
 * at once. Otherwise a one-shot 10 ms timer fires on a pool thread, and OnTimer re-invokes itself
 * through Control.Invoke, so the callback runs on the control's thread.
 */
using System.Timers;
using System.Windows.Forms;


namespace MiscLib
{
    public class ThreadSafe
    {
        private delegate void Delegate_ElapsedEvent(object sender, ElapsedEventArgs e);
        public delegate void Delegate_ThreadSafeCallBack();

        Control ctl;
        System.Timers.Timer timer;
        Delegate_ThreadSafeCallBack callback;

        public ThreadSafe(Control ctl, Delegate_ThreadSafeCallBack callback)
        {
            if (ctl.InvokeRequired)
            {
                this.ctl = ctl;
                this.callback = callback;
                timer = new System.Timers.Timer(10);
                timer.Elapsed += new ElapsedEventHandler(OnTimer);
                // AutoReset false makes the timer fire once, so the callback runs only once.
                timer.AutoReset = false;
                timer.Enabled = true;
            }
            else
                callback();
        }

        void OnTimer(object source, ElapsedEventArgs e)
        {
            if (ctl.InvokeRequired)
                ctl.Invoke(new Delegate_ElapsedEvent(OnTimer), new object[] { source, e });
            else
                callback();
        }
   }
}
