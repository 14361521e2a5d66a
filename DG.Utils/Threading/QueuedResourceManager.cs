using System;
using System.Threading;

namespace DG.Utils.Threading
{
    /// <summary>
    /// Exclusive use of a shared object: Create waits until no other thread holds the object, and
    /// the holder lets it go with Dispose (a using block). Object is the shared object itself.
    /// </summary>
    public sealed class QueuedResourceManager<T> : IDisposable where T : class
    {
        private T _oResource;

        private QueuedResourceManager(T oResource)
        {
            _oResource = oResource;
        }

        /// <summary>Waits for oResource and hands back the manager that holds it.</summary>
        public static QueuedResourceManager<T> Create(T oResource)
        {
            if (oResource == null)
                throw new ArgumentNullException("oResource");
            Monitor.Enter(oResource);
            return new QueuedResourceManager<T>(oResource);
        }

        /// <summary>The object held; ObjectDisposedException once let go.</summary>
        public T Object
        {
            get
            {
                if (_oResource == null)
                    throw new ObjectDisposedException(GetType().Name);
                return _oResource;
            }
        }

        /// <summary>Lets the object go for the next thread (once; later calls do nothing).</summary>
        public void Dispose()
        {
            T oResource = Interlocked.Exchange(ref _oResource, null);
            if (oResource != null)
                Monitor.Exit(oResource);
        }
    }
}
