using System;
using System.Collections;
using System.Windows.Forms;
using DG.Common.Utils;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>
    /// A list-dialog definition (a row of ListDialogTypes): the query that fills the list (SQLSelect +
    /// SQLFrom, or a procedure), the extended FROM used with filters, and the columns. The column
    /// string holds "Header,Align[,FormatHint]" entries: align 0 left, 1 right, 2 centre; the format
    /// hint is a DataFormatHint value (ColumnStringEx always carries it).
    /// </summary>
    [Serializable]
    public class CoListDialog
    {
        public string DialogType = "";
        public string Description = "";
        public string SQLSelect = "";
        public string SQLFrom = "";
        public string SQLFromEx = "";
        public string ProcName = "";
        public bool IsProcType;
        public string BranchFilter = "";
        /// <summary>Title of the list (ListDialogTypes.DialogTitle).</summary>
        public string DialogTitle = "";
        /// <summary>The entity form (form ID) that edits the list's rows; IDNull for a list only.</summary>
        public int InterfaceObjectID = Basic.IDNull;
        public int InterfaceObjectMode;
        /// <summary>ColumnInfo by column index.</summary>
        public SortedList ColumnSettings = new SortedList();

        public CoListDialog() { }

        public CoListDialog(string sDialogType)
        {
            Load(sDialogType);
        }

        public bool HasCheckboxColumnHint
        {
            get
            {
                foreach (ColumnInfo ci in ColumnSettings.Values)
                    if (DG.Common.Utils.Enum.HasFlag(ci.FormatHint, Format.DataFormatHint.Checkbox))
                        return true;
                return false;
            }
        }

        public void Load(string sDialogType)
        {
            SQLString sql = new SQLString("SELECT * FROM ListDialogTypes WHERE DialogType = [@DialogType]");
            sql.addString("@DialogType", sDialogType);
            Results rs = null;
            try
            {
                if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                    throw new ApplicationException("Unable to load list dialog type: " + sDialogType);
                DialogType = rs.FieldValueString("DialogType");
                Description = rs.FieldValueString("Description");
                ProcName = rs.FieldValueString("ProcName");
                IsProcType = rs.FieldValueBool("IsProcType");
                BranchFilter = rs.FieldValueString("BranchFilter");
                DialogTitle = rs.FieldValueString("DialogTitle");
                InterfaceObjectID = rs.NZFieldValueInt("InterfaceObjectID");
                InterfaceObjectMode = rs.NZFieldValueInt("InterfaceObjectMode");
                InitQueryValues(rs.FieldValueString("SQLSelect"), rs.FieldValueString("SQLFrom"), rs.FieldValueString("SQLFromEx"), ProcName, rs.FieldValueString("ColumnString"));
            }
            finally
            {
                Connection.CloseResults(rs);
            }
        }

        public void InitQueryValues(string sSQLSelect, string sSQLFrom, string sSQLFromEx, string sProcName, string sColumnString)
        {
            SQLSelect = sSQLSelect ?? "";
            SQLFrom = sSQLFrom ?? "";
            SQLFromEx = sSQLFromEx ?? "";
            ProcName = sProcName ?? "";
            ColumnSettings = ParseColumnString(sColumnString);
        }

        /// <summary>Reads "Header,Align" pairs or "Header,Align,FormatHint" triples (ColumnStringEx).</summary>
        public static SortedList ParseColumnString(string sColumnString)
        {
            SortedList lst = new SortedList();
            if (string.IsNullOrEmpty(sColumnString))
                return lst;
            string[] parts = sColumnString.Split(',');
            int iStep = 2;
            // In a triple string the third entry is the (numeric) format hint, not the next header.
            int n;
            if (parts.Length >= 3 && int.TryParse(parts[2].Trim(), out n))
                iStep = 3;
            for (int i = 0; i + 1 < parts.Length; i += iStep)
            {
                ColumnInfo ci = new ColumnInfo();
                ci.ColumnName = parts[i].Trim();
                int iAlign;
                int.TryParse(parts[i + 1].Trim(), out iAlign);
                ci.Alignment = iAlign == 1 ? HorizontalAlignment.Right : iAlign == 2 ? HorizontalAlignment.Center : HorizontalAlignment.Left;
                int iHint;
                if (iStep == 3 && i + 2 < parts.Length && int.TryParse(parts[i + 2].Trim(), out iHint))
                    ci.FormatHint = (Format.DataFormatHint)iHint;
                lst.Add(lst.Count, ci);
            }
            return lst;
        }

        #region Web lists (the application server's list handler)
        /// <summary>The filter set of this dialog.</summary>
        public CoListDialogFilterSet Filters { get { return new CoListDialogFilterSet { DialogType = DialogType }; } }

        /// <summary>
        /// A filter state sent by a web list, a JSON array of rows {"field","ex","relation","datatype","from","to","logic"},
        /// as the saved filter XML (&lt;filter&gt;&lt;row&gt;...) that CoListDialogFilterSet reads; null or "" gives an empty filter.
        /// </summary>
        public static System.Xml.XmlDocument JSONFilterToXMLDoc(string sJSON)
        {
            var doc = new System.Xml.XmlDocument();
            var elFilter = doc.AppendChild(doc.CreateElement("filter"));
            if (string.IsNullOrEmpty(sJSON))
                return doc;
            var json = new System.Xml.XmlDocument();
            using (var rd = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(System.Text.Encoding.UTF8.GetBytes(sJSON), new System.Xml.XmlDictionaryReaderQuotas()))
                json.Load(rd);
            foreach (System.Xml.XmlElement item in json.DocumentElement.SelectNodes("item"))
            {
                System.Func<string, string> val = n => { var e = item.SelectSingleNode(n); return e == null ? "" : e.InnerText; };
                var row = elFilter.AppendChild(doc.CreateElement("row"));
                if (val("field").Length > 0)
                {
                    var f = (System.Xml.XmlElement)row.AppendChild(doc.CreateElement("field"));
                    f.SetAttribute("value", val("field"));
                    if (val("ex") == "1" || val("ex") == "true") f.SetAttribute("ex", "1");
                    var r = (System.Xml.XmlElement)row.AppendChild(doc.CreateElement("relation"));
                    r.SetAttribute("value", val("relation"));
                    r.SetAttribute("datatype", val("datatype").Length > 0 ? val("datatype") : "TEXT");
                    var v = (System.Xml.XmlElement)row.AppendChild(doc.CreateElement("values"));
                    v.SetAttribute("from", val("from"));
                    v.SetAttribute("to", val("to"));
                }
                var l = (System.Xml.XmlElement)row.AppendChild(doc.CreateElement("logic"));
                l.SetAttribute("value", val("logic"));
            }
            return doc;
        }

        /// <summary>A saved filter XML as the JSON rows JSONFilterToXMLDoc reads.</summary>
        public static string XMLFilterToJSON(string sXML)
        {
            var sb = new System.Text.StringBuilder("[");
            if (!string.IsNullOrEmpty(sXML))
            {
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml(sXML);
                System.Func<System.Xml.XmlNode, string, string, string> att = (row, n, a) => { var e = row.SelectSingleNode(n) as System.Xml.XmlElement; return e == null ? "" : e.GetAttribute(a); };
                foreach (System.Xml.XmlNode row in doc.DocumentElement.SelectNodes("row"))
                {
                    if (sb.Length > 1) sb.Append(',');
                    sb.Append('{');
                    string[][] pairs = {
                        new[] { "field", att(row, "field", "value") }, new[] { "ex", att(row, "field", "ex") },
                        new[] { "relation", att(row, "relation", "value") }, new[] { "datatype", att(row, "relation", "datatype") },
                        new[] { "from", att(row, "values", "from") }, new[] { "to", att(row, "values", "to") }, new[] { "logic", att(row, "logic", "value") } };
                    for (int i = 0; i < pairs.Length; i++)
                        sb.Append(i > 0 ? "," : "").Append('"').Append(pairs[i][0]).Append("\":\"").Append(pairs[i][1].Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
                    sb.Append('}');
                }
            }
            return sb.Append(']').ToString();
        }

        /// <summary>The list's query with the filter's condition (the extended FROM when the filter needs it).</summary>
        public SQLString GetFilteredQuery(System.Xml.XmlDocument docFilter)
        {
            bool bNeedFromEx = false;
            string sWhere = docFilter == null ? "" : Filters.CreateWhereStatementFromXML(docFilter.OuterXml, out bNeedFromEx);
            var sql = new SQLString(SQLSelect + " " + (bNeedFromEx && SQLFromEx.Length > 0 ? SQLFromEx : SQLFrom));
            if (sWhere.Length > 0)
                sql.Append(" WHERE " + sWhere);
            return sql;
        }

        /// <summary>The data field of a list column, by its position in SQLSelect or by its name.</summary>
        public string ColumnDataField(string sIndex)
        {
            return LookupFields.ColumnDataField(SQLSelect, sIndex);
        }
        #endregion
    }
}
