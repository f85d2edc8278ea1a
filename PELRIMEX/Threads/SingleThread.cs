using System;    // EventArgs
using System.Threading; // Thread
using System.Windows.Forms; // Form, MethodInvoker, Timer
using PELRIMEX.Interface; // UI

namespace PELRIMEX.Threads
{
    /// <summary>Use <see cref="Start(Form, MethodInvoker, MethodInvoker, MethodInvoker, double, bool)">Start</see> to start single thread and timer with given params.<br />
    /// You need to check <see cref="Cancelled"/> in your work method after each work operation otherwise notes on <see cref="Abort"/>.</summary>
    public class SingleThread
    {
        System.Threading.Thread Thread;
        System.Windows.Forms.Timer Timer;

        /// <summary>Get or set timer interval value in seconds</summary>
        public double TimerInterval
        {
            get => Timer == null ? 0 : Timer.Interval / 1000.0;
            // Intervals under 0.08 s clamp to 80 ms; for example 0.6 becomes 600 ms. This throws
            // NullReferenceException if the timer has not been created yet.
            set => Timer.Interval = value < 0.08 ? 80 : (int)(value * 1000.0);
        }

        /// <summary>Returns true if timer is enabled</summary>
        public bool Working => Timer != null && Timer.Enabled == true;

        /// <summary>Detect if thread was successfully cancelled</summary>
        public bool Cancelled { get; private set; } = false;

        /// <summary>Create new thread with or without starting it</summary>
        public SingleThread() { }

        /// <summary>Create new thread and options for single executing [use <see cref="Start()"/> to start it]</summary>
        /// <param name="form">Form for timer invoke</param>
        /// <param name="work">Method to be processed on the thread</param>
        /// <param name="onTimerTick">Method to be processed on timer tick</param>
        /// <param name="onWorkDone">Method to be processed on finish work</param>
        /// <param name="timerInterval">Timer interval in seconds</param>
        /// <param name="stopOnAppClose">Switch this off to allow thread to work on CLR close</param>
        public SingleThread(Form form, MethodInvoker work, MethodInvoker onTimerTick, MethodInvoker onWorkDone, double timerInterval = 0.6, bool stopOnAppClose = true)
            => Init(form, work, onTimerTick, onWorkDone, timerInterval, stopOnAppClose);

        /// <summary>Start new single thread</summary>
        /// <param name="form">Form for timer invoke</param>
        /// <param name="work">Method to be processed on the thread</param>
        /// <param name="onTimerTick">Method to be processed on timer tick</param>
        /// <param name="onWorkDone">Method to be processed on finish work</param>
        /// <param name="timerInterval">Timer interval in seconds</param>
        /// <param name="stopOnAppClose">Switch this off to allow thread to work on CLR close</param>
        /// <returns>True on thread start success</returns>
        public bool Start(Form form, MethodInvoker work, MethodInvoker onTimerTick, MethodInvoker onWorkDone, double timerInterval = 0.6, bool stopOnAppClose = true)
        {
            // A running timer means work may still be in progress, so re-initialising is refused
            // to avoid replacing live Thread and Timer fields.
            if (Working == false) // not allowed to dispose already working thread
            {
                Init(form, work, onTimerTick, onWorkDone, timerInterval, stopOnAppClose);
                return Start();
            }
            return false;
        }

        private void Init(Form form, MethodInvoker work, MethodInvoker onTimerTick, MethodInvoker onWorkDone, double timerInterval = 0.6, bool stopOnAppClose = true)
        {
            // Background threads are ended when the process exits; with stopOnAppClose false, the
            // work keeps the process alive.
            Thread = new Thread(work.Invoke) { IsBackground = stopOnAppClose };
            Cancelled = false;
            Timer = Timers.New(form, timerInterval, (sender, e) =>
            {
                // Completion is detected by polling, so onWorkDone runs on the form's UI thread up
                // to one interval after the work ends.
                if (Thread.IsAlive)
                    onTimerTick?.Invoke();
                else
                {
                    // The timer is disabled before onWorkDone so that the callback runs once and
                    // Working is already false inside it.
                    Timer.Enabled = false;
                    onWorkDone?.Invoke();
                }
            }, false, true);
        }

        /// <summary>Start already set single thread</summary>
        /// <returns>True on thread start success</returns>
        public bool Start()
        {
            try
            {
                // A Thread object can be started only once, so after the work finishes Start fails
                // until Init creates a new thread.
                if (Thread != null && Thread.IsAlive == false && Timer != null && Timer.Enabled == false)
                {
                    Thread.Start();
                    Timer.Enabled = true;
                    return true;
                }
            }
            catch (Exception ex) { UI.Say(ex); }

            return false;
        }

        /// <summary>Set <see cref="Cancelled"/> to true to cancel process which will be finished before the next loop initiate all over again</summary>
        public void Cancel()
        {
            // Cancellation is only a flag; the work method must poll Cancelled itself, and the
            // flag is reset when a new run is set up (Init), not by Start().
            if (Thread != null && Thread.IsAlive == true)
                Cancelled = true;
        }

        /// <summary>
        /// To prevent stopping the process by forcing it to work within the boundaries,<br />
        /// allow users to cancel it by indicating the current process with several steps, which<br />
        /// user-generated cancellation would help the process to be stopped based on the current step without the risk of prematurely causing any unwanted problem
        /// <example> For example in a loop where you do a lot work, by setting it to true in the first step and then, if the user is canceled, it will allow the process to be canceled in the next loop</example>
        /// </summary>
        public void Abort()
        {
            try
            {
                Cancelled = true;
                if (Timer != null) Timer.Enabled = false;
                // Thread.Abort injects ThreadAbortException into the worker, which can interrupt
                // it at any point, including inside finally-less cleanup.
                Thread?.Abort();
            }
            catch (Exception ex) { UI.Say(ex); }
        }
    }
}
