using System.Collections.Generic;
using System.Linq;

namespace DG.Environment
{
    /// <summary>
    /// The plain ISimpleDictionary: values in a dictionary, a missing key reads as null.
    /// </summary>
    internal class SimpleDictionary : ISimpleDictionary
    {
        private readonly Dictionary<string, object> _dct = new Dictionary<string, object>();

        public string[] Keys { get { return _dct.Keys.ToArray(); } }

        public void Add(string key, object value) { _dct[key] = value; }

        public object this[string key]
        {
            get { object o; return _dct.TryGetValue(key, out o) ? o : null; }
            set { _dct[key] = value; }
        }

        public bool ContainsKey(string key) { return _dct.ContainsKey(key); }

        public bool Remove(string key) { return _dct.Remove(key); }
    }
}
