/*
 * A Windows Forms numeric input made of a text box and a button that drops down a small
 * four-function calculator. Typed, set or computed text goes through InterpretTextValue, which
 * parses it with TryParse, stores the number and reformats the text with Format when the box is
 * unfocused or the value was changed. TryParse strips symbols, clamps the value to the min and max
 * bounds and rounds it per TextFormat and DecimalPlaces. InterpretTextValue raises ValueChange
 * when the number differs from the last one recorded. Key, caret and selection handlers keep edits
 * away from the currency, percent and parenthesis sigils. The popup keeps its own pending operator
 * and left operand, and its equals button writes the result back through the same parse path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>
    /// Holds one number in two forms: the text in txtEdit and _dblNumericValue. Writing
    /// txtEdit.Text directly raises TextChanged, which reparses through InterpretTextValue;
    /// SetTextInternal suppresses that, so code that uses it calls InterpretTextValue itself when
    /// the number must follow the text.
    /// </summary>
    public class DGCalc : UserControl, ISupportInitialize
    {
        #region Constructor

        /// <summary>
        /// The style flags make the control paint itself in OnPaint, double-buffered and repainted
        /// on every resize. ThemeChanged is a static event, so its subscription keeps a reference
        /// to this instance until Dispose removes it.
        /// </summary>
        public DGCalc()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            InitializeComponent();

            // The border is drawn by PaintControl instead, and PositionControls sets this back to
            // None on every layout pass.
            BorderStyle = BorderStyle.None;

            DGControlErrors.ThemeChanged += new EventHandler(DGControlErrors_ThemeChanged);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Both rights default to 0; only the pair -1 and -1 makes CheckFLS skip the security
        /// check.
        /// </summary>
        [Category("RightToView"), Description("Required security right to view this control")]
        public long RightToView { get; set; }
        [Category("RightToModify"), Description("Required security right to modify this control")]
        public long RightToModify { get; set; }

        /// <summary>
        /// Hides the control when the user holds neither right, and disables it when the modify
        /// right is missing, so a view-only user sees a disabled box. It does nothing when both
        /// rights are -1, when the control is not on a form, or in the designer. It is called from
        /// OnVisibleChanged and OnEnabledChanged, so setting Enabled back to true without the
        /// modify right is undone at once, and the Visible and Enabled tests stop the re-entered
        /// call from hiding or disabling again.
        /// </summary>
        public void CheckFLS()
        {
            if (!(this.RightToModify == -1 && this.RightToView == -1) &&
                this.FindForm() != null && !this.DesignMode)
            {
                if (this.Visible && !FieldLevelSecurity.IsUserAuthorized(this.RightToModify, this.FindForm()) &&
                    !FieldLevelSecurity.IsUserAuthorized(this.RightToView, this.FindForm()))
                {
                    this.Visible = false;
                    this.Invalidate();
                }
                if (this.Enabled && !FieldLevelSecurity.IsUserAuthorized(this.RightToModify, this.FindForm()) && !this.DesignMode)
                {
                    this.Enabled = false;
                    this.Invalidate();
                }
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            CheckFLS();
            // PaintControl fills the background with BackColor, so this is the colour the user
            // sees: Window when enabled, Control when disabled.
            this.BackColor = this.Enabled ? SystemColors.Window : SystemColors.Control;
            base.OnEnabledChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            CheckFLS();
            base.OnVisibleChanged(e);
        }

        #endregion

        #region Private Propreties
        /// <summary>
        /// When false, PositionControls gives btnCalc zero width and hides it, and txtEdit takes
        /// the freed width.
        /// </summary>
        private bool _bCalculatorVisible = true;
        /// <summary>
        /// Set through TryParse in InterpretTextValue; true only when the text did not parse and
        /// CanBeEmpty is on.
        /// </summary>
        private bool _bIsEmpty = true;
        private bool _bCanBeEmpty = false;
        /// <summary>
        /// Read by Format: when false, group separators are removed from the formatted text.
        /// </summary>
        private bool _bUseThousandsSep = true;
        /// <summary>
        /// Digits kept by the rounding in TryParse for every format but NONE, and the precision
        /// handed to the format string builders in Format.
        /// </summary>
        private int _iDecimalPlaces = 2;
        /// <summary>
        /// Twelve nines, the same digit count MaxLength caps at; TryParse cuts or clamps magnitudes
        /// above this.
        /// </summary>
        private double _dblNumericMax = 999999999999;
        private double _dblNumericMin = -999999999999;
        /// <summary>
        /// Used by TryParse only when TextFormat is INTEGER.
        /// </summary>
        private DGCalcIntegerRoundingMethod _enmIntegerRoundingMethod = DGCalcIntegerRoundingMethod.RoundBasic;

        #region Number Format
        /// <summary>
        /// The first five members take the values 0 to 4, NONE being 0 and DECIMAL 4. Every later
        /// member is an alias equal to one of them, so an alias behaves exactly like its target in
        /// every switch, and the int NumericFormat property maps 0 to 4 straight onto these.
        /// </summary>
        public enum DGCalcNumericFormat
        {
            NONE,
            CURRENCY,
            PERCENT,
            INTEGER,
            DECIMAL,
            // Spellings callers use.
            Decimal = DECIMAL,
            Fixed = DECIMAL,
            Number = DECIMAL,
            Numeric = DECIMAL,
            ctfNumeric = DECIMAL,
            Percent = PERCENT,
            ctfPercent = PERCENT,
            OnlyInteger = INTEGER,
            ctfInteger_RoundUp = INTEGER,
            ctfCurrency = CURRENCY,
            NumericFormatAmount = CURRENCY,
            NumericFormatNormal = NONE
        }
        /// <summary>
        /// Starts as NONE, the zero value, so a new control keeps full precision in TryParse and at
        /// least six decimals in Format.
        /// </summary>
        DGCalcNumericFormat _enmTextFormat;
        #endregion

        #region Integer Rounding
        /// <summary>
        /// RoundDown is 0, RoundUp 1 and RoundBasic 2; the later members are aliases, so
        /// RoundingMethodFixedInteger truncates like RoundDown and the rest round like RoundBasic.
        /// </summary>
        public enum DGCalcIntegerRoundingMethod
        {
            RoundDown,
            RoundUp,
            RoundBasic,
            // Spellings callers use.
            Default = RoundBasic,
            DefaultPrecision = RoundBasic,
            Round = RoundBasic,
            IntegerRoundingMethodLogical3264 = RoundBasic,
            RoundingMethodFixedInteger = RoundDown
        }
        #endregion

        #region String
        /// <summary>
        /// Formatted form of the last successfully parsed value as built by Format, or empty after
        /// a failed parse; StringValue and TextDisplayValue return it.
        /// </summary>
        string _sStringValue;
        /// <summary>
        /// These read the current UI culture on every access, so a culture change applies to the
        /// next keystroke or format. Several handlers use only the first character of a symbol, so
        /// a symbol of more than one character is matched on its first character there.
        /// </summary>
        private string _sPercentSign
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.PercentSymbol; ;
            }
        }

        private string _sDollarSign
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.CurrencySymbol;
            }
        }

        private string _sThousandsSep
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberGroupSeparator;
            }
        }

        private string _sDecimalSep
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        /// <summary>
        /// Parentheses are treated as a negative marker by the key, caret and selection handlers,
        /// the same in every culture.
        /// </summary>
        private string _sOpenNegative
        {
            get
            {
                return "(";
            }
        }

        private string _sCloseNegative
        {
            get
            {
                return ")";
            }
        }

        private string _sNegativeSign
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NegativeSign;
            }
        }
        #endregion
        #region Numeric Value
        double _dblNumericValue;
        #endregion

        #region Popup
        /// <summary>
        /// Mirrors whether a popup is showing: OpenPopup sets it, ClosePopup clears it, and
        /// txtEdit_KeyPress refuses every character while it is set.
        /// </summary>
        bool _bPopupOpen = false;
        /// <summary>
        /// Pending operator, one of + - * /, or empty when none; RunStackOp sets it and CalcResult
        /// clears it once applied.
        /// </summary>
        string _sStackOp = "";
        /// <summary>
        /// Left operand, taken from txtCalcEdit when an operator is pressed.
        /// </summary>
        double _dblStackValue = 0;
        /// <summary>
        /// True when the next digit must replace the display rather than extend it: set on opening
        /// and after each operator or result, cleared by AddDigit.
        /// </summary>
        bool _bNewOperation = false;
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object OcxState;
        #region Internal Popup Elements
        /// <summary>
        /// Both are created in OpenPopup; ClosePopup disposes frmPopup and sets it to null, so
        /// frmPopup being null means no popup exists.
        /// </summary>
        TextBox txtCalcEdit;
        Form frmPopup;
        #endregion
        #endregion

        #endregion
        #region Private Methods
        #region Events
        #region Misc
        /// <summary>
        /// Counts the digits of the integer part of a positive number: 999 gives (int)2.9996 + 1 =
        /// 3, 1000 gives 4, and the default maximum 999999999999 gives 12.
        /// </summary>
        private int CountDigits(double dblNum)
        {
            return (int)Math.Log10(dblNum) + 1;
        }

        #endregion

        #region txtEdit
        #region TextChanged
        /// <summary>
        /// Only user edits reparse. SetTextInternal raises the flag for its own writes, including
        /// those InterpretTextValue makes, which would otherwise call InterpretTextValue again from
        /// inside itself.
        /// </summary>
        private void txtEdit_TextChanged(object sender, EventArgs e)
        {
            if (!_bInternalTextChange)
                this.InterpretTextValue();
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region Public Methods

        #region OnEnter
        /// <summary>
        /// Raised on every Enter of the control, before the base Enter handling runs.
        /// </summary>
        public event EventHandler SetFocus;
        protected override void OnEnter(EventArgs e)
        {
            if (SetFocus != null)
                this.SetFocus(this, new EventArgs());
            base.OnEnter(e);
        }
        #endregion

        #region OnGotFocus
        /// <summary>
        /// It is unclear why, but under some circumstances with nested controls, the control doesn't 
        /// repaint when the text box get focus.  We added this to handle that.  
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            this.Invalidate(true);
            base.OnGotFocus(e);
        }
        #endregion

        #region OnLostFocus
        /// <summary>
        /// Invalidates the children too so the border, whose look PaintControl picks from the focus
        /// state, returns to its unfocused form.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            this.Invalidate(true);
            base.OnLostFocus(e);
        }
        #endregion

        #region Shadow Properties
        #region AutoSize
        /// <summary>
        /// Always reports false and forces the base to false, so sizing is left to
        /// PositionControls, and the designer neither shows nor saves the property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get
            {
                return false;
            }
            set
            {
                base.AutoSize = false;
            }
        }
        #endregion
        #endregion

        #region Interface Methods
        /// <summary>
        /// Both bodies are empty, so the BeginInit and EndInit calls that designer-generated code
        /// makes through ISupportInitialize have no effect.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
        #endregion

        /// <summary>
        /// Exposes Enabled as an integer flag: true reads as -1 and false as 0, and any nonzero
        /// value written, such as 1 or -1, enables the control.
        /// </summary>
        public int CtlEnabled
        {
            get
            {
                return (this.Enabled ? -1 : 0);
            }
            set
            {
                this.Enabled = (value != 0);
            }
        }
        #region Shadow Properties
        #region BackColor
        /// <summary>
        /// Hidden from the designer because PositionControls and OnEnabledChanged overwrite it from
        /// Enabled; a value set here lasts only until the next layout pass or Enabled change.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        #endregion

        #region BackgroundImageLayout
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }
        #endregion
        #endregion

        #endregion

        #region Protected Methods
        /// <summary>
        /// Removes the handlers that tie this instance to longer-lived objects: the top-level
        /// form's Move event and the static ThemeChanged event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.TopLevelControl != null)
                    this.TopLevelControl.Move -= txtEdit_Move;
                DGControlErrors.ThemeChanged -= DGControlErrors_ThemeChanged;

                if ((this.components != null))
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods

        #region FontChanged
        /// <summary>
        /// Passes the font on to txtEdit so both match; InitializeComponent gives txtEdit its own
        /// font, so the two can differ until this setter runs.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                txtEdit.Font = value;
            }
        }
        #endregion

        #region DG Event Handlers

        #region SizeChanged
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }
        /// <summary>
        /// Lays btnCalc out again first, because PositionControls computes txtEdit's width from
        /// btnCalc's position and size.
        /// </summary>
        private void DGControlErrors_ThemeChanged(object sender, EventArgs e)
        {
            this.btnCalc.PerformLayout();
            PositionControls();
        }
        #endregion

        #region Popup
        #region OpenPopup
        /// <summary>
        /// Works as a toggle. The text is parsed first so the calculator starts from the current
        /// value, and if the popup was already open it is only closed. Otherwise a borderless owned
        /// form is built with a keypad on a 25-pixel grid, 4-pixel gaps and an extra 4 pixels
        /// before the operator column. The stack state is then reset and the form shown below
        /// btnCalc.
        /// </summary>
        private void OpenPopup()
        {
            this.InterpretTextValue();
            // Saved before ClosePopup clears the flag; this is what makes a second click close the
            // popup instead of reopening it.
            bool bClose = _bPopupOpen;
            ClosePopup();
            if (bClose)
                return;

            // Bring this control to the front, so that the popup doesn't cover it up.
            this.BringToFront();

            this.frmPopup = new Form();
            this.frmPopup.SuspendLayout();
            this.frmPopup.FormBorderStyle = FormBorderStyle.None;
            this.frmPopup.ShowInTaskbar = false;
            // KeyPreview lets frmPopup_KeyDown see each key before the focused child, which is how
            // typing drives the calculator.
            this.frmPopup.KeyPreview = true;
            this.frmPopup.KeyDown += new KeyEventHandler(frmPopup_KeyDown);
            // Deactivate closes the popup once it stops being the active window, such as after a
            // click elsewhere.
            this.frmPopup.Deactivate += new EventHandler(frmPopup_Deactivate);


            // Gives the popup its fixed 124 by 174 size now, because txtCalcEdit's width below is
            // computed from frmPopup.Width.
            SizePopup();

            Panel pnlMain = new Panel();
            pnlMain.BorderStyle = BorderStyle.FixedSingle;
            pnlMain.BackColor = Color.SteelBlue;
            this.frmPopup.Controls.Add(pnlMain);
            pnlMain.Dock = DockStyle.Fill;

            // Disabled so it only displays; input reaches it through the buttons and
            // frmPopup_KeyDown.
            txtCalcEdit = new TextBox();
            pnlMain.Controls.Add(txtCalcEdit);
            txtCalcEdit.Enabled = false;
            txtCalcEdit.BackColor = SystemColors.Window;
            txtCalcEdit.ForeColor = SystemColors.WindowText;
            txtCalcEdit.TextAlign = HorizontalAlignment.Right;
            txtCalcEdit.Left = 3;
            txtCalcEdit.Top = 4;
            // 124 minus 8 gives 116 pixels, running from Left 3 to the operator column's right
            // edge at 119.
            txtCalcEdit.Width = this.frmPopup.Width - 4 - 4;
            txtCalcEdit.Height = 25;
            // Seeded with the stored number in the UI culture, the culture RunStackOp and
            // CalcResult parse with. In PERCENT format the stored number is the scaled one, so 25%
            // starts the calculator at 25.
            txtCalcEdit.Text = _dblNumericValue.ToString(System.Globalization.CultureInfo.CurrentUICulture);
            txtCalcEdit.Visible = true;
            // Rows start at Top 33 (4 + 25 + 4) and step by 29: 33, 62, 91, 120 and 149, the last
            // ending at 174, the popup height. Digit columns sit at Left 3, 32 and 61.
            UnSelectableButton btn1 = new UnSelectableButton();
            pnlMain.Controls.Add(btn1);
            btn1.BackColor = SystemColors.Control;
            btn1.FlatStyle = FlatStyle.System;
            btn1.Text = "1";
            btn1.Height = 25;
            btn1.Width = btn1.Height;
            btn1.Left = txtCalcEdit.Left;
            btn1.Top = txtCalcEdit.Top + txtCalcEdit.Height + 4;
            btn1.Visible = true;
            btn1.Click += new EventHandler(btnOne_Click);
            UnSelectableButton btn2 = new UnSelectableButton();
            pnlMain.Controls.Add(btn2);
            btn2.BackColor = SystemColors.Control;
            btn2.FlatStyle = FlatStyle.System;
            btn2.Text = "2";
            btn2.Height = 25;
            btn2.Width = btn2.Height;
            btn2.Left = btn1.Left + btn1.Width + 4;
            btn2.Top = btn1.Top;
            btn2.Visible = true;
            btn2.Click += new EventHandler(btnTwo_Click);
            UnSelectableButton btn3 = new UnSelectableButton();
            pnlMain.Controls.Add(btn3);
            btn3.BackColor = SystemColors.Control;
            btn3.FlatStyle = FlatStyle.System;
            btn3.Text = "3";
            btn3.Height = 25;
            btn3.Width = btn3.Height;
            btn3.Left = btn2.Left + btn2.Width + 4;
            btn3.Top = btn2.Top;
            btn3.Visible = true;
            btn3.Click += new EventHandler(btnThree_Click);
            UnSelectableButton btnDIV = new UnSelectableButton();
            pnlMain.Controls.Add(btnDIV);
            btnDIV.BackColor = SystemColors.Control;
            btnDIV.Text = "/";
            btnDIV.FlatStyle = FlatStyle.System;
            btnDIV.Height = 25;
            btnDIV.Width = btnDIV.Height;
            // The doubled gap sets the operator column apart: 61 + 25 + 8 = 94, ending at 119.
            btnDIV.Left = btn3.Left + btn3.Width + 4 + 4;
            btnDIV.Top = btn3.Top;
            btnDIV.Visible = true;
            btnDIV.Click += new EventHandler(btnSlash_Click);
            UnSelectableButton btn4 = new UnSelectableButton();
            pnlMain.Controls.Add(btn4);
            btn4.BackColor = SystemColors.Control;
            btn4.Text = "4";
            btn4.FlatStyle = FlatStyle.System;
            btn4.Height = 25;
            btn4.Width = btn4.Height;
            btn4.Left = btn1.Left;
            btn4.Top = btn1.Top + btn1.Height + 4;
            btn4.Visible = true;
            btn4.Click += new EventHandler(btnFour_Click);
            UnSelectableButton btn5 = new UnSelectableButton();
            pnlMain.Controls.Add(btn5);
            btn5.BackColor = SystemColors.Control;
            btn5.Text = "5";
            btn5.FlatStyle = FlatStyle.System;
            btn5.Height = 25;
            btn5.Width = btn5.Height;
            btn5.Left = btn4.Left + btn4.Width + 4;
            btn5.Top = btn4.Top;
            btn5.Visible = true;
            btn5.Click += new EventHandler(btnFive_Click);
            UnSelectableButton btn6 = new UnSelectableButton();
            pnlMain.Controls.Add(btn6);
            btn6.BackColor = SystemColors.Control;
            btn6.Text = "6";
            btn6.FlatStyle = FlatStyle.System;
            btn6.Height = 25;
            btn6.Width = btn6.Height;
            btn6.Left = btn5.Left + btn5.Width + 4;
            btn6.Top = btn5.Top;
            btn6.Visible = true;
            btn6.Click += new EventHandler(btnSix_Click);
            UnSelectableButton btnMP = new UnSelectableButton();
            pnlMain.Controls.Add(btnMP);
            btnMP.BackColor = SystemColors.Control;
            btnMP.Text = "*";
            btnMP.FlatStyle = FlatStyle.System;
            btnMP.Height = 25;
            btnMP.Width = btnMP.Height;
            btnMP.Left = btn6.Left + btn6.Width + 4 + 4;
            btnMP.Top = btn6.Top;
            btnMP.Visible = true;
            btnMP.Click += new EventHandler(btnStar_Click);
            UnSelectableButton btn7 = new UnSelectableButton();
            pnlMain.Controls.Add(btn7);
            btn7.BackColor = SystemColors.Control;
            btn7.Text = "7";
            btn7.FlatStyle = FlatStyle.System;
            btn7.Height = 25;
            btn7.Width = btn7.Height;
            btn7.Left = btn4.Left;
            btn7.Top = btn4.Top + btn4.Height + 4;
            btn7.Visible = true;
            btn7.Click += new EventHandler(btnSev_Click);
            UnSelectableButton btn8 = new UnSelectableButton();
            pnlMain.Controls.Add(btn8);
            btn8.BackColor = SystemColors.Control;
            btn8.Text = "8";
            btn8.FlatStyle = FlatStyle.System;
            btn8.Height = 25;
            btn8.Width = btn8.Height;
            btn8.Left = btn7.Left + btn7.Width + 4;
            btn8.Top = btn7.Top;
            btn8.Visible = true;
            btn8.Click += new EventHandler(btnEight_Click);
            UnSelectableButton btn9 = new UnSelectableButton();
            pnlMain.Controls.Add(btn9);
            btn9.BackColor = SystemColors.Control;
            btn9.Text = "9";
            btn9.FlatStyle = FlatStyle.System;
            btn9.Height = 25;
            btn9.Width = btn9.Height;
            btn9.Left = btn8.Left + btn8.Width + 4;
            btn9.Top = btn8.Top;
            btn9.Visible = true;
            btn9.Click += new EventHandler(btnNin_Click);
            UnSelectableButton btnMin = new UnSelectableButton();
            pnlMain.Controls.Add(btnMin);
            btnMin.BackColor = SystemColors.Control;
            btnMin.Text = "-";
            btnMin.FlatStyle = FlatStyle.System;
            btnMin.Height = 25;
            btnMin.Width = btnMin.Height;
            btnMin.Left = btn9.Left + btn9.Width + 4 + 4;
            btnMin.Top = btn9.Top;
            btnMin.Visible = true;
            btnMin.Click += new EventHandler(btnDash_Click);
            UnSelectableButton btn0 = new UnSelectableButton();
            pnlMain.Controls.Add(btn0);
            btn0.BackColor = SystemColors.Control;
            btn0.Text = "0";
            btn0.FlatStyle = FlatStyle.System;
            btn0.Height = 25;
            // The 0 key spans two digit columns, 25 + 25 + 4 = 54 pixels, so the separator key
            // lands at 3 + 54 + 4 = 61, in the third digit column.
            btn0.Width = btn0.Height + btn0.Height + 4;
            btn0.Left = btn7.Left;
            btn0.Top = btn7.Top + btn7.Height + 4;
            btn0.Visible = true;
            btn0.Click += new EventHandler(btnZero_Click);
            UnSelectableButton btnD = new UnSelectableButton();
            pnlMain.Controls.Add(btnD);
            btnD.BackColor = SystemColors.Control;
            // Shows the UI culture's decimal separator, the same string btnDec_Click appends, so
            // the display still parses with that culture.
            btnD.Text = _sDecimalSep;
            btnD.Height = 25;
            btnD.FlatStyle = FlatStyle.System;
            btnD.Width = btnD.Height;
            btnD.Left = btn0.Left + btn0.Width + 4;
            btnD.Top = btn0.Top;
            btnD.Visible = true;
            btnD.Click += new EventHandler(btnDec_Click);
            UnSelectableButton btnAdd = new UnSelectableButton();
            pnlMain.Controls.Add(btnAdd);
            btnAdd.BackColor = SystemColors.Control;
            btnAdd.Text = "+";
            btnAdd.FlatStyle = FlatStyle.System;
            btnAdd.Height = 25;
            btnAdd.Width = btnAdd.Height;
            btnAdd.Left = btnD.Left + btnD.Width + 4 + 4;
            btnAdd.Top = btnD.Top;
            btnAdd.Visible = true;
            btnAdd.Click += new EventHandler(btnPlus_Click);
            UnSelectableButton btnC = new UnSelectableButton();
            pnlMain.Controls.Add(btnC);
            btnC.BackColor = SystemColors.Control;
            btnC.Text = "C";
            btnC.FlatStyle = FlatStyle.System;
            btnC.Height = 25;
            btnC.Width = btnC.Height;
            btnC.Left = btn0.Left;
            btnC.Top = btn0.Top + btn0.Height + 4;
            btnC.Visible = true;
            btnC.Click += new EventHandler(btnC_Click);
            UnSelectableButton btnCE = new UnSelectableButton();
            pnlMain.Controls.Add(btnCE);
            btnCE.BackColor = SystemColors.Control;
            btnCE.Text = "CE";
            btnCE.FlatStyle = FlatStyle.System;
            btnCE.Height = 25;
            btnCE.Width = btnCE.Height;
            btnCE.Margin = new Padding(0, 3, 0, 3);
            btnCE.Left = btnC.Left + btnC.Width + 4;
            btnCE.Top = btnC.Top;
            btnCE.Visible = true;
            btnCE.Click += new EventHandler(btnCE_Click);
            UnSelectableButton btnEQ = new UnSelectableButton();
            pnlMain.Controls.Add(btnEQ);
            btnEQ.BackColor = SystemColors.Control;
            btnEQ.Text = "=";
            btnEQ.Height = 25;
            btnEQ.FlatStyle = FlatStyle.System;
            // Equals is 58 pixels wide (25 + 25 + 4 + 4) from Left 61, ending at the same right
            // edge of 119 as the operator column.
            btnEQ.Width = btnEQ.Height + btnEQ.Height + 4 + 4;
            btnEQ.Left = btnCE.Left + btnCE.Width + 4;
            btnEQ.Top = btnCE.Top;
            btnEQ.Visible = true;
            btnEQ.Click += new EventHandler(btnEq_Click);
            this.frmPopup.ResumeLayout(true);
            this.frmPopup.StartPosition = FormStartPosition.Manual;

            // Starting with _bNewOperation set makes the first digit replace the seeded value
            // rather than extend it.
            _bPopupOpen = true;
            _bNewOperation = true;
            _sStackOp = "";
            _dblStackValue = 0;

            // Leaving this out causes a .NET exception when the popup is first opened.
            SizePopup();

            this.frmPopup.Show(this);
            // Need to resize it again AFTER the show so that it appears in the right place.
            SizePopup();		// Need to call this again once here, because the results of popup.show move it!!

        }

        #endregion
        #region Events
        /// <summary>
        /// Each digit button goes to AddDigit, the same path frmPopup_KeyDown uses for the digit
        /// keys.
        /// </summary>
        private void btnZero_Click(object sender, EventArgs e)
        {
            AddDigit(0);
        }

        private void btnNin_Click(object sender, EventArgs e)
        {
            AddDigit(9);
        }

        private void btnEight_Click(object sender, EventArgs e)
        {
            AddDigit(8);
        }

        private void btnSev_Click(object sender, EventArgs e)
        {
            AddDigit(7);
        }

        private void btnSix_Click(object sender, EventArgs e)
        {
            AddDigit(6);
        }

        private void btnFive_Click(object sender, EventArgs e)
        {
            AddDigit(5);
        }

        private void btnFour_Click(object sender, EventArgs e)
        {
            AddDigit(4);
        }

        private void btnThree_Click(object sender, EventArgs e)
        {
            AddDigit(3);
        }

        private void btnTwo_Click(object sender, EventArgs e)
        {
            AddDigit(2);
        }

        private void btnOne_Click(object sender, EventArgs e)
        {
            AddDigit(1);
        }

        /// <summary>
        /// Operator buttons go through RunStackOp, which completes any pending operation first, so
        /// 2 + 3 * shows 5 before the multiply is queued.
        /// </summary>
        private void btnPlus_Click(object sender, EventArgs e)
        {
            RunStackOp("+");
        }

        private void btnDash_Click(object sender, EventArgs e)
        {
            RunStackOp("-");
        }

        private void btnStar_Click(object sender, EventArgs e)
        {
            RunStackOp("*");
        }

        private void btnSlash_Click(object sender, EventArgs e)
        {
            RunStackOp("/");
        }

        /// <summary>
        /// Completes the pending operation, since the empty operator queues nothing new, then
        /// copies the result into txtEdit and parses it. Clamping, rounding, formatting and
        /// ValueChange therefore apply exactly as for typed input. Only InformationalException is
        /// caught here.
        /// </summary>
        private void btnEq_Click(object sender, EventArgs e)
        {
            try
            {
                RunStackOp("");
                // SetTextInternal keeps TextChanged from parsing, so the InterpretTextValue call
                // below is the only parse of the result.
                this.SetTextInternal(txtCalcEdit.Text, true);
                this.InterpretTextValue();
                ClosePopup();
            }
            catch (DG.Exceptions.InformationalException informationalException)
            {
                DGControlErrors.OnError(this, informationalException);
            }
        }

        /// <summary>
        /// Clears only the current entry; the pending operator and left operand stay, so 8 - 5 CE 3
        /// = gives 5.
        /// </summary>
        private void btnCE_Click(object sender, EventArgs e)
        {
            txtCalcEdit.Text = "0";
        }

        /// <summary>
        /// Clears operand, operator and display; _bNewOperation is left as it is, and AddDigit
        /// replaces a lone 0 either way.
        /// </summary>
        private void btnC_Click(object sender, EventArgs e)
        {
            _dblStackValue = 0;
            _sStackOp = "";
            txtCalcEdit.Text = "0";
        }

        /// <summary>
        /// Ignored in INTEGER format. Right after opening or an operator the display is first reset
        /// to 0, so the key gives 0 followed by the separator. A separator already present in the
        /// entry is not added a second time.
        /// </summary>
        private void btnDec_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._enmTextFormat != DGCalcNumericFormat.INTEGER)
                {
                    if (_bNewOperation)
                    {
                        AddDigit(0);
                    }
                    if (!txtCalcEdit.Text.Contains(_sDecimalSep))
                    {
                        txtCalcEdit.Text += _sDecimalSep;
                    }
                }
            }
            catch (Exception e1)
            {
                DGControlErrors.OnError(this, e1);
            }
        }
        #endregion end Events

        #endregion end PopUp

        #region txtEdit
        #region Events
        #region txtEdit_KeyDown
        /// <summary>
        /// Down opens the popup, Up and Escape close it. A keypad operator opens it and forwards
        /// the key to frmPopup_KeyDown, so the current value becomes the left operand: with 12 in
        /// the box, keypad + opens the calculator with 12 stacked and + pending. Delete and
        /// Backspace next to a sigil only clear the selection. Every key is finally raised again
        /// through OnKeyDown so this control's KeyDown subscribers see it.
        /// </summary>
        private void txtEdit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Down)
                {
                    // Opened only when closed, since OpenPopup toggles and would close an open
                    // popup.
                    if (!this._bPopupOpen)
                        this.OpenPopup();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Escape)
                {
                    ClosePopup();
                }
                else if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract || e.KeyCode == Keys.Divide || e.KeyCode == Keys.Multiply)
                {
                    ClearSelectedText();
                    // With an empty box an operator key opens no calculator.
                    if (txtEdit.Text.Length > 0)
                    {
                        bool bInsertOperation = true;
                        // Voucher entry is triggering a '-' although they do have the [-(-] autotype key to do the negative.
                        // We will not insert a negative operation in this decimal type, when after one of the open, percent, dollar sign, or negative character.
                        // the dollar sign in here may be a comma like the one in the French language.
                        if (e.KeyCode == Keys.Subtract && txtEdit.CaretChar >= 0 && txtEdit.CaretChar < 3)
                        {
                            // With the caret at 0 the minus is always typed as a sign. At 1 or 2
                            // the operation is withheld when the character before the caret is a
                            // currency, percent, open-parenthesis or negative sign, so a sign can
                            // follow a leading currency symbol.
                            if (txtEdit.CaretChar > 0)
                            {
                                string possibleSpecialCharacter = txtEdit.Text.Substring(txtEdit.CaretChar - 1, 1);
                                foreach (var ch1 in new string[] { this._sDollarSign, this._sPercentSign, this._sOpenNegative, this._sNegativeSign })
                                {
                                    if (possibleSpecialCharacter == ch1)
                                    {
                                        bInsertOperation = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                bInsertOperation = false;
                            }
                        }
                        if (bInsertOperation)
                        {
                            // Opened only when closed, for the same toggle reason as the Down key.
                            if (!this._bPopupOpen)
                                this.OpenPopup();
                            e.Handled = true;
                            this.frmPopup_KeyDown(sender, e);
                        }
                    }
                }
                else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    string possibleSpecialCharacter = "";
                    if (e.KeyCode == Keys.Delete)
                    {
                        // Picks the character the key would remove, kept inside the text: Delete
                        // looks at the caret, Backspace at the character before it. For $12 with
                        // the caret at 1, Backspace examines $ and the key is swallowed; on empty
                        // text both give an empty string and nothing is blocked.
                        possibleSpecialCharacter = txtEdit.Text.Substring(Math.Max(0, Math.Min(txtEdit.Text.Length - 1, txtEdit.CaretChar)), Math.Min(1, txtEdit.Text.Length));
                    }
                    else if (e.KeyCode == Keys.Back)
                    {
                        possibleSpecialCharacter = txtEdit.Text.Substring(Math.Max(0, Math.Min(txtEdit.Text.Length - 1, txtEdit.CaretChar - 1)), Math.Min(1, txtEdit.Text.Length));
                    }
                    if (possibleSpecialCharacter.IndexOfAny(new char[] { this._sOpenNegative[0], this._sCloseNegative[0], this._sPercentSign[0], this._sDollarSign[0] }) > -1)
                    {
                        ClearSelectedText();
                        e.Handled = true;
                    }
                }
                // Raised inside the try block, so an exception from a subscriber is also passed to
                // DGControlErrors.OnError.
                this.OnKeyDown(e);
            }
            catch (Exception e1)
            {
                DGControlErrors.OnError(this, e1);
            }
        }

        /// <summary>
        /// Used before a key is handled so an existing selection is removed first, as normal typing
        /// over a selection would.
        /// </summary>
        private void ClearSelectedText()
        {
            if (txtEdit.SelectionLength > 0)
            {
                txtEdit.DeleteSelected();
            }
        }
        #endregion

        #region CaretChanged
        /// <summary>
        /// Pushes the caret off the sigils: past a leading currency symbol, percent sign or open
        /// parenthesis, and back before a trailing symbol or closing parenthesis. For 12% the
        /// percent index 2 meets 2 &gt;= 3 - 2, so a caret at 3 moves to 2; for (12) a caret at 4
        /// moves to 3.
        /// </summary>
        private void txtEdit_CaretChanged(object sender, EventArgs e)
        {
            if (this.txtEdit.Text.Length > 0)
            {
                int iIndex = this.txtEdit.Text.IndexOf(_sDollarSign);
                if (iIndex == 0 && this.txtEdit.CaretChar == iIndex)
                {
                    // Disallow right after the ($)
                    this.txtEdit.SetCaretChar(this.txtEdit.CaretChar + _sDollarSign.Length);
                }
                else if (iIndex > -1 && this.txtEdit.CaretChar > iIndex && iIndex >= this.txtEdit.Text.Length - (_sDollarSign.Length + 1))
                {
                    // Disallow a least after the ($ or French )
                    this.txtEdit.SetCaretChar(iIndex);
                }
                iIndex = this.txtEdit.Text.IndexOf(_sPercentSign);
                if (iIndex == 0 && this.txtEdit.CaretChar == iIndex)
                {
                    this.txtEdit.SetCaretChar(this.txtEdit.CaretChar + _sPercentSign.Length);
                }
                else if (iIndex > -1 && this.txtEdit.CaretChar > iIndex && iIndex >= this.txtEdit.Text.Length - (_sPercentSign.Length + 1))
                {
                    // Disallow between last decimal and %
                    this.txtEdit.SetCaretChar(iIndex);
                }
                iIndex = this.txtEdit.Text.IndexOf(_sOpenNegative);
                if (iIndex == 0 && this.txtEdit.CaretChar == iIndex)
                {
                    // Disallow right after the ($)
                    this.txtEdit.SetCaretChar(Math.Max(this.txtEdit.CaretChar, this.txtEdit.CaretChar + _sOpenNegative.Length));
                }
                iIndex = this.txtEdit.Text.IndexOf(_sCloseNegative);
                if (iIndex > -1 && this.txtEdit.CaretChar > iIndex && iIndex >= this.txtEdit.Text.Length - (_sCloseNegative.Length))
                {
                    // Disallow a least after the ($ or French )
                    this.txtEdit.SetCaretChar(Math.Min(iIndex, this.txtEdit.CaretChar));
                }

            }

        }

        #endregion

        #region txtEdit_SelectionChanged
        /// <summary>
        /// Trims a selection so it leaves the sigils out. A selection starting on a leading
        /// currency symbol is moved past it, and one ending on or just after a symbol is cut back
        /// to stop before it; the percent sign is checked only when the text has no currency
        /// symbol. The start is then kept after an open parenthesis and the length capped before a
        /// closing one: selecting all of (12), start 0 length 4, becomes start 1 length 3 and then
        /// length 2, leaving 12.
        /// </summary>
        private void txtEdit_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.txtEdit.SelectionLength > 0)
                {
                    int iIndex = -1;
                    int VarLength = 0;
                    iIndex = this.txtEdit.Text.IndexOf(_sDollarSign);
                    if (iIndex > -1)
                    {
                        VarLength = _sDollarSign.Length;
                    }
                    else if (this.txtEdit.SelectedText.Contains(_sPercentSign))
                    {
                        iIndex = this.txtEdit.Text.IndexOf(_sPercentSign);
                        VarLength = _sPercentSign.Length;
                    }
                    if (iIndex > -1)
                    {
                        // The selection is starting on the ($)
                        if (this.txtEdit.SelectionStart == iIndex)
                        {
                            // Push along the selection so that it does not select the sigil.
                            int iNewStart = iIndex + VarLength;
                            // Shrinks by the number of characters skipped: for $123 fully
                            // selected, start 0 and length 4 become start 1 and length 3.
                            this.txtEdit.SelectionLength = this.txtEdit.SelectionLength + (this.txtEdit.SelectionStart - iNewStart);
                            this.txtEdit.SelectionStart = iNewStart;
                        }
                        else
                        {
                            // Check for any selection overlapping the ($) (or French )) sigil.
                            int iEnd = this.txtEdit.SelectionStart + this.txtEdit.SelectionLength;
                            if (iEnd >= iIndex && iEnd <= iIndex + VarLength + 1)
                            {
                                // Pare back the selection overlapping the ($ or French )) sigil.
                                this.txtEdit.SelectionLength = iIndex - this.txtEdit.SelectionStart;
                            }
                        }
                    }
                    iIndex = this.txtEdit.Text.IndexOf(_sOpenNegative);
                    if (iIndex > -1)
                    {
                        // The selection is starting on the ($)
                        int iNewStart = Math.Max(this.txtEdit.SelectionStart, iIndex + 1);
                        this.txtEdit.SelectionLength = this.txtEdit.SelectionLength + (this.txtEdit.SelectionStart - iNewStart);
                        this.txtEdit.SelectionStart = iNewStart;
                    }
                    iIndex = this.txtEdit.Text.IndexOf(_sCloseNegative);
                    if (iIndex > -1)
                    {
                        // Check for any selection overlapping the ($ or French )) sigil.
                        this.txtEdit.SelectionLength = Math.Min(this.txtEdit.SelectionLength, iIndex - this.txtEdit.SelectionStart);
                    }
                }
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #endregion
        #endregion

        #endregion
        #region DGCalc Event Handlers

        #region Resize
        private void DGCalc_Resize(object sender, EventArgs e)
        {
            try
            {
                PositionControls();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // This prevents the control from really painting it's background, since we do it ourselves in the OnPaint.
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintControl(e.Graphics);
        }

        /// <summary>
        /// A direct call to paint the look we need
        /// </summary>
        /// <param name="g"></param>
        private void PaintControl(Graphics g)
        {
            // Fills with BackColor and passes the focus of either the control or its text box, so
            // the border looks focused while the user types in txtEdit.
            g.Clear(BackColor);
            Utils.DrawControlBorder(g, this, this.ClientRectangle, this.txtEdit.Focused || this.Focused, BorderStyle.Fixed3D);
        }
        #endregion

        /// <summary>
        /// Every layout pass repositions the children with PositionControls, and its errors go to
        /// DGControlErrors.OnError rather than out of the layout call.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            try
            {
                PositionControls();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }

        #region ParentChanged
        /// <summary>
        /// A new parent can mean a new top-level form, so the handlers are removed from the current
        /// one before being added; removing a handler that is not attached does nothing, so this
        /// leaves one of each. Move keeps an open popup under btnCalc when the form is dragged.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            if (this.TopLevelControl != null)
            {
                UnhookFromTopLevelControlEvents(this.TopLevelControl);

                this.TopLevelControl.Disposed += new EventHandler(TopLevelControl_Disposed);
                this.TopLevelControl.Move += new EventHandler(txtEdit_Move);
            }

            base.OnParentChanged(e);
        }
        /// <summary>
        /// Removes the handlers from the form being disposed, taken from the sender.
        /// </summary>
        private void TopLevelControl_Disposed(object sender, EventArgs e)
        {
            UnhookFromTopLevelControlEvents(sender);
        }

        private void UnhookFromTopLevelControlEvents(object oTopLevelControl)
        {
            ((Control)oTopLevelControl).Disposed -= new EventHandler(TopLevelControl_Disposed);
            ((Control)oTopLevelControl).Move -= txtEdit_Move;
        }

        #endregion

        #region Misc

        #region btn[x]ltn_Click
        /// <summary>
        /// Toggles if the calculator is open or closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCalc_Click(object sender, EventArgs e)
        {
            try
            {
                OpenPopup();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #region ValueChange
        /// <summary>
        /// Raised by InterpretTextValue and txtEdit_LostFocus when the parsed value differs from
        /// _dblOrigNumericValue; each updates that baseline before raising, so one change is
        /// reported once.
        /// </summary>
        public event EventHandler ValueChange;
        #endregion

        #region txtEdit_Enter
        /// <summary>
        /// Records the value on entry as the ValueChange baseline, unless a popup exists at that
        /// moment, then closes any popup.
        /// </summary>
        private void txtEdit_Enter(object sender, EventArgs e)
        {
            try
            {
                this.Invalidate();
                if (this.frmPopup == null)
                    this._dblOrigNumericValue = this._dblNumericValue;
                ClosePopup();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #region txtEdit_GotFocus
        private void txtEdit_GotFocus(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }
        #endregion

        #region txtEdit_LostFocus
        /// <summary>
        /// Runs InterpretTextValue while txtEdit no longer has focus, so the text is reformatted
        /// here. That call may already have raised ValueChange and moved the baseline, in which
        /// case the comparison below finds no difference.
        /// </summary>
        private void txtEdit_LostFocus(object sender, EventArgs e)
        {
            try
            {
                this.Invalidate(true);
                InterpretTextValue();
                if (_dblNumericValue != this._dblOrigNumericValue)
                {
                    _dblOrigNumericValue = this._dblNumericValue;
                    if (ValueChange != null)
                        ValueChange(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #region txtEdit_Move
        /// <summary>
        /// Hooked to the top-level form's Move, not to txtEdit; it keeps an open popup anchored
        /// under btnCalc, and SizePopup does nothing when no popup exists.
        /// </summary>
        private void txtEdit_Move(object sender, EventArgs e)
        {
            try
            {
                SizePopup();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #region frmPopup
        /// <summary>
        /// Closing on deactivation makes the popup behave like a dropdown that disappears once
        /// another window takes the focus.
        /// </summary>
        private void frmPopup_Deactivate(object sender, EventArgs e)
        {
            try
            {
                this.ClosePopup();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }

        /// <summary>
        /// Maps keys onto the calculator: Return is equals, Delete clears everything like C,
        /// Backspace drops the last character, keypad decimal adds the separator, and both digit
        /// rows feed AddDigit. Every key is marked handled, unmapped ones included. txtEdit_KeyDown
        /// also calls this directly for the keypad operators.
        /// </summary>
        private void frmPopup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        this.btnEq_Click(sender, e);
                        break;
                    case Keys.Back:
                        // A single remaining character becomes 0 rather than empty text: 75
                        // becomes 7, then 7 becomes 0.
                        if (this.txtCalcEdit.Text.Length > 1)
                        {
                            this.txtCalcEdit.Text = this.txtCalcEdit.Text.Substring(0, this.txtCalcEdit.Text.Length - 1);
                        }
                        else
                        {
                            this.txtCalcEdit.Text = "0";
                        }
                        break;
                    case Keys.Delete:
                        btnC_Click(sender, e);
                        break;
                    case Keys.Escape:
                        ClosePopup();
                        break;
                    case Keys.Decimal:
                        this.btnDec_Click(sender, e);
                        break;
                    case Keys.Add:
                        btnPlus_Click(sender, e);
                        break;
                    case Keys.Subtract:
                        this.btnDash_Click(sender, e);
                        break;
                    case Keys.Divide:
                        this.btnSlash_Click(sender, e);
                        break;
                    case Keys.Multiply:
                        this.btnStar_Click(sender, e);
                        break;
                    case Keys.D0:
                    case Keys.NumPad0:
                        this.AddDigit(0);
                        break;
                    case Keys.D1:
                    case Keys.NumPad1:
                        this.AddDigit(1);
                        break;
                    case Keys.D2:
                    case Keys.NumPad2:
                        this.AddDigit(2);
                        break;
                    case Keys.D3:
                    case Keys.NumPad3:
                        this.AddDigit(3);
                        break;
                    case Keys.D4:
                    case Keys.NumPad4:
                        this.AddDigit(4);
                        break;
                    case Keys.D5:
                    case Keys.NumPad5:
                        this.AddDigit(5);
                        break;
                    case Keys.D6:
                    case Keys.NumPad6:
                        this.AddDigit(6);
                        break;
                    case Keys.D7:
                    case Keys.NumPad7:
                        this.AddDigit(7);
                        break;
                    case Keys.D8:
                    case Keys.NumPad8:
                        this.AddDigit(8);
                        break;
                    case Keys.D9:
                    case Keys.NumPad9:
                        this.AddDigit(9);
                        break;
                    // Reports a UserRequestedInputException through DGControlErrors.OnError and
                    // leaves the popup open.
                    case Keys.F12:
                        DGControlErrors.OnError(this, new DG.Exceptions.UserRequestedInputException());
                        break;
                }
                e.Handled = true;
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }

        }
        #endregion

        #region calculator
        /// <summary>
        /// Selects the whole text on entry so typing replaces the value.
        /// </summary>
        private void DGCalc_Enter(object sender, EventArgs e)
        {
            try
            {
                this.txtEdit.SelectAll();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }

        /// <summary>
        /// Commits the text and closes any popup when focus moves out of the control.
        /// </summary>
        private void DGCalc_Leave(object sender, EventArgs e)
        {
            try
            {
                InterpretTextValue();
                ClosePopup();
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #region KeyPress
        /// <summary>
        /// Raised with plain EventArgs after a keystroke has been filtered; it is skipped while the
        /// popup is open and by the early returns for Enter, refused sigils, Backspace over the
        /// currency symbol and the sign toggle.
        /// </summary>
        public event EventHandler KeyPress;
        /// <summary>
        /// Filters each character before the text box inserts it. Sigils and separators that Format
        /// adds itself are refused, and the minus or open-parenthesis key flips the sign. A
        /// separator in an empty box becomes 0 followed by the separator, and any other character
        /// is let through only when the resulting text still parses.
        /// </summary>
        private void txtEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (this._bPopupOpen)
                {
                    e.Handled = true;
                    return;
                }
                if (e.KeyChar == 13)
                {
                    txtEdit.SelectNone();
                    e.Handled = true;
                    return;
                }
                else
                {
                    // Lets the period key type the separator in cultures that use a comma, so 1.5
                    // typed becomes 1,5.
                    if (e.KeyChar == '.' && _sDecimalSep == ",")
                    {
                        e.KeyChar = _sDecimalSep[0];
                    }
                    // Saved before the selection is deleted, so the sign toggle can place the
                    // caret relative to where the user was.
                    int iSelectionStart = txtEdit.SelectionStart;
                    ClearSelectedText();
                    if (e.KeyChar == this._sDecimalSep[0] && this._enmTextFormat == DGCalcNumericFormat.INTEGER)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        #region disallow
                        // Each of these is compared by its first character only.
                        if (e.KeyChar == this._sCloseNegative[0] || e.KeyChar == '+' || e.KeyChar == this._sDollarSign[0] || e.KeyChar == this._sThousandsSep[0])
                        {
                            // Ignore close parens, plus and thousands sep as these are calculated in DB.SetCTLvalue.
                            e.Handled = true;
                            return;
                        }
                        // Backspace arrives as character 8. Over a leading currency symbol it is
                        // refused; over an open parenthesis it becomes the negative sign, so the
                        // sign toggle below removes the negative instead of deleting one
                        // character.
                        if (e.KeyChar == 8)
                        {
                            // Need to check if the backspace is next to a special character.
                            string possibleSpecialCharacter = txtEdit.Text.Substring(Math.Max(0, Math.Min(txtEdit.Text.Length - 1, txtEdit.CaretChar - 1)), Math.Min(1, txtEdit.Text.Length));
                            if (possibleSpecialCharacter == _sDollarSign)
                            {
                                e.Handled = true;
                                return;
                            }
                            else if (possibleSpecialCharacter == _sOpenNegative)
                            {
                                // Change the open negative sigil to the negative sign, so that we accept the keypress.
                                e.KeyChar = this._sNegativeSign[0];
                            }
                        }
                        if (!char.IsControl(e.KeyChar))
                        {
                            // Text with its sign markers removed, used only to tell whether the
                            // box holds any digits yet.
                            string sTextNoSigils = this.txtEdit.Text.Replace(this._sNegativeSign, "").Replace(this._sOpenNegative, "").Replace(this._sCloseNegative, "").Trim();
                            // A separator typed into an empty box, or one holding only the current
                            // format's currency or percent symbol, writes a leading zero: a box
                            // showing only the negative sign becomes that sign, 0 and the
                            // separator with the caret at 3, an empty box becomes 0 and the
                            // separator with the caret at 2.
                            if (e.KeyChar == this._sDecimalSep[0] && (sTextNoSigils == "" || ((this.TextFormat == DGCalcNumericFormat.CURRENCY && sTextNoSigils == _sDollarSign)
                                    || (this.TextFormat == DGCalcNumericFormat.PERCENT && sTextNoSigils == _sPercentSign))))
                            {
                                if (txtEdit.Text.Contains(this._sOpenNegative) || txtEdit.Text.Contains(this._sNegativeSign))
                                {
                                    SetTextInternal(this._sNegativeSign + "0" + this._sDecimalSep);
                                    txtEdit.SelectionStart = 3;
                                }
                                else
                                {
                                    SetTextInternal("0" + this._sDecimalSep);
                                    txtEdit.SelectionStart = 2;
                                }
                                e.Handled = true;
                            }
                            else if (e.KeyChar == this._sNegativeSign[0] || e.KeyChar == this._sOpenNegative[0])
                            {
                                // Parses first so the toggle uses the value currently shown. For
                                // empty text or zero, the negative sign is put in front of the
                                // stripped text so a negative can be typed before its digits;
                                // otherwise the number is negated through NumericValue.
                                InterpretTextValue();
                                if (txtEdit.Text == "" || this._dblNumericValue == 0)
                                {
                                    SetTextInternal(this._sNegativeSign + txtEdit.Text.Replace(this._sNegativeSign, "").Replace(this._sDollarSign, "").Replace(this._sOpenNegative, "").Replace(this._sCloseNegative, "").Replace(this._sThousandsSep, ""));
                                    txtEdit.SelectionStart = 1;
                                    e.Handled = true;
                                    return;
                                }
                                else
                                {
                                    this.NumericValue = -this.NumericValue;
                                    // Needed because the box has focus, so InterpretTextValue
                                    // leaves the text as the setter wrote it; writing
                                    // _sStringValue shows the formatted negated value.
                                    txtEdit.Text = _sStringValue;
                                    // The caret shifts one place to follow the sign: right when
                                    // the value became negative, left, but not below 0, when it
                                    // became positive.
                                    if (this._dblNumericValue < 0)
                                    {
                                        txtEdit.SelectionStart = iSelectionStart + 1;
                                    }
                                    else if (this._dblNumericValue > 0)
                                    {
                                        if (iSelectionStart < 1)
                                        {
                                            txtEdit.SelectionStart = 0;
                                        }
                                        else
                                        {
                                            txtEdit.SelectionStart = iSelectionStart - 1;
                                        }
                                    }
                                    e.Handled = true;
                                    return;
                                }
                            }
                            else
                            {
                                // A second separator moves the separator rather than being
                                // refused: the old one is removed, the caret shifted left if it
                                // was after it, and the new one is inserted at the caret.
                                if (e.KeyChar == this._sDecimalSep[0] && txtEdit.Text.Contains(_sDecimalSep))
                                {
                                    int iSelectionStart2 = txtEdit.SelectionStart;
                                    if (iSelectionStart2 > txtEdit.Text.IndexOf(_sDecimalSep))
                                        iSelectionStart2 -= 1;
                                    txtEdit.Text = txtEdit.Text.Replace(_sDecimalSep, "");
                                    txtEdit.SelectionStart = iSelectionStart2;
                                }
                                // Builds the text as it would read after this key, without group
                                // separators, and refuses the key when TryParse cannot read it, as
                                // happens with letters.
                                string sInput = txtEdit.Text.Insert(this.txtEdit.CaretChar, e.KeyChar.ToString()).Replace(this._sThousandsSep, "");
                                double dblAdjusted;
                                if (!TryParse(sInput, out dblAdjusted))
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                        #endregion
                    }
                    if (this.KeyPress != null)
                        KeyPress(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
        }
        #endregion

        #region Calculator methods


        /// <summary>
        /// Applies the pending operator when a new operand has been entered since, then, for a
        /// non-empty operator, stores the display as the left operand and queues the operator.
        /// Trace: 2 + 3 * 4 = shows 5 on *, then 20 on =. Two operators in a row replace one
        /// another, since _bNewOperation stays set and nothing is evaluated. Returns true only when
        /// a result was computed.
        /// </summary>
        private bool RunStackOp(string sNewStackOp)
        {
            bool bResult = false;
            try
            {
                if (_sStackOp.Length > 0 && !_bNewOperation)
                {
                    CalcResult();
                    bResult = true;
                    _bNewOperation = true;
                }

                if (sNewStackOp.Length > 0)
                {
                    // Parsed with the UI culture, matching how the display was seeded and how
                    // CalcResult writes results.
                    _dblStackValue = double.Parse(txtCalcEdit.Text, System.Globalization.CultureInfo.CurrentUICulture);
                    _sStackOp = sNewStackOp;
                    _bNewOperation = true;
                }
            }
            catch (Exception exception)
            {
                DGControlErrors.OnError(this, exception);
            }
            return bResult;

        }

        /// <summary>
        /// Sends the _sStackOp and _dblStackValue to the Calulator handling class to execute the 
        /// common calculator operation.
        /// </summary>
        private void CalcResult()
        {

            // Combines _dblStackValue with the displayed number using _sStackOp and writes the
            // result back to the display; with no operator the displayed number is only
            // reformatted.
            if (txtCalcEdit.Text.Length == 0)
            {
                txtCalcEdit.Text = "0";
            }

            // Parsing uses the current UI culture, as the decimal button inserts that culture's
            // separator. Text left empty is treated as "0" just above.
            double dblNewValue = double.Parse(txtCalcEdit.Text, System.Globalization.CultureInfo.CurrentUICulture);
            double dblTemp = dblNewValue;

            switch (_sStackOp)
            {
                // Division by zero yields 0 rather than infinity: 5 / 0 = shows 0.
                case "/":
                    if (dblNewValue != 0)
                    {
                        dblTemp = _dblStackValue / dblNewValue;
                        break;
                    }
                    dblTemp = 0;
                    break;
                case "*":
                    dblTemp = _dblStackValue * dblNewValue;
                    break;
                case "-":
                    dblTemp = _dblStackValue - dblNewValue;
                    break;
                case "+":
                    dblTemp = _dblStackValue + dblNewValue;
                    break;
                default:
                    break;
            }

            // The custom format keeps up to six decimals and drops a leading zero: 10 / 4 gives
            // 2.5, 1 / 3 gives .333333 and 1 / 2 gives .5, which still parses. A zero result
            // formats as empty text, hence the check below.
            string sTemp = dblTemp.ToString(".######", System.Globalization.CultureInfo.CurrentUICulture);
            if (sTemp.Length == 0)
            {
                txtCalcEdit.Text = "0";
            }
            else
            {
                txtCalcEdit.Text = sTemp;
            }
            // With the operator cleared, a later equals or operator without new digits evaluates
            // nothing.
            _sStackOp = "";

        }

        /// <summary>
        /// Appends one digit to the display. After opening, an operator or a result the display is
        /// cleared first, and a lone 0 is replaced rather than extended: 0 then 7 shows 7, 7 then 0
        /// shows 70.
        /// </summary>
        private void AddDigit(int iDigit)
        {
            try
            {
                if (_bNewOperation)
                {
                    txtCalcEdit.Text = "";
                    _bNewOperation = false;
                }
                if (txtCalcEdit.Text == "0")
                {
                    txtCalcEdit.Text = iDigit.ToString();
                }
                else
                {
                    txtCalcEdit.Text += iDigit.ToString();
                }
            }
            catch (Exception e)
            {
                DGControlErrors.OnError(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Closes and disposes the popup if one exists, detaching its handlers, and moves txtEdit's
        /// caret to the end. The reference is dropped so a null frmPopup again means closed, and
        /// the flag is cleared in every case, so a call with no popup only clears the flag.
        /// </summary>
        private void ClosePopup()
        {
            if (this.frmPopup != null)
            {
                this.frmPopup.Close();
                txtEdit.SelectionStart = txtEdit.Text.Length;
            }

            if (this.frmPopup != null)
            {
                this.frmPopup.KeyDown -= this.frmPopup_KeyDown;
                this.frmPopup.Deactivate -= this.frmPopup_Deactivate;
                this.frmPopup.Dispose();
                this.frmPopup = null;
            }
            _bPopupOpen = false;
        }

        #endregion
        #endregion

        #endregion
        #region Row Positioning
        /// <summary>
        /// Lays out the children inside a 2-pixel padding. At the default 222 by 23 size, txtEdit
        /// and btnCalc are 19 high; txtEdit's top is 23 / 2 - 19 / 2 = 11 - 9 = 2. btnCalc is 19
        /// wide at Left 222 - 19 - 2 = 201, so txtEdit is 201 - 2 - 2 = 197 wide. With the
        /// calculator hidden btnCalc's width is 0, its Left 220, and txtEdit widens to 216.
        /// </summary>
        private void PositionControls()
        {
            txtEdit.BorderStyle = BorderStyle.None;
            this.BorderStyle = BorderStyle.None;
            // Borders and the Enabled-based BackColor are reset on each pass, so values set
            // elsewhere last only until the next layout.
            this.BackColor = this.Enabled ? SystemColors.Window : SystemColors.Control;

            this.Padding = new Padding(2);

            txtEdit.Left = this.Padding.Left;
            txtEdit.Height = this.Height - this.Padding.Top - this.Padding.Bottom;
            txtEdit.Top = this.Height / 2;
            txtEdit.Top -= txtEdit.Height / 2;


            btnCalc.Height = this.Height - this.Padding.Top - this.Padding.Bottom;
            btnCalc.Top = this.Padding.Top;
            if (_bCalculatorVisible)
            {
                // Square, but never narrower than 19 pixels even in a short control.
                btnCalc.Width = Math.Max(btnCalc.Height, 19);
                btnCalc.Visible = true;
            }
            else
            {
                btnCalc.Width = 0;
                btnCalc.Visible = false;
            }
            btnCalc.Left = this.Width - btnCalc.Width - this.Padding.Right;

            txtEdit.Width = btnCalc.Left - txtEdit.Left - 2;
        }

        /// <summary>
        /// Scaling requests are ignored, leaving every size to PositionControls.
        /// </summary>
        protected override void ScaleCore(float dx, float dy)
        {
            return;
        }

        /// <summary>
        /// Places the fixed-size popup just below btnCalc with their right edges lined up. With
        /// btnCalc at screen point (500, 300) and 19 pixels square, the popup's top is 320 and its
        /// left 500 + 19 - 124 = 395. Does nothing while no popup exists.
        /// </summary>
        private void SizePopup()
        {
            if (frmPopup != null)
            {
                // btnCalc.Location is relative to this control, so this control's PointToScreen
                // converts it to screen coordinates.
                Point pnt = this.PointToScreen(btnCalc.Location);
                frmPopup.Top = pnt.Y + btnCalc.Height + 1;
                frmPopup.Width = 124;
                frmPopup.Height = 174;
                frmPopup.Left = pnt.X + btnCalc.Width - frmPopup.Width;

                // Only need to reposition the popup if it is already visible.
                if (frmPopup.Visible)
                {
                    // see if any of this will fit on the screen
                    Utils.ShiftPopupWindowOntoScreen(pnt, frmPopup);
                }
            }
        }
        #endregion

        #region Public Variables

        #region CalculatorVisible
        /// <summary>
        /// Setting it lays the control out again at once.
        /// </summary>
        public bool CalculatorVisible
        {
            get
            {
                return _bCalculatorVisible;
            }
            set
            {
                _bCalculatorVisible = value;
                PositionControls();
            }
        }
        #endregion

        #region CanBeEmpty
        /// <summary>
        /// Only affects the empty flag TryParse reports for unreadable text; the number still
        /// becomes 0.
        /// </summary>
        public bool CanBeEmpty
        {
            get
            {
                return _bCanBeEmpty;
            }
            set
            {
                _bCanBeEmpty = value;
                return;
            }
        }
        #endregion

        #region DecimalPlaces
        /// <summary>
        /// Takes effect at the next parse or format; the current text is not redone. Math.Round in
        /// TryParse accepts 0 to 15 digits and throws outside that range.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return _iDecimalPlaces;
            }
            set
            {
                _iDecimalPlaces = value;
                return;
            }
        }
        #endregion

        #region TextFormat
        /// <summary>
        /// Keeps NumericValue the same across a format change: PERCENT holds the number times 100,
        /// so 0.25 is stored as 25 on entering PERCENT and divided back on leaving it. Any existing
        /// text is then reformatted and parsed again under the new rules, which may round it.
        /// </summary>
        public DGCalcNumericFormat TextFormat
        {
            get
            {
                return _enmTextFormat;
            }
            set
            {
                DGCalcNumericFormat enmFormat = value;
                if (enmFormat == DGCalcNumericFormat.PERCENT && _enmTextFormat != DGCalcNumericFormat.PERCENT)
                {
                    this._dblNumericValue = this._dblNumericValue * 100;
                }
                else if (enmFormat != DGCalcNumericFormat.PERCENT && _enmTextFormat == DGCalcNumericFormat.PERCENT)
                {
                    this._dblNumericValue = this._dblNumericValue / 100;
                }
                _enmTextFormat = enmFormat;
                if (txtEdit.Text.Length > 0)
                    SetTextInternal(Format(this._dblNumericValue));
                this.InterpretTextValue();
            }
        }
        #endregion

        #region IntegerRoundingMethod
        /// <summary>
        /// Read by TryParse in INTEGER format only; setting it does not reparse the current text.
        /// </summary>
        public DGCalcIntegerRoundingMethod IntegerRoundingMethod
        {
            get
            {
                return _enmIntegerRoundingMethod;
            }
            set
            {
                _enmIntegerRoundingMethod = value;
            }
        }

        #endregion

        #region NumericMaxValue
        /// <summary>
        /// TryParse compares the input's absolute value with this, so a negative whose magnitude
        /// exceeds it is cut down too.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double NumericMaxValue
        {
            get { return _dblNumericMax; }
            set { _dblNumericMax = value; }
        }
        #endregion

        #region NumericMinValue
        /// <summary>
        /// Applies to negative input whose magnitude is within NumericMaxValue; such values below
        /// it are clamped to it.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double NumericMinValue
        {
            get { return _dblNumericMin; }
            set { _dblNumericMin = value; }
        }
        #endregion

        #region NumericValue
        /// <summary>
        /// The number in its natural scale: in PERCENT format the stored value is divided by 100,
        /// so 25% reads as 0.25. The setter writes the number as text with up to 15 decimals and
        /// parses it, so clamping, rounding, formatting and ValueChange all follow.
        /// </summary>
        public double NumericValue
        {
            get
            {
                if (_enmTextFormat == DGCalcNumericFormat.PERCENT)
                    return (this._dblNumericValue / 100);
                return this._dblNumericValue;
            }
            set
            {
                if (_enmTextFormat == DGCalcNumericFormat.PERCENT)
                    value = value * 100;
                string sFormat = "";
                switch (_enmTextFormat)
                {
                    case DGCalcNumericFormat.NONE:
                        sFormat = "0." + new string('#', 15);
                        break;
                    default:
                        // The value is written unrounded, and TryParse then rounds it once to
                        // DecimalPlaces: 1.23456 with 2 places ends up as 1.23.
                        sFormat = "0." + new string('#', 15);
                        break;
                }

                SetTextInternal(value.ToString(sFormat), true);
                this.InterpretTextValue();
            }
        }
        #endregion

        #region StringValue

        /// <summary>
        /// Returns _sStringValue, which InterpretTextValue recomputes on every parse even while the
        /// box keeps the user's unformatted text.
        /// </summary>
        [System.Obsolete("Note:  this is localized so use it only for UI display purpose.'")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string TextDisplayValue
        {
            get
            {
                return _sStringValue;
            }
        }
        #endregion

        #region UseThousandsSeparator
        public bool UseThousandsSeparator
        {
            get
            {
                return _bUseThousandsSep;
            }
            set
            {
                _bUseThousandsSep = value;
            }
        }
        #endregion

        #endregion

        #region Hide: Be Deprecated
        /// <summary>
        /// Turns a digit count into symmetric bounds: 5 sets NumericMaxValue to 99999 and
        /// NumericMinValue to -99999, while 0 or anything over 12 means 12 digits. Reading counts
        /// the digits of NumericMaxValue, 12 for the default.
        /// </summary>
        [Obsolete("please use 'NumericMin and NumericMax'")]
        [System.ComponentModel.DefaultValue(32767)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int MaxLength
        {
            get
            {
                return CountDigits(this.NumericMaxValue);
            }
            set
            {
                if (value == 0 || value > 12)
                {
                    value = 12;
                }
                this.NumericMaxValue = double.Parse(new string('9', value));
                this.NumericMinValue = -(this.NumericMaxValue);
                return;
            }
        }

        /// <summary>
        /// Casts the integer straight onto the enum, so 0 to 4 select NONE, CURRENCY, PERCENT,
        /// INTEGER and DECIMAL.
        /// </summary>
        [Obsolete("please only use the enum version in new code 'TextFormat'")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int NumericFormat
        {
            get
            {
                return (int)TextFormat;
            }
            set
            {
                TextFormat = (DGCalcNumericFormat)value;
            }
        }

        [Obsolete("please use 'NumericValue'")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public DG.DB.currency CurrencyValue
        {
            get
            {
                return DG.DB.currency.ConvertTo(this.NumericValue);
            }
            set
            {
                this.NumericValue = (double)value;
            }
        }

        [Obsolete("please use 'NumericValue'")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public double NumericValueDecimal
        {
            get
            {
                return NumericValue;
            }
            set
            {
                this.NumericValue = value;
            }
        }

        /// <summary>
        /// A percent view of NumericValue: a NumericValue of 0.25 reads as 25, and writing 25
        /// stores 0.25.
        /// </summary>
        [Obsolete("please use 'NumericValue'")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public double PercentValue
        {
            get
            {
                return (this.NumericValue * 100);
            }
            set
            {
                this.NumericValue = value / 100;
            }
        }

        /// <summary>
        /// Writes the text without the TextChanged parse, then parses once so clamping and
        /// formatting apply; reading returns the formatted string.
        /// </summary>
        [Obsolete("please use 'NumericValue' or 'DisplayValue'")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string StringValue
        {
            get
            {
                return _sStringValue;
            }
            set
            {
                SetTextInternal(value);
                this.InterpretTextValue();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        [Obsolete("please use 'NumericValue'")]
        public double Value
        {
            get
            {
                return this.NumericValue;
            }
            set
            {
                this.NumericValue = value;
            }
        }
        #endregion

        #region Converters
        /// <summary>
        /// For callers that need only the number and the success flag.
        /// </summary>
        private bool TryParse(string sInput, out double dblNumericValue)
        {
            bool bAdjusted, bIsEmpty;
            return TryParse(sInput, out dblNumericValue, out bAdjusted, out bIsEmpty);
        }
        /// <summary>
        /// Turns text into a number the control accepts. Symbols are stripped and the rest is read
        /// with NumberStyles.Any in the UI culture. The magnitude is then clamped to the bounds
        /// and, in INTEGER format, rounded by the chosen method; the sign is restored with rounding
        /// to DecimalPlaces. Empty or unreadable text returns false with 0.
        /// </summary>
        private bool TryParse(string sInput, out double dblNumericValue, out bool bAdjusted, out bool bIsEmpty)
        {
            bAdjusted = false;
            bIsEmpty = false;

            dblNumericValue = 0;

            System.Text.StringBuilder sbTemp = new System.Text.StringBuilder(sInput);
            // Spaces, plus, slash, star, line breaks, tabs and the percent symbol are removed
            // first; NumberStyles.Any then accepts currency symbols, group separators, parentheses
            // and signs on its own.
            foreach (string item in new string[] { " ", "+", "/", "*", "\r", "\n", "\t", this._sPercentSign })
            {
                sbTemp.Replace(item, "");
            }
            string sTemp = sbTemp.ToString();
            bool bPositive = true;
            if (sTemp.Length == 0 || !double.TryParse(sTemp, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentUICulture, out dblNumericValue))
            {
                dblNumericValue = 0;
                // The empty flag is set only when CanBeEmpty is on; the number is 0 either way.
                if (_bCanBeEmpty)
                    bIsEmpty = true;
                return false;
            }
            // From here on the code works on the magnitude and keeps the sign apart, restoring it
            // at the end.
            bPositive = (dblNumericValue >= 0);
            dblNumericValue = Math.Abs(dblNumericValue);
            if (dblNumericValue > _dblNumericMax)
            {
                // Number adjustments.
                // If the max is, say, 99999, then we want to count the number of digits, which in this case is 5
                // and adjust the dblNumericValue to be the first five digits, chopping off any trailing.
                // e.g. when 123456.78 is input, this chops off the 6 and 7 and adjusts the max down to 99999.78. Yeesh.

                // convert to int64, then convert back trim down to max length and convert back to dblNumericValue,
                // just want to keep any decimal precision.
                int iLen = CountDigits(this._dblNumericMax);
                // An oversized value keeps its leading digits and fraction while trailing digits
                // are dropped. With a maximum of 99999 and input 1234567.5, iLen is 5 and the
                // first pass cuts 1234567 to 12345, which fits, so the result is 12345.5. Anything
                // still above the maximum is set to it, and bAdjusted turns the text red in
                // InterpretTextValue.
                long lWholeNumber = (long)Math.Floor(dblNumericValue);
                string s;
                while ((lWholeNumber > _dblNumericMax) && long.TryParse((s = lWholeNumber.ToString()).Substring(0, iLen--), out lWholeNumber)) ;

                dblNumericValue = lWholeNumber + (dblNumericValue - Math.Floor(dblNumericValue));
                if (dblNumericValue > _dblNumericMax) dblNumericValue = _dblNumericMax;
                bAdjusted = true;
            }
            else if ((bPositive ? dblNumericValue : -dblNumericValue) < _dblNumericMin)
            {
                // Duplicate of the code above, just changed the direction of the pointers a bit :\

                // convert to int64, then convert back trim down to max length and convert back to dblNumericValue,
                // just want to keep any decimal precision.
                double dblPValue = Math.Abs(dblNumericValue);
                // Reached when the magnitude is within NumericMaxValue but the signed value is
                // below NumericMinValue. With maximum 999 and minimum -50, input -75 keeps 75
                // through the loop, becomes -75 and is then clamped to -50.
                double dblPMin = Math.Abs(_dblNumericMin);
                int iLen = CountDigits(dblPMin);
                long lWholeNumber = (long)Math.Floor(dblPValue);
                string s;
                while ((lWholeNumber < dblPMin) && long.TryParse((s = lWholeNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)).Substring(0, iLen--), out lWholeNumber)) ;
                dblNumericValue = (lWholeNumber + (dblPValue - Math.Floor(dblPValue))) * -1;
                if (dblNumericValue < _dblNumericMin) dblNumericValue = _dblNumericMin;
                bPositive = (dblNumericValue >= 0);
                dblNumericValue = Math.Abs(dblNumericValue);
                bAdjusted = true;
            }

            switch (_enmTextFormat)
            {
                case DGCalcNumericFormat.INTEGER:
                    {
                        if (dblNumericValue > Int32.MaxValue && bPositive)
                        {
                            dblNumericValue = Int32.MaxValue;
                        }
                        else if (dblNumericValue < Int32.MinValue && !bPositive)
                        {
                            dblNumericValue = Int32.MinValue;
                        }
                        // Applied to the magnitude, so for negatives RoundDown goes toward zero
                        // and RoundUp away from it: -2.7 gives -2 and -3. RoundBasic uses
                        // Math.Round's default, which sends halves to the even neighbour: 2.5
                        // gives 2, 3.5 gives 4.
                        switch (_enmIntegerRoundingMethod)
                        {
                            case DGCalcIntegerRoundingMethod.RoundBasic:
                                dblNumericValue = Math.Round(dblNumericValue);
                                break;
                            case DGCalcIntegerRoundingMethod.RoundDown:
                                dblNumericValue = Math.Floor(dblNumericValue);
                                break;
                            case DGCalcIntegerRoundingMethod.RoundUp:
                                dblNumericValue = Math.Ceiling(dblNumericValue);
                                break;
                        }
                        break;
                    }
                case DGCalcNumericFormat.CURRENCY:
                case DGCalcNumericFormat.PERCENT:
                case DGCalcNumericFormat.DECIMAL:
                    {
                        if (dblNumericValue > double.MaxValue && bPositive)
                        {
                            dblNumericValue = double.MaxValue;
                        }
                        else if (dblNumericValue < double.MinValue && !bPositive)
                        {
                            dblNumericValue = double.MinValue;
                        }
                        break;
                    }
            }
            // Every format but NONE is rounded to DecimalPlaces once the sign is back: 1.23456
            // with 2 places gives 1.23. NONE keeps the full parsed precision.
            if (_enmTextFormat != DGCalcNumericFormat.NONE)
            {
                dblNumericValue = Math.Round(dblNumericValue * (bPositive ? 1 : -1), _iDecimalPlaces);
            }
            else
            {
                dblNumericValue = dblNumericValue * (bPositive ? 1 : -1);
            }
            return true;
        }

        /// <summary>
        /// Given a double, format this value as the current format required.
        /// </summary>
        /// <param name="dblInput"></param>
        /// <returns></returns>
        private string Format(double dblInput)
        {
            // Builds the display string with the DG.Common format string helpers, choosing the
            // symbol type and precision from TextFormat.
            string sResult = "";
            switch (_enmTextFormat)
            {
                // PERCENT values are held times 100, so the value is scaled by 0.01 before
                // formatting with the percent symbol type, while the unscaled value is what the
                // format string builder receives.
                case (DGCalcNumericFormat.PERCENT):
                    sResult = (dblInput * 0.01).ToString(DG.Common.Utils.Format.DecimalFormatStringDynamic(dblInput, DG.Common.Utils.Format.enmNumberSymbolType.mPercentSymbol, 0, _iDecimalPlaces));
                    break;
                case (DGCalcNumericFormat.CURRENCY):
                    // Currency passes the culture's currency decimal digits to the builder
                    // alongside DecimalPlaces.
                    int decimalDigits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
                    sResult = dblInput.ToString(DG.Common.Utils.Format.DecimalFormatStringDynamic(dblInput, DG.Common.Utils.Format.enmNumberSymbolType.mCurrencySymbol, decimalDigits, _iDecimalPlaces));
                    break;
                case (DGCalcNumericFormat.DECIMAL):
                    sResult = dblInput.ToString(DG.Common.Utils.Format.DecimalFormatStringDynamic(dblInput, DG.Common.Utils.Format.enmNumberSymbolType.mNOSymbol, 0, _iDecimalPlaces));
                    break;
                case (DGCalcNumericFormat.INTEGER):
                    sResult = dblInput.ToString(DG.Common.Utils.Format.DecimalFormatString(0, DG.Common.Utils.Format.enmNumberSymbolType.mNOSymbol));
                    break;
                default:
                    // NONE allows at least six decimals, or more when DecimalPlaces is larger.
                    sResult = dblInput.ToString(DG.Common.Utils.Format.DecimalFormatStringDynamic(dblInput, DG.Common.Utils.Format.enmNumberSymbolType.mNOSymbol, 0, Math.Max(6, _iDecimalPlaces)));
                    break;
            }
            // The separator is removed after formatting, using the UI culture's group separator.
            if (!UseThousandsSeparator)
            {
                return sResult.Replace(_sThousandsSep, "");
            }
            return sResult;
        }

        /// <summary>
        /// The single place where the text becomes the stored number. A failed parse clears the
        /// text and _sStringValue, leaves the number at 0 and raises no ValueChange. A successful
        /// one stores the value and turns the text red when TryParse clamped or cut it. It rewrites
        /// the text only when the box is unfocused or the value was adjusted, so typing is not
        /// reformatted under the caret.
        /// </summary>
        private void InterpretTextValue()
        {
            bool bFormatString = !this.txtEdit.Focused;
            bool bAdjusted;
            if (!TryParse(txtEdit.Text, out _dblNumericValue, out bAdjusted, out _bIsEmpty))
            {
                _sStringValue = "";
                SetTextInternal("");
                return;
            }
            _sStringValue = Format(_dblNumericValue);
            if (bAdjusted)
                txtEdit.ForeColor = System.Drawing.Color.Red;
            else
                txtEdit.ForeColor = SystemColors.ControlText;
            if (bFormatString || bAdjusted)
                SetTextInternal(_sStringValue);
            // _dblOrigNumericValue starts at double.MinValue, so the first successful parse of an
            // ordinary number raises ValueChange.
            if (_dblNumericValue != this._dblOrigNumericValue)
            {
                _dblOrigNumericValue = this._dblNumericValue;
                if (ValueChange != null)
                    ValueChange(this, new EventArgs());
            }
        }
        #endregion

        #region Properties
        private void SetTextInternal(string sValue)
        {
            SetTextInternal(sValue, false);
        }

        /// <summary>
        /// Sets txtEdit's text with the TextChanged parse suppressed and puts the caret back at the
        /// same index, which may sit differently in the new text. The finally block clears the flag
        /// even if setting the text throws; otherwise later typing would stop being parsed.
        /// </summary>
        private void SetTextInternal(string sValue, bool bCheckMaxLength)
        {
            try
            {
                int iCaret = txtEdit.SelectionStart;
                _bInternalTextChange = true;
                txtEdit.Text = sValue;
                txtEdit.SelectionStart = iCaret;
            }
            finally
            {
                _bInternalTextChange = false;
            }
        }

        /// <summary>
        /// Baseline for ValueChange: the last value reported, or the value recorded on entering
        /// txtEdit.
        /// </summary>
        private double _dblOrigNumericValue = double.MinValue;
        #endregion

        #region Components Etc
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The editing box; DGCalcTextBox overrides its Copy, and its CaretChanged and
        /// SelectionChanged events come from the DGTextbox2 base.
        /// </summary>
        private DGCalc.DGCalcTextBox txtEdit;
        /// <summary>
        /// True only while SetTextInternal is writing the text.
        /// </summary>
        private bool _bInternalTextChange = false;
        /// <summary>
        /// Opens and closes the popup; PositionControls sizes it and SizePopup anchors the popup
        /// under it.
        /// </summary>
        private DGControlButton btnCalc;
        #region Methods
        #region InitializeComponent
        /// <summary>
        /// Creates txtEdit and btnCalc and wires the event handlers of the control and its text
        /// box; the popup keypad is built separately in OpenPopup.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtEdit = new DGCalc.DGCalcTextBox();
            this.btnCalc = new DG.Controls.DGControlButton();
            this.SuspendLayout();
            // 
            // txtEdit
            // 
            this.txtEdit.Anchor = AnchorStyles.Left;
            this.txtEdit.BackColor = System.Drawing.SystemColors.Window;
            this.txtEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEdit.Location = new System.Drawing.Point(1, 1);
            this.txtEdit.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.txtEdit.Name = "txtEdit";
            this.txtEdit.Size = new System.Drawing.Size(146, 14);
            this.txtEdit.TabIndex = 0;
            this.txtEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtEdit.WordWrap = false;
            this.txtEdit.TextChanged += new System.EventHandler(this.txtEdit_TextChanged);
            this.txtEdit.GotFocus += new System.EventHandler(this.txtEdit_GotFocus);
            this.txtEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEdit_KeyDown);
            this.txtEdit.SelectionChanged += new System.EventHandler(this.txtEdit_SelectionChanged);
            this.txtEdit.CaretChanged += new System.EventHandler(this.txtEdit_CaretChanged);
            this.txtEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEdit_KeyPress);
            this.txtEdit.Enter += new System.EventHandler(this.txtEdit_Enter);
            this.txtEdit.LostFocus += new System.EventHandler(this.txtEdit_LostFocus);
            // 
            // btnCalc
            // 
            this.btnCalc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCalc.BackColor = System.Drawing.SystemColors.Control;
            this.btnCalc.ButtonImage = global::DG.Controls.Properties.Resources.calculator;
            this.btnCalc.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCalc.FlatAppearance.BorderSize = 0;
            this.btnCalc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCalc.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCalc.Location = new System.Drawing.Point(200, 1);
            this.btnCalc.Margin = new System.Windows.Forms.Padding(0);
            this.btnCalc.Name = "btnCalc";
            this.btnCalc.Size = new System.Drawing.Size(21, 21);
            this.btnCalc.TabIndex = 2;
            this.btnCalc.TabStop = false;
            this.btnCalc.UseVisualStyleBackColor = false;
            this.btnCalc.Click += new System.EventHandler(this.btnCalc_Click);
            // 
            // DGCalc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.btnCalc);
            this.Controls.Add(this.txtEdit);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(4, 23);
            this.Name = "DGCalc";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(222, 23);
            this.Leave += new System.EventHandler(this.DGCalc_Leave);
            this.Resize += new System.EventHandler(this.DGCalc_Resize);
            this.Enter += new System.EventHandler(this.DGCalc_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        #region Types
        /// <summary>
        /// A custom TextBox class for the calculator textbox, which will return the full text into the
        /// Windows Clipboard when the ctrl+c combination is pressed.  The default behavior is to only
        /// copy the selected text, such as a number because the other characters are not selectable.
        /// 
        /// See DGTextBox2 for details on how the text is copied.
        /// </summary>
        internal class DGCalcTextBox : DGTextbox2
        {
            /// <summary>
            /// Without Shift held, a selection that leaves only a sigil form unselected copies the
            /// whole text: in $12.00 with 12.00 selected the remainder is $, so $12.00 goes to the
            /// clipboard. With Shift, or any other remainder, the base copy runs; with nothing
            /// selected the result is empty. The remainder is found by removing every occurrence of
            /// the selected text.
            /// </summary>
            public override string Copy()
            {
                if (!string.IsNullOrEmpty(SelectedText))
                {
                    // Check if any non-selected text contains the sigil (e.g, $ or %).
                    DGCalc parent = (DGCalc)this.Parent;
                    string sNonSelectedText = this.Text.Replace(SelectedText, "");
                    if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                    {
                        if (sNonSelectedText == parent._sDollarSign
                            || sNonSelectedText == parent._sDollarSign + "-"
                            || sNonSelectedText == parent._sDollarSign + "()"
                            || sNonSelectedText == parent._sPercentSign
                            || sNonSelectedText == "-" + parent._sPercentSign)
                        {
                            Clipboard.SetText(this.Text);
                            return this.Text;
                        }
                    }
                    return base.Copy();
                }
                return "";
            }
        }


        /// <summary>
        /// The DGCalc button we use on the popup has two conflicting behaviors.
        /// 1.  They are intended to functionally behave like buttons in that clicking
        ///     on one results in the action.
        /// 2.  They need to always selected text in the child textbox, so the user
        ///     knows what actions will be done when she hits the key.
        /// To do this, we inherit from normal Buttons, and turn off the Selectable property.
        /// </summary>
        internal class UnSelectableButton : Button
        {
            public UnSelectableButton()
                : base()
            {
                // Without the Selectable style a click does not move focus to the button, so the
                // popup form and its KeyPreview keep receiving the keys.
                this.SetStyle(ControlStyles.Selectable, false);
            }
        }
        #endregion
        #endregion
    }
}
