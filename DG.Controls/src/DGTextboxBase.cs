/*
 * A text box built on a bare Control, with properties kept in plain fields and text, selection and
 * caret kept in step by private helpers. Text changes go through SetTextConstrained, which honours
 * ReadOnly and MaxLength and re-clamps the selection. Selection changes go through Select, which
 * clamps with GetTextConstraints, moves the caret and raises SelectionChanged. Clipboard commands
 * and typed characters end in Insert and DeleteSelected, and the focus handlers create and destroy
 * the Win32 caret that the drawing part positions.
 */
namespace DG.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DG.Common.Utils.Drawing;

    public partial class DGTextboxBase : Control
    {

        /// <summary>
        /// Backing fields for the public properties below. Their setters only store the value and
        /// trigger no repaint.
        /// </summary>
        protected bool _bMultiline;
        protected ScrollBars _ScrollBars;
        protected bool _bWordWrap;
        protected bool _bHideSelection;
        protected bool _bAcceptsReturn;
        protected bool _bAcceptsTab;
        protected char _chPasswordChar;
        protected bool _bReadOnly;
        protected int _iSelectionStart;
        protected int _iSelectionLength;
        protected int _iMaxLength;
        protected BorderStyle _BorderStyle;
        protected HorizontalAlignment _TextAlign;

        [DefaultValue(false)]
        public bool Multiline
        {
            get
            {
                return _bMultiline;
            }
            set
            {
                _bMultiline = value;
            }
        }


        public ScrollBars ScrollBars
        {
            get
            {
                return _ScrollBars;
            }
            set
            {
                _ScrollBars = value;
            }
        }


        [DefaultValue(true)]
        public bool WordWrap
        {
            get
            {
                return _bWordWrap;
            }
            set
            {
                _bWordWrap = value;
            }
        }


        [DefaultValue(false)]
        public bool HideSelection
        {
            get
            {
                return _bHideSelection;
            }
            set
            {
                _bHideSelection = value;
            }
        }


        [DefaultValue(false)]
        public bool AcceptsReturn
        {
            get
            {
                return _bAcceptsReturn;
            }
            set
            {
                _bAcceptsReturn = value;
            }
        }


        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get
            {
                return _bAcceptsTab;
            }
            set
            {
                _bAcceptsTab = value;
            }
        }


        public char PasswordChar
        {
            get
            {
                return _chPasswordChar;
            }
            set
            {
                _chPasswordChar = value;
            }
        }


        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _bReadOnly;
            }
            set
            {
                _bReadOnly = value;
            }
        }

        /// <summary>
        /// Setting either part re-selects through Select with the other part kept. The value is
        /// clamped to the text and the caret moves to the selection start.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionStart
        {
            get
            {
                return _iSelectionStart;
            }
            set
            {
                Select(value, _iSelectionLength);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionLength
        {
            get
            {
                return _iSelectionLength;
            }
            set
            {
                Select(_iSelectionStart, value);
            }
        }

        [DefaultValue(0)]
        public int MaxLength
        {
            get
            {
                return _iMaxLength;
            }
            set
            {
                _iMaxLength = value;
            }
        }


        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle
        {
            get
            {
                return _BorderStyle;
            }
            set
            {
                _BorderStyle = value;
            }
        }


        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return _TextAlign;
            }
            set
            {
                _TextAlign = value;
            }
        }

        public event EventHandler SelectionChanged;

        private void OnSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises SelectionChanged unless that same event is already being raised further up the
        /// call stack, so a handler that changes the selection causes no endless recursion. The
        /// finally block pops the marker even if a handler throws.
        /// </summary>
        protected void OnSelectionChanged(EventArgs args)
        {
            if ((SelectionChanged != null) && (_stkEventFiring.Peek() != enmEvents.SelectionChanged))
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.SelectionChanged);
                    SelectionChanged(this, args);
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }

        public event EventHandler CaretChanged;

        private void OnCaretChanged()
        {
            OnCaretChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Uses the same guard as SelectionChanged, keyed on CaretChanged. The two events can still
        /// nest inside each other, because only the top entry is compared.
        /// </summary>
        protected void OnCaretChanged(EventArgs args)
        {
            if ((CaretChanged != null) && (_stkEventFiring.Peek() != enmEvents.CaretChanged))
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.CaretChanged);
                    CaretChanged(this, args);
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }

        /// <summary>
        /// Setting Text from code passes true to bypass ReadOnly. Typing, pasting and deleting use
        /// the overload that respects it.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                SetTextConstrained(value, true);
            }
        }

        private void SetTextConstrained(string value)
        {
            SetTextConstrained(value, false);
        }

        /// <summary>
        /// Rejects the change when read only unless overridden, and cuts the value to MaxLength
        /// when MaxLength is positive (MaxLength 3 turns abcde into abc). It then re-applies the
        /// current selection so it is clamped to the new length, which also moves the caret to the
        /// selection start.
        /// </summary>
        private void SetTextConstrained(string value, bool bOverrideReadonly)
        {
            if ((!_bReadOnly) | bOverrideReadonly)
            {
                if ((_iMaxLength > 0) && (value.Length > _iMaxLength))
                {
                    value = value.Substring(0, _iMaxLength);
                }

                base.Text = value;
                Select(_iSelectionStart, _iSelectionLength);
                Invalidate();
            }
        }

        /// <summary>
        /// Copies only a non-empty selection and leaves the clipboard unchanged otherwise. It
        /// returns the selected text either way, so Cut can tell whether there was one.
        /// </summary>
        public virtual string Copy()
        {
            string s = SelectedText;
            if (!string.IsNullOrEmpty(s))
            {
                Clipboard.SetText(s);
            }

            return s;
        }

        public virtual void Paste()
        {
            Paste(Clipboard.GetText());
        }

        public void Paste(string s)
        {
            Insert(s);
        }

        public string Cut()
        {
            string s = Copy();
            if (!string.IsNullOrEmpty(s))
            {
                DeleteSelected();
                return s;
            }
            return "";
        }

        /// <summary>
        /// With no selection to replace and the Insert toggle on (GetKeyState returns 1), typing
        /// overwrites by first removing as many characters at the caret as are inserted, but only
        /// if all of them exist. At the end of the text s is appended and SetTextConstrained trims
        /// it to MaxLength. Elsewhere s is trimmed to the free room first so the existing tail is
        /// kept: MaxLength 5, text abcd, caret 1 and inserting xyz keeps only x, giving axbcd with
        /// the caret at 2.
        /// </summary>
        private void Insert(string s)
        {
            if ((!DeleteSelected()) && (GetKeyState(VK_INSERT) == 1))
            {
                DeleteCharsFromCaret(s.Length);
            }

            int I = _iCaretChar;
            if (_iCaretChar >= Text.Length)
            {
                SetTextConstrained(Text + s);
                I = Text.Length;
            }
            else
            {
                if ((_iMaxLength > 0) && (Text.Length + s.Length > _iMaxLength))
                {
                    s = s.Substring(0, Math.Max(0, _iMaxLength - Text.Length));
                }
                SetTextConstrained(Text.Insert(_iCaretChar, s));
                I += s.Length;
            }

            // Collapsing the selection at the new end moves the caret there. The anchor follows so
            // a later Shift move starts from it.
            Select(I, 0);
            _iSelectHome = _iCaretChar;
        }

        /// <summary>
        /// Reads the selection clamped to the text. The setter selects the first occurrence of the
        /// given string and does nothing when the string is absent.
        /// </summary>
        public string SelectedText
        {
            get
            {

                if (!string.IsNullOrEmpty(Text))
                {
                    int I = _iSelectionStart;
                    int L = _iSelectionLength;
                    GetTextConstraints(ref I, ref L);
                    return Text.Substring(I, L);
                }

                return "";
            }
            set
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    int idx = Text.IndexOf(value);
                    if (idx != -1)
                    {
                        Select(idx, value.Length);
                    }
                }
            }
        }

        public void SelectAll()
        {
            Select(0, Text.Length);
        }

        public void SelectNone()
        {
            Select(0, 0);
        }

        private void Select(int iSelectionStart, int iSelectionLength)
        {
            Select(iSelectionStart, iSelectionLength, true);
        }

        /// <summary>
        /// Clamps the range, stores it and raises SelectionChanged only when the clamped range
        /// differs from the stored one; the caret is moved either way when requested. The caret
        /// gets the unclamped start, because clamping limits the start to the last character index.
        /// So Select(5, 0) on a five-character text stores start 4 but leaves the caret after the
        /// last character.
        /// </summary>
        private void Select(int iSelectionStart, int iSelectionLength, bool bSetCaretChar)
        {
            int iOriginalStart = iSelectionStart;
            GetTextConstraints(ref iSelectionStart, ref iSelectionLength);
            if ((iSelectionStart != _iSelectionStart) || (iSelectionLength != _iSelectionLength))
            {
                _iSelectionStart = iSelectionStart;
                _iSelectionLength = iSelectionLength;

                if (bSetCaretChar)
                {
                    SetCaretChar(iOriginalStart);
                }

                InvalidateSelection();
                OnSelectionChanged();
            }
            else
            {
                if (bSetCaretChar)
                {
                    SetCaretChar(iOriginalStart);
                }
            }
        }

        /// <summary>
        /// Used by double-click: an existing selection is cleared, otherwise all text is selected.
        /// </summary>
        public void ToggleSelection()
        {
            if (_iSelectionLength > 0)
            {
                SelectNone();
            }
            else
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Passes false so text is removed only when the whole range lies inside the text. At the
        /// end of the text, or when fewer than iChars characters follow the caret, nothing is
        /// removed.
        /// </summary>
        private void DeleteCharsFromCaret(int iChars)
        {
            if (_iCaretChar > -1)
            {
                RemoveTextConstrained(_iCaretChar, iChars, false);
                SetCaret();
            }
        }

        /// <summary>
        /// Removes the selection when there is one and reports whether it did, so callers fall back
        /// to single-character or overwrite deletion on false. SetTextConstrained re-selects the
        /// old start, which puts the caret there before the anchor is reset to it and the length
        /// zeroed.
        /// </summary>
        public bool DeleteSelected()
        {
            if ((!string.IsNullOrEmpty(Text)) && (_iSelectionStart >= 0) && (_iSelectionLength > 0))
            {
                RemoveTextConstrained(_iSelectionStart, _iSelectionLength);
                _iSelectHome = _iCaretChar;
                _iSelectionLength = 0;
                return true;
            }
            return false;
        }

        private void RemoveTextConstrained(int iRemoveStart, int iRemoveLength)
        {
            RemoveTextConstrained(iRemoveStart, iRemoveLength, true);
        }

        /// <summary>
        /// With bRemoveAfterConstraining true the clamped range is always removed. With false, text
        /// is removed only when clamping changed nothing.
        /// </summary>
        private void RemoveTextConstrained(int iRemoveStart, int iRemoveLength, bool bRemoveAfterConstraining)
        {
            if ((!GetTextConstraints(ref iRemoveStart, ref iRemoveLength) | bRemoveAfterConstraining))
            {
                SetTextConstrained(Text.Remove(iRemoveStart, iRemoveLength));
            }
        }

        /// <summary>
        /// Clamps a start and length to the text and reports whether either changed. The start is
        /// limited to 0 through Text.Length - 1 and the length to what remains after it, so text
        /// hello with start 7, length 3 gives start 4, length 1 and returns true. On empty text
        /// both become 0 for a non-negative length.
        /// </summary>
        private bool GetTextConstraints(ref int iStart, ref int iLength)
        {
            int iValidStart = Math.Max(0, Math.Min(iStart, Text.Length - 1));
            int iValidLength = Math.Min(iLength, Text.Length - iValidStart);
            bool bChanged = (iValidStart != iStart) || !(iValidLength == iLength);
            iStart = iValidStart;
            iLength = iValidLength;
            return bChanged;
        }

        /// <summary>
        /// Claims Home, End, PageUp and PageDown as input keys so they reach OnKeyDown instead of
        /// form navigation. Tab is input only in multiline mode with AcceptsTab and no Ctrl, and
        /// Escape is left to the form in multiline mode. Alt combinations and all other keys follow
        /// the base rules.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData & Keys.Alt) != Keys.Alt)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Escape:
                        if (_bMultiline)
                        {
                            return false;
                        }
                        break;


                    case Keys.Tab:
                        return _bMultiline && _bAcceptsTab && ((keyData & Keys.Control) == 0);


                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.End:
                    case Keys.Home:
                        return true;
                }
            }

            return base.IsInputKey(keyData);
        }

        #region event handlers

        /// <summary>
        /// Creates a one-pixel-wide caret a little shorter than the font, places it at the current
        /// index and shows it.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            try
            {
                CreateCaret(Handle, IntPtr.Zero, 1, Font.Height - CARETSPACE);
                SetCaret();
                ShowCaret(Handle);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Destroys the caret and resets the selection to the start, so a selection does not
        /// outlast focus. Setting SelectionStart also moves the caret index to 0.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            try
            {
                DestroyCaret();
                SelectionStart = 0;
                SelectionLength = 0;
                Invalidate();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnLostFocus(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            try
            {
                ToggleSelection();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnMouseDoubleClick(e);
        }
        #endregion
    }
}
