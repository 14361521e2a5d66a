/*
 * Extends a radio button in four ways. It hides or disables itself from two security rights,
 * rechecked on every Visible or Enabled change. It lets callers set Checked without raising
 * CheckedChanged and raise that event later. It raises PreClick before each click except those
 * arising inside focus entry. With AutoSize on, it sizes itself around its text, wrapped at
 * WordWrapWidth when that is positive.
 */
using System;
using System.Windows.Forms;

namespace DG.Controls
{
    public class DGRadioButton : RadioButton
    {
        #region Security
        [System.ComponentModel.Category( "RightToView" ),
        System.ComponentModel.Description( "Required security right to view this control" )]
        public Int64 RightToView
        {
            get;
            set;
        }
        [System.ComponentModel.Category( "RightToModify" ),
        System.ComponentModel.Description( "Required security right to modify this control" )]
        public Int64 RightToModify
        {
            get;
            set;
        }
        //**********************************************************
        public void CheckFLS()
        {
            // Checks are skipped only when both rights are -1; the auto-properties start at 0, so
            // a new button is checked unless both are set to -1.
            if (RightToModify != -1 || RightToView != -1)
            {
                if (this.FindForm() != null)
                {
                    // Hide this control if we're not allowed to see it at all.
                    if (!this.DesignMode && this.Visible && !FieldLevelSecurity.IsUserAuthorized( RightToModify, this.FindForm() )
                        && !FieldLevelSecurity.IsUserAuthorized( RightToView, this.FindForm() ))
                    {
                        // Setting Visible re-enters CheckFLS through OnVisibleChanged, but
                        // this.Visible is then false, so the recursion stops at once; Enabled
                        // below behaves the same way.
                        this.Visible = false;
                        this.Invalidate();
                    }
                    //disable if not privileged to modify
                    if (!this.DesignMode && this.Enabled && !FieldLevelSecurity.IsUserAuthorized( RightToModify, this.FindForm() ))
                    {
                        this.Enabled = false;
                        this.Invalidate();
                    }
                }
            }
        }
        protected override void OnEnabledChanged( System.EventArgs e )
        {
            CheckFLS();
            base.OnEnabledChanged( e );
        }
        protected override void OnVisibleChanged( System.EventArgs e )
        {
            CheckFLS();
            base.OnVisibleChanged( e );
        }
        #endregion
        //**********************************************************
        public DGRadioButton() : base()
        {
            this.UseCompatibleTextRendering = false;
        }
        private bool _bCheckProtected;
        protected override void OnCheckedChanged(EventArgs e)
        {
            // While CheckedSetProtected runs, CheckedChanged handlers are not notified.
            if (!_bCheckProtected)
            {
                base.OnCheckedChanged (e);
            }
        }
        public void CheckedSetProtected(bool bChecked)
        {
            try
            {
                // The finally block resets the flag even if setting Checked throws, so later
                // changes are not silenced.
                _bCheckProtected = true;
                Checked = bChecked;
            }
            finally
            {
                _bCheckProtected = false;
            }
        }
        /// <summary>
        /// Raises the event that CheckedSetProtected held back, so a caller can first set several
        /// buttons and then notify for each one.
        /// </summary>
        public void FireCheckedChanged()
        {
            OnCheckedChanged(new EventArgs());
        }
        private bool _bPreClickProtected;
        public event EventHandler PreClick;
        protected override void OnClick(EventArgs e)
        {
            // PreClick is skipped for any click raised from within base.OnEnter, so only clicks
            // outside focus entry reach PreClick handlers.
            if (!_bPreClickProtected)
            {
                if(PreClick != null)
                {
                    PreClick(this, e);
                }
            }
            base.OnClick (e);
        }
        protected override void OnEnter(EventArgs e)
        {
            try
            {
                _bPreClickProtected = true;
                base.OnEnter (e); 
            }
            finally
            {
                _bPreClickProtected= false;
            }
        }
        protected override bool ProcessMnemonic(char charCode)
        {
            // A matching mnemonic only moves focus and claims the key; it does not check the
            // button itself.
            if (this.Visible && this.Enabled && Control.IsMnemonic(charCode, this.Text))
            {
                this.Focus();
                return true;
            }
            return false;
        }
        private int _iWordWrapWidth;
        [System.ComponentModel.DefaultValue(0),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public int WordWrapWidth
        {
            get { return _iWordWrapWidth; }
            set
            { _iWordWrapWidth = value; Invalidate(); }
        }
        private System.Drawing.Rectangle GetContentRect()
        {
            return GetContentRect(null);
        }
        /// <summary>
        /// With text, measures it, limited to WordWrapWidth when positive. Without text, uses the
        /// current size less padding and the same 30 and 4 pixels added back in GetPreferredSize.
        /// </summary>
        private System.Drawing.Rectangle GetContentRect(System.Drawing.Graphics g)
        {
            System.Drawing.Rectangle r = System.Drawing.Rectangle.Empty;
            if (Text.Length > 0)
            {
                TextFormatFlags flags = Utils.GetFormatFlags(this, false);
                // A height of 0 leaves the height free, while the width bounds the measured text.
                if (_iWordWrapWidth > 0)
                {
                    r.Size = new System.Drawing.Size(_iWordWrapWidth, 0);
                    r.Size = System.Windows.Forms.TextRenderer.MeasureText(Text, Font, r.Size, flags);
                }
                else
                {
                    r.Size = System.Windows.Forms.TextRenderer.MeasureText(Text, Font, r.Size, flags);
                }
            }
            else
            {
                System.Drawing.Size size = Size;
                // Example: a 120x24 button with no padding and no text gives a 90x20 content rect.
                // GetPreferredSize adds 30 and 4 back, returning 120x24, so the current size is
                // kept.
                size.Height -= Padding.Top + Padding.Bottom + 4;
                size.Width -= Padding.Left + Padding.Right + 30;
                r.Size = size;
            }
            return r;
        }
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            if (AutoSize)
            {
                System.Drawing.Size preferredSize = GetContentRect().Size;
                preferredSize.Height += Padding.Top + Padding.Bottom + 4;
                preferredSize.Width += Padding.Left + Padding.Right + 30;
                // With no text, width 0 arises when the current width is 0. The width is then
                // raised to 2 so the control does not collapse to nothing.
                if (preferredSize.Width == 0 && this.Text.Length == 0)
                {
                    preferredSize.Width = 2;
                }
                return Utils.GetSizeConstrained(this, preferredSize, MinimumSize, MaximumSize);
            }
            else
                return base.GetPreferredSize(proposedSize);
        }
    }
}
