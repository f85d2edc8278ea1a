using System;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    public static class Timers
    {
        /// <summary>A UI timer ticking every seconds; with disposeWithForm it ends when the form closes.</summary>
        public static Timer New(Form form, double seconds, EventHandler onTick, bool enabled, bool disposeWithForm)
        {
            Timer t = new Timer { Interval = Math.Max(1, (int)(seconds * 1000)) };
            t.Tick += onTick;
            if (disposeWithForm && form != null)
                form.FormClosed += (sender, e) => t.Dispose();
            t.Enabled = enabled;
            return t;
        }

        /// <summary>Runs the action once on the UI thread, as soon as the message loop runs.</summary>
        public static void JustRunOnce(MethodInvoker action) => JustRunOnce(0, action);

        /// <summary>Runs the action once on the UI thread, after seconds.</summary>
        public static void JustRunOnce(double seconds, MethodInvoker action)
        {
            Timer t = null;
            t = New(null, seconds, (sender, e) =>
            {
                t.Dispose();
                action();
            }, true, false);
        }

        /// <summary>Starts the timer, counting its interval anew.</summary>
        public static void Enable(Timer t)
        {
            t.Stop();
            t.Start();
        }
    }
}
