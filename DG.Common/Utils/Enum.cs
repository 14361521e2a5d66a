using System.ComponentModel;
using System.Reflection;

namespace DG.Common.Utils
{
    /// <summary>
    /// Helpers for enum values.
    /// </summary>
    public static class Enum
    {
        /// <summary>Whether every bit of enmFlag is set in enmValue.</summary>
        public static bool HasFlag(System.Enum enmValue, System.Enum enmFlag)
        {
            ulong ulFlag = System.Convert.ToUInt64(enmFlag);
            return (System.Convert.ToUInt64(enmValue) & ulFlag) == ulFlag;
        }

        /// <summary>The value's [Description], or its name when it has none.</summary>
        public static string GetDescription(System.Enum enmValue)
        {
            string sName = enmValue.ToString();
            FieldInfo fi = enmValue.GetType().GetField(sName);
            if (fi != null)
            {
                object[] attrs = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs.Length > 0)
                    return ((DescriptionAttribute)attrs[0]).Description;
            }
            return sName;
        }
    }
}
