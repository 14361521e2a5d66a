/*
 * Two controls for headed section dividers. DGDividerLabel is a fixed-size user control with a
 * DGLabel docked left and a one-pixel DGDividerLine to its right; SizeLine stretches the line from
 * just past the label to the right edge whenever the label or the control changes size. Text,
 * ForeColor, Required, ReserveSpace and UseDefaultColors are forwarded to the child controls.
 * DGDividerLine keeps its height at one pixel and switches to a gray colour while disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DG.Controls
{
	public class DGDividerLabel : UserControl
	{
        private bool _bSizing = false;
		private System.ComponentModel.Container components = null;
        private DGLabel dgLabel1;
        private DGDividerLine dgDividerLine1;
        private bool _bUseDefaultColors = true;
		
		public DGDividerLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Turns off the margin that the designer code enabled, so the text starts at the left
            // edge; AutoSize is held off by the override below.
            dgLabel1.ReserveSpace = false;
            this.AutoSize = false;
            this.TabStop = false;
		}

        [Category("RightToView"),
        Description("Required security right to view this control")]
        public long RightToView { get; set; }
        public void CheckFLS()
        {
            // Only RightToView is checked; with -1, no form, or design mode, the control just
            // repaints. Hiding on an unauthorized right re-enters through OnVisibleChanged, which
            // then finds Visible false.
            if (this.RightToView == -1 || this.FindForm() == null || this.DesignMode)
            {
                this.Invalidate();
                return;
            }

            if (this.Visible && !FieldLevelSecurity.IsUserAuthorized(this.RightToView, this.FindForm()))
            {
                this.Visible = false;
                this.Invalidate();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // With UseDefaultColors, colours are reapplied on every visibility change, so colours
            // set earlier are overwritten.
            if (this.UseDefaultColors)
            {
                // Outside design mode the colour comes from
                // Common.Utils.Drawing.Color.DividerText; the designer shows the same fixed colour
                // the line's constructor uses.
                if (!Utils.IsDesignMode(this))
                {
                    this.LineColor = Common.Utils.Drawing.Color.DividerText;
                    this.ForeColor = Common.Utils.Drawing.Color.DividerText;
                }
                else
                {
                    this.LineColor = Color.FromArgb(255, 0, 37, 149);
                    this.ForeColor = Color.FromArgb(255, 0, 37, 149);
                }
            }

            this.CheckFLS();
            
            base.OnVisibleChanged(e);
        }

        private void DGDividerLabel_SizeChanged(object sender, EventArgs e)
        {
            SizeLine();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                // Every assignment stores false, so the control never auto-sizes.
                base.AutoSize = false;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;

            }
            set
            {
                base.ForeColor = value;
                // Forwarded so the label text and the line share the colour; LineColor separately
                // sets the line's BackColor, which is what the line shows.
                this.dgDividerLine1.ForeColor = value;
                this.dgLabel1.ForeColor = value;
            }
        }
        public Color LineColor
        {
            get
            {
                return this.dgDividerLine1.BackColor;
            }
            set
            {
                this.dgDividerLine1.BackColor = value;
            }
        }
        [DefaultValue(true)]
        public bool UseDefaultColors
        {
            get
            {
                return this._bUseDefaultColors;
            }
            set
            {
                this._bUseDefaultColors = value;
                // Passed to the line so both controls agree on whether default colours are
                // reapplied on visibility changes.
                this.dgDividerLine1.UseDefaultColors = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true)]
        public bool Required
        {
            get { return this.dgLabel1.Required; }
            set { this.dgLabel1.Required = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true)]
        public bool ReserveSpace
        {
            get { return this.dgLabel1.ReserveSpace; }
            set { this.dgLabel1.ReserveSpace = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true)]
        public override String Text
        {
            get
            {
                return dgLabel1.Text;
            }
            set
            {
                dgLabel1.Text = value;
            }

        }

        private void dgLabel1_SizeChanged(object sender, EventArgs e)
        {
            SizeLine();
        }

        private void SizeLine()
        {
            this.TabStop = false;

            // Setting Left and Width can raise size events back into SizeLine; _bSizing stops that
            // re-entry. Example: a label right edge of 46 in a 207-wide control puts the line at
            // Left 47 with Width 160.
            if (!_bSizing)
            {
                _bSizing = true;
                try
                {
                    dgDividerLine1.Left = dgLabel1.Right + 1;
                    dgDividerLine1.Width = this.Width - dgDividerLine1.Left;
                }
                finally
                {
                    _bSizing = false;
                }
            }
        }

        /// <summary>
        /// Empty override: ScaleCore calls leave the control and its children unscaled.
        /// </summary>
        protected override void ScaleCore(float dx, float dy)
        {
        }
        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Because the label's rights are -1, its CheckFLS returns early while they remain -1, so
        /// the label itself is not hidden or disabled by rights.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgDividerLine1 = new DGDividerLine();
            this.dgLabel1 = new DGLabel();
            this.SuspendLayout();
            // 
            // dgDividerLine1
            // 
            this.dgDividerLine1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
            this.dgDividerLine1.Location = new System.Drawing.Point(48, 8);
            this.dgDividerLine1.Name = "dgDividerLine1";
            this.dgDividerLine1.Size = new System.Drawing.Size(154, 1);
            this.dgDividerLine1.TabIndex = 1;
            // 
            // dgLabel1
            // 
            this.dgLabel1.AutoSize = true;
            this.dgLabel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dgLabel1.Location = new System.Drawing.Point(0, 0);
            this.dgLabel1.Name = "dgLabel1";
            this.dgLabel1.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.dgLabel1.Required = false;
            this.dgLabel1.ReserveSpace = true;
            this.dgLabel1.RightToModify = -1L;
            this.dgLabel1.RightToView = -1L;
            this.dgLabel1.Size = new System.Drawing.Size(6, 13);
            this.dgLabel1.TabIndex = 0;
            this.dgLabel1.WordWrapWidth = 0;
            this.dgLabel1.SizeChanged += new System.EventHandler(this.dgLabel1_SizeChanged);
            // 
            // DGDividerLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgDividerLine1);
            this.Controls.Add(this.dgLabel1);
            this.Name = "DGDividerLabel";
            this.Size = new System.Drawing.Size(207, 18);
            this.SizeChanged += new System.EventHandler(this.DGDividerLabel_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
    public class DGDividerLine : Panel
    {

        private bool _bUseDefaultColors = true;
        Color _clGrayScale = SystemColors.InactiveBorder;
        Color _clBackColor = SystemColors.HotTrack;
        public DGDividerLine()
        {

            this.BackColor = Color.FromArgb(255, 0, 37, 149);
            
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Assigning 1 when the height is already 1 raises no further size change, so this
            // settles after one extra pass.
            this.Height = 1;
            base.OnSizeChanged(e);
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Defaults are applied before SetColor, so a disabled line turns gray over the fresh
            // default rather than an old colour.
            if (this.UseDefaultColors)
                this.SetDefaults();
            this.SetColor();
            base.OnVisibleChanged(e);
        }
        private void SetDefaults()
        {
            if (!Utils.IsDesignMode(this))
            {
                this.BackColor = Common.Utils.Drawing.Color.DividerText;
            }
            else
            {
                this.BackColor = Color.FromArgb(255, 0, 37, 149);
            }
        }

        [DefaultValue(true)]
        public bool UseDefaultColors
        {
            get
            {
                return this._bUseDefaultColors;
            }
            set
            {
                this._bUseDefaultColors = value;
            }
        }

        private void SetColor()
        {
            if (!this.Enabled)
            {
                // The enabled colour is saved so that re-enabling can restore it; if the line is
                // already gray when this runs, the gray value itself is saved.
                _clBackColor = this.BackColor;
                _clGrayScale = Common.Utils.Drawing.Tools.Grayscale(SystemColors.ControlDark);
                this.BackColor = _clGrayScale;
                this.ForeColor = this.BackColor;
            }
            else
            {
                // else only set back color if it we set it to gray
                if (this.BackColor == _clGrayScale)
                {
                    this.BackColor = _clBackColor;
                    this.ForeColor = this.BackColor;
                }
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            this.SetColor();
            base.OnEnabledChanged(e);
        }
    }
}
