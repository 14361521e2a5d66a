/*
 * Declares what a list cell exposes: its owning row, bounds, text, image key, tag, colours and
 * font. All of these can be set except ParentRow, Bounds and DrawText.
 */
using System.Drawing;

namespace DG.Controls.CustomLists
{
    /// <summary>A field (cell) of a ListRow (implemented by CustomVList.ListFieldInternal).</summary>
    public interface ListField
    {
        ListRow ParentRow { get; }
        Rectangle Bounds { get; }
        string Text { get; set; }
        string DrawText { get; }
        string ImageKey { get; set; }
        object Tag { get; set; }
        Color ForeColor { get; set; }
        Color BackColor { get; set; }
        Font Font { get; set; }
    }
}
