/*
 * Hides or disables a combo box according to two security rights checked against its form. The
 * check runs again whenever the control's visibility or enabled state changes, and the background
 * turns grey while the control is disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DG.Controls
{
    //Handles FLS for combobox custom control with RightToModify and RightToView properties set in graphical Editor
    public class DGComboBox : ComboBox
    {
        [CategoryAttribute("RightToView"), DescriptionAttribute("Required security right to view this control")]
        public long RightToView { get; set; }

        [CategoryAttribute("RightToModify"), DescriptionAttribute("Required security right to modify this control")]
        public long RightToModify { get; set; }

        /// <summary>
        /// This check can only turn the control off, because each test runs only while the control
        /// is still visible or enabled. Setting both rights to -1 skips all checks, and nothing is
        /// checked in the designer or while the control has no form.
        /// </summary>
        public void CheckFLS()
        {
            if (RightToModify == -1 && RightToView == -1) return;

            Form outerForm = this.FindForm();
            if (outerForm == null || this.DesignMode) return;

            //if user doesn't have either rights, hide the control
            if (this.Visible && !(FieldLevelSecurity.IsUserAuthorized(RightToModify, outerForm) || FieldLevelSecurity.IsUserAuthorized(RightToView, outerForm)))
            {
                this.Visible = false;
                this.Invalidate();
            }

            //if user doesn't have modify rights, disable the control
            if (this.Enabled && !(FieldLevelSecurity.IsUserAuthorized(RightToModify, outerForm)) && !(this.DesignMode))
            {
                this.Enabled = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The check runs before the base raises EnabledChanged, so an attempt to enable the
        /// control is undone at once. When CheckFLS sets Enabled to false, the nested call finds
        /// the control already disabled and stops there.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            CheckFLS();

            base.OnEnabledChanged(e);

            this.BackColor = (this.Enabled) ? SystemColors.Window : SystemColors.Control;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            CheckFLS();

            base.OnVisibleChanged(e);
        }
    }
}
