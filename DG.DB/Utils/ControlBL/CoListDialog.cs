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
    }
}
