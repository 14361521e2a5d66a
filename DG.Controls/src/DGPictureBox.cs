/*
 * A plain PictureBox subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace DG.Controls
{
    public class DGPictureBox : PictureBox
    {
    }
}
