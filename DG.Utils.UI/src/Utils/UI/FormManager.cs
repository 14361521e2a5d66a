using System.Collections.Generic;
using System.Windows.Forms;

namespace DG.Utils.UI
{
    /// <summary>
    /// Hands out entity forms by form ID through the registered form factories (the application's
    /// own first, then the alternates an add-in registers), and shows, hides and unloads forms.
    /// </summary>
    public static class FormManager
    {
        private static IFormFactory _oFormFactory;
        private static readonly List<IFormFactory> _colAlternateFactories = new List<IFormFactory>();

        public static void Init(IFormFactory oFormFactory)
        {
            _oFormFactory = oFormFactory;
        }

        public static void AddAlternateFormFactory(IFormFactory oFormFactory)
        {
            _colAlternateFactories.Add(oFormFactory);
        }

        public static void ClearAlternateFormFactories()
        {
            _colAlternateFactories.Clear();
        }

        private static IEnumerable<IFormFactory> Factories()
        {
            if (_oFormFactory != null)
            {
                yield return _oFormFactory;
            }
            foreach (IFormFactory oFactory in _colAlternateFactories.ToArray())
            {
                yield return oFactory;
            }
        }

        public static DGFormBase GetForm(int iFormID)
        {
            return GetForm(iFormID, 0);
        }

        /// <summary>A new, initialised instance of the form, or null when no factory knows the ID.</summary>
        public static DGFormBase GetForm(int iFormID, int iInterfaceObjectMode)
        {
            foreach (IFormFactory oFactory in Factories())
            {
                DGFormBase frm = oFactory.GetFormFromFormID(iFormID, iInterfaceObjectMode);
                if (frm != null)
                {
                    frm.EnsureFormInitOnce();
                    return frm;
                }
            }
            return null;
        }

        /// <summary>The capability bits of the form (0 when unknown); fills objOtherFormCaps.</summary>
        public static int GetFormCaps(int iFormID, int iInterfaceObjectMode, CoOtherFormCaps objOtherFormCaps,
            CoOtherFormCaps.eOtherFormCapsSource enumSource)
        {
            foreach (IFormFactory oFactory in Factories())
            {
                int iCaps = oFactory.GetFormCapsFromFormID(iFormID, iInterfaceObjectMode, objOtherFormCaps, enumSource);
                if (iCaps != 0)
                {
                    return iCaps;
                }
            }
            return 0;
        }

        /// <summary>Ends the form's modal loop (or hides it) with the given result.</summary>
        public static void FormHide(Form frm, DialogResult enmResult)
        {
            frm.DialogResult = enmResult;
            if (!frm.Modal)
            {
                frm.Hide();
            }
        }

        /// <summary>True unless the form was closed with OK or Yes.</summary>
        public static bool FormIsCanceled(Form frm)
        {
            return frm.DialogResult != DialogResult.OK && frm.DialogResult != DialogResult.Yes;
        }

        public static bool FormIsLoaded(Form frm)
        {
            return frm != null && !frm.IsDisposed;
        }

        /// <summary>Closes and disposes the form; null or already unloaded forms are ignored.</summary>
        public static void FormUnload(Form frm)
        {
            if (FormIsLoaded(frm))
            {
                if (frm.Visible && !frm.Modal)
                {
                    frm.Close();
                }
                frm.Dispose();
            }
        }
    }
}
