/*
 * Contract for an add-in shown modally over an owner window.
 */
using System.Windows.Forms;

namespace solvoFen
{
    public interface IAddin
    {
        DialogResult ShowDialog(IWin32Window owner);
    }
}
