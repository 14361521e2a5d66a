using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>
    /// The filter set of a list dialog (ListDialogTypes row): turns a saved filter state
    /// (&lt;filter&gt;&lt;row&gt;&lt;field value|alias/&gt;&lt;relation value datatype/&gt;&lt;values from to/&gt;&lt;logic value/&gt;&lt;/row&gt;...)
    /// into the condition of a WHERE clause.
    /// </summary>
    public class CoListDialogFilterSet
    {
        public string DialogType = "";

        public void Load(string sDialogType)
        {
            DialogType = sDialogType;
        }

        /// <summary>The condition (without WHERE) of the filter's rows; "" for none. bNeedFromEx is set when a
        /// field of the filter is marked as coming from the dialog's extended FROM (attribute ex="1").</summary>
        public string CreateWhereStatementFromXML(string sXML, out bool bNeedFromEx)
        {
            bNeedFromEx = false;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sXML);
            StringBuilder sb = new StringBuilder();
            string sPendingLogic = string.Empty;
            foreach (XmlElement elRow in doc.DocumentElement.SelectNodes("row"))
            {
                XmlElement elField = (XmlElement)elRow.SelectSingleNode("field");
                XmlElement elRelation = (XmlElement)elRow.SelectSingleNode("relation");
                XmlElement elValues = (XmlElement)elRow.SelectSingleNode("values");
                XmlElement elLogic = (XmlElement)elRow.SelectSingleNode("logic");
                string sLogic = elLogic == null ? string.Empty : elLogic.GetAttribute("value").Trim();
                if (elField == null || elRelation == null)
                {
                    if (sLogic == "(" || sLogic == ")")
                    {
                        if (sLogic == "(" && sb.Length > 0) sb.Append(" " + (sPendingLogic == "" ? "AND" : sPendingLogic) + " ");
                        sb.Append(sLogic);
                        sPendingLogic = sLogic == ")" ? "" : "(";
                    }
                    continue;
                }
                if (elField.GetAttribute("ex") == "1") bNeedFromEx = true;
                string sColumn = elField.GetAttribute("alias");
                if (sColumn == "") sColumn = elField.GetAttribute("value");
                string sCondition = Condition(sColumn, elRelation.GetAttribute("value"), elRelation.GetAttribute("datatype"),
                    elValues == null ? "" : elValues.GetAttribute("from"), elValues == null ? "" : elValues.GetAttribute("to"));
                if (sb.Length > 0 && sPendingLogic != "(") sb.Append(" " + (sPendingLogic == "" ? "AND" : sPendingLogic) + " ");
                sb.Append(sCondition);
                sPendingLogic = sLogic.ToUpperInvariant() == "OR" ? "OR" : "AND";
            }
            return sb.ToString();
        }

        private static string Value(string sValue, string sDataType)
        {
            switch (sDataType.ToUpperInvariant())
            {
                case "INTEGER":
                case "MONEY":
                case "PERCENT":
                    return double.Parse(sValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case "BOOLEAN":
                    return sValue == "1" || sValue.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
                default:
                    return Basic.SQLQuotedString(sValue);
            }
        }

        private static string Condition(string sColumn, string sRelation, string sDataType, string sFrom, string sTo)
        {
            switch (sRelation.ToUpperInvariant())
            {
                case "CONTAI": return sColumn + " LIKE " + Basic.SQLQuotedString("%" + sFrom + "%");
                case "DOESNO": return sColumn + " NOT LIKE " + Basic.SQLQuotedString("%" + sFrom + "%");
                case "BEGWTH": return sColumn + " LIKE " + Basic.SQLQuotedString(sFrom + "%");
                case "ENDWTH": return sColumn + " LIKE " + Basic.SQLQuotedString("%" + sFrom);
                case "DBEGWTH": return sColumn + " NOT LIKE " + Basic.SQLQuotedString(sFrom + "%");
                case "DENDWTH": return sColumn + " NOT LIKE " + Basic.SQLQuotedString("%" + sFrom);
                case "GRTTHN": return sColumn + " > " + Value(sFrom, sDataType);
                case "LSSTHN": return sColumn + " < " + Value(sFrom, sDataType);
                case "NOTEQU": return sColumn + " <> " + Value(sFrom, sDataType);
                case "INRNG": return sColumn + " BETWEEN " + Value(sFrom, sDataType) + " AND " + Value(sTo, sDataType);
                case "NOTINRNG": return sColumn + " NOT BETWEEN " + Value(sFrom, sDataType) + " AND " + Value(sTo, sDataType);
                default: return sColumn + " = " + Value(sFrom, sDataType);
            }
        }
    }
}
