/*
 * Implements text editing by hand on a plain Control. Mouse and key handlers turn clicks and
 * keystrokes into a caret index and a selection anchor. Character indexes and pixel positions are
 * converted by measuring text prefixes, and a Win32 caret created in the focus handlers is moved
 * to match. Mouse and arrow-key selections span from the anchor (_iSelectHome) to the caret and
 * are applied with the caret left in place. Painting adds each layer over the last, using the same
 * right-alignment offset as the caret math so text, caret and selection line up.
 */
namespace DG.Controls
{

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DG.Common.Utils.Drawing;

    partial class DGTextboxBase
    {

        /// <summary>
        /// These are thin wrappers over the User32 caret and key-state calls. SetCaret moves the
        /// caret only while this control is focused, and the focus handlers create and destroy it.
        /// </summary>
        static bool CreateCaret(IntPtr hWnd, IntPtr hBmp, int w, int h) { return User32Calls.CreateCaret(hWnd, hBmp, w, h); }

        static bool SetCaretPos(int x, int y) { return User32Calls.SetCaretPos(x, y); }

        static bool ShowCaret(IntPtr hWnd) { return User32Calls.ShowCaret(hWnd); }

        static bool DestroyCaret() { return User32Calls.DestroyCaret(); }

        static short GetKeyState(int nVirtKey) { return User32Calls.GetKeyState(nVirtKey); }

        /// <summary>
        /// Selection anchor, the character index where a selection started. Clicks and arrow keys
        /// without Shift move it to the caret, while with Shift it stays put so the selection grows
        /// or shrinks from it. It starts at -1 until the first click or key.
        /// </summary>
        private int _iSelectHome = -1;

        /// <summary>
        /// Stack of the events currently being raised. The event raisers use it to stop a handler
        /// from re-raising the same event recursively, and the bottom entry None keeps Peek from
        /// failing on an empty stack.
        /// </summary>
        private Stack<enmEvents> _stkEventFiring = new Stack<enmEvents>();
        private enum enmEvents : int
        {
            None,
            SelectionChanged,
            CaretChanged
        };

        /// <summary>
        /// The initializer has already created the stack, and clearing it and pushing None leaves
        /// exactly one entry. That entry stays, because each raiser pops only what it pushed.
        /// </summary>
        public DGTextboxBase()
        {
            _stkEventFiring.Clear();
            _stkEventFiring.Push(enmEvents.None);
        }

        /// <summary>
        /// Vertical offset in pixels of the caret from the top of each row, also subtracted from
        /// the font height to size the caret.
        /// </summary>
        private int CARETSPACE = 2;
        /// <summary>
        /// Caret position as a character index, where 0 is before the first character.
        /// </summary>
        int _iCaretChar = 0;
        /// <summary>
        /// Row the caret is on, which is non-zero only in multiline mode.
        /// </summary>
        int _iCaretRow = 0;

        /// <summary>
        /// Virtual-key code of the Insert key, which Insert uses to test the overwrite toggle.
        /// </summary>
        private int VK_INSERT = 45;

        public int CaretChar
        {
            get
            {
                return _iCaretChar;
            }
        }

        /// <summary>
        /// Clamps the index to the range 0 through Text.Length + 1, moves the Win32 caret and
        /// raises CaretChanged. The return value compares the requested index, before clamping,
        /// with the old one. OnMouseMove uses it to skip re-selecting when the caret stayed put.
        /// </summary>
        public bool SetCaretChar(int iCaretChar)
        {
            bool bCaretChanged = _iCaretChar != iCaretChar;
            _iCaretChar = Math.Max(0, Math.Min(iCaretChar, Text.Length + 1));
            SetCaret();

            if (bCaretChanged)
            {
                OnCaretChanged();
            }

            return bCaretChanged;
        }

        /// <summary>
        /// Select and Focus run first so the control is focused when SetCaret runs, since SetCaret
        /// positions the caret only then. A left click moves the caret to the clicked character,
        /// and only a plain Shift (an exact ModifierKeys match) keeps the old anchor to extend the
        /// selection. Capturing the mouse keeps move events coming while dragging outside the
        /// control.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                Select();
                Focus();

                if (e.Button == MouseButtons.Left)
                {
                    SetCaretChar(GetCharFromXPos(e.X));
                    _iCaretRow = GetRowFromYPos(e.Y);

                    if (ModifierKeys != Keys.Shift)
                    {
                        _iSelectHome = _iCaretChar;
                    }

                    SetSelectionFromIndexes();
                    InvalidateSelection();
                }

                Capture = true;
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Dragging with the left button moves the caret. Only when the caret actually moved does
        /// it re-select from the anchor fixed at mouse down.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                if ((e.Button == MouseButtons.Left) && SetCaretChar(GetCharFromXPos(e.X)))
                {
                    SetSelectionFromIndexes();
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Capture = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Maps a pixel X to a character index by measuring ever longer prefixes until one reaches
        /// X, then stepping back one unless X falls exactly on that boundary. Example: with prefix
        /// widths 7, 14, 21 and X = 10, the loop stops at index 2 (width 14), and since 10 &lt; 14
        /// the result is 1. X at or before 0 gives 0, and X past the text gives Text.Length.
        /// </summary>
        private int GetCharFromXPos(int X)
        {
            if (IsRightAligned)
            {
                X -= ContentRect.Width - MeasureTextWidth(Text);
            }

            int iChar = 0;
            int iCharPos = 0;

            if (!string.IsNullOrEmpty(Text))
            {
                while ((iCharPos < X) && (iChar < Text.Length))
                {
                    iCharPos = MeasureTextWidth(Text.Substring(0, ++iChar));
                }

                if ((iChar > 0) && (X < iCharPos))
                {
                    iChar--;
                }
            }
            return iChar;
        }


        /// <summary>
        /// The row is Y divided by the font height, so Y = 30 with a 13 pixel font gives row 2. In
        /// single-line mode every position is row 0.
        /// </summary>
        private int GetRowFromYPos(int Y)
        {
            int iRow = 0;
            if (_bMultiline)
            {
                iRow = Y / Font.Height;
            }

            return iRow;
        }

        /// <summary>
        /// Inverse of GetRowFromYPos plus the caret offset: row 1 with a 13 pixel font gives 2 + 13
        /// = 15.
        /// </summary>
        private int GetYPosFromRow(int iRow)
        {
            return CARETSPACE + (iRow * Font.Height);
        }

        /// <summary>
        /// Returns the width of the text before index iChar, which is the caret's X in text
        /// coordinates. Indexes past the end are clamped to the whole text, and 0 or less gives 0.
        /// </summary>
        private int GetXPosFromChar(int iChar)
        {
            int iCharPos = 0;

            if (iChar > 0)
            {
                iCharPos = MeasureTextWidth(Text.Substring(0, Math.Max(0, Math.Min(iChar, Text.Length))));
            }

            return iCharPos;
        }

        /// <summary>
        /// Measures s as it is drawn. With PasswordChar set it measures a run of mask characters of
        /// the same length, so caret positions match the masked display. It measures X followed by
        /// s and subtracts the width of X alone plus one pixel, so padding added to both
        /// measurements cancels out.
        /// </summary>
        private int MeasureTextWidth(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return 0;
            }

            if (PasswordChar != '\0')
            {
                s = new string(PasswordChar, s.Length);
            }

            int spaceWidth = TextRenderer.MeasureText("X", Font, ContentRect.Size, FormatFlags).Width + 1;
            return TextRenderer.MeasureText("X" + s, Font, ContentRect.Size, FormatFlags).Width - spaceWidth;
        }

        /// <summary>
        /// Converts the caret row and index to pixels and moves the Win32 caret. It does nothing
        /// unless the control is focused, since the caret exists only between OnGotFocus and
        /// OnLostFocus.
        /// </summary>
        private void SetCaret()
        {
            if (this.Focused)
            {
                int X = 0;
                int Y = 0;

                Y = GetYPosFromRow(_iCaretRow);
                X = GetXPosFromChar(_iCaretChar);

                if (IsRightAligned)
                {
                    X += ContentRect.Width - MeasureTextWidth(Text);
                }

                SetCaretPos(X, Y);
            }
        }

        /// <summary>
        /// Repaints only when focused, because CustomDraw shows the selection only for a focused
        /// control.
        /// </summary>
        private void InvalidateSelection()
        {
            if (this.Focused)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Applies the span between anchor and caret in either order, so anchor 5 with caret 2
        /// selects 3 characters from index 2. Passing false stops Select from moving the caret to
        /// the selection start, which would pull it away from the end being dragged or moved by
        /// keys.
        /// </summary>
        private void SetSelectionFromIndexes()
        {
            if (_iCaretChar > _iSelectHome)
            {
                Select(_iSelectHome, _iCaretChar - _iSelectHome, false);
            }
            else if (_iCaretChar < _iSelectHome)
            {
                Select(_iCaretChar, _iSelectHome - _iCaretChar, false);
            }
            else
            {
                Select(_iCaretChar, 0, false);
            }
        }

        /// <summary>
        /// The base runs first so KeyPress handlers can mark a key handled and block its insertion.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            try
            {
                base.OnKeyPress(e);

                if (!e.Handled)
                {
                    // Backspace is handled in OnKeyDown, so its character is ignored here, as are
                    // Enter and Escape. Every other character is inserted.
                    if (e.KeyChar != (char)8 && e.KeyChar != (char)13 && e.KeyChar != (char)27)
                    {
                        Insert(e.KeyChar.ToString());
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// The base runs first so KeyDown handlers can claim a key. Navigation keys move the caret,
        /// and without Shift the anchor follows and the selection collapses. With Shift the anchor
        /// stays and the selection extends.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            try
            {
                if (!e.Handled)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Left:
                            // Left stops at 0 and Right at Text.Length, so the keyboard never
                            // moves the caret past either end.
                            SetCaretChar(Math.Max(0, _iCaretChar - 1));

                            if (!e.Shift)
                            {
                                _iSelectHome = _iCaretChar;
                            }

                            SetSelectionFromIndexes();
                            break;

                        case Keys.Right:
                            SetCaretChar(Math.Min(Text.Length, _iCaretChar + 1));

                            if (!e.Shift)
                            {
                                _iSelectHome = _iCaretChar;
                            }

                            SetSelectionFromIndexes();
                            break;

                        case Keys.End:
                            SetCaretChar(Text.Length);
                            if (!e.Shift)
                            {
                                _iSelectHome = _iCaretChar;
                            }

                            SetSelectionFromIndexes();
                            break;

                        case Keys.Home:
                            SetCaretChar(0);

                            if (!e.Shift)
                            {
                                _iSelectHome = _iCaretChar;
                            }

                            SetSelectionFromIndexes();
                            break;

                        // Backspace deletes the selection if there is one. Otherwise it removes
                        // the character before the caret and collapses the selection there, which
                        // also moves the caret back one; at index 0 nothing happens.
                        case Keys.Back:
                            if (!DeleteSelected())
                            {
                                int iBackChar = _iCaretChar - 1;
                                if ((iBackChar > -1) && (iBackChar < Text.Length))
                                {
                                    RemoveTextConstrained(iBackChar, 1);

                                    iBackChar = Math.Min(iBackChar, Text.Length);
                                    Select(Math.Max(0, iBackChar), 0);
                                }
                            }
                            break;

                        // Delete removes the selection, or else the character after the caret. At
                        // the end of the text DeleteCharsFromCaret finds no such character and
                        // nothing changes.
                        case Keys.Delete:
                            if (!DeleteSelected())
                            {
                                DeleteCharsFromCaret(1);
                            }
                            break;

                        case Keys.Up:
                        default:
                            // Ctrl shortcuts map to the clipboard and select-all methods.
                            // SuppressKeyPress keeps the matching control character from reaching
                            // OnKeyPress, which would otherwise insert it as text.
                            if (e.Control)
                            {
                                switch (e.KeyCode)
                                {
                                    case Keys.A:
                                        SelectAll();
                                        break;

                                    case Keys.C:
                                        Copy();
                                        break;

                                    case Keys.X:
                                        Cut();
                                        break;

                                    case Keys.V:
                                        Paste();
                                        break;

                                    case Keys.Z:
                                        break;

                                    case Keys.Y:
                                        break;

                                    case Keys.W:
                                        break;
                                }

                                e.SuppressKeyPress = true;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// Hint text drawn in a lighter shade just after the real text; it is painted but never
        /// becomes part of Text.
        /// </summary>
        private string _sShadowText = "";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ShadowText
        {
            get
            {
                return _sShadowText;
            }
            set
            {
                // Only a changed value repaints, and only the area after the text where the hint
                // is drawn.
                if (_sShadowText != value)
                {
                    Invalidate(ShadowRect());
                }

                _sShadowText = value;
            }
        }

        private Rectangle BoundsRect
        {
            get
            {
                return new Rectangle(0, 0, Width, Height);
            }
        }

        /// <summary>
        /// The text area is the control bounds made one pixel narrower and shorter and shifted down
        /// by one.
        /// </summary>
        private Rectangle ContentRect
        {
            get
            {
                Rectangle rect = BoundsRect;
                rect.Height--;
                rect.Width--;
                rect.Y++;
                return rect;
            }
        }

        /// <summary>
        /// Gives the area to the right of the text, which is ContentRect with its left edge moved
        /// past the measured text width.
        /// </summary>
        private Rectangle ShadowRect()
        {
            Rectangle rc = ContentRect;
            int x = MeasureTextWidth(Text);
            rc.X += x;
            rc.Width -= x;

            return rc;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                CustomDraw(e.Graphics);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        private bool IsRightAligned
        {
            get
            {
                return (TextAlign & HorizontalAlignment.Right) == HorizontalAlignment.Right;
            }
        }

        private bool IsCenterAligned
        {
            get
            {
                return (TextAlign & HorizontalAlignment.Center) == HorizontalAlignment.Center;
            }
        }

        private bool IsLefttAligned
        {
            get
            {
                return (TextAlign & HorizontalAlignment.Left) == 0;
            }
        } 

        private TextFormatFlags FormatFlags
        {
            get
            {
                return DG.Controls.Utils.GetFormatFlags(this, true);
            }
        }

        /// <summary>
        /// Paints every layer itself, in a fixed order where each covers the last: background,
        /// shadow text, text, selection highlight, then border.
        /// </summary>
        private void CustomDraw(Graphics g)
        {

                Rectangle rect = BoundsRect;

                if (Enabled)
                {
                    using (Brush brush = new SolidBrush(BackColor))
                    {
                        g.FillRectangle(brush, rect);
                    }

                }
                else
                {
                    g.FillRectangle(SystemBrushes.Control, rect);
                }

                Rectangle rectText = ContentRect;
                TextFormatFlags formatFlags = FormatFlags;
                // For right alignment the text is placed by hand at ContentRect.Width minus its
                // measured width, and the Right flag is cleared. The drawn text then starts
                // exactly where GetCharFromXPos and SetCaret expect it.
                if (IsRightAligned)
                {
                    rectText.X = rectText.Width - MeasureTextWidth(Text);
                    formatFlags &= ~TextFormatFlags.Right;
                    formatFlags |= TextFormatFlags.Default;
                }

                if (!string.IsNullOrEmpty(ShadowText))
                {
                    TextRenderer.DrawText(g, ShadowText, Font, ShadowRect(), Tools.ColorShade(ForeColor, 110), BackColor, formatFlags);
                }

                string str = Text;
                if (PasswordChar != '\0')
                {
                    // Masked text has the same length, and measurement uses the same mask, so
                    // caret and selection positions match the drawn text.
                    str = new string(PasswordChar, str.Length);
                }

                if (Enabled)
                {
                    TextRenderer.DrawText(g, str, Font, rectText, ForeColor, formatFlags);
                }
                else
                {
                    TextRenderer.DrawText(g, str, Font, rectText, SystemColors.GrayText, formatFlags);
                }

                // The selection is shown by drawing the selected substring again over the plain
                // text in highlight colours. It is shifted right by the width of the text before
                // SelectionStart, so with text hello and start 1, length 3, the substring ell is
                // redrawn from the width of h.
                if (Focused && (!HideSelection) && (SelectionLength > 0))
                {
                    Rectangle rectSelect = rectText;
                    str = SelectedText;
                    rectSelect.X += GetXPosFromChar(SelectionStart);

                    if (PasswordChar != '\0')
                    {
                        str = new string(PasswordChar, str.Length);
                    }

                    TextRenderer.DrawText(g, str, Font, rectSelect, SystemColors.HighlightText, SystemColors.Highlight, formatFlags);
                }

                // BorderStyle None skips the border; otherwise Utils draws it using the focus
                // state.
                if (BorderStyle != System.Windows.Forms.BorderStyle.None)
                {
                    Utils.DrawControlBorder(g, this, rect, Focused, BorderStyle);
                }
        }

        
        /// <summary>
        /// Answers WM_GETDLGCODE itself when LParam is zero, the general query that carries no
        /// specific message. It claims arrow keys and characters so the dialog manager delivers
        /// them here instead of using arrows to move focus. All other messages, including a query
        /// with a message attached, go to the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.HWnd == this.Handle)
            {
                int iMessage = m.Msg;
                if (iMessage == Windows.User32.WM_GETDLGCODE)
                {
                    if (m.LParam == IntPtr.Zero)
                    {
                        int returnCode = 0;
                        returnCode |= Windows.User32.DLGC_WANTARROWS;
                        returnCode |= Windows.User32.DLGC_WANTCHARS;
                        var result = new System.IntPtr(returnCode);
                        m.Result = result;
                        return;
                    }

                    base.WndProc(ref m);
                    return;
                }

                base.WndProc(ref m);
                return;
            }

            base.WndProc(ref m);
            return;
        }
    }
}
