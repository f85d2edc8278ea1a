using PELRIMEX.Interface;
using System.Windows.Forms;

namespace PELRIMEX.Threads
{
    /// <summary>Helper class for General thread manipulations</summary>
    public static class ThreadHelper
    {
        #region Thread wait

        /// <summary>Smooth thread waiting for quick UI operations, preventing app freeze when thread is put to sleep [when executed on UI thread]</summary>
        /// <param name="ms">Thread wait time in milliseconds</param>
        public static void Wait(int ms = 100)
        {
            // WaitOne on an event that is never set simply times out after ms milliseconds.
            using var manual = new System.Threading.ManualResetEvent(false); // instead of Thread.Sleep(ms)
            manual.WaitOne(ms);
        }

        #endregion


        #region New thread starters

        /// <summary>Start method on new thread</summary>
        /// <param name="func">Method to start on thread</param>
        public static void Start(MethodInvoker func) => new System.Threading.Thread(func.Invoke).Start();

        /// <summary>Start method on new thread</summary>
        /// <param name="func">Method to start on thread</param>
        /// <returns>Thread with given method</returns>
        public static System.Threading.Thread StartNew(MethodInvoker func)
        {
            var thread = new System.Threading.Thread(func.Invoke);
            thread.Start();
            return thread;
        }

        /// <summary>Create new single thread and set it up with timer, but keep thread stopped</summary>
        /// <param name="work">Work method to add to new thread work</param>
        /// <param name="onWorkDone">Method to be called when work is done</param>
        /// <param name="timerInterval">Timer interval time in seconds</param>
        /// <param name="stopOnAppClose">Allow task to work contiously if main app was closed</param>
        /// <returns>New single thread which can be started by <see cref="SingleThread.Start()">Start</see> method</returns>
        public static SingleThread New(Form form, MethodInvoker work, MethodInvoker onTimerTick, MethodInvoker onWorkDone, double timerInterval = 0.6, bool stopOnAppClose = true)
            => new SingleThread(form, work, onTimerTick, onWorkDone, timerInterval, stopOnAppClose);

        /// <summary>Start new single thread and set it up with timer and give method for the work and when task is done</summary>
        /// <param name="work">Method to process in a thread</param>
        /// <param name="onWorkDone">Method to be called when work is done</param>
        /// <param name="timerInterval">Interval of the timer in seconds</param>
        /// <param name="stopOnAppClose">Allow task to work contiously if main app was closed</param>
        public static SingleThread StartNew(Form form, MethodInvoker work, MethodInvoker onTimerTick, MethodInvoker onWorkDone, double timerInterval = 0.6, bool stopOnAppClose = true)
        {
            var thread = new SingleThread();
            thread.Start(form, work, onTimerTick, onWorkDone, timerInterval, stopOnAppClose);
            return thread;
        }

        #endregion
    }
}
