using System;
using System.Windows.Forms;
using DG.Controls.CustomLists;

namespace DG.Utils.UI
{
    /// <summary>
    /// Base of every client form. FormInitOnce runs once per instance: when FormManager hands the form
    /// out, or at the latest when the form first loads.
    /// </summary>
    public class DGFormBase : Form
    {
        /// <summary>Capability bits a form reports to the list dialogs and lookups.</summary>
        [Flags]
        public enum FormCaps
        {
            fcCapNew = 1, fcCapEdit = 2, fcCapDelete = 4, fcCapCopy = 8, fcCapPrint = 16, fcCapView = 32,
            fcCapMerge = 64, fcCapEmail = 128, fcCapOther = 256, fcCapNotes = 512, fcCapQueue = 1024,
            fcCapOtherFormCaps = 2048, fcCapAttachments = 4096,
        }

        private bool _bFormInitOnceDone;
        protected int _iInterfaceObjectMode;

        /// <summary>A fresh instance of the same form.</summary>
        public virtual DGFormBase NewInstance
        {
            get { return (DGFormBase)Activator.CreateInstance(GetType()); }
        }

        /// <summary>True when one instance may serve several records one after another.</summary>
        public virtual bool SupportsReuse
        {
            get { return false; }
        }

        /// <summary>One-time set-up of the form (icons, localization, lookups).</summary>
        public virtual void FormInitOnce()
        {
        }

        /// <summary>Clears per-use state so the instance can be used again.</summary>
        public virtual void FormResetState(int iInterfaceObjectMode)
        {
            _iInterfaceObjectMode = iInterfaceObjectMode;
            DialogResult = DialogResult.None;
        }

        /// <summary>The list of entities the form shows, if it is a list form.</summary>
        public virtual DBCustomVList EntityList
        {
            get { return null; }
        }

        /// <summary>A disposed form lets go of the forms it owns first: on Mono a forgotten owned form, finalized later,
        /// would otherwise take itself off this disposed owner and lay it out again.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (Form f in OwnedForms) f.Owner = null;
            base.Dispose(disposing);
        }

        /// <summary>Runs FormInitOnce the first time only.</summary>
        public void EnsureFormInitOnce()
        {
            if (!_bFormInitOnceDone)
            {
                _bFormInitOnceDone = true;
                FormInitOnce();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            EnsureFormInitOnce();
            base.OnLoad(e);
        }

        protected string GetNotImplementedMessage(string sMethod)
        {
            return GetType().Name + "." + sMethod + " is not available for this form.";
        }
    }
}
