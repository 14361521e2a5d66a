using System.Text;
using DG.EA.BL;


namespace eAgent.TaskEngine
{
    /// <summary>
    /// Utilities for building strings of Html and escaping HTML/javascript for safety
    /// </summary>
    public class HtmlUtils
    {
        /// <summary>
        /// return s as an escaped string with quotes replaced, so it can go inside a javascript string
        /// </summary>
        public static string FilterJavascriptValue(string s)
        {
            // An empty quote style takes the default branch, which replaces quotes with backticks
            // rather than escaping them.
            return FilterJavascriptValue(s, "");
        }

        /// <summary>
        /// return s as an escaped string that can go inside a javascript string, based on the outer string quote style
        /// </summary>
        /// <param name="sOuterStringQuoteStyle">When set to &quot;, assumes " to wrap inner string, else expects ' to wrap the string</param>
        public static string FilterJavascriptValue(string s, string sOuterStringQuoteStyle)
        {
            switch (sOuterStringQuoteStyle)
            {
                case "\"":
                    // Backslashes are doubled first; doing it later would double the backslashes
                    // that the quote escapes add.
                    return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
                case "'":
                    return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n");
                default:
                    // Here the quotes are replaced before the backslashes are doubled. That is
                    // safe only because the replacements add no backslashes.
                    return s.Replace("'", "`").Replace("\"", "``").Replace("\\","\\\\").Replace("\r", "").Replace("\n", "\\n");
            }
        }

        /// <summary>
        /// return sValue with any single quote escaped so it is a safe attribute value
        /// </summary>
        public static string FilterAttributeValue(string sValue)
        {
            // The default style is the single quote, so attributes built this way must be wrapped
            // in single quotes.
            return FilterAttributeValue(sValue, "'");
        }

        /// <summary>
        /// return sValue with the attribute's quote character escaped so it is a safe attribute value
        /// </summary>
        /// <param name="sStringQuoteStyle">Can be a value of &quot; for attributes that use double quotes</param>
        public static string FilterAttributeValue(string sValue, string sStringQuoteStyle)
        {
            // Only the quote character that closes the attribute is encoded; the other quote and
            // ampersands pass through unchanged.
            if (sStringQuoteStyle == "\"")
            {
                return sValue.Replace("\"", "&#34;");
            }
            else
            {
                return sValue.Replace("'", "&#39;");
            }
        }

        /// <summary>
        /// Utility class to begin generating a well formed chunk of HTML by building strings with this object
        /// </summary>
        public class HTMLFragment
        {
            /// <summary>
            /// Shared builder: every method changes this instance and returns it, so calls can be
            /// chained.
            /// </summary>
            StringBuilder _sb = new StringBuilder();

            #region constructors
            public HTMLFragment() { }
            public HTMLFragment(string sInitial)
            {
                _sb.Append(sInitial);
            }
            #endregion

            public HTMLFragment Clear()
            {
                _sb.Clear();
                return this;
            }

            /// <summary>
            /// append the literal string frag which is assumed to be a valid chunk of HTML
            /// </summary>
            public HTMLFragment Append(string sFrag)
            {
                _sb.Append(sFrag);
                return this;
            }

            /// <summary>
            /// filter sAttributeValue to make it safe to store in an element attribute, then append the result
            /// </summary>
            public HTMLFragment AppendAttributeValue(string sAttributeValue)
            {
                _sb.Append(HtmlUtils.FilterAttributeValue(sAttributeValue));
                return this;
            }

            /// <summary>
            /// filter the sElementValue to make it safe to store in an element, then append the result.
            /// </summary>
            public HTMLFragment AppendElementValue(string sElementValue)
            {
                _sb.Append(XSLUtils.HtmlEncode(sElementValue));
                return this;
            }

            /// <summary>
            /// do a string replace on this object with an attribute safe value in place of sSearch
            /// </summary>
            public HTMLFragment SetAttributeValue(string sSearch, string sValue)
            {
                // The value is attribute-filtered and then HTML-encoded, so the & of a &#39; it
                // produced is encoded a second time.
                _sb.Replace(sSearch, XSLUtils.HtmlEncode(HtmlUtils.FilterAttributeValue(sValue)));
                return this;
            }            
            
            /// <summary>
            /// do a string replace on this object with an element value safe string in place of sSearch
            /// </summary>
            public HTMLFragment SetElementValue(string sSearch, string sValue)
            {
                _sb.Replace(sSearch, XSLUtils.HtmlEncode( sValue));
                return this;
            }

            /// <summary>
            /// do a string replace on this object, replacing sSearch with the text of oValue
            /// </summary>
            public HTMLFragment SetElementHtml(string sSearch, HTMLFragment oValue)
            {
                // Inserts the fragment's text as raw HTML with no encoding.
                _sb.Replace(sSearch, oValue.ToString());
                return this;
            }

            public override string ToString()
            {
                return _sb.ToString();
            }
        }
    }
}
