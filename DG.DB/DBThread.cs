using System;
using System.Threading;
using DG.Common.Utils.TrackedThreads;

namespace DG.DB
{
    /// <summary>Worker threads that talk to the database on a connection of their own (same server and login).</summary>
    public static class DBThread
    {
        public static TrackedThread CreateWorkerThread(string sName, ThreadStart work)
        {
            Connection parent = Connection.Current;
            return new TrackedThread(sName, () =>
            {
                Connection own = parent.CloneSettings();
                Connection.Current = own;
                try { work(); }
                finally { own.Close(); Connection.Current = null; }
            });
        }

        public static TrackedThread CreateWorkerThread(string sName, Delegate work, object[] args)
        {
            return CreateWorkerThread(sName, () => work.DynamicInvoke(args));
        }
    }
}
