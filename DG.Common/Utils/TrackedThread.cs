using System;
using System.Threading;

namespace DG.Common.Utils.TrackedThreads
{
    /// <summary>A worker thread the program keeps track of: started, polled for its end, cancelled or abandoned.</summary>
    public class TrackedThread
    {
        private readonly Thread _thread;
        private volatile bool _bCanceled;

        public TrackedThread(string sName, ThreadStart work)
        {
            _thread = new Thread(work) { Name = sName, IsBackground = true };
        }

        public string Name { get { return _thread.Name; } }
        public bool IsAlive { get { return _thread.IsAlive; } }
        public bool IsCanceled { get { return _bCanceled; } }

        public void Start() { _thread.Start(); }

        /// <summary>Waits up to iMilliseconds for the thread; true once it has ended.</summary>
        public bool IsDead(int iMilliseconds)
        {
            if (_thread.ThreadState == ThreadState.Unstarted) return false;
            return _thread.Join(iMilliseconds);
        }

        public bool IsDead() { return IsDead(0); }
        public void Join() { _thread.Join(); }

        /// <summary>Asks the work to stop; the work checks IsCanceled.</summary>
        public void Cancel() { _bCanceled = true; }

        /// <summary>Stops tracking: the thread runs on but its result is no longer wanted.</summary>
        public void Abandon() { _bCanceled = true; }
    }
}
