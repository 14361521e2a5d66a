using System;
using System.Windows.Forms;
using DG.DB.Utils;
using static DG.Utils.Consts;

namespace DG.Utils.UI
{
    /// <summary>
    /// Base of the entity (record) dialogs. The public Add/Edit/View/Copy/Delete calls set the open
    /// mode and the record ID, check the rights on the form's secured objects and run the cycle the
    /// form overrides: ObjectLoad, ObjectToScreen, then (on OK/Apply) ScreenToObject, ObjectSave and
    /// ObjectPostSave; EntityDelete for deletes.
    /// </summary>
    public class DGFormEntity : DGFormBase
    {
        protected int _iID = Basic.IDNull;
        protected DialogOpenMode _enmOpenMode = DialogOpenMode.None;
        protected DGFormBase _frmParent;
        protected bool _bMultiAdd;
        /// <summary>ID of the last record saved in add mode; what Add returns.</summary>
        protected int _iIDLastAdded = Basic.IDNull;
        /// <summary>The control that gets the focus when the dialog opens.</summary>
        protected Control InitialControl;

        #region Overridables

        /// <summary>The secured objects (tables) whose rights the open mode needs.</summary>
        protected virtual string[] SecuredObjectGet()
        {
            return new string[0];
        }

        protected virtual void ObjectLoad()
        {
        }

        protected virtual void ObjectToScreen()
        {
        }

        protected virtual bool ScreenToObject()
        {
            return true;
        }

        protected virtual bool ObjectSave()
        {
            return true;
        }

        protected virtual void ObjectPostSave()
        {
        }

        protected virtual bool EntityDelete()
        {
            throw new NotImplementedException(GetNotImplementedMessage("Delete"));
        }

        protected virtual int GetFormCapsNonStatic()
        {
            return 0;
        }

        /// <summary>
        /// Screen to object (with validation), save, post-save. With Apply the dialog stays open on a
        /// fresh record.
        /// </summary>
        protected virtual bool ScreenValidateAndSave(bool bApplyClicked)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (!ScreenToObject())
                {
                    return false;
                }
                if (!ObjectSave())
                {
                    return false;
                }
                _iIDLastAdded = _iID;
                try
                {
                    ObjectPostSave();
                }
                catch (Exception ex)
                {
                    ErrMod.DisplayError(ex);
                }
                if (bApplyClicked)
                {
                    _iID = Basic.IDNull;
                    ObjectLoad();
                    ObjectToScreen();
                }
                return true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>A command from the form's other capabilities (CoOtherFormCaps).</summary>
        public virtual int OtherCommand(DGFormBase frmParent, string strKey, int lItemID)
        {
            throw new NotImplementedException(GetNotImplementedMessage("OtherCommand"));
        }

        public override void FormResetState(int iInterfaceObjectMode)
        {
            _iID = Basic.IDNull;
            _enmOpenMode = DialogOpenMode.None;
            _frmParent = null;
            _bMultiAdd = false;
            _iIDLastAdded = Basic.IDNull;
            base.FormResetState(iInterfaceObjectMode);
        }

        #endregion

        #region Entry points

        public virtual int Add(DGFormBase frmParent)
        {
            return Add(frmParent, false);
        }

        /// <returns>The ID of the last record added, or IDNull.</returns>
        public virtual int Add(DGFormBase frmParent, bool bMultiAdd)
        {
            return Add(frmParent, bMultiAdd, new object[0]);
        }

        public virtual int Add(DGFormBase frmParent, bool bMultiAdd, params object[] args)
        {
            CheckSecuredObjects(DG.DB.Utils.Core.CO_RIGHTS_ENUM.Create);
            OpenDialog(frmParent, Basic.IDNull, DialogOpenMode.Add, bMultiAdd);
            return _iIDLastAdded;
        }

        /// <returns>True when the record was saved.</returns>
        public virtual bool Edit(DGFormBase frmParent, int iID)
        {
            CheckSecuredObjects(DG.DB.Utils.Core.CO_RIGHTS_ENUM.Update);
            return OpenDialog(frmParent, iID, DialogOpenMode.Edit, false);
        }

        public virtual void View(DGFormBase frmParent, int iID)
        {
            CheckSecuredObjects(DG.DB.Utils.Core.CO_RIGHTS_ENUM.READ);
            OpenDialog(frmParent, iID, DialogOpenMode.View, false);
        }

        /// <summary>Opens the record as the template of a new one.</summary>
        /// <returns>The ID of the new record, or IDNull.</returns>
        public virtual int Copy(DGFormBase frmParent, int iID)
        {
            CheckSecuredObjects(DG.DB.Utils.Core.CO_RIGHTS_ENUM.Create);
            OpenDialog(frmParent, iID, DialogOpenMode.CopyMode, false);
            return _iIDLastAdded;
        }

        /// <returns>True when the record was deleted.</returns>
        public virtual bool Delete(DGFormBase frmParent, int iID)
        {
            CheckSecuredObjects(DG.DB.Utils.Core.CO_RIGHTS_ENUM.Delete);
            _frmParent = frmParent;
            _iID = iID;
            _enmOpenMode = DialogOpenMode.OPEN_DELETE_MODAL;
            EnsureFormInitOnce();
            ObjectLoad();
            return EntityDelete();
        }

        public virtual int Merge(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(GetNotImplementedMessage("Merge"));
        }

        public virtual int Print(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(GetNotImplementedMessage("Print"));
        }

        public virtual void Email(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(GetNotImplementedMessage("Email"));
        }

        public virtual int Queue(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(GetNotImplementedMessage("Queue"));
        }

        public virtual void Notes(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(GetNotImplementedMessage("Notes"));
        }

        #endregion

        private void CheckSecuredObjects(DG.DB.Utils.Core.CO_RIGHTS_ENUM enmRights)
        {
            foreach (string sObject in SecuredObjectGet())
            {
                DG.DB.Utils.Core.CheckRights(sObject, enmRights);
            }
        }

        /// <summary>Loads the record into the screen and shows the dialog modally.</summary>
        /// <returns>True when the dialog was closed with OK.</returns>
        private bool OpenDialog(DGFormBase frmParent, int iID, DialogOpenMode enmOpenMode, bool bMultiAdd)
        {
            _frmParent = frmParent;
            _iID = iID;
            _enmOpenMode = enmOpenMode;
            _bMultiAdd = bMultiAdd;
            _iIDLastAdded = Basic.IDNull;

            EnsureFormInitOnce();
            ObjectLoad();
            ObjectToScreen();

            if (InitialControl != null)
            {
                ActiveControl = InitialControl;
            }
            DialogResult = DialogResult.None;
            if (frmParent != null && frmParent.Visible)
            {
                ShowDialog(frmParent);
            }
            else
            {
                ShowDialog();
            }
            return DialogResult == DialogResult.OK;
        }
    }
}
