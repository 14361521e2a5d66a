using System;
using System.Collections.Generic;

namespace DG.Utils
{
    /// <summary>A named, typed value of an AuProperties bag.</summary>
    public class AuProperty
    {
        public AuProperty(string sName, object oValue)
        {
            Name = sName;
            Value = oValue;
            ValueType = oValue == null ? typeof(string) : oValue.GetType();
        }

        public string Name { get; private set; }
        /// <summary>The type the value keeps (that of the default it was added with).</summary>
        public Type ValueType { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// A bag of named settings: each is added with its default value (which fixes its type), then read
    /// or overwritten (for example from the machine settings).
    /// </summary>
    public class AuProperties
    {
        private readonly List<AuProperty> _colProps = new List<AuProperty>();

        public int Count
        {
            get { return _colProps.Count; }
        }

        /// <summary>The names, in the order they were added.</summary>
        public IEnumerable<string> Names
        {
            get { return _colProps.ConvertAll(p => p.Name); }
        }

        /// <summary>The property of that name (case ignored), or null.</summary>
        public AuProperty Property(string sName)
        {
            return _colProps.Find(p => string.Equals(p.Name, sName, StringComparison.OrdinalIgnoreCase));
        }

        private void Add(string sName, object oValue)
        {
            AuProperty oProp = Property(sName);
            if (oProp != null)
            {
                _colProps.Remove(oProp);
            }
            _colProps.Add(new AuProperty(sName, oValue));
        }

        public void AddString(string sName, string sValue) { Add(sName, sValue ?? string.Empty); }
        public void AddInt(string sName, int iValue) { Add(sName, iValue); }
        public void AddBool(string sName, bool bValue) { Add(sName, bValue); }

        public string ValueString(string sName) { return Convert.ToString(Property(sName).Value); }
        public int ValueInt(string sName) { return Convert.ToInt32(Property(sName).Value); }
        public bool ValueBool(string sName) { return Convert.ToBoolean(Property(sName).Value); }
    }
}
