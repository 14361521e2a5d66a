using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace DG.Resources
{
    /// <summary>
    /// The texts the program shows, looked up by the form (or part) that shows them and a key.
    /// They come from one plain resource file, Strings.xml, embedded in this assembly:
    ///   &lt;strings&gt;&lt;s k="OK"&gt;OK&lt;/s&gt;&lt;form name="frmX"&gt;&lt;s k="Key"&gt;Text {0}&lt;/s&gt;&lt;/form&gt;&lt;/strings&gt;
    /// A key is looked for under its form first, then among the texts shared by every form; a key
    /// found nowhere gives the key itself. Keys and form names ignore case. Arguments fill {0}, {1}...
    /// </summary>
    public static class Strings
    {
        private const string ME_NAME = "Strings";
        private const string RESOURCE_NAME = "DG.Resources.Strings.xml";
        private const string SHARED = "";

        private static readonly object _oLock = new object();
        private static Dictionary<string, Dictionary<string, string>> _dctForms;

        #region Loading

        private static Dictionary<string, Dictionary<string, string>> Forms
        {
            get
            {
                lock (_oLock)
                {
                    if (_dctForms == null)
                        _dctForms = Load();
                    return _dctForms;
                }
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            var dct = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            dct[SHARED] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_NAME))
            {
                if (stream == null)
                    return dct;
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    XmlElement el = node as XmlElement;
                    if (el == null)
                        continue;
                    if (el.Name == "s")
                        dct[SHARED][el.GetAttribute("k")] = el.InnerText;
                    else if (el.Name == "form")
                    {
                        string sForm = el.GetAttribute("name");
                        Dictionary<string, string> dctForm;
                        if (!dct.TryGetValue(sForm, out dctForm))
                            dct[sForm] = dctForm = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (XmlNode child in el.ChildNodes)
                        {
                            XmlElement s = child as XmlElement;
                            if (s != null && s.Name == "s")
                                dctForm[s.GetAttribute("k")] = s.InnerText;
                        }
                    }
                }
            }
            return dct;
        }

        /// <summary>
        /// Looks sKey up under sForm, then among the shared texts. False when it is in neither.
        /// </summary>
        private static bool TryLookup(string sForm, string sKey, out string sText)
        {
            sText = null;
            if (string.IsNullOrEmpty(sKey))
                return false;
            Dictionary<string, string> dct;
            if (!string.IsNullOrEmpty(sForm) && Forms.TryGetValue(sForm, out dct) && dct.TryGetValue(sKey, out sText))
                return true;
            return Forms[SHARED].TryGetValue(sKey, out sText);
        }

        #endregion

        #region Lookup

        public static string StringGet(string sForm, string sKey)
        {
            return StringGet(sForm, sKey, Ops.Default);
        }

        /// <summary>
        /// The text of sKey for sForm (the key itself when there is none), with oArgs put into its
        /// {0}, {1}... and then changed as enmOps says.
        /// </summary>
        public static string StringGet(string sForm, string sKey, Ops enmOps, params object[] oArgs)
        {
            string sText;
            if (!TryLookup(sForm, sKey, out sText))
            {
                if ((enmOps & Ops.Require) == Ops.Require)
                    Trace.WriteLine(ME_NAME + ": no text for " + sForm + "." + sKey);
                sText = sKey ?? string.Empty;
                if (oArgs != null && oArgs.Length > 0)
                    return FormatString(sText + " " + string.Join(", ", Array.ConvertAll(oArgs, o => Convert.ToString(o))), enmOps);
            }
            return FormatString(Fill(sText, oArgs), enmOps);
        }

        /// <summary>
        /// The text of an enum value: the key is the value's DGLanguageKey, or else its name.
        /// </summary>
        public static string StringGet(string sForm, Enum enmKey)
        {
            if (enmKey == null)
                return string.Empty;
            string sKey = enmKey.ToString();
            FieldInfo fi = enmKey.GetType().GetField(sKey);
            if (fi != null)
            {
                object[] attrs = fi.GetCustomAttributes(typeof(DGLanguageKeyAttribute), false);
                if (attrs.Length > 0)
                    sKey = ((DGLanguageKeyAttribute)attrs[0]).Key;
            }
            if (string.IsNullOrEmpty(sKey))
                return string.Empty;
            return StringGet(sForm, sKey, Ops.Default);
        }

        public static string ControlStringGet(string sForm, string sKey, object oControl)
        {
            return StringGet(sForm, sKey, Ops.Default);
        }

        /// <summary>
        /// The text for a control (or a named part such as "FormCaps_Text") of sForm; the same
        /// lookup as StringGet.
        /// </summary>
        public static string ControlStringGet(string sForm, string sKey, object oControl, Ops enmOps, params object[] oArgs)
        {
            return StringGet(sForm, sKey, enmOps, oArgs);
        }

        /// <summary>A message text (for message boxes, logs and mails), with oArgs put into it.</summary>
        public static string MessageStringGet(string sForm, string sKey, params object[] oArgs)
        {
            return StringGet(sForm, sKey, Ops.Default, oArgs);
        }

        private static string Fill(string sText, object[] oArgs)
        {
            if (oArgs == null || oArgs.Length == 0)
                return sText;
            try
            {
                return string.Format(CultureInfo.CurrentCulture, sText, oArgs);
            }
            catch (FormatException)
            {
                return sText;
            }
        }

        #endregion

        #region Text operations

        /// <summary>sText changed as enmOps says (see Ops).</summary>
        public static string FormatString(string sText, Ops enmOps)
        {
            string s = sText ?? string.Empty;
            if ((enmOps & Ops.NOHTML) != 0)
                s = Regex.Replace(s, "<[^>]*>", string.Empty);
            if ((enmOps & Ops.soDecode) != 0)
                s = System.Web.HttpUtility.HtmlDecode(s);
            if ((enmOps & Ops.soStripQuotes) != 0)
                s = s.Replace("\"", string.Empty);
            if ((enmOps & Ops.FormatMsgBoxLineBreak) != 0)
                s = Regex.Replace(s.Replace("\\n", "\n"), "<br\\s*/?>", "\n", RegexOptions.IgnoreCase).Replace("\r\n", "\n").Replace("\n", System.Environment.NewLine);
            if ((enmOps & Ops.StripAmpersand) != 0)
                s = StripAmpersand(s);
            if ((enmOps & Ops.WhiteSpace) != 0)
                s = Regex.Replace(s, "(?<=[a-z0-9])(?=[A-Z])", " ");
            if ((enmOps & Ops.dgLocTrim) != 0)
                s = s.Trim();
            if ((enmOps & Ops.UPPER_FIRST) != 0 && s.Length > 0)
                s = char.ToUpper(s[0]) + s.Substring(1);
            if ((enmOps & Ops.NoColon) != 0)
                s = StripColon(s);
            if ((enmOps & Ops.Ellipsis) != 0 && !s.EndsWith("..."))
                s = s + "...";
            if ((enmOps & Ops.Colon) != 0)
            {
                s = StripColon(s) + ":";
                if ((enmOps & Ops.AppendColonSpace) == Ops.AppendColonSpace)
                    s = s + " ";
            }
            return s;
        }

        /// <summary>sText without its access-key ampersands ("&amp;&amp;" stands for one ampersand).</summary>
        private static string StripAmpersand(string sText)
        {
            return sText.Replace("&&", "\u0001").Replace("&", string.Empty).Replace("\u0001", "&");
        }

        /// <summary>sText without a closing colon (and the blanks around it).</summary>
        public static string StripColon(string sText)
        {
            if (string.IsNullOrEmpty(sText))
                return string.Empty;
            string s = sText.TrimEnd();
            if (s.EndsWith(":"))
                s = s.Substring(0, s.Length - 1).TrimEnd();
            return s;
        }

        /// <summary>
        /// A message with one place for a value, split there: "End after {0} occurrences" gives
        /// "End after " and " occurrences". A text without a place comes back whole.
        /// </summary>
        public static string[] MessageStringSplit(string sMessage)
        {
            return Regex.Split(sMessage ?? string.Empty, "\\{\\d+\\}");
        }

        /// <summary>The key of a text: its letters and digits only ("Sales Order List" gives "SalesOrderList").</summary>
        public static string ConvertStringToLocalizationKey(string sText)
        {
            if (string.IsNullOrEmpty(sText))
                return string.Empty;
            StringBuilder sb = new StringBuilder(sText.Length);
            foreach (char c in sText)
                if (char.IsLetterOrDigit(c))
                    sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// Uses the culture sCultureName for the texts and their formats. The one resource file
        /// holds the texts of the program's own language, which every culture reads.
        /// </summary>
        public static void ChangeResourceCulture(string sCultureName)
        {
            Global.CurrentResourceCultureName = sCultureName;
        }

        #endregion
    }
}
