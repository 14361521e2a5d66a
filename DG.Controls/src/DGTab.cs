using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>A tab page of a DGTabControl.</summary>
    public class DGTab : TabPage
    {
    }
}
