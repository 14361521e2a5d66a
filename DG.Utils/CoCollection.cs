using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Utils
{
    /// <summary>
    /// A list of business objects kept in the order added, optionally also reachable by a key
    /// (keys ignore case). Add hands back the index the object lands at.
    /// </summary>
    public class CoCollection<T> : IEnumerable<T>, ICoCollection<T> where T : class
    {
        private readonly List<T> _lstItems = new List<T>();
        private readonly List<string> _lstKeys = new List<string>();
        private Dictionary<string, T> _dctByKey;

        public int Count
        {
            get { return _lstItems.Count; }
        }

        // Named Items so that get_Item and get_ItemByKey can be methods callers call by name.
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public T this[int i]
        {
            get { return _lstItems[i]; }
        }

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public T this[string sKey]
        {
            get { return get_ItemByKey(sKey); }
        }

        public T get_Item(int i)
        {
            return _lstItems[i];
        }

        /// <summary>The object added under sKey; KeyNotFoundException when there is none.</summary>
        public T get_ItemByKey(string sKey)
        {
            if (_dctByKey != null)
                return _dctByKey[sKey];
            int i = _lstKeys.FindIndex(k => k != null && string.Equals(k, sKey, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new KeyNotFoundException("No item with the key " + sKey + ".");
            return _lstItems[i];
        }

        /// <summary>Indexes the keys, so that lookups by key no longer search the list.</summary>
        public void EnableKeyedAccess()
        {
            _dctByKey = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < _lstItems.Count; i++)
                if (_lstKeys[i] != null)
                    _dctByKey[_lstKeys[i]] = _lstItems[i];
        }

        public int Add(T oItem)
        {
            return Add(oItem, null);
        }

        /// <summary>Adds oItem under sKey (null for none); a key already in use throws ArgumentException.</summary>
        public int Add(T oItem, string sKey)
        {
            if (sKey != null && ContainsKey(sKey))
                throw new ArgumentException("An item with the key " + sKey + " is already in the collection.");
            _lstItems.Add(oItem);
            _lstKeys.Add(sKey);
            if (_dctByKey != null && sKey != null)
                _dctByKey[sKey] = oItem;
            return _lstItems.Count - 1;
        }

        public bool ContainsKey(string sKey)
        {
            if (sKey == null)
                return false;
            if (_dctByKey != null)
                return _dctByKey.ContainsKey(sKey);
            return _lstKeys.Exists(k => k != null && string.Equals(k, sKey, StringComparison.OrdinalIgnoreCase));
        }

        public void Remove(int i)
        {
            RemoveAt(i);
        }

        public void RemoveAt(int i)
        {
            if (_dctByKey != null && _lstKeys[i] != null)
                _dctByKey.Remove(_lstKeys[i]);
            _lstItems.RemoveAt(i);
            _lstKeys.RemoveAt(i);
        }

        /// <summary>Removes the object added under sKey (nothing when there is none).</summary>
        public void Remove(string sKey)
        {
            int i = _lstKeys.FindIndex(k => k != null && string.Equals(k, sKey, StringComparison.OrdinalIgnoreCase));
            if (i >= 0)
                RemoveAt(i);
        }

        public void Clear()
        {
            _lstItems.Clear();
            _lstKeys.Clear();
            if (_dctByKey != null)
                _dctByKey.Clear();
        }

        /// <summary>Puts the object under sOldKey under sNewKey.</summary>
        public void ChangeKey(string sOldKey, string sNewKey)
        {
            int i = _lstKeys.FindIndex(k => k != null && string.Equals(k, sOldKey, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new KeyNotFoundException("No item with the key " + sOldKey + ".");
            T oItem = _lstItems[i];
            RemoveAt(i);
            _lstItems.Insert(i, oItem);
            _lstKeys.Insert(i, sNewKey);
            if (_dctByKey != null && sNewKey != null)
                _dctByKey[sNewKey] = oItem;
        }

        /// <summary>Sorts the objects (their keys go with them).</summary>
        public void Sort(Comparison<T> comparison)
        {
            var lst = new List<KeyValuePair<T, string>>();
            for (int i = 0; i < _lstItems.Count; i++)
                lst.Add(new KeyValuePair<T, string>(_lstItems[i], _lstKeys[i]));
            // A stable sort: equal objects keep their order.
            var sorted = new List<KeyValuePair<T, string>>(System.Linq.Enumerable.OrderBy(lst, p => p, Comparer<KeyValuePair<T, string>>.Create((a, b) => comparison(a.Key, b.Key))));
            _lstItems.Clear();
            _lstKeys.Clear();
            foreach (var p in sorted)
            {
                _lstItems.Add(p.Key);
                _lstKeys.Add(p.Value);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _lstItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
