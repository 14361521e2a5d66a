using System;
using System.Diagnostics;
using System.Threading;

namespace DG.Common.Bases
{
    /// <summary>
    /// A background loop: RunThreadCycle runs, then the thread sleeps for the milliseconds it
    /// returned, until Stop. An exception in a cycle is traced and the loop goes on after the same
    /// wait as the last cycle asked for.
    /// </summary>
    public abstract class DGSleeperBase
    {
        private const int DEFAULT_WAIT = 60000;

        private Thread _thread;
        private readonly ManualResetEvent _evtStop = new ManualResetEvent(false);

        /// <summary>One cycle of work; returns the milliseconds to wait before the next.</summary>
        protected abstract int RunThreadCycle();

        public bool IsRunning
        {
            get { return _thread != null && _thread.IsAlive; }
        }

        public void Start()
        {
            if (IsRunning)
                return;
            _evtStop.Reset();
            _thread = new Thread(Loop) { IsBackground = true, Name = GetType().Name };
            _thread.Start();
        }

        /// <summary>Ends the loop and waits for the cycle under way to finish.</summary>
        public void Stop()
        {
            _evtStop.Set();
            Thread thread = _thread;
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join();
            _thread = null;
        }

        private void Loop()
        {
            int iWait = DEFAULT_WAIT;
            while (!_evtStop.WaitOne(0))
            {
                try
                {
                    iWait = RunThreadCycle();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(GetType().Name + ": " + ex);
                }
                if (_evtStop.WaitOne(Math.Max(0, iWait)))
                    break;
            }
        }
    }
}
