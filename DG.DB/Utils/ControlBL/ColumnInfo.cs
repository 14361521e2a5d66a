using System.Windows.Forms;
using DG.Common.Utils;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>One column of a list or lookup definition (an entry of its ColumnString).</summary>
    public class ColumnInfo
    {
        public const int DefaultColumnWidth = 100;

        public string ColumnName = "";
        public int ColumnWidth = DefaultColumnWidth;
        public HorizontalAlignment Alignment = HorizontalAlignment.Left;
        public Format.DataFormatHint FormatHint;
        /// <summary>Free for the control that shows the column (the lookup keeps the column's select expression here).</summary>
        public object Tag;
    }
}
