using System;
using System.Collections.Generic;

namespace DG.DB.Utils
{
    /// <summary>
    /// A cache of loaded definitions (lookup types, list dialogs, lookup filters, add-in objects) by
    /// key, kept for the session; Core.Cache holds one per kind.
    /// </summary>
    public class CacheTable
    {
        private readonly Dictionary<string, object> _col = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The cached value, or null when the key is not cached.</summary>
        public object ReadValue(string sKey)
        {
            lock (_col)
            {
                object o;
                return _col.TryGetValue(sKey, out o) ? o : null;
            }
        }

        public void WriteValue(string sKey, object oValue)
        {
            WriteValue(sKey, oValue, true);
        }

        /// <summary>Caches a value; with bOverwrite false a value already cached under the key is kept.</summary>
        public void WriteValue(string sKey, object oValue, bool bOverwrite)
        {
            lock (_col)
            {
                if (bOverwrite || !_col.ContainsKey(sKey))
                {
                    _col[sKey] = oValue;
                }
            }
        }

        public void Clear()
        {
            lock (_col)
            {
                _col.Clear();
            }
        }
    }
}
