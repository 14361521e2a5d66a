using System;
using System.Collections.Generic;

namespace DG.Utils.Collections
{
    /// <summary>Helpers for lists of T.</summary>
    public static class Generic<T> where T : class
    {
        /// <summary>Disposes every item of lst that is IDisposable and empties lst (a null list is left alone).</summary>
        public static void DisposeAll(IList<T> lst)
        {
            if (lst == null)
                return;
            foreach (T item in lst)
            {
                IDisposable d = item as IDisposable;
                if (d != null)
                    d.Dispose();
            }
            lst.Clear();
        }
    }
}
