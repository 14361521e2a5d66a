/*
 * Provides helpers for XSLT-based output. It loads XSL text embedded in the assembly, applies it
 * to XML built from a string, a DataSet or a Results object, and returns the transformed text.
 * Public static helpers fetch localized strings and messages, join lists into phrases, format
 * numbers and dates in the system culture, change case, and URL- or HTML-encode text. Stylesheets
 * can call these helpers through an XsltArgumentList. Resource lookups always go through the
 * "eAgent" parent key.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;

using System.Reflection;

using DG.DB;

using DG.Resources;
using DG.Environment;


namespace eAgent.TaskEngine
{
    public class XSLUtils
    {

        /// <summary>
        /// If LoadFromFileToString reports false, the text comes from the embedded resource. A
        /// missing resource then throws.
        /// </summary>
        internal string LoadTextResource(string sResourceID)
        {
            string sText = "";
            
            if (!LoadFromFileToString(sResourceID, ref sText))
            {
                sText = UnpackEmbeddedResourceToString(sResourceID);
            }

            return sText;

        }

        private bool LoadFromFileToString(string sResourceID, ref string sText)
        {
            // As written, this returns false and leaves sText unchanged.
            bool bFromFile = false;
  
            return bFromFile;
        }

        private string UnpackEmbeddedResourceToString(string sResourceName)
        {
            Assembly ResourceAssembly = Assembly.GetExecutingAssembly();
            // The name "x.xsl" becomes "eAgent.TaskEngine.resources.x.xsl".
            string sFullName = string.Format(@"{0}.{1}.{2}", "eAgent.TaskEngine", "resources", sResourceName);

            return UnpackEmbeddedResourceToString(sFullName, ResourceAssembly);
        }

        private string UnpackEmbeddedResourceToString(string sFullResourceName, Assembly ResourceAssembly)
        {

            using (Stream strm = ResourceAssembly.GetManifestResourceStream(sFullResourceName))
            {
                if (strm == null)
                {
                    throw new ApplicationException("resource " + sFullResourceName + " not found in the given assembly.");
                }
                else
                {
                    // Reads the resource as ASCII, so bytes above 0x7F do not come through as
                    // their original characters.
                    using (StreamReader sr = new StreamReader(strm, Encoding.ASCII))
                    {
                        return sr.ReadToEnd();
                    }
                }

            }


        }

        public string TransformFromResource(string sResourceID, XsltArgumentList args)
        {
            // Used when there is no data, so the stylesheet still runs against an empty root
            // element.
            string sDefaultXML = "<?xml version='1.0'?><root></root>";
            return TransformXMLFromResource(sDefaultXML, sResourceID, args);

        }


        public string TransformRsFromResource(Results rs, string sResourceID, XsltArgumentList args)
        {
            return TransformDsFromResource(rs._InternalRs, sResourceID, args);

        }

        public string TransformDsFromResource(System.Data.DataSet ds, string sResourceID, XsltArgumentList args)
        {


            // Transforms the DataSet XML only when the first table has at least one row. A null
            // DataSet, or an empty first table, falls back to the empty root document.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                return TransformXMLFromResource(ds.GetXml(), sResourceID, args);
            }
            else
            {
                return this.TransformFromResource(sResourceID, args);
            }

        }
        public string TransformXMLFromResource(string sXML, string sResourceID, XsltArgumentList args)
        {

            string sXSL = LoadTextResource(sResourceID);
            return PrivateTransform(sXML, sXSL, args);
        }

        /// <summary>
        /// The stylesheet is compiled again on every call. Output is collected in a StringBuilder
        /// and returned as one string.
        /// </summary>
        private string PrivateTransform(string sXMLDoc, string sXSLDoc, XsltArgumentList args)
        {
            XmlReader xmlData = new XmlTextReader(new StringReader(sXMLDoc));
            XmlReader xslRules = new XmlTextReader(new StringReader(sXSLDoc));
            XslCompiledTransform xslt = new XslCompiledTransform();

            xslt.Load(xslRules);
            StringBuilder sboutput = new StringBuilder();

            xslt.Transform(xmlData, args, new StringWriter(sboutput));

            return sboutput.ToString();
        }


        /// <summary>
        /// The characters in this list, including the backslash, are always percent-encoded by
        /// URLEncode.
        /// </summary>
        private static string unsafeString = "\"<>%\\^[]`\\+\\$\\,;/?:@=&#";

        public static string ResourceStringXSL(string sKey, string sOpFlags)
        {
            Ops oRequestedFlags = Ops.None;
            if (!string.IsNullOrEmpty(sOpFlags))
            {
                    // sOpFlags must name a member of Ops. Enum.Parse throws on an unknown name.
                    oRequestedFlags = oRequestedFlags | (Ops)Enum.Parse(typeof(Ops),sOpFlags);
            }
            return ResourceString(sKey, oRequestedFlags);
        }

        public static string ResourceStringXSL(string sKey)
        {
            return ResourceString(sKey, Ops.None);
        }

        public static string ResourceString(string sKey)
        {
            return ResourceString(sKey, Ops.None);
        }

        public static string ResourceString(string sKey, Ops OpFlags)
        {
            return ResourceString("eAgent", sKey, OpFlags);
        }

        private static string ResourceString(string sParent, string sKey, Ops OpFlags)
        {
            // Ops.NonTerminating is always added to the flags the caller asked for.
            OpFlags = OpFlags | Ops.NonTerminating;
            return Strings.StringGet(sParent, sKey, OpFlags);
        }

        public static string ResourceMessageXSL(string sKey) 
        {
            return ResourceMessage(sKey);
        }

        public static string ResourceMessageXSL(string sKey, string sParams)
        {
            char[] splitchar = {','};
            // Splits on commas with no trimming, so "a, b" gives "a" and " b". Each part becomes a
            // string parameter.
            object[] oParams = sParams.Split(splitchar);
            return ResourceMessage(sKey, oParams);
        }

        public static string ResourceMessage(string sKey)
        {
            // Passes an empty array rather than null to the params overload.
            return ResourceMessage(sKey, new object[0]);
        }

        public static string ResourceMessage(string sKey, params object[] oParams)
        {
            return ResourceMessage("eAgent", sKey, oParams);
        }

        private static string ResourceMessage(string sParent, string sKey, params object[] oParams)
        {
            return Strings.MessageStringGet(sParent, sKey, oParams);
 
        }



        
        /// <summary>
        /// Example for en-US: ("a","b","c") gives "a, b, and c", and a single item "a" gives "and
        /// a". An empty array gives "". Any culture other than en-US or fr-CA also gives "".
        /// </summary>
        public static string ResourceMakeList(bool bArgsAreKeys,params string[] args)
        {
            if (args == null) { return ""; }
            if (bArgsAreKeys)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // Replaces the entries in the caller's array with the looked-up strings.
                    args[i] = ResourceString(args[i]);
                }
            }

            StringBuilder sb = new StringBuilder();

            #region Add "and" before the last element
            
            switch (Global.CurrentResourceCultureName)
            {
                case "en-US":
                    for (int i = 0; i < args.Length; i++)
                    {
                        if (i == args.Length - 1)
                        {
                            sb.Append("and " + args[i]);
                        }
                        else
                        {
                            sb.Append(args[i] + ", ");
                        }
                    }
                    break;
                case "fr-CA":
                    for (int i = 0; i < args.Length; i++)
                    {
                        if (i == args.Length - 1)
                        {
                            sb.Append("et " + args[i]);
                        }
                        else
                        {
                            sb.Append(args[i] + ", ");
                        }
                    }
                    break;

            }

            #endregion

            return sb.ToString();
        }

        
 

        public string FormatDecimal(double dblValue)
        {
            // The "g" format uses the current thread culture, not Global.SystemCulture.
            return String.Format("{0:g}", dblValue);
        }

        public static string FormatCurrency(double dValue)
        {

            // Both the currency symbol and the digit layout come from Global.SystemCulture.
            return String.Format(Global.SystemCulture, "{0:C}", dValue);
        }
        /// <summary>
        /// Formats a date string in the system culture's long Date format (Friday, July 08, 1983)
        /// </summary>
        /// <param name="sDate">any date string, ex 11/12/9999</param>
        public static string FormatDateLong(string sDate)
        {
            // The Now value is always overwritten by TryParse.
            DateTime a = System.DateTime.Now;

            // The input is parsed with the current culture and the output uses SystemCulture.
            // Unparseable text gives "".
            if (DateTime.TryParse(sDate, out a))
            {
                return a.ToString("D", Global.SystemCulture);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Formats a date string in the system culture's date/time format (Friday, July 08, 1983 8:45 AM)
        /// </summary>
        /// <param name="sDate">any date string, ex 11/12/9999</param>
        public static string FormatDateTime(string sDate)
        {
            DateTime a = System.DateTime.Now;

            // "f" is the long date plus the short time in SystemCulture. Unparseable text gives
            // "".
            if (DateTime.TryParse(sDate, out a))
            {
                return a.ToString("f", Global.SystemCulture);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Formats a date string in the system culture's short Date format (ex , 2010-07-16)
        /// </summary>
        /// <param name="sDate">any date string, ex 11/12/9999</param>
        public static string FormatDateShort(string sDate)
        {
            DateTime a = System.DateTime.Now;

            if (DateTime.TryParse(sDate, out a))
            {
                // Parse failure gives "", the same as the other string-based date helpers.
                return a.ToString("d", Global.SystemCulture);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// formats a date string in a custom Date format using the system culture
        /// </summary>
        /// <param name="sDate">any date string, ex 11/12/9999</param>
        /// <param name="sFormat">formatter symbol</param>
        public static string FormatDate(string sDate, string sFormat)
        {

            DateTime a = DateTime.Now;

            if (DateTime.TryParse(sDate, out a))
            {
                // sFormat can be any standard or custom DateTime format string.
                return a.ToString(sFormat, Global.SystemCulture);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// formats a date in a custom Date format using the system culture
        /// </summary>
        /// <param name="day">day value 1-31 depending on month</param>
        /// <param name="month">month value 1-12</param>
        /// <param name="year">year value</param>
        /// <param name="sFormat">formatter symbol</param>
        public static string FormatDate(int day, int month, int year, string sFormat)
        {

            // An out-of-range day, month or year throws ArgumentOutOfRangeException instead of
            // returning "".
            DateTime a = new DateTime(year, month, day);
            return a.ToString(sFormat, Global.SystemCulture);

        }
        public static string ToUpper(string sInput)
        {
            // Uses the current culture's casing rules. A null input throws.
            return sInput.ToUpper();
        }
        public static string ToLower(string sInput)
        {
            return sInput.ToLower();
        }
 



        public static string URLEncode(string sValue)
        {
            // Capacity is three characters per input character, which fits the common "%xx" case.
            StringBuilder returnValue = new StringBuilder(sValue.Length * 3);
            for (int i = 0; i < sValue.Length; i++)
            {
                char c = sValue[i];
                // Only characters from 0x21 to 0x7A that are not in unsafeString pass through. A
                // space becomes "%20" and '{' (0x7B) becomes "%7b".
                if ((!unsafeString.Contains(c.ToString())) && c > 0x20 && c < 0x7b)
                {
                    returnValue.Append(c);
                }
                else
                {
                    returnValue.Append("%");
                    // The digits are lowercase hex. A character above 0xFF produces more than two
                    // digits, for example 0x100 gives "%100".
                    returnValue.Append(String.Format("{0:x2}", (int)c));
                }
            }

            return returnValue.ToString();
        }

        public static string HtmlEncode(string sInput)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sInput.Length; i++)
            {
                char ch = sInput[i];
                switch (ch)
                {
                    case '<':
                        sb.Append("&lt;");
                        break;
                    case '>':
                        sb.Append("&gt;");
                        break;
                    case '"':
                        sb.Append("&quot;");
                        break;
                    case '\'':
                        // Apostrophes are copied unchanged.
                        sb.Append(ch);
                        break;
                    case '&':
                        // An existing named or decimal entity such as "&amp;" or "&#38;" is copied
                        // unchanged, and i skips past it. Index 0 ensures the match starts at this
                        // '&'. A hex reference like "&#x26;" does not match, so its '&' becomes
                        // "&amp;".
                        Match m = Regex.Match(sInput.Substring(i), @"&\w+;|&#\d+;");
                        if (m.Success && m.Index == 0)
                        {
                            sb.Append(m.Value);
                            // The loop's own i++ adds the final step, so i ends up on the
                            // character after the entity.
                            i += m.Length - 1;
                        }
                        else
                        {
                            sb.Append("&amp;");
                        }
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }

            return sb.ToString();
        }
    }


}
