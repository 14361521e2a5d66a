/*
 * Declares what a list row exposes: its list, bounds, selection and check state, index, name, tag
 * and fields.
 */
using System.Drawing;

namespace DG.Controls.CustomLists
{
    /// <summary>A row of a CustomVList (implemented by CustomVList.ListRowInternal).</summary>
    public interface ListRow
    {
        CustomVList ParentList { get; }
        Rectangle RowBounds { get; }
        bool Selected { get; set; }
        /// <summary>
        /// The list shows check boxes when a definition column carries the Checkbox hint.
        /// </summary>
        bool Checked { get; set; }
        int Index { get; }
        string Name { get; }
        object Tag { get; set; }
        /// <summary>
        /// The row's colours and font can only be set through this interface, not read.
        /// </summary>
        Color ForeColor { set; }
        Color BackColor { set; }
        Font Font { set; }
        void EnsureVisible();
        CustomVList.ListFieldCollection Fields { get; }
    }
}
