/*
 * Declares two contracts: one for objects that can localize themselves, optionally suppressing
 * layout, and one for a form factory that maps integer form IDs to forms, capability values and a
 * list of IDs.
 */
using System.Windows.Forms;

namespace DG.Utils.UI
{
	public interface IDGLocalize
	{
		void Localize(bool bSuppressLayout);
	}

    /// <summary>
    /// A modular interface for managing forms.
    /// </summary>
    public interface IFormFactory
    {
        DGFormBase GetFormFromFormID(int iFormID, int iInterfaceObjectMode);
        int GetFormCapsFromFormID(int iFormID, int iInterfaceObjectMode, CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource enumSource);
        int[] FormsListGet();
    }
}
