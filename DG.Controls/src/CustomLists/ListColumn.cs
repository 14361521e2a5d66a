/*
 * Declares what a list column exposes: its position, text, tag, width, alignment and format hint,
 * all settable except Index.
 */
using System.Windows.Forms;
using static DG.Common.Utils.Format;

namespace DG.Controls.CustomLists
{
    /// <summary>A column of a CustomVList (implemented by CustomVList.ListColumnInternal).</summary>
    public interface ListColumn
    {
        int DisplayIndex { get; set; }
        int Index { get; }
        string Text { get; set; }
        object Tag { get; set; }
        int Width { get; set; }
        HorizontalAlignment TextAlign { get; set; }
        /// <summary>
        /// CreateColumnsOnList copies this from the dialog definition; the hints are flags and can
        /// be combined.
        /// </summary>
        DataFormatHint FormatHint { get; set; }
    }
}
