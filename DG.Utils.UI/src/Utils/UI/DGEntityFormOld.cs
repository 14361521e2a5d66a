namespace DG.Utils.UI
{

    using System;

    /// <summary>
    /// Base for entity forms: each action throws NotImplementedException until a subclass overrides
    /// it.
    /// </summary>
    [Obsolete("This base class is obsoleted by DG.Utils.UI.DGFormEntity.  Don't use it in new code.", false)]
    public class DGEntityFormOld : DGFormBase
    {
        protected DGFormBase _frmParent;

        /// <summary>
        /// Clears the parent reference before the base reset, so the form keeps no link to its
        /// caller.
        /// </summary>
        public override void FormResetState(int iInterfaceObjectMode)
        {
            _frmParent = null;
            base.FormResetState(iInterfaceObjectMode);
        }

        /// <summary>
        /// Shows the "view" interface for this entity
        /// </summary>
        /// <param name="frmParent">The parent form that is calling View</param>
        /// <param name="iID">The ID for the item to be viewed</param>
        public virtual int View(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(this.GetNotImplementedMessage("View"));
        }

        /// <summary>
        ///     Shows the "edit" interface for this entity
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Edit</param>
        /// <param name="iID">The ID for the item to be edited</param>
        public virtual int Edit(DGFormBase frmParent, int iID)
        {
            throw new NotImplementedException(this.GetNotImplementedMessage("Edit"));
        }

        /// <summary>
        ///     Shows the "edit copy" interface for this entity
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Copy</param>
        /// <param name="iID">The ID for the item to be copied</param>
        public virtual int Copy(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Copy"));
        }

        /// <summary>
        ///     Shows the "Merge" interface for this entity
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Merge</param>
        /// <param name="iID">The ID for the item to be merged</param>
        public virtual int Merge(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Merge"));
        }

        /// <summary>
        ///     Deletes the item indicated through an RFC.
        /// </summary>
        /// <param name="lItemID">The ID of the item to delete</param>
        public virtual int Delete(DGFormBase frmParent, int lItemID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Delete"));
        }

        /// <summary>
        ///     Deletes the item indicated through an RFC.
        /// </summary>
        /// <param name="lItemID">The ID of the item to delete</param>
        public virtual bool Delete(DGFormBase frmParent, int lItemID, string ItemText, string ItemName, bool bConfirm, string ConfirmTitle)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Delete"));
        }

        /// <summary>
        ///     Prints the indicated item (version for lists)
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Print</param>
        /// <param name="iID">The ID for the item to be printed</param>
        public virtual int Print(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Print"));
        }

        /// <summary>
        ///     Prints the indicated item (version for lists)
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Print</param>
        /// <param name="iID">The ID for the item to be printed</param>
        /// <param name="iCopies">The number of copies to print</param>
        public virtual int Print(DGFormBase frmParent, int iID, int iCopies)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Print"));
        }

        /// <summary>Emails the item with the passed ID</summary>
        /// <param name="frmParent">The parent form that is calling Email</param>
        /// <param name="iID">The ID of the item to be emailed</param>
        public virtual void Email(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Email"));
        }

        /// <summary>
        /// Sends the passed interface object to the document queue
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Queue</param>
        /// <param name="iID">The ID of the item to be queued</param>
        public virtual int Queue(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Queue"));
        }

        /// <summary>
        /// Show the "Add / Edit Notes" interface
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Notes</param>
        /// <param name="iID">The ID to the item</param>
        public virtual void Notes(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Notes"));
        }

        /// <summary>
        /// Show the "Add / Edit Attachment" interface
        /// </summary>
        /// <param name="frmParent">The parent form</param>
        /// <param name="iID">ID of the record</param>
        public virtual void Attachments(DGFormBase frmParent, int iID)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Attachments"));
        }

        /// <summary>
        ///     Shows the "add new" interface for this entity
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Add</param>
        public virtual int Add(DGFormBase frmParent)
        {
            // The single-argument Add forwards to the two-argument Add, so overriding
            // Add(frmParent, bMultiAdd) also covers this overload.
            return Add(frmParent, false);
        }

        /// <summary>
        ///     Shows the "add new" interface for this entity
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Add</param>
        /// <param name="bMultiAdd">True to add multiple objects</param>
        public virtual int Add(DGFormBase frmParent, bool bMultiAdd)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Add"));
        }

        /// <summary>
        ///     Shows the "add new" interface for this entity passing in custom arguments.  Used by non standard add forms.
        /// </summary>
        /// <param name="frmParent">The parent form that is calling Add</param>
        /// <param name="bMultiAdd">True to add multiple objects</param>
        public virtual int Add(DGFormBase frmParent, bool bMultiAdd, params object[] args)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("Add"));
        }

        /// <summary>
        ///     Retrieves and sets the Reference and TransactionTypeID for the given
        ///     entity type (e.g. invoice, proposal) and ID.
        /// </summary>
        /// <param name="lItemID">ID of the item</param>
        /// <param name="lTransactionTypeID">Type of transaction (e.g. Invoice, Quote).</param>
        /// <param name="strReference">The end user reference of the entity</param>
        public virtual void GetTransactionTypeIDAndReference(int lItemID, ref int lTransactionTypeID, ref string strReference)
        {
            throw new System.NotImplementedException(this.GetNotImplementedMessage("GetTransactionTypeIDAndReference"));
        }

        /// <summary>
        /// Called when a custom action is added to the OtherFormCaps collection via 
        /// <see cref="CoOtherFormCaps.Add(string,string,int)"/>
        /// </summary>
        public virtual int OtherCommand(DGFormBase frmParent, string strKey, int lItemID)
        {
            // Gets the FormCap key of custom actions that none of the standard methods handle.
            throw new System.NotImplementedException(this.GetNotImplementedMessage("OtherCommand"));
        }
    }
}
