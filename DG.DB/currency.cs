/*
 * Keeps a money amount as a decimal rounded to four places, half away from zero. Every
 * constructor, cast and arithmetic operator goes through the decimal constructor, so each result
 * is rounded again after every operation. Equality, ordering and hashing use only that rounded
 * decimal. Parsing and the ToString overloads without a provider use the current culture. The
 * IConvertible members let Convert and data code treat the amount as a decimal.
 */
using System;
using System.Globalization;

namespace DG.DB
{
    /// <summary>A money amount (SQL Server money: four decimals), with arithmetic and casts.</summary>
    [Serializable]
    public struct currency : IComparable, IFormattable, IConvertible
    {
        private readonly decimal _value;

        /// <summary>
        /// Rounds to four decimals, half away from zero: 1.23455 becomes 1.2346 and -1.23455
        /// becomes -1.2346. Every other constructor and operator passes through here.
        /// </summary>
        public currency(decimal d) { _value = Math.Round(d, 4, MidpointRounding.AwayFromZero); }
        /// <summary>
        /// The cast to decimal throws OverflowException for doubles outside the decimal range, and
        /// for NaN or infinity.
        /// </summary>
        public currency(double d) : this((decimal)d) { }
        public currency(int i) : this((decimal)i) { }
        public static currency ConvertTo(double d) { return new currency(d); }

        public static readonly currency Zero = new currency(0m);
        public decimal Value { get { return _value; } }

        public static implicit operator currency(decimal d) { return new currency(d); }
        public static implicit operator currency(int i) { return new currency(i); }
        public static implicit operator currency(long l) { return new currency((decimal)l); }
        public static implicit operator currency(double d) { return new currency(d); }
        public static explicit operator currency(float f) { return new currency((double)f); }
        public static implicit operator decimal(currency c) { return c._value; }
        public static implicit operator double(currency c) { return (double)c._value; }
        /// <summary>
        /// Decimal-to-int conversion truncates toward zero, so 2.9999 gives 2 and -2.9999 gives -2.
        /// It throws OverflowException when the value is out of range.
        /// </summary>
        public static explicit operator int(currency c) { return (int)c._value; }
        public static explicit operator long(currency c) { return (long)c._value; }

        public static currency operator +(currency a, currency b) { return new currency(a._value + b._value); }
        public static currency operator -(currency a, currency b) { return new currency(a._value - b._value); }
        public static currency operator -(currency a) { return new currency(-a._value); }
        /// <summary>
        /// The product is rounded back to four places: 1.25 * 1.0001 = 1.250125, which is stored as
        /// 1.2501.
        /// </summary>
        public static currency operator *(currency a, currency b) { return new currency(a._value * b._value); }
        /// <summary>
        /// Dividing by a zero amount throws DivideByZeroException.
        /// </summary>
        public static currency operator /(currency a, currency b) { return new currency(a._value / b._value); }
        public static currency operator %(currency a, currency b) { return new currency(a._value % b._value); }
        public static currency operator ++(currency a) { return new currency(a._value + 1); }
        public static currency operator --(currency a) { return new currency(a._value - 1); }
        public static bool operator ==(currency a, currency b) { return a._value == b._value; }
        public static bool operator !=(currency a, currency b) { return a._value != b._value; }
        public static bool operator <(currency a, currency b) { return a._value < b._value; }
        public static bool operator >(currency a, currency b) { return a._value > b._value; }
        public static bool operator <=(currency a, currency b) { return a._value <= b._value; }
        public static bool operator >=(currency a, currency b) { return a._value >= b._value; }

        /// <summary>
        /// Only a boxed currency can be equal. A boxed decimal of the same value returns false.
        /// </summary>
        public override bool Equals(object o) { return o is currency && ((currency)o)._value == _value; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        /// <summary>
        /// A non-currency argument goes through Convert.ToDecimal, so a null argument compares as
        /// zero. A value that cannot convert throws.
        /// </summary>
        public int CompareTo(object o) { return _value.CompareTo(o is currency ? ((currency)o)._value : Convert.ToDecimal(o)); }
        public override string ToString() { return _value.ToString(CultureInfo.CurrentCulture); }
        public string ToString(string sFormat) { return _value.ToString(sFormat, CultureInfo.CurrentCulture); }
        public string ToString(string sFormat, IFormatProvider p) { return _value.ToString(sFormat, p); }
        public string ToString(IFormatProvider p) { return _value.ToString(p); }

        public static currency Parse(string s) { return new currency(decimal.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture)); }
        public static bool TryParse(string s, out currency c)
        {
            // When parsing fails, d is 0, so c becomes Zero and the method returns false.
            decimal d; bool b = decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d);
            c = new currency(d); return b;
        }
        /// <summary>The amount as money text with two (or iDecimals) decimals: 1,234.50.</summary>
        public static string Format(currency c) { return Format(c, 2); }
        /// <summary>
        /// The "N" format adds group separators and rounds to iDecimals places. In an en-US
        /// culture, 1234.5 gives "1,234.50".
        /// </summary>
        public static string Format(currency c, int iDecimals) { return c._value.ToString("N" + iDecimals, CultureInfo.CurrentCulture); }
        public static currency ConvertTo(decimal d) { return new currency(d); }
        /// <summary>
        /// Rounds half away from zero: 2.345 to two places is 2.35. The constructor then rounds
        /// again to four places, which changes nothing.
        /// </summary>
        public static currency Round(currency c, int iDecimals) { return new currency(Math.Round(c._value, iDecimals, MidpointRounding.AwayFromZero)); }
        public static currency Abs(currency c) { return new currency(Math.Abs(c._value)); }

        #region IConvertible
        /// <summary>
        /// Reports Decimal, so Convert routines handle the amount as a decimal.
        /// </summary>
        public TypeCode GetTypeCode() { return TypeCode.Decimal; }
        bool IConvertible.ToBoolean(IFormatProvider p) { return _value != 0; }
        /// <summary>
        /// This cast and the other narrowing casts below truncate the fraction and throw
        /// OverflowException when the value is out of the target's range.
        /// </summary>
        byte IConvertible.ToByte(IFormatProvider p) { return (byte)_value; }
        char IConvertible.ToChar(IFormatProvider p) { throw new InvalidCastException(); }
        DateTime IConvertible.ToDateTime(IFormatProvider p) { throw new InvalidCastException(); }
        decimal IConvertible.ToDecimal(IFormatProvider p) { return _value; }
        double IConvertible.ToDouble(IFormatProvider p) { return (double)_value; }
        short IConvertible.ToInt16(IFormatProvider p) { return (short)_value; }
        int IConvertible.ToInt32(IFormatProvider p) { return (int)_value; }
        long IConvertible.ToInt64(IFormatProvider p) { return (long)_value; }
        sbyte IConvertible.ToSByte(IFormatProvider p) { return (sbyte)_value; }
        float IConvertible.ToSingle(IFormatProvider p) { return (float)_value; }
        string IConvertible.ToString(IFormatProvider p) { return _value.ToString(p); }
        object IConvertible.ToType(Type t, IFormatProvider p) { return Convert.ChangeType(_value, t, p); }
        ushort IConvertible.ToUInt16(IFormatProvider p) { return (ushort)_value; }
        uint IConvertible.ToUInt32(IFormatProvider p) { return (uint)_value; }
        ulong IConvertible.ToUInt64(IFormatProvider p) { return (ulong)_value; }
        #endregion
    }
}
