using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>Check box with field-level security (hidden without the view right, disabled without the modify right).</summary>
    public class DGCheckBox : CheckBox
    {
        [Category("RightToView"), Description("Required security right to view this control")]
        public long RightToView { get; set; }

        [Category("RightToModify"), Description("Required security right to modify this control")]
        public long RightToModify { get; set; }

        public void CheckFLS()
        {
            // -1 in both rights turns the check off; without a form there is nothing to check against.
            if ((RightToModify == -1 && RightToView == -1) || this.FindForm() == null || this.DesignMode)
                return;
            if (this.Visible && !FieldLevelSecurity.IsUserAuthorized(RightToModify, this.FindForm())
                && !FieldLevelSecurity.IsUserAuthorized(RightToView, this.FindForm()))
                this.Visible = false;
            if (this.Enabled && !FieldLevelSecurity.IsUserAuthorized(RightToModify, this.FindForm()))
                this.Enabled = false;
        }

        // Mono's Checked setter raises CheckedChanged only, where .NET raises CheckStateChanged too (the forms handle
        // that one): each new state raises CheckStateChanged once, whichever way it was set.
        private CheckState _enmStateRaised = CheckState.Unchecked;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (CheckState != _enmStateRaised)
                OnCheckStateChanged(e);
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            if (CheckState == _enmStateRaised)
                return;
            _enmStateRaised = CheckState;
            base.OnCheckStateChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            CheckFLS();
            base.OnEnabledChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            CheckFLS();
            base.OnVisibleChanged(e);
        }
    }
}
