
namespace DG.Utils.UI
{
    using System.Windows.Forms;
    using DG.Controls;

    using System;
    /// <summary>
    /// Type-ahead search for a ComboBox attached through Client. Keys build a prefix that selects
    /// the first item starting with it. The prefix keeps growing across keystrokes until the time
    /// limit passes, Enter is pressed, or a navigation key ends the search.
    /// </summary>
    public class ComboBoxHelper
    {
        private const string ME_NAME = "ComboBoxHelper";

        public delegate void ClickHandler();

        public event ClickHandler Click;

        // *** Control Box Autocomplete Functions ***
        private System.Windows.Forms.ComboBox _m_List;

        /// <summary>
        /// This is the last index picked without typing. Enter and Leave return to it when free
        /// text is not allowed; -1 means nothing is selected.
        /// </summary>
        private int _iIndex = -1;

        private bool _bAutoDrop;

        private bool _bBeep;

        /// <summary>
        /// True while typed characters are driving the selection. Click, arrow keys, Enter and
        /// Leave turn it off.
        /// </summary>
        private bool _bSearching;

        private int _iTimeLimit;

        /// <summary>
        /// Compared with TimeLimit to decide whether the next key continues the prefix or starts a
        /// new one.
        /// </summary>
        private DateTime _dtLastKeyDate = DateTime.Now; // when is the last them this class was used.

        private bool _bDisableSearching;

        private string Search_KeyPress = string.Empty;   // the string typed so far

        private bool _bAllowTypeOnNoMatch;

        /// <summary>
        /// When false, the next key throws away Search_KeyPress and starts a new prefix.
        /// </summary>
        private bool ExtendSearch_KeyPress;   // turn on

        public static CoItemData GetCbxValue(ComboBox cbx, int index)
        {
            // Throws if an item is not a CoItemData or the index is out of range.
            return (CoItemData)cbx.Items[index];
        }

        // This function will find the string in the comboboxitemlist and select it.  If it is not in the
        // item list then the selection is cleared.
        public static void SetCbxValue(ComboBox cbx, string sValue)
        {
            SetCbxValue(cbx, sValue, 0, false, false);
        }

        public static void SetCbxValue(ComboBox cbx, string sValue, int lItemData)
        {
            SetCbxValue(cbx, sValue, lItemData, false, false);
        }

        public static void SetCbxValue(ComboBox cbx, string sValue, int lItemData, bool bAddValueOnNoMatch)
        {
            SetCbxValue(cbx, sValue, lItemData, bAddValueOnNoMatch, false);
        }

        public static void SetCbxValue(ComboBox cbx, string sValue, int lItemData, bool bAddValueOnNoMatch, bool bFindByItemData)
        {
            // Throws on a null sValue. An empty or blank value returns before anything is looked
            // up, even when adding on no match was asked for.
            if (sValue.Trim() == "")
                return;

            if (cbx == null)
                return;

            if (cbx.Items.Count > 0)
            {
                if (bFindByItemData)
                {
                    // Every item must be a CoItemData or the cast throws. When nothing matches,
                    // the loop falls through to the add-on-no-match step.
                    for (int i = 0; i < cbx.Items.Count; i++)
                        if (((CoItemData) cbx.Items[i]).ItemID == lItemData)
                        {
                            cbx.SelectedIndex = i;
                            return;
                        }
                }
                else
                {
                    // FindStringExact matches the whole text and ignores case, so "ab" does not
                    // select "Abc".
                    int iIndex = cbx.FindStringExact(sValue);

                    if (iIndex == -1)
                        cbx.SelectedItem = null;
                    else
                    {
                        cbx.SelectedItem = cbx.Items[iIndex];
                        return;
                    }
                }
            }

            // This runs only when nothing matched, because both the text and the ItemID
            // branches return early on a match.
            if (bAddValueOnNoMatch)
                cbx.SelectedIndex = cbx.Items.Add(new CoItemData(lItemData, sValue));
        }
                
                private System.Windows.Forms.ComboBox _List
                {
                    get
                    {
                        return _m_List;
                    }

                    set
                    {
                        // Handlers are moved only when the control changes. Reassigning the same
                        // combo won't subscribe twice, and the old combo stops being driven.
                        if (_m_List != value)
                        {
                            if (_m_List != null)
                            {
                                _List.Leave -= _List_Leave;
                                _List.KeyPress -= _List_KeyPress;
                                _List.KeyDown -= _List_KeyDown;
                                _List.SelectedIndexChanged -= _List_SelectedIndexChanged;
                                _List.Click -= _List_Click;
                            }
                            _m_List = value;
                            if (_m_List != null)
                            {
                                _List.Leave += _List_Leave;
                                _List.KeyPress += _List_KeyPress;
                                _List.KeyDown += _List_KeyDown;
                                _List.SelectedIndexChanged += _List_SelectedIndexChanged;
                                _List.Click += _List_Click;
                            }
                        }
                    }
                }

        public ComboBoxHelper()
            : base()
        {
            try
            {
                _List = null;
                _bAutoDrop = true;

                _iIndex = -1;
                // The time limit is in milliseconds, so 20000 is 20 seconds.
                _iTimeLimit = 20000;
                _dtLastKeyDate = DateTime.Now;              // init to NOW
                _bDisableSearching = false;         // EXTENDING SEARCH AFTER 20 SECONDS?
                _bBeep = false;             // Audibe Err for no match?
                _bAllowTypeOnNoMatch = false;       // AutoCorrect type on no-match 
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        public System.Windows.Forms.ComboBox Client
        {
            get
            {
                return _List;
            }

            set
            {
                if (value != null)
                {
                    _List = value;
                    _dtLastKeyDate = DateTime.Now;                 // WHEN THE CLASS INITED 
                }
                else
                {
                    _List = null;
                    _dtLastKeyDate = DateTime.Now;
                }
            }
        }

        public int TimeLimit
        {
            get
            {
                return _iTimeLimit;
            }

            set
            {
                // Zero or negative values become 0. With a 0 limit, any pause of more than 0
                // seconds ends the prefix.
                if (value > 0)
                    _iTimeLimit = value;
                else
                    _iTimeLimit = 0;
            }
        }

        public bool AudibleError
        {
            get
            {
                return _bBeep;
            }

            set
            {
                _bBeep = value;
            }
        }

        public bool AutoDropdown
        {
            get
            {
                return _bAutoDrop;
            }

            set
            {
                _bAutoDrop = value;
            }
        }

        public bool DisableSearching
        {
            get
            {
                return _bDisableSearching;
            }

            set
            {
                _bDisableSearching = value;
            }
        }

        public bool AllowTypeOnNoMatch
        {
            get
            {
                return _bAllowTypeOnNoMatch;
            }

            set
            {
                _bAllowTypeOnNoMatch = value;
            }
        }

        // KeyPress event procedure
        public int KeyPress(int KeyAscii)
        {
            // 0 means the key was consumed. Any other value is the key to pass on to the combo.
            int retValue = 0;   // return value    
            int TempIndex = 0;
            bool testsearching = false;

            // SEE IF WE ARE IN (STEPPING THROUGH WITH THE USER)

            if (ExtendSearch_KeyPress)             // not checkinf for seaching status anymore 
            {                                      // the combox doesn't need it
                // HERE WE DO THE TIME TEST 

                if (DateTime.Now.Subtract(_dtLastKeyDate).TotalSeconds > _iTimeLimit / 1000)          // 20 SECONDS
                    ExtendSearch_KeyPress = false;            // THEY HAVE JUST BEEN PLAYING
            }

            // A new prefix starts after a timeout, after any key that ended the search, or
            // whenever searching is disabled. The search then begins at the current selection.
            if (!ExtendSearch_KeyPress || !_bSearching || _bDisableSearching)      // IF NO TIME LIMIT THEN TIMED OUT
            {
                Search_KeyPress = "";                   // start from scratch
                ExtendSearch_KeyPress = true;   // NO TIME LIMIT AFTER FRIST KEY
                // FindString searches items after this index. When continuing a prefix, -1
                // searches from the top so a longer prefix can match an earlier item.
                TempIndex = _List.SelectedIndex;       // Last time they selected by simple typing
            }
            else
            {
                // Integer division: TimeLimit 1500 gives 1 second, and anything under 1000 gives
                // 0.
                TempIndex = -1;
            }

            // IF A BACKSPACE

            if (KeyAscii == 8)
            {
                if (Search_KeyPress.Length != 0)
                {
                    // Backspace shortens the prefix and searches again. With an empty prefix
                    // nothing is searched, and the key goes to the combo.
                    Search_KeyPress = Search_KeyPress.Substring(0, Search_KeyPress.Length - 1);
                    testsearching = true;
                }
            }

            else if (KeyAscii == 13)
            {
                // *** ENTER KEY HIT ***

                if (_bAllowTypeOnNoMatch) // _iIndex will be unwanted (this combo is free-text, too)
                {
                    if (TempIndex != -1)
                        _List.SelectedIndex = TempIndex;
                }
                else
                    _List.SelectedIndex = _iIndex;  // reset back to the previous item 

                // Setting the index puts in the item's full text. These lines put the caret at the
                // end with nothing highlighted.
                _List.SelectionStart = _List.Text.Length;     // move cursor to the end
                _List.SelectionLength = 0;                // clear out selected text

                _List.DroppedDown = false;     // close down 
                ExtendSearch_KeyPress = false;
                testsearching = false;

                _bSearching = false;
            }
            // Normal key code
            else if (KeyAscii >= 32)
            {
                // Every character from space upward is added, including ones the combo would
                // otherwise type.
                Search_KeyPress += Convert.ToChar(KeyAscii).ToString();
                testsearching = true;
            }

            _bSearching = testsearching;       // if searching we need to prevent _List_Click from 
            // enlightening us to the index change.

            if (testsearching && Search_KeyPress.Length > 0)
            {
                Dropdown();
                // If the first key matches nothing, FindString is given the current selection as
                // its start index. With no selection that index is -1.
                TempIndex = _List.FindString(Search_KeyPress, TempIndex);

                if (TempIndex != -1)
                {
                    // Tag is switched around the selection change, presumably so other handlers
                    // can tell that a programmatic change is happening. Any other use of Tag on
                    // the combo is overwritten.
                    _List.Tag = "0";       // turn off prop glitch

                    _List.SelectedIndex = TempIndex;

                    _List.Tag = "1";       // set short circuit flag
                }
                else
                {
                    if (_bAllowTypeOnNoMatch)
                    {
                        // this is a changed option not supported by the 
                        // standard combo as an item index is required

                        TempIndex = -1;     // on un-mathced, the TempIndex does
                        // not select the item, user just types
                        _dtLastKeyDate = DateTime.Now;   // reset time to when this occured
                        // In free-text mode an unmatched key is returned unchanged so it is typed
                        // into the box. _iIndex is not updated on this path.
                        return KeyAscii;
                    }
                    else
                    {
                        // Without free text the unmatched character is dropped and the key is
                        // eaten, so the prefix always matches some item.
                        Search_KeyPress = Search_KeyPress.Substring(0, Search_KeyPress.Length - 1); // Chop last character off the end of the word

                        if (_bBeep)
                            Console.Beep();
                    }
                }

                // Highlights the auto-completed tail so the next key typed continues the prefix.
                HighlightGuess(Search_KeyPress.Length);    // Hightlight what was guessed here.              
                _dtLastKeyDate = DateTime.Now;   // reset time to when this occured

                retValue = 0;                               // eat the key up
            }

            else
                retValue = KeyAscii;

            // In free-text mode the saved reset point only changes through clicks or selection
            // changes. The assignment to TempIndex has no effect outside this call.
            if (_bAllowTypeOnNoMatch)
            {
                // SAVE LAST VALID INDEX TO RESET WITH DURING TIMEOUT OR WITH <ENTER>
                // the text may not be included in the list - not kosher from combo standpoint
                TempIndex = _List.SelectedIndex;
            }
            else
            {
                _iIndex = _List.SelectedIndex;
            }
            return retValue;
        }

        private void _List_Click(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                // HANDLES the changing of the lists index so that it can be vixed in
                // case the user has been typing in letters

                if (_List.SelectedIndex >= 0)           // save Reset Point
                {
                    // Called on every selection change, including ones set by typing, so _iIndex
                    // follows the search result as well as clicks.
                    _iIndex = _List.SelectedIndex;      // Save this iIndex as last known location
                }

                if (Click != null)
                    Click();
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void _List_SelectedIndexChanged(Object eventSender, EventArgs eventArgs)
        {
            _List_Click(eventSender, eventArgs);
        }

        private void _List_KeyDown(Object eventSender, KeyEventArgs args)
        {
            try
            {
                // Navigation and Delete end the prefix, so the next character starts a new search.
                if (args.KeyCode == Keys.Up || args.KeyCode == Keys.Down || args.KeyCode == Keys.Left
                    || args.KeyCode == Keys.Right || args.KeyCode == Keys.Home || args.KeyCode == Keys.End)
                    _bSearching = false;
                else if (args.KeyCode == Keys.Delete)
                    _bSearching = false;
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void _List_KeyPress(Object eventSender, KeyPressEventArgs eventArgs)
        {
            int retValue = eventArgs.KeyChar;       // set the initial value

            retValue = KeyPress(retValue);

            // A consumed key is marked handled so the combo doesn't add the character itself.
            if (retValue == 0)
                eventArgs.Handled = true;

            // detects whether or not this key is recognized (if we should handle it) or not
            // If the key was consumed then mark it handled so that no windows 
            // processing is done on it when we return from this scope.

            if (retValue == 0)
                eventArgs.Handled = true;

            // Writing 0 back is harmless because the key has already been marked handled.
            eventArgs.KeyChar = Convert.ToChar(retValue);        // takes integer returns object               
        }

        private void _List_Leave(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Leaving mid-search returns to the last saved index, dropping a half-typed guess.
                // In free-text mode the typed text stays when there is no saved index.
                if (_bSearching)
                {
                    if (!_bAllowTypeOnNoMatch)
                        _List.SelectedIndex = _iIndex;
                    else
                    {
                        if (_iIndex != -1)
                        {
                            // _iIndex will be unwanted (this combo is free-text, too)
                            _List.SelectedIndex = _iIndex;
                        }
                    }
                }

                _bSearching = false;
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void HighlightGuess(int nKeys)
        {
            // Nothing is highlighted when the prefix covers the whole text.
            if (_List.Text.Length > nKeys)
            {
                _List.SelectionStart = nKeys;
                _List.SelectionLength = _List.Text.Length - nKeys;
            }
        }

        private void Dropdown()
        {
            //  we don't want the list to actually drop down on the screen, so check for 
            //  autodown first

            if (_bAutoDrop == true)
            {
                // The list opens only when AutoDropdown is on; otherwise the selection changes
                // without the list showing.
                if (!_List.DroppedDown)
                    _List.DroppedDown = true;
            }
        }
    }
}
