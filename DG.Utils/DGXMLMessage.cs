/*
 * Carries an ordered list of name/value string pairs between the application server and its
 * clients as one XML string. AddValue turns each value into culture-independent text, and ToStream
 * writes the list out. The string constructor reads that XML back, so a round trip keeps the
 * names, their order and the enc flag. Lookups match names case-sensitively and take the first
 * pair found.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>
    /// The name/value message that the application server and its clients pass as one XML string:
    /// &lt;msg enc="0|1"&gt;&lt;v n="name"&gt;value&lt;/v&gt;...&lt;/msg&gt;.
    /// </summary>
    public class DGXMLMessage
    {
        /// <summary>
        /// A list rather than a dictionary, so ToStream writes pairs in the order they were first
        /// added.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _lstValues = new List<KeyValuePair<string, string>>();

        /// <summary>True when the sender marks the message as holding secrets (passwords).</summary>
        public bool IsEncrypted { get; set; }

        public DGXMLMessage() { }

        /// <summary>Reads a message from the XML string made by ToStream.</summary>
        public DGXMLMessage(string sXml)
        {
            // Null or empty input gives an empty, unencrypted message; malformed XML throws from
            // LoadXml.
            if (string.IsNullOrEmpty(sXml)) return;
            XmlDocument oDoc = new XmlDocument();
            oDoc.LoadXml(sXml);
            XmlElement oRoot = oDoc.DocumentElement;
            // Only the exact text "1" sets the flag; a missing attribute reads as empty, so false.
            IsEncrypted = oRoot.GetAttribute("enc") == "1";
            foreach (XmlNode oNode in oRoot.ChildNodes)
            {
                // Non-element nodes are skipped; a repeated name is kept as a second pair that
                // lookups never reach.
                if (oNode is XmlElement oVal)
                    _lstValues.Add(new KeyValuePair<string, string>(oVal.GetAttribute("n"), oVal.InnerText));
            }
        }

        /// <summary>Builds a message from name, value, name, value, ...</summary>
        public DGXMLMessage(params string[] arrNameValues)
        {
            // With an odd count the last name has no value and is dropped: ("a","1","b") adds only
            // a=1.
            for (int i = 0; i + 1 < arrNameValues.Length; i += 2)
                AddValue(arrNameValues[i], arrNameValues[i + 1]);
        }

        public void AddValue(string sName, object oValue)
        {
            string sValue;
            // Numbers use invariant text (1.5 stays "1.5", never "1,5"), so a receiver in any
            // culture parses them alike.
            if (oValue == null) sValue = "";
            else if (oValue is bool b) sValue = XmlConvert.ToString(b);
            else if (oValue is DateTime d) sValue = XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind);
            else if (oValue is IFormattable f) sValue = f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            else sValue = oValue.ToString();

            // An existing name gets its value replaced in place, keeping its position.
            for (int i = 0; i < _lstValues.Count; i++)
            {
                if (_lstValues[i].Key == sName)
                {
                    _lstValues[i] = new KeyValuePair<string, string>(sName, sValue);
                    return;
                }
            }
            _lstValues.Add(new KeyValuePair<string, string>(sName, sValue));
        }

        public bool TryGetValue(string sName, out string sValue)
        {
            foreach (KeyValuePair<string, string> kv in _lstValues)
            {
                if (kv.Key == sName)
                {
                    sValue = kv.Value;
                    return true;
                }
            }
            sValue = null;
            return false;
        }

        /// <summary>The named value; a name the message lacks throws.</summary>
        public string GetValue(string sName)
        {
            string sValue;
            if (!TryGetValue(sName, out sValue))
                throw new KeyNotFoundException("The message has no value named '" + sName + "'.");
            return sValue;
        }

        public int GetValueInt(string sName)
        {
            return int.Parse(GetValue(sName), System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool GetValueBool(string sName)
        {
            string sValue = GetValue(sName).Trim();
            // AddValue writes bools as "true"/"false", which this accepts in any case.
            return sValue == "1" || string.Equals(sValue, "true", StringComparison.OrdinalIgnoreCase);
        }

        public string ToStream()
        {
            XmlDocument oDoc = new XmlDocument();
            XmlElement oRoot = oDoc.CreateElement("msg");
            oRoot.SetAttribute("enc", IsEncrypted ? "1" : "0");
            oDoc.AppendChild(oRoot);
            foreach (KeyValuePair<string, string> kv in _lstValues)
            {
                XmlElement oVal = oDoc.CreateElement("v");
                oVal.SetAttribute("n", kv.Key);
                oVal.InnerText = kv.Value;
                oRoot.AppendChild(oVal);
            }
            return oDoc.OuterXml;
        }
    }
}
