namespace DG.DB.Utils.ControlBL
{
    /// <summary>A column a list dialog can be filtered on (a row of ListDialogFilterColumns); shows as its display name.</summary>
    public class CoListDialogFilterColumn
    {
        public string ColumnKey = "";
        public string DisplayName = "";
        /// <summary>The expression the WHERE condition uses for the column.</summary>
        public string SQLAlias = "";
        public CoListDialogFilterSet.enmColumnType enmDataType = CoListDialogFilterSet.enmColumnType.TEXT;
        /// <summary>The column comes from the dialog's extended FROM (SQLFromEx).</summary>
        public bool UseExtendedFrom;

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
