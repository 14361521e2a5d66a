using DG.Controls.CustomLists;
using DG.DB.Utils.ControlBL;

namespace DG.EA.UI
{
    /// <summary>Puts the columns of a list-dialog definition on a list.</summary>
    public static class CoListDialogUtils
    {
        /// <summary>
        /// One list column per definition column, in order. A column hinted as the check column
        /// gives the list its check boxes, under that header, instead of a list column (the rows carry it
        /// ahead of the display fields).
        /// </summary>
        public static void CreateColumnsOnList(CustomVList lst, CoListDialog oDlgType)
        {
            lst.Columns.Clear();
            foreach (ColumnInfo ci in oDlgType.ColumnSettings.Values)
            {
                if (DG.Common.Utils.Enum.HasFlag(ci.FormatHint, DG.Common.Utils.Format.DataFormatHint.Checkbox))
                {
                    lst.CheckColumnText = ci.ColumnName;
                    lst.CheckBoxes = true;
                    continue;
                }
                ListColumn col;
                if (lst is CustomList)
                {
                    ((CustomList)lst).ColumnAdd(ci.ColumnName, ci.ColumnWidth, ci.Alignment);
                    col = lst.Columns[lst.Columns.Count - 1];
                }
                else
                    col = lst.Columns.Add(ci.ColumnName, ci.ColumnWidth, ci.Alignment);
                col.FormatHint = ci.FormatHint;
            }
        }
    }
}
