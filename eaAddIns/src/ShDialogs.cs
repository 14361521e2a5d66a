/*
 * Maps numeric form IDs to add-in edit dialogs, creating dialog instances and reporting their
 * capability values through the IFormFactory interface. The instance methods forward to static Sh_
 * counterparts, and both static paths go through Sh_GetFormRefFromFormID. That method checks a
 * static dictionary shared by all instances and, on a miss, builds a DGFormReference from a switch
 * over the known form-ID constants, holding a constructor lambda and the caps delegates that
 * dialog class offers. Most cases store the new entry so later lookups reuse it. Unknown IDs give
 * no reference, which callers turn into a null dialog or caps of 0.
 */
using DG.EA.UI;
using DG.Utils.UI;
using System.Collections.Generic;

namespace eaAddIns
{
    internal class ShDialogs : IFormFactory
    {
        #region Members

        const string ME_NAME = "ShDialogs";

        /// <summary>
        /// Dictionary που χρησιμοποιείται για τους ορισμούς των παραθύρων εισαγωγής/επεξεργασίας.
        /// </summary>
        private static Dictionary<int, DGFormReference> _lstFormReference = new Dictionary<int, DGFormReference>();

        #endregion Members

        #region clsFormDefinition [Class]

        /// <summary>
        /// Κλάσση που χρησιμοποιείται για αποθήκευση στοιχείων κάθε ορισμού παραθύρου.
        /// </summary>
        private class DGFormReference
        {
            /// <summary>
            /// Key under which the entry is built; lookups use the dictionary key, not this field.
            /// </summary>
            internal int iFormID;
            /// <summary>
            /// Parameterless fallback for caps; left null for dialogs that expose no caps method.
            /// </summary>
            internal FormCapsDelegate GetFormCaps;
            /// <summary>
            /// Preferred caps source, used only when the caller also passes a non-null
            /// objOtherFormCaps.
            /// </summary>
            internal FormCapsExDelegate GetFormCapsEx;
            /// <summary>
            /// Set in every case of the switch that returns a reference, and invoked without a null
            /// check when a dialog is requested.
            /// </summary>
            public FormCreatorDelegate NewInstance;
        }
        /// <summary>
        /// Shape of the static caps method a dialog class exposes, returning its caps as an int.
        /// </summary>
        internal delegate int FormCapsDelegate();
        /// <summary>
        /// Extended caps signature that also receives the caller's other-caps object, its source
        /// and the interface object mode.
        /// </summary>
        internal delegate int FormCapsExDelegate(DG.Utils.UI.CoOtherFormCaps objOtherFormCaps, DG.Utils.UI.CoOtherFormCaps.eOtherFormCapsSource oSource, int iInterfaceObjectMode);
        /// <summary>
        /// Factory returning a new dialog instance each time it is called.
        /// </summary>
        internal delegate DGFormBase FormCreatorDelegate();

        #endregion clsFormDefinition [Class]

        #region Form Caps

        /// <summary>
        /// Επιστρέφει τις ιδιότητες ενός παραθύρου εισαγωγής/επεξεργασίας.
        /// </summary>
        /// <param name="lFormID"> System Form ID </param>
        public static int Sh_GetFormCapsFromFormID(int lFormID, int iInterfaceObjectMode, CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource)
        {
            // Stays 0 when the ID is unknown or the reference has neither caps delegate, as for
            // frmSCQContractDetailEdit.
            int iFormCaps = 0;
            DGFormReference cFormReference = Sh_GetFormRefFromFormID(lFormID);
            if (cFormReference != null)
            {
                // GetFormCapsEx is chosen only when both it and objOtherFormCaps are non-null;
                // otherwise GetFormCaps is tried. For frmSADeviceItemEdit, which has no
                // GetFormCapsEx, the plain GetFormCaps is used even when objOtherFormCaps is
                // supplied.
                if (cFormReference.GetFormCapsEx != null
                    && objOtherFormCaps != null)
                    iFormCaps = cFormReference.GetFormCapsEx(objOtherFormCaps, oSource, iInterfaceObjectMode);
                else if (cFormReference.GetFormCaps != null)
                    iFormCaps = cFormReference.GetFormCaps();
            }

            return iFormCaps;
        }

        /// <summary>
        /// Επιστρέφει τις ιδιότητες ενός παραθύρου εισαγωγής/επεξεργασίας.
        /// </summary>
        public int GetFormCapsFromFormID(int lFormID, int iInterfaceObjectMode, DG.Utils.UI.CoOtherFormCaps objOtherFormCaps, DG.Utils.UI.CoOtherFormCaps.eOtherFormCapsSource oSource)
        {
            // Lets the IFormFactory path reach the same static lookup used by Sh_ callers.
            return Sh_GetFormCapsFromFormID(lFormID, iInterfaceObjectMode, objOtherFormCaps, oSource);
        }

        #endregion Form Caps

        #region Get Forms

        /// <summary>
        /// Επιστρέφει το instance ενός παραθύρου εισαγωγής/επεξεργασίας βάση του συστημικού ID του.
        /// </summary>
        /// <param name="iFormID"> System Form ID </param>
        public DG.Utils.UI.DGFormBase GetFormFromFormID(int iFormID, int iInterfaceObjectMode)
        {
            // Forwards to the static version so both entry points share one creation path.
            return Sh_GetFormFromFormID(iFormID, iInterfaceObjectMode);
        }

        /// <summary>
        /// Returns null for an unknown ID; otherwise a newly built dialog, with its interface
        /// object mode set when the mode is positive.
        /// </summary>
        public static DGFormBase Sh_GetFormFromFormID(int iFormID, int iInterfaceObjectMode)
        {
            DGFormBase cDialog = null;

            DGFormReference cFormReference = Sh_GetFormRefFromFormID(iFormID);
            if (cFormReference != null)
            {
                // The cached reference holds only the factory delegate, so each call yields a
                // separate dialog instance.
                cDialog = cFormReference.NewInstance();
                // A mode of 0 or below leaves the dialog's default mode. A positive mode is passed on
                // through IFormEx, which every dialog made here implements.
                if (iInterfaceObjectMode > 0)
                {
                    ((IFormEx)cDialog).Ex.InterfaceObjectMode = iInterfaceObjectMode;
                }
            }

            return cDialog;
        }

        #endregion Get Forms

        #region Utility

        /// <summary>
        /// Επιστρέφει τον ορισμό ενός παραθύρου εισαγωγής/επεξεργασίας βάση του συστημικού ID του παραθύρου.
        /// </summary>
        /// <param name="iFormID"> System Form ID </param>
        private static DGFormReference Sh_GetFormRefFromFormID(int iFormID)
        {
            DGFormReference cFormReference;

            // A hit returns the stored reference without rebuilding its delegates.
            if (_lstFormReference.ContainsKey(iFormID))
            {
                cFormReference = _lstFormReference[iFormID];
            }
            else
            {
                // Built before the switch so each case only has to fill in its delegates.
                cFormReference = new DGFormReference();
                cFormReference.iFormID = iFormID;
                // Each case wires NewInstance and whichever of GetFormCaps and GetFormCapsEx the
                // dialog class provides; a missing delegate stays null and changes how caps are
                // resolved.
                switch (iFormID)
                {
                    case CoConsts.SH_IO_frmSCQContractEdit:
                        cFormReference.NewInstance = ()=> {return new frmSCQContractEdit(); };
                        cFormReference.GetFormCaps = frmSCQContractEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmSCQContractEdit.GetFormCapsEx;
                        // Add cannot meet a duplicate key here, because this branch runs only
                        // after ContainsKey found no entry for iFormID.
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmSCQContractStatusEdit:
                        cFormReference.NewInstance = () => { return new frmSCQContractStatusEdit(); };
                        cFormReference.GetFormCaps = frmSCQContractStatusEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmSCQContractStatusEdit.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    // Only GetFormCaps is wired, so caps for this dialog never go through the
                    // extended path.
                    case CoConsts.SH_IO_frmSADeviceItemEdit:
                        cFormReference.NewInstance = () => { return new frmSADeviceItemEdit(); };
                        cFormReference.GetFormCaps = frmSADeviceItemEdit.GetFormCaps;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;

                    // No caps delegates are wired, so caps for this ID come back as 0.
                    case CoConsts.SH_IO_frmSCQContractDetailEdit:
                        cFormReference.NewInstance = () => { return new frmSCQContractDetailEdit(); };
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmSCQContractMeterGroupEdit:
                        cFormReference.NewInstance = () => { return new frmSCQContractMeterGroupEdit(); };
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmSCQContractMeterEdit:
                        cFormReference.NewInstance = () => { return new frmSCQContractMeterEdit(); };
                        break;
                    case CoConsts.SH_IO_frmGLBudgetEdit:
                        cFormReference.NewInstance = () => { return new frmGLBudgetEdit(); };
                        cFormReference.GetFormCaps = frmGLBudgetEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmGLBudgetEdit.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmGLBudgetDetailEdit:
                        cFormReference.NewInstance = () => { return new frmGLBudgetDetailEdit(); };
                        cFormReference.GetFormCaps = frmGLBudgetDetailEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmGLBudgetDetailEdit.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmAPQVoucherEdit:
                        cFormReference.NewInstance = () => { return new frmAPQVoucherEdit(); };
                        cFormReference.GetFormCaps = frmAPQVoucherEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmAPQVoucherEdit.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmSIFEditManCode:
                        // This dialog class lives in the SifImport namespace, unlike the others in
                        // this switch.
                        cFormReference.NewInstance = () => { return new SifImport.frmEditManCode(); };
                        cFormReference.GetFormCaps = SifImport.frmEditManCode.GetFormCaps;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;

                    //Warehouses
                    case CoConsts.SH_IO_frmICWarehouseSequencingRuleEdit:
                        cFormReference.NewInstance = () => { return new frmICWarehouseSequencingRuleEdit(); };
                        cFormReference.GetFormCaps = frmICWarehouseSequencingRuleEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmICWarehouseSequencingRuleEdit.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;

                    case CoConsts.SH_IO_frmICWarehouseSequencingRuleAssignmentEdit:
                        cFormReference.NewInstance = () => { return new frmICWarehouseSequencingRuleAssignmentEdit(); };
                        cFormReference.GetFormCaps = frmICWarehouseSequencingRuleAssignmentEdit.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmICWarehouseSequencingRuleAssignmentEdit.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;

                    //AccTransfer
                    case CoConsts.SH_IO_frmAccTransferWarehouses:
                        cFormReference.NewInstance = () => { return new frmAccTransferWarehouses(); };
                        cFormReference.GetFormCaps = frmAccTransferWarehouses.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmAccTransferWarehouses.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    case CoConsts.SH_IO_frmAccTransfers:
                        cFormReference.NewInstance = () => { return new frmAccTransfers(); };
                        cFormReference.GetFormCaps = frmAccTransfers.GetFormCaps;
                        cFormReference.GetFormCapsEx = frmAccTransfers.GetFormCapsEx;
                        _lstFormReference.Add(iFormID, cFormReference);
                        break;
                    

                    // For an unrecognised ID nothing is stored and the half-built reference is
                    // dropped, so each later request for that ID runs the switch again and again
                    // returns null.
                    default:
                        cFormReference = null;
                        break;
                }
            }
            // Returns either the cached entry, a newly wired one, or null for an unknown ID.
            return cFormReference;
        }

        #endregion Utility

        #region IFormFactory Members

        public int[] FormsListGet()
        {
            return null;
        }

        #endregion
    }
}
