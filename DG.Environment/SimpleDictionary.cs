using System.Collections.Generic;
using System.Linq;

namespace DG.Environment
{
    /// <summary>
    /// The plain ISimpleDictionary: values in a dictionary (safe to share between threads), a
    /// missing key reads as null.
    /// </summary>
    internal class SimpleDictionary : ISimpleDictionary
    {
        private readonly Dictionary<string, object> _dct = new Dictionary<string, object>();

        public string[] Keys { get { lock (_dct) return _dct.Keys.ToArray(); } }

        public void Add(string key, object value) { lock (_dct) _dct[key] = value; }

        public object this[string key]
        {
            get { lock (_dct) { object o; return _dct.TryGetValue(key, out o) ? o : null; } }
            set { lock (_dct) _dct[key] = value; }
        }

        public bool ContainsKey(string key) { lock (_dct) return _dct.ContainsKey(key); }

        public bool Remove(string key) { lock (_dct) return _dct.Remove(key); }
    }
}
