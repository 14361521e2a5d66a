using System;

namespace DG.Resources
{
    /// <summary>
    /// The resource key of an enum value, when it differs from the value's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public class DGLanguageKeyAttribute : Attribute
    {
        public DGLanguageKeyAttribute(string sKey)
        {
            Key = sKey;
        }

        public string Key { get; private set; }
    }
}
