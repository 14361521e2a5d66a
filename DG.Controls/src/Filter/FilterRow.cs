/*
 * Builds and runs one condition row of a filter editor owned by a DGFilter. The row has a column
 * dropdown, a relation dropdown, from/to value editors (text boxes, calculators, date pickers or
 * yes/no radios) and a logic menu button. Rows come only from Create, which attaches the row to
 * its parent, fills it through LoadUp and inserts it into the parent's row list. Choosing a column
 * rebuilds the relation list (FilterChanged), and SetState decides which editors show for the
 * current column type and relation. SetGUIValuesDirect loads a saved condition into the controls,
 * and GetStateXML writes the current one back out. Macros from the parent's filter set can be
 * attached to value controls through a right-click menu; each macro is kept in the control's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DG.DB.Utils.ControlBL;
using DG;
using System.Xml;

namespace DG.Controls.Filter
{
    internal class FilterRow : UserControl
    {

        /// <summary>
        /// Resource section for relation texts and context-menu strings; Localize and LoadUp
        /// instead key their strings on the parent's FilterName and Name.
        /// </summary>
        private static string ME_NAME = "FilterRow";

        #region "Private Variables"

        /// <summary>
        /// Owning filter; only Create sets it and Dispose clears it. Almost every method reads it
        /// without a null check, so they all assume the row was built by Create and is not yet
        /// disposed.
        /// </summary>
        private DGFilter _fltParent;
        /// <summary>
        /// Position of this row in the parent's _colFilterRows. Create sets it and uses it as the
        /// insert index. It is sent in every action event and drives the neighbour lookups through
        /// GetSiblingRow (RowIndex - 1 and + 1). It stays -1 until Create assigns it.
        /// </summary>
        public int RowIndex = -1;

        /// <summary>
        /// While true, FilterChanged does not send REFRESH to the parent, so values set from code
        /// (LoadUp, SetGUIValuesDirect) do not set off a refresh for each step.
        /// </summary>
        private bool _bLoading = false;

        /// <summary>
        /// Set to true when SetState is given LOGONL. Nothing in this class sets it back to false.
        /// IsLogicOnly exposes it, and the menu logic, XML output and value reading all branch on
        /// it.
        /// </summary>
        private bool _bLogicOnly = false;

        /// <summary>
        /// The only hint popup this row shows for a macro's current value. ShowMacroHint replaces
        /// it, and HideMacroHint hides, disposes and nulls it.
        /// </summary>
        private FormHints _frmMacroHint;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel pnlRow;
        private System.Windows.Forms.ComboBox cboFilter;
        private System.Windows.Forms.ComboBox cboRelation;
        private DGRadioButton optYes;
        private DGRadioButton optNo;
        private System.Windows.Forms.TableLayoutPanel pnlType;
        private System.Windows.Forms.Label lblTo;
        private DGTextbox txtFrom;
        private DGTextbox txtTo;
        private DGCalc calcFrom;
        private DGCalc calcTo;
        private DGDateTimePicker dtpFrom;
        private DGDateTimePicker dtpTo;
        private DGMenuButton mnuLogic;
        private System.Windows.Forms.TableLayoutPanel pnlFrom;
        private System.Windows.Forms.TableLayoutPanel pnlTo;
        private DGRadioGrouper dgRadioGrouper1;

        #endregion "Private Variables"

        #region "Constructors/Init"

        /// <summary>
        /// Kept for the designer. Init throws unless DesignMode is true, so code that builds real
        /// rows must go through Create, which uses the private constructor.
        /// </summary>
        public FilterRow()
        {
            Init(false);
        }

        /// <summary>
        /// Used only by Create. Passing true skips the DesignMode check and always builds the child
        /// controls.
        /// </summary>
        private FilterRow(Boolean bInternal)
        {
            Init(bInternal);
        }

        /// <summary>
        /// Replaces the designer texts "yes", "no" and "to" with localized strings keyed on the
        /// parent's FilterName. It reads _fltParent, so it can only run after Create has assigned
        /// the parent.
        /// </summary>
        private void Localize()
        {

            this.optYes.Text = DG.Resources.Strings.StringGet(_fltParent.FilterName, "Yes", DG.Resources.Ops.Default, new object[0]);
            this.optNo.Text = DG.Resources.Strings.StringGet(_fltParent.FilterName, "No", DG.Resources.Ops.Default, new object[0]);
            this.lblTo.Text = DG.Resources.Strings.StringGet(_fltParent.FilterName, "To", DG.Resources.Ops.Default, new object[0]);

        }

        /// <summary>
        /// Either builds the child controls and turns off the date pickers' automatic safe-range
        /// validation, or throws ApplicationException. The exception leaves the control with no
        /// children.
        /// </summary>
        private void Init(Boolean bInternal)
        {

            if ((this.DesignMode) | bInternal)
            {
                InitializeComponent();
                this.dtpFrom.DisableAutoSafeRangeValidation();
                this.dtpTo.DisableAutoSafeRangeValidation();
            }
            else
            {
                throw new ApplicationException("FilterRow is an internal control and should not be used.  If you are working on the filter, create a row using the static Create() method.");
            }
        }

        #endregion "Constructors/Init"

        #region "Public Events"

        /// <summary>
        /// Create subscribes the parent's Row_Action to this event and Dispose unsubscribes it.
        /// FilterChanged (REFRESH) and ctl_KeyUp (ENTERPRESSED) call Row_Action directly instead of
        /// raising the event.
        /// </summary>
        public event FilterRowActionEventHandler FilterRowAction;

        public delegate void FilterRowActionEventHandler(object sender, FilterRowActionEventArgs args);

        /// <summary>
        /// Carries the RowIndex as it stood when the action was raised, together with the requested
        /// action.
        /// </summary>
        public class FilterRowActionEventArgs : EventArgs
        {
            public int RowIndex;
            public FilterRowActions Action;

            public FilterRowActionEventArgs(int iRowIndex, FilterRowActions enmAction)
            {
                this.RowIndex = iRowIndex;
                this.Action = enmAction;
            }
        }

        /// <summary>
        /// The default branch of mnuLogic_ButtonMenuClick turns menu keys into these members with a
        /// case-sensitive Enum.Parse. The logic-menu keys GROUP, DELETE and DELETEFOLLOWING must
        /// therefore keep these exact names.
        /// </summary>
        public enum FilterRowActions
        {
            GROUP,
            INSERT,
            ENTERPRESSED,
            DELETE,
            REFRESH,
            DELETEFOLLOWING,
        }

        /// <summary>
        /// Raises FilterRowAction to every subscriber. With none (before Create subscribes the
        /// parent or after Dispose), the call does nothing.
        /// </summary>
        protected virtual void OnFilterRowAction(FilterRowActionEventArgs args)
        {
            
            if (FilterRowAction != null)
            {
                FilterRowAction(this,args);
            }
        }


        #endregion "Public Events"

        #region "Relation Values"

        /// <summary>
        /// Item type stored in cboRelation. Its ToString gives the localized relation text, so the
        /// combo shows that text and GetComboWidthForContent measures it. SetGUIValuesDirect finds
        /// items by comparing this text, not the Type field.
        /// </summary>
        internal class RelationValue
        {
            public CoListDialogFilterSet.enmRelationType Type;

            public RelationValue(CoListDialogFilterSet.enmRelationType type)
            {
                this.Type = type;
            }

            public override string ToString()
            {
                return GetTypeText(this.Type);
            }

            /// <summary>
            /// Maps each relation to a resource key in the ME_NAME section, for example INRNG to
            /// "IsInTheRange". Any other value, LOGONL included, gives an empty string, which
            /// matches no relation item.
            /// </summary>
            public static string GetTypeText(CoListDialogFilterSet.enmRelationType Type)
            {
                switch (Type)
                {
                    case CoListDialogFilterSet.enmRelationType.CONTAI:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "Contains");
                    case CoListDialogFilterSet.enmRelationType.DOESNO:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "DoesNotContain");
                    case CoListDialogFilterSet.enmRelationType.BEGWTH:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "BeginsWith");
                    case CoListDialogFilterSet.enmRelationType.ENDWTH:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "EndsWith");
                    case CoListDialogFilterSet.enmRelationType.DBEGWTH:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "DoesNotBeginWith");
                    case CoListDialogFilterSet.enmRelationType.DENDWTH:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "DoesNotEndWith");
                    case CoListDialogFilterSet.enmRelationType.EQUINT:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "Equals");
                    case CoListDialogFilterSet.enmRelationType.GRTTHN:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "IsGreaterThan");
                    case CoListDialogFilterSet.enmRelationType.LSSTHN:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "IsLessThan");
                    case CoListDialogFilterSet.enmRelationType.NOTEQU:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "IsNOTEqualTo");
                    case CoListDialogFilterSet.enmRelationType.NOTINRNG:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "IsNOTInTheRange");
                    case CoListDialogFilterSet.enmRelationType.INRNG:
                        return DG.Resources.Strings.StringGet(FilterRow.ME_NAME, "IsInTheRange");
                    default:
                        return "";
                }
            }
        }

        #endregion "Relation Values"

        #region "Public Functiona"

        /// <summary>
        /// Order matters: the row is taken off its container and out of the parent's list while
        /// _fltParent is still set, because Dispose then unsubscribes from the parent and nulls
        /// that field.
        /// </summary>
        internal void Remove()
        {

            this.Parent.Controls.Remove(this);
            _fltParent._colFilterRows.Remove(this);
            this.Dispose();

        }

        /// <summary>
        /// Builds a row through the private constructor and sets _fltParent before LoadUp and
        /// Localize, since both read it. It adds the row to the parent's container, fills it,
        /// subscribes the parent to FilterRowAction and inserts the row into _colFilterRows at
        /// iRowIndex, which pushes later rows down one place. The subscription comes after LoadUp;
        /// LoadUp runs FilterChanged while _bLoading is true, so no REFRESH is sent then. Reading
        /// Handle at the end forces the window handle to be created before the row is returned.
        /// </summary>
        internal static FilterRow Create(DGFilter parent, int iRowIndex, int iTop)
        {
            
            FilterRow vReturn = new FilterRow(true);
            vReturn._fltParent = parent;

            vReturn.Top = iTop;
            vReturn.RowIndex = iRowIndex;
            // Offsets the row by the parent's horizontal scroll so it lines up with rows that are
            // already scrolled. With a scroll value of 40 the row starts at Left = -40.
            vReturn.Left = -parent.HorizontalScroll.Value;
            
            parent.AddChildControl(vReturn);

            vReturn.LoadUp();
            vReturn.Localize();

            //Subscribe to the parent's Do event.
            vReturn.FilterRowAction += vReturn._fltParent.Row_Action;

            //Add this to its parent's list of child controls.
            vReturn._fltParent._colFilterRows.Insert(iRowIndex,vReturn);

            //Force the creation of the handle.  It needed to be called here.
            #pragma warning disable 219
            IntPtr bob = vReturn.Handle;
            #pragma warning restore 219

            
            // The returned row is already in the parent's controls and row list, so callers must
            // not add it again.
            return vReturn;

        }

        /// <summary>
        /// Fills the logic menu and the column dropdown. It then leaves no column chosen, so the
        /// FilterChanged call at the end hides the relation, value and logic controls. _bLoading is
        /// true throughout, and the finally block resets it even if a resource lookup or the filter
        /// set throws.
        /// </summary>
        private void LoadUp()
        {

            this._bLoading = true;

            try
            {

                //Populate the logic menu.
                this.mnuLogic.AddMenuItem(0, "AND", "AND");
                // The menu keys are the contract with mnuLogic_ButtonMenuClick and
                // mnuLogic_ButtonDropDown. AND, OR and INSERT are handled directly, the "-" items
                // show as separators, and GROUP, DELETE and DELETEFOLLOWING are parsed into
                // FilterRowActions.
                this.mnuLogic.AddMenuItem(1, "OR", "OR");
                this.mnuLogic.AddMenuItem(2, "SEP1", "-");
                this.mnuLogic.AddMenuItem(3, "GROUP", DG.Resources.Strings.StringGet(_fltParent.Name, "EndBeginGroup"));
                this.mnuLogic.AddMenuItem(4, "SEP2", "-");
                this.mnuLogic.AddMenuItem(5, "INSERT", DG.Resources.Strings.StringGet(_fltParent.Name, "InsertNewRow"));
                this.mnuLogic.AddMenuItem(6, "DELETE", DG.Resources.Strings.StringGet(_fltParent.Name, "DeleteThisRow"));
                this.mnuLogic.AddMenuItem(7, "DELETEFOLLOWING", DG.Resources.Strings.StringGet(_fltParent.Name, "DeleteAllFollowingRows"));
                
                //Make sure the FilterSet has been assigned.
                if (this._fltParent._oFilterSet != null)
                {
                    // With no filter set assigned, the loop is skipped and the column dropdown
                    // stays empty, so the row can never become complete.
                    for (int i = 0; i < this._fltParent._oFilterSet.FilterColumns.Count; i++)
                    {
                        CoListDialogFilterColumn item = this._fltParent._oFilterSet.FilterColumns[i];
                        this.cboFilter.Items.Add(item);
                    }
                }

                //Select nothing initially.
                this.cboFilter.SelectedIndex = -1;
                // Sizes the dropdown list for one row more than the item count, capped at 30 rows.
                // With an ItemHeight of 15, five columns give 15 × 6 = 90 pixels, and fifty
                // columns give 15 × 30 = 450.
                this.cboFilter.DropDownHeight = (this.cboFilter.ItemHeight * Math.Min(this.cboFilter.Items.Count+1,30));

                // Widens the column combo to its longest column name; it is never narrower than
                // 150 pixels.
                this.cboFilter.Width = GetComboWidthForContent(this.cboFilter, 150);
                
                FilterChanged();

            }
            finally
            {
                this._bLoading = false;
            }
        }

        /// <summary>
        /// Rebuilds the relation choices for a column type and selects a default: EQUINT for dates,
        /// numbers and booleans, CONTAI for text. Items.Add returns the new index, so assigning it
        /// to SelectedIndex selects the item just added. That selection raises
        /// cboRelation_SelectedIndexChanged while the list is still being filled. Any other column
        /// type leaves the list empty with nothing selected.
        /// </summary>
        private void PopulateRelationCombo(CoListDialogFilterSet.enmColumnType Type)
        {

            this.cboRelation.Items.Clear();

            switch (Type)
            {
                case CoListDialogFilterSet.enmColumnType.DATETIME:
                case CoListDialogFilterSet.enmColumnType.MONEY:
                case CoListDialogFilterSet.enmColumnType.INTEGER:
                case CoListDialogFilterSet.enmColumnType.PERCENT:

                    this.cboRelation.SelectedIndex=this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.EQUINT));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.LSSTHN));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.GRTTHN));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.INRNG));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.NOTEQU));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.NOTINRNG));
                    break;
                case CoListDialogFilterSet.enmColumnType.BOOLEAN:

                    // Booleans offer only EQUINT; the yes/no radios carry the actual value.
                    this.cboRelation.SelectedIndex=this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.EQUINT));
                    break;
                case CoListDialogFilterSet.enmColumnType.TEXT:

                    // For text, EQUINT is added first but CONTAI is the item selected.
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.EQUINT));
                    this.cboRelation.SelectedIndex=this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.CONTAI));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.DOESNO));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.BEGWTH));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.DBEGWTH));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.ENDWTH));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.DENDWTH));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.LSSTHN));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.GRTTHN));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.INRNG));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.NOTEQU));
                    this.cboRelation.Items.Add(new RelationValue(CoListDialogFilterSet.enmRelationType.NOTINRNG));
                    break;
                default:
                    break;
            }

            // Widens the relation combo to its longest relation text; it is never narrower than
            // 140 pixels.
            this.cboRelation.Width = this.GetComboWidthForContent(this.cboRelation,140);

        }

        /// <summary>
        /// Returns the larger of iMinWidth and each item's text width in the combo's font plus 16
        /// pixels. With a minimum of 150 and items measuring 90 and 170, the result is max(150,
        /// 106, 186) = 186. An empty combo returns the minimum.
        /// </summary>
        private int GetComboWidthForContent(ComboBox cbo, int iMinWidth)
        {

            int iTemp;

            foreach (object oItem in cbo.Items)
            {
                iTemp = TextRenderer.MeasureText(oItem.ToString(), cbo.Font).Width+ 16;
                iMinWidth = Math.Max(iMinWidth, iTemp);
            }


            return iMinWidth;

        }

        /// <summary>
        /// Loads a saved condition into the row. sFieldKey is matched to a column without regard to
        /// case, sOp must be an enmRelationType name in any letter case, and sFrom and sTo hold
        /// values in SQL literal form. An empty field key makes a logic-only row. An unknown field
        /// or relation name throws to the caller, and the finally block still restores _bLoading.
        /// </summary>
        internal void SetGUIValuesDirect(string sFieldKey, String sOp, string sFrom, string sTo, string sLogic)
        {

            // Keeps the caller's loading flag and puts it back at the end instead of forcing
            // false, so a call made while LoadUp is running stays silent.
            bool bLoading_OriginalValue = this._bLoading;
            this._bLoading = true;
            try
            {
                CoListDialogFilterSet.enmRelationType enmOp = CoListDialogFilterSet.enmRelationType.CONTAI;

                //First, set the logic.
                this.mnuLogic.MainButton.Text = sLogic;

                //The find the item in the filter dropdown.
                CoListDialogFilterColumn oField = null;
                CoListDialogFilterColumn oFieldThis = null;

                //If no fieldkey was passed in, the filter must be the logic-only. (parenthetical.)
                if (String.IsNullOrEmpty(sFieldKey))
                {
                    // A logic-only row hides every control except the logic button and marks the
                    // row with _bLogicOnly. It returns before any column lookup.
                    this.SetState(CoListDialogFilterSet.enmRelationType.LOGONL, CoListDialogFilterSet.enmColumnType.TEXT);
                    return;
                }

                for (int myCounter = 0; myCounter < this.cboFilter.Items.Count; myCounter++)
                {

                    oFieldThis=(CoListDialogFilterColumn)this.cboFilter.Items[myCounter];

                    // Lowercases both keys, so a saved "Name" matches a ColumnKey of "name".
                    if (oFieldThis.ColumnKey.ToLower() == sFieldKey.ToLower())
                    {
                        //We found it.
                        oField = oFieldThis;
                        // Selecting the column raises cboFilter_SelectedIndexChanged and so runs
                        // FilterChanged. That clears macros, refills cboRelation for this column
                        // type and, because _bLoading is true, sends no REFRESH. The relation
                        // matching further down depends on this refill.
                        this.cboFilter.SelectedIndex = myCounter;
                        break;
                    }
                }

                
                if (oField == null)
                {
                    // Thrown when no column in the dropdown has this key, for example when the
                    // saved filter names a column the current filter set no longer offers.
                    throw new ApplicationException("Field " + sFieldKey + " not found in filter options.");
                }

                //enmOp is the type of relation (column 2), and thus the type of
                // value controls that we'll try to populate (columns 3/4.)
                enmOp=(CoListDialogFilterSet.enmRelationType)Enum.Parse(typeof(CoListDialogFilterSet.enmRelationType),sOp.ToUpper());
                
                //Plumb the right value based on the type of the field.
                switch (oField.enmDataType)
                {

                    // Text values may be macros, which are shown on the text box. Otherwise the
                    // value is unquoted, then one leading and one trailing % is removed. For
                    // example '%ab''c%' becomes %ab'c% and then ab'c.
                    case CoListDialogFilterSet.enmColumnType.TEXT:

                        //Text columns are The only countain macros.  Check for one.
                        if (this._fltParent._oFilterSet.IsMacro(sFrom))
                        {
                            //We found a macro.  Set it up.
                            CoListDialogFilterSet.FilterMacroType oMacro = this._fltParent._oFilterSet.FindMacro(sFrom);
                            this.SetControlMacroValue(this.txtFrom,oMacro);
                        }
                        else
                        {
                            

                            //Not a macro.  Strip off the SQL stuff like quotes and the %.

                            sFrom=this.StripSQLQuotes(sFrom);

                            // Removes only one % at each end, so %%x becomes %x. A lone % becomes
                            // an empty string, and the EndsWith check on that string is false.
                            if (sFrom.StartsWith("%")) {sFrom=sFrom.Substring(1,sFrom.Length - 1);}
                            if (sFrom.EndsWith("%")) {sFrom=sFrom.Substring(0,sFrom.Length - 1);}

                            this.txtFrom.Text=sFrom;

                        }

                        //Now, if we are "in the range," populate the "to."  Range relations are numbered above 100.
                        if ((int)enmOp > 100)
                        {
                            if (this._fltParent._oFilterSet.IsMacro(sTo))
                            {
                                //We found a macro.  Set it up.
                                CoListDialogFilterSet.FilterMacroType oMacro = this._fltParent._oFilterSet.FindMacro(sTo);
                                this.SetControlMacroValue(this.txtTo, oMacro);
                            }
                            else
                            {
                                // For the upper bound only the quotes are removed; any % signs
                                // stay in place.
                                this.txtTo.Text=this.StripSQLQuotes(sTo);
                                
                            }

                        }

                        break;

                    // Boolean rows ignore sOp and always use EQUINT, the only relation
                    // PopulateRelationCombo offers for them.
                    case CoListDialogFilterSet.enmColumnType.BOOLEAN:

                        //There is no Op for Equals one.
                        enmOp = CoListDialogFilterSet.enmRelationType.EQUINT;

                        //Boolea column sets the radio buttons.  Make sure one is set.
                        this.optYes.Checked = !sFrom.Contains("0");
                        // The designer sets AutoCheck to false on both radios, so both are set
                        // from code to keep exactly one checked. optYes is checked unless sFrom
                        // contains "0" anywhere: "1" gives yes, and "0" or "10" give no.
                        this.optNo.Checked = !(this.optYes.Checked);

                        break;

                    // Date macros are passed to SetControlMacroValue with the picker as target,
                    // and it moves the macro onto the matching text box.
                    case CoListDialogFilterSet.enmColumnType.DATETIME:

                        //It's a datetime.  Use the datetimepickers.  Force the user to change to macro.

                        if (this._fltParent._oFilterSet.IsMacro(sFrom))
                        {
                            //We found a macro.  Set it up.
                            CoListDialogFilterSet.FilterMacroType oMacro = this._fltParent._oFilterSet.FindMacro(sFrom);
                            this.SetControlMacroValue(this.dtpFrom, oMacro);
                        }
                        else
                        {
                            // Removes every single quote, then parses with the current culture. If
                            // parsing fails, the picker keeps the value it already had; the
                            // DateTime.Now start value is overwritten by TryParse and never used.
                            sFrom=sFrom.Replace("'","");
                            DateTime myResult = DateTime.Now;

                            if (DateTime.TryParse(sFrom,out myResult))
                            {
                                this.dtpFrom.Value = myResult;
                            }
                        }

                        //Now, if we are "in the range," populate the "to."
                        if ((int)enmOp > 100)
                        {
                            if (this._fltParent._oFilterSet.IsMacro(sTo))
                            {
                                //We found a macro.  Set it up.
                                CoListDialogFilterSet.FilterMacroType oMacro = this._fltParent._oFilterSet.FindMacro(sTo);
                                this.SetControlMacroValue(this.dtpTo, oMacro);
                            }
                            else
                            {
                                sTo=sTo.Replace("'","");
                                DateTime myResult = DateTime.Now;

                                if (DateTime.TryParse(sTo,out myResult))
                                {
                                    this.dtpTo.Value = myResult;
                                }
                            }

                        }

                        break;

                    // Numeric columns pass the raw string to the calculator and do not check for
                    // macros. The upper bound is loaded only for range relations.
                    case CoListDialogFilterSet.enmColumnType.PERCENT:
                    case CoListDialogFilterSet.enmColumnType.INTEGER:
                    case CoListDialogFilterSet.enmColumnType.MONEY:

                        //These cases use the calcs.  Not that all macros for these cases are nichts.

                        //From...
                        this.calcFrom.StringValue=sFrom;

                        //To...
                        if ((int)enmOp > 100)
                        {
                            this.calcTo.StringValue=sTo;
                        }

                        break;

                    default:
                        break;
                }

                //Now, we'll load up the correct relation item.
                string sTypeText = RelationValue.GetTypeText(enmOp);

                // Finds the relation item whose display text matches sOp's text. The loop does not
                // stop at the first match, so the last matching item wins. With no match,
                // PopulateRelationCombo's default stays selected. Each selection raises
                // cboRelation_SelectedIndexChanged, whose macro check uses the newly selected
                // relation.
                for (int myCounter = 0; myCounter < this.cboRelation.Items.Count; myCounter++)
	            {

                    if (this.cboRelation.Items[myCounter].ToString()==sTypeText)
                    {
                        this.cboRelation.SelectedIndex = myCounter;
                    }
	            }

                // A final pass to show the editors that fit the chosen column and relation.
                SetState();



            }
            finally
            {
                this._bLoading = bLoading_OriginalValue;
            }


        }

        /// <summary>
        /// Removes one pair of enclosing single quotes only when both are present, then turns
        /// doubled quotes into single ones. For example 'it''s' becomes it's, while abc stays as it
        /// is.
        /// </summary>
        private string StripSQLQuotes(string sInput)
        {

            //Strip leading/trailing quotes.
            if (sInput.StartsWith("'") && sInput.EndsWith("'"))
            {
                sInput = sInput.Substring(1, sInput.Length - 2);
            }

            //Convert escaped quotes to quotes.
            sInput = sInput.Replace("''", "'");

            return sInput;
        }

        /// <summary>
        /// Returns the selected column's type, or TEXT when no column is selected.
        /// </summary>
        private CoListDialogFilterSet.enmColumnType GetSelectedDataType()
        {

            CoListDialogFilterSet.enmColumnType myReturn = CoListDialogFilterSet.enmColumnType.TEXT;

            //If we are currently an internal row, assume being empty.
            if (this.cboFilter.SelectedIndex > -1)
            {
                myReturn = ((CoListDialogFilterColumn)this.cboFilter.SelectedItem).enmDataType;
            }

            return myReturn;
        }

        /// <summary>
        /// Returns the selected relation, or CONTAI when none is selected, for example on a
        /// logic-only row after SetState cleared the selection.
        /// </summary>
        private CoListDialogFilterSet.enmRelationType GetSelectedRelationType()
        {

            CoListDialogFilterSet.enmRelationType myReturn = CoListDialogFilterSet.enmRelationType.CONTAI;

            //If we are currently an internal row, assume being empty.
            if (this.cboRelation.SelectedIndex > -1)
            {
                myReturn = ((RelationValue)this.cboRelation.SelectedItem).Type;
            }

            return myReturn;
        }

        /// <summary>
        /// Applies the visibility rules to whatever the two combos hold at the moment; most event
        /// handlers end by calling it.
        /// </summary>
        private void SetState()
        {
            CoListDialogFilterSet.enmRelationType enmRelType = GetSelectedRelationType();
            CoListDialogFilterSet.enmColumnType enmColType = GetSelectedDataType();

            SetState(enmRelType,enmColType);
        }

        /// <summary>
        /// Decides which value editors are visible for a relation and column type. INRNG and
        /// NOTINRNG show the "to" editor and label. LOGONL hides everything but the logic button
        /// and returns early, and the finally block still resumes layout. Otherwise the column type
        /// picks radios, date pickers, calculators or text boxes, and a text box holding a macro in
        /// its Tag takes the place of a date picker. An unknown type changes nothing.
        /// </summary>
        private void SetState(CoListDialogFilterSet.enmRelationType RelType, CoListDialogFilterSet.enmColumnType ColType)
        {

            try
            {

                // Suspends layout so the many visibility changes produce a single layout pass in
                // the finally block.
                this.SuspendLayout();

                bool bInRange = false;

                //Check to see if we are "in the range."
                switch (RelType)
                {
                    case CoListDialogFilterSet.enmRelationType.INRNG:
                    case CoListDialogFilterSet.enmRelationType.NOTINRNG:

                        bInRange = true;
                        break;
                    case CoListDialogFilterSet.enmRelationType.LOGONL:

                        //Most of the time, we can just set visibles and exit.  But in this case,
                        // this is a "Logic-Only" row, so we need to hide everything for this row.
                        this._bLogicOnly = true;

                        this.txtFrom.Visible = false;
                        this.txtTo.Visible = false;
                        this.lblTo.Visible = false;
                        this.calcFrom.Visible = false;
                        this.calcTo.Visible = false;
                        this.dtpFrom.Visible = false;
                        this.dtpTo.Visible = false;
                        this.optYes.Visible = false;
                        this.optNo.Visible = false;
                        this.cboFilter.Visible = false;
                        this.cboRelation.Visible = false;
                        this.cboRelation.Enabled = false;
                        // Clearing the relation selection makes IsComplete false, so GetStateXML
                        // writes this row with its logic only.
                        this.cboRelation.SelectedIndex = -1;
                        this.mnuLogic.Visible = true;

                        return;

                    default:
                        break;

                }

                switch (ColType)
                {
                    // Visibility here is the same for every relation; the relation only changes
                    // which value is read back.
                    case CoListDialogFilterSet.enmColumnType.BOOLEAN:

                        //This group hides everything except the radio buttons.  It also doesn't matter what the
                        // relation type is at all.  These are the only radio buttons.

                        this.txtFrom.Visible = false;
                        this.txtTo.Visible = false;
                        this.lblTo.Visible = false;
                        this.calcFrom.Visible = false;
                        this.calcTo.Visible = false;
                        this.dtpFrom.Visible = false;
                        this.dtpTo.Visible = false;
                        this.optYes.Visible = true;
                        this.optNo.Visible = true;

                        break;

                    case CoListDialogFilterSet.enmColumnType.DATETIME:

                        // A date row shows a text box instead of a picker only while that box's
                        // Tag holds a macro. SetControlMacroValue puts the macro there, and
                        // ClearControlMacroValue or ClearRowMacroValues removes it.
                        bool bFromIsText = this.txtFrom.Tag is CoListDialogFilterSet.FilterMacroType;
                        bool bToIsText = this.txtTo.Tag is CoListDialogFilterSet.FilterMacroType;

                        this.txtFrom.Visible = bFromIsText;
                        this.txtTo.Visible = (bToIsText && bInRange);
                        this.calcFrom.Visible = false;
                        this.calcTo.Visible = false;
                        this.optYes.Visible = false;
                        this.optNo.Visible = false;

                        this.dtpFrom.Visible = !bFromIsText;
                        this.dtpTo.Visible = (bInRange && !bToIsText);
                        this.lblTo.Visible = bInRange;

                        break;

                    case CoListDialogFilterSet.enmColumnType.PERCENT:
                    case CoListDialogFilterSet.enmColumnType.INTEGER:
                    case CoListDialogFilterSet.enmColumnType.MONEY:

                        this.txtFrom.Visible = false;
                        this.txtTo.Visible = false;

                        // INTEGER gets integer formatting, MONEY gets currency, and PERCENT falls
                        // to the default with no format.
                        switch (ColType)
                        {
                            case CoListDialogFilterSet.enmColumnType.INTEGER:
                                this.calcFrom.TextFormat = DGCalc.DGCalcNumericFormat.INTEGER;
                                this.calcTo.TextFormat = DGCalc.DGCalcNumericFormat.INTEGER;
                                break;
                            case CoListDialogFilterSet.enmColumnType.MONEY:
                                this.calcFrom.TextFormat = DGCalc.DGCalcNumericFormat.CURRENCY;
                                this.calcTo.TextFormat = DGCalc.DGCalcNumericFormat.CURRENCY;
                                break;
                            default:
                                this.calcFrom.TextFormat = DGCalc.DGCalcNumericFormat.NONE;
                                this.calcTo.TextFormat = DGCalc.DGCalcNumericFormat.NONE;
                                break;
                        }

                        this.dtpFrom.Visible = false;
                        this.dtpTo.Visible = false;
                        this.optYes.Visible = false;
                        this.optNo.Visible = false;
                        this.calcFrom.Visible = true;
                        this.calcTo.Visible = bInRange;
                        this.lblTo.Visible = bInRange;

                        break;

                    // Text boxes that hold a macro are disabled so the macro's display key can't
                    // be edited. Mouse events for them are then handled at panel level.
                    case CoListDialogFilterSet.enmColumnType.TEXT:
                        this.calcFrom.Visible = false;
                        this.calcTo.Visible = false;
                        this.dtpFrom.Visible = false;
                        this.dtpTo.Visible = false;
                        this.optYes.Visible = false;
                        this.optNo.Visible = false;

                        bool bFromText = this.txtFrom.Tag is CoListDialogFilterSet.FilterMacroType;
                        bool bToText = this.txtTo.Tag is CoListDialogFilterSet.FilterMacroType;

                        this.txtFrom.Enabled = !bFromText;
                        this.txtTo.Enabled = !bToText;

                        this.txtFrom.Visible = true;
                        this.txtTo.Visible = bInRange;
                        this.lblTo.Visible = bInRange;

                        break;

                    default:
                        break;
                }
                
            }
            finally
            {
                // Passing true lays out at once any changes queued while layout was suspended.
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Runs when the column changes. Macros that belonged to the old column are dropped, and
        /// the relation list is rebuilt for the new column, or the relation, value and logic
        /// controls are hidden when no column is chosen. The parent is then notified and visibility
        /// is recomputed.
        /// </summary>
        private void FilterChanged()
        {

            this.ClearRowMacroValues();

            if (this.cboFilter.SelectedIndex > -1)
            {
                CoListDialogFilterColumn FilterItem = (CoListDialogFilterColumn)this.cboFilter.SelectedItem;

                //Populate the second dropdown based on what was selected in the first one.
                this.PopulateRelationCombo(FilterItem.enmDataType);
                this.cboRelation.Enabled = true;
                this.cboRelation.Visible = true;
                this.pnlType.Visible = true;
                this.mnuLogic.Visible = true;
            }
            else
            {
                //Don't let him pick the others till filter is chosen.
                this.cboRelation.Enabled = false;
                this.cboRelation.Visible = false;
                // Hiding pnlType hides every value editor, whatever SetState later sets on the
                // individual controls.
                this.pnlType.Visible = false;
                this.mnuLogic.Visible = false;
                this.cboRelation.Items.Clear();
            }

            if (!this._bLoading)
            {
                // Calls the parent's handler directly instead of raising FilterRowAction. This is
                // skipped while _bLoading is true, so a row being filled sends no refresh.
                this._fltParent.Row_Action(this, new FilterRow.FilterRowActionEventArgs(this.RowIndex, FilterRow.FilterRowActions.REFRESH));
            }

            this.SetState();
        }
        #endregion

        #region "Control Events"

        /// <summary>
        /// Errors from the column change go to DGControlErrors.OnError instead of leaving the event
        /// handler.
        /// </summary>
        private void cboFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                FilterChanged();
              

            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this,myException);
            }
        }

        /// <summary>
        /// Also runs while PopulateRelationCombo selects its default, inside FilterChanged. Macros
        /// are cleared only when the filter set offers no macro at all for the current type and
        /// relation. If any compatible macro exists, existing macro values are kept unchanged.
        /// </summary>
        private void cboRelation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //See if there were any macros with the current selected values.  If they changed
                // the datatype or logic that might change and the macro might not apply anymore.
                //
                // So before we change the state...
                // See if there are any compatible macros.  ONly if there aren't run this.

                if (this._fltParent._oFilterSet.GetCompatibleMacros(this.GetSelectedDataType(), this.GetSelectedRelationType()).Count == 0)
                {
                    //Clear any existing macros, since we know they are no compatible.
                    this.ClearRowMacroValues();
                }
                
                //Setting some stuff visible/invisible.
                this.SetState();
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        /// <summary>
        /// Handles a pick from the logic menu. It compares the chosen key with the neighbouring
        /// rows' logic to decide whether a new group is needed, then changes the text or raises an
        /// action. Either neighbour may be null at the ends of the list, and the code checks for
        /// that.
        /// </summary>
        private void mnuLogic_ButtonMenuClick(object sender, DGMenuButton.DGMenuButtonMenuClickEventArgs e)
        {
            try
            {
                //It doesn't really matter that we can still get these LittleThis/BigThat rows even if
                // the relation rows are hidden.  The values ("AND,"OR"...) remain the same.  For our
                // purposes here, it just means that an opening parenthesis can follow a closing one,
                // so nevermind.

                FilterRow LitThis = this._fltParent.GetSiblingRow(this.RowIndex - 1);
                FilterRow BigThat = this._fltParent.GetSiblingRow(this.RowIndex + 1);

                string sKey = e.key;
                bool bNeedsAnotherGroup = false;

                // If the previous row is a normal row whose logic differs from the new key, a
                // group is needed. For example, the previous row says "AND" and this row picks
                // "OR".
                if ((LitThis != null && !LitThis.IsLogicOnly) && (LitThis.mnuLogic.MainButton.Text != sKey))
                {
                    bNeedsAnotherGroup = true;
                }
                else if (((LitThis != null && LitThis.IsLogicOnly) || LitThis == null) && (BigThat != null && !string.IsNullOrEmpty(BigThat.mnuLogic.MainButton.Text)))
                {
                    // With no usable previous row, the next row's logic is compared instead, but
                    // only when that row has logic text.
                    if (BigThat.mnuLogic.MainButton.Text != sKey)
                    {
                        bNeedsAnotherGroup = true;
                    }
                }
                 
                
                switch (sKey)
                {

                    case "AND":
                    case "OR":

                        //See if it's a grouping thing.
                        this.mnuLogic.MainButton.Text = sKey;
                        // If the next row is logic-only, the text just set is cleared again by
                        // ClearLogic, or this row is deleted if it is itself logic-only.
                        if (BigThat != null && BigThat.IsLogicOnly)
                        {
                            this.ClearLogic();
                        }
                        else if (bNeedsAnotherGroup)
                        {
                            this.OnFilterRowAction(new FilterRowActionEventArgs(this.RowIndex,FilterRowActions.GROUP));
                        }
                        else if (BigThat==null)
                        {
                            // Choosing AND or OR on the last row adds a following row for the next
                            // condition.
                            this.OnFilterRowAction(new FilterRowActionEventArgs(this.RowIndex,FilterRowActions.INSERT));
                        }
                        break;

                    case "INSERT":

                        // A new row needs a connecting logic value. It takes the previous row's
                        // value, or "AND" on the first row.
                        if (string.IsNullOrEmpty(this.mnuLogic.MainButton.Text))
                        {
                            if (LitThis != null)
                            {
                                this.mnuLogic.MainButton.Text = LitThis.mnuLogic.MainButton.Text;
                            }
                            else
                            {
                                this.mnuLogic.MainButton.Text = "AND";
                            }
                        }

                        this.OnFilterRowAction(new FilterRowActionEventArgs(this.RowIndex,FilterRowActions.INSERT));
                        break;

                    default:
                        // GROUP, DELETE and DELETEFOLLOWING reach here. The key is parsed by name
                        // into FilterRowActions, and a failed parse goes to the catch block.
                        this.OnFilterRowAction(new FilterRowActionEventArgs(this.RowIndex,(FilterRow.FilterRowActions)Enum.Parse(typeof(FilterRowActions),sKey)));
                        break;
                }



                                
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        /// <summary>
        /// Reads and writes the logic button text directly, with no check. An empty string means no
        /// logic, as ClearLogic and the INSERT branch treat it.
        /// </summary>
        internal string Logic
        {
            get
            {
                return this.mnuLogic.MainButton.Text;
            }

            set
            {
                this.mnuLogic.MainButton.Text = value;
            }
        }

        /// <summary>
        /// On a logic-only row this asks the parent to delete the whole row. On a normal row it
        /// only empties the logic text.
        /// </summary>
        public void ClearLogic()
        {
            //Handles deleting of the whole row if it is a logic-only row.  Use this to emulate
            // the previous behavior of the "<<Remove>>" logic value when that value was unknown.
            if (this.IsLogicOnly)
            {
                this.OnFilterRowAction(new FilterRowActionEventArgs(this.RowIndex, FilterRowActions.DELETE));
            }
            else
            {
                this.mnuLogic.MainButton.Text = "";
            }
        }

        public bool IsLogicOnly
        {
            get
            {
                return this._bLogicOnly;
            }
        }

        /// <summary>
        /// True only when a column is chosen and the relation combo is enabled and has a selection.
        /// Logic-only rows disable and deselect the relation, so they are never complete.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                return this.cboFilter.SelectedIndex >= 0 &&
                    this.cboRelation.Enabled &&
                    this.cboRelation.SelectedIndex >= 0;
            }
        }

        

        /// <summary>
        /// Returns the selected column's UseExtendedFrom flag, or false when no column is selected.
        /// </summary>
        public bool UseExtendedFrom()
        {

            //If we are currently an internal row, assume being empty.
            if (this.cboFilter.SelectedIndex > -1)
            {
                return ((CoListDialogFilterColumn)this.cboFilter.SelectedItem).UseExtendedFrom;
            }
            else
            {
                return false;
            }

        }
        

        /// <summary>
        /// Writes this row as a row element. A complete row gets field, relation, values and logic
        /// children, for example: field value=key alias=alias, relation value="INRNG"
        /// datatype="MONEY", values from=... to=..., logic value="AND". A logic-only row gets only
        /// the logic element. An incomplete normal row is written as an empty row element.
        /// </summary>
        internal void GetStateXML(XmlWriter wrXML)
        {
            wrXML.WriteStartElement("row");

            if (!this.IsLogicOnly)
            {

                if (!this.IsComplete)
                {
                    // An incomplete row closes its element at once and returns, so even its logic
                    // value is left out.
                    wrXML.WriteEndElement();
                    return;
                }

                CoListDialogFilterColumn Field = (CoListDialogFilterColumn)this.cboFilter.SelectedItem;
                CoListDialogFilterSet.enmColumnType enmDataType = Field.enmDataType;

                wrXML.WriteStartElement("field");

                wrXML.WriteStartAttribute("value");
                wrXML.WriteValue(Field.ColumnKey);
                wrXML.WriteEndAttribute();

                wrXML.WriteStartAttribute("alias");
                wrXML.WriteValue(Field.SQLAlias);
                wrXML.WriteEndAttribute();
            
                wrXML.WriteEndElement();

                // The relation and data type are written as enum names, which SetGUIValuesDirect
                // reads back with Enum.Parse after ToUpper.
                CoListDialogFilterSet.enmRelationType enmRelType = ((RelationValue)this.cboRelation.SelectedItem).Type;

                wrXML.WriteStartElement("relation");

                wrXML.WriteStartAttribute("value");
                wrXML.WriteValue(enmRelType.ToString());
                wrXML.WriteEndAttribute();

                wrXML.WriteStartAttribute("datatype");
                wrXML.WriteValue(enmDataType.ToString());
                wrXML.WriteEndAttribute();

                wrXML.WriteEndElement();

                string sFrom;
                string sTo;
                this.GetUserValues(enmDataType,enmRelType, out sFrom, out sTo);

                wrXML.WriteStartElement("values");

                wrXML.WriteStartAttribute("from");
                wrXML.WriteValue(sFrom);
                wrXML.WriteEndAttribute();

                wrXML.WriteStartAttribute("to");
                wrXML.WriteValue(sTo);
                wrXML.WriteEndAttribute();
            
                wrXML.WriteEndElement();
            
            }

            // Written for both normal and logic-only rows.
            wrXML.WriteStartElement("logic");

            wrXML.WriteStartAttribute("value");
            wrXML.WriteValue(this.mnuLogic.MainButton.Text);
            wrXML.WriteEndAttribute();
            
            wrXML.WriteEndElement();

            wrXML.WriteEndElement();
            return;

        }

        /// <summary>
        /// Reads the editors that fit the column type and returns both bounds as strings. "to" is
        /// filled even for relations that are not ranges, and both stay empty for logic-only rows.
        /// </summary>
        private void GetUserValues(CoListDialogFilterSet.enmColumnType enmDataType, CoListDialogFilterSet.enmRelationType enmRelType, out string sFrom, out string sTo)
        {
            sFrom = "";
            sTo = "";

            if (!this.IsLogicOnly)
            {

                //Grab the From/To values based on the current state.
                switch (enmDataType)
                {
                    // Booleans give "1" for yes and "0" for no, matching the "contains 0" test in
                    // SetGUIValuesDirect. The "to" value stays empty.
                    case CoListDialogFilterSet.enmColumnType.BOOLEAN:

                        if (this.optYes.Checked)
                        { sFrom = "1"; }
                        else { sFrom = "0"; }
                        break;

                    // Text rows return the box text as it is. For a macro that text is the macro's
                    // DisplayKey, which SetControlMacroValue placed there.
                    case CoListDialogFilterSet.enmColumnType.TEXT:

                        sFrom = this.txtFrom.Text;
                        sTo = this.txtTo.Text;

                        break;

                    case CoListDialogFilterSet.enmColumnType.PERCENT:
                    case CoListDialogFilterSet.enmColumnType.MONEY:

                        // Percent and money values are formatted by GetSQLDecimalString. Both
                        // calculators are read whether or not the "to" one is visible.
                        sFrom = DG.DB.Utils.Basic.GetSQLDecimalString(this.calcFrom.NumericValue);
                        sTo = DG.DB.Utils.Basic.GetSQLDecimalString(this.calcTo.NumericValue);
                        
                        break;

                    case CoListDialogFilterSet.enmColumnType.INTEGER:

                        //Integers drop the fraction.
                        sFrom = ((int)this.calcFrom.NumericValue).ToString();
                        // The cast truncates toward zero, so 3.7 gives "3" and -2.5 gives "-2".
                        sTo = ((int)this.calcTo.NumericValue).ToString();

                        break;

                    // For dates, a macro in the text box gives the macro's SyntaxKey. Otherwise a
                    // visible picker gives a date-only SQL string with the time dropped. If
                    // neither applies, for example the "to" picker on a relation that is not a
                    // range, the value stays empty.
                    case CoListDialogFilterSet.enmColumnType.DATETIME:


                        //Use date time pickers unless we are in TEXT mode (a Macro.)
                        if (!Utils.ControlStateVisible(this.dtpFrom) && this.txtFrom.Tag is CoListDialogFilterSet.FilterMacroType)
                        {
                            CoListDialogFilterSet.FilterMacroType myMacro = (CoListDialogFilterSet.FilterMacroType)this.txtFrom.Tag;
                            sFrom = myMacro.SyntaxKey;
                        }
                        else if (Utils.ControlStateVisible(this.dtpFrom))
                        {
                            sFrom = DG.DB.Utils.Basic.GetSQLDateOnlyString(dtpFrom.Value.Date);
                        }

                        if (!Utils.ControlStateVisible(this.dtpTo) && this.txtTo.Tag is CoListDialogFilterSet.FilterMacroType)
                        {
                            CoListDialogFilterSet.FilterMacroType myMacro = (CoListDialogFilterSet.FilterMacroType)this.txtTo.Tag;
                            sTo = myMacro.SyntaxKey;
                        }
                        else if (Utils.ControlStateVisible(this.dtpTo))
                        {
                            sTo = DG.DB.Utils.Basic.GetSQLDateOnlyString(dtpTo.Value.Date);
                        }

                        break;

                    default:
                        break;
                }

            }

            return;
        }

        /// <summary>
        /// Hides and disposes the current hint if there is one; with none it does nothing, so it
        /// can be called at any time.
        /// </summary>
        private void HideMacroHint(Control oCtrl)
        {

            if (_frmMacroHint != null)
            {
                _frmMacroHint.Hide();
                _frmMacroHint.Dispose();
                _frmMacroHint = null;
            }
        }

        /// <summary>
        /// Shows a hint only when the control's text is a macro. The text is resolved through the
        /// filter set for the control's range end: the ref argument replaces sCurrentValue with the
        /// resolved value, which is shown above the control. Any earlier hint is disposed first, so
        /// only one exists at a time.
        /// </summary>
        private void ShowMacroHint(Control oCtrl)
        {

            String sCurrentValue = oCtrl.Text;

            if (this._fltParent._oFilterSet.IsMacro(sCurrentValue))
            {
                //It's a macro.  Find the current value.
                this.HideMacroHint(oCtrl);
                this._frmMacroHint = new FormHints();
                this._frmMacroHint.DisplayStyle = FormHints.enmDisplayStyle.Standard;
                this._frmMacroHint.SetAnchor(oCtrl, System.Windows.Forms.AnchorStyles.Top);

                CoListDialogFilterSet.enmRangeEnd enmRangeEnd = this.GetControlRangeEnd(oCtrl);

                this._fltParent._oFilterSet.ResolveMacro(ref sCurrentValue, enmRangeEnd);
                this._frmMacroHint.HintText = "Current value:  " + sCurrentValue;
                this._frmMacroHint.Show();
            }
        }

        /// <summary>
        /// Chooses the range end from the control's name: any name containing "To" (txtTo, dtpTo,
        /// calcTo) is HIGHEND, and all others are LOWEND. Renaming controls changes this result.
        /// </summary>
        private CoListDialogFilterSet.enmRangeEnd GetControlRangeEnd(Control oCtrl)
        {

            CoListDialogFilterSet.enmRangeEnd enmRangeEnd = CoListDialogFilterSet.enmRangeEnd.LOWEND;

            if (oCtrl.Name.Contains("To"))
            {
                enmRangeEnd = CoListDialogFilterSet.enmRangeEnd.HIGHEND;
            }

            return enmRangeEnd;
        }

        /// <summary>
        /// A control holding a macro reports the macro's own type. A plain DateTimePicker reports
        /// DATETIME, and anything else, such as a calculator without a macro, reports TEXT.
        /// </summary>
        private CoListDialogFilterSet.enmColumnType GetControlType(Control oCtrl)
        {

            CoListDialogFilterSet.enmColumnType enmType = CoListDialogFilterSet.enmColumnType.TEXT;

            if (oCtrl.Tag != null && oCtrl.Tag is CoListDialogFilterSet.FilterMacroType)
            {
                enmType = ((CoListDialogFilterSet.FilterMacroType)oCtrl.Tag).TypeCode;
            }
            else if (oCtrl is DateTimePicker)
            {
                enmType = CoListDialogFilterSet.enmColumnType.DATETIME;
            }
            else
            {
                enmType = CoListDialogFilterSet.enmColumnType.TEXT;
            }

            return enmType;
        }

        /// <summary>
        /// Builds and shows the right-click menu for a value control. It offers Clear when the
        /// control holds a macro, then each compatible macro, then the macro dialog. Text boxes of
        /// TEXT type also get clipboard items. Each item's Name carries its key and its Tag carries
        /// the clicked control, which Macro_Click reads. The menu is shown only if at least one
        /// macro item was added.
        /// </summary>
        private void OfferMacros(Control oCtrlClicked, Point ptMouse)
        {

            ContextMenu myContextMenu = new ContextMenu();
            MenuItem myMenuItem;
            CoListDialogFilterSet.enmColumnType enmColumnType = this.GetControlType(oCtrlClicked);
            List<CoListDialogFilterSet.FilterMacroType> lstMacros = this._fltParent._oFilterSet.GetCompatibleMacros(enmColumnType, this.GetSelectedRelationType());

            if (oCtrlClicked.Tag != null && oCtrlClicked.Tag is CoListDialogFilterSet.FilterMacroType)
            {
                //This control as a macro already.  Allow clearing the macro.
                myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "ClearMacro"));
                myMenuItem.Name = "clear";
                myMenuItem.Tag = oCtrlClicked;
                myMenuItem.Click += Macro_Click;
                myContextMenu.MenuItems.Add(myMenuItem);

                // The separator after Clear is added only when compatible macros follow it.
                if (lstMacros.Count > 0)
                {
                    //There are other macros.  Add a separator.
                    myMenuItem = new MenuItem("-");
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);
                }
            }

            foreach (CoListDialogFilterSet.FilterMacroType myMacro in lstMacros)
            {
                myMenuItem = new MenuItem(myMacro.DisplayKey);
                myMenuItem.Name = myMacro.Key;
                myMenuItem.Tag = oCtrlClicked;
                myMenuItem.Click += Macro_Click;
                myContextMenu.MenuItems.Add(myMenuItem);
            }

            if (lstMacros.Count > 0)
            {
                //Add a separator.
                myMenuItem = new MenuItem("-");
                myMenuItem.Click += Macro_Click;
                myContextMenu.MenuItems.Add(myMenuItem);


                myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "Macros", DG.Resources.Ops.Default | DG.Resources.Ops.Ellipsis, new object[0]));
                myMenuItem.Name = "macros";
                myMenuItem.Tag = oCtrlClicked;
                myMenuItem.Click += Macro_Click;
                myContextMenu.MenuItems.Add(myMenuItem);

            }

            //Allowing copy/paste options.

            if (myContextMenu.MenuItems.Count > 0)
            {

                // Clipboard items are added only when the menu already has macro items, and only
                // for text boxes whose type is TEXT. A box holding a date macro reports DATETIME
                // and does not get them.
                if (oCtrlClicked is DGTextbox && enmColumnType == CoListDialogFilterSet.enmColumnType.TEXT)
                {

                    myMenuItem = new MenuItem("-");
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);

                    myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "Cut", DG.Resources.Ops.Default, new object[0]));
                    myMenuItem.Name = "cut";
                    myMenuItem.Tag = oCtrlClicked;
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);

                    myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "Copy", DG.Resources.Ops.Default, new object[0]));
                    myMenuItem.Name = "copy";
                    myMenuItem.Tag = oCtrlClicked;
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);

                    myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "Paste", DG.Resources.Ops.Default, new object[0]));
                    myMenuItem.Name = "paste";
                    myMenuItem.Tag = oCtrlClicked;
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);

                    myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "SelectAll", DG.Resources.Ops.Default, new object[0]));
                    myMenuItem.Name = "selectall";
                    myMenuItem.Tag = oCtrlClicked;
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);

                    myMenuItem = new MenuItem(DG.Resources.Strings.StringGet(ME_NAME, "Delete", DG.Resources.Ops.Default, new object[0]));
                    myMenuItem.Name = "delete";
                    myMenuItem.Tag = oCtrlClicked;
                    myMenuItem.Click += Macro_Click;
                    myContextMenu.MenuItems.Add(myMenuItem);

                }

                // The control gets focus before the menu opens, so cut, copy and paste act on it.
                oCtrlClicked.Focus();
                myContextMenu.Show(oCtrlClicked, ptMouse);
            }

            //DB-155
            System.Windows.Forms.Application.DoEvents();
            
            // Detaches Macro_Click from every item, separators included, once the menu has closed
            // and pending messages have been handled by DoEvents above. A menu item click still
            // queued as a message is handled before this runs.
            foreach (var item in myContextMenu.MenuItems)
            {
                ((MenuItem)item).Click -= Macro_Click;
            }



        }

        /// <summary>
        /// Handles every macro-menu item. The item's Name chooses the action and its Tag is the
        /// value control it acts on. Any exception, including an unknown macro key, goes to
        /// DGControlErrors.OnError.
        /// </summary>
        private void Macro_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem myItem = (MenuItem)sender;
                CoListDialogFilterSet.FilterMacroType myMacro = null;
                string sKey = myItem.Name;
                Control oCtrl = (Control)myItem.Tag;
                CoListDialogFilterSet.enmColumnType enmType = this.GetControlType(oCtrl);

                switch (sKey)
                {
                    case "clear":

                        myMacro = (CoListDialogFilterSet.FilterMacroType)oCtrl.Tag;
                        this.ClearControlMacroValue(oCtrl, myMacro);

                        break;
                    case "macros":

                        frmMacros myForm = new frmMacros();
                        myForm.Init(this._fltParent._oFilterSet, GetSelectedRelationType(), enmType, GetControlRangeEnd(oCtrl));
                        myForm.ShowDialog(this);

                        // Applies the dialog's choice only on OK with a non-empty macro key; that
                        // key then looks up the macro in FilterMacros.
                        if (myForm.DialogResult == DialogResult.OK && myForm.SelectedMacro.Length > 0)
                        {
                            sKey = myForm.SelectedMacro;
                        
                            //Apply the selected macro.
                            myMacro = this._fltParent._oFilterSet.FilterMacros[sKey];
                            this.SetControlMacroValue(oCtrl, myMacro);
                        }

                        break;
                    
                    // Handling cut,copy,paste,select all
                    // on the text boxes.
                    case "cut":
                        if (oCtrl is DGTextbox)
                        {
                            ((DGTextbox)oCtrl).Cut();
                        }
                        break;
                    case "copy":
                        if (oCtrl is DGTextbox)
                        {
                            ((DGTextbox)oCtrl).Copy();
                        }
                        break;
                    case "paste":
                        if (oCtrl is DGTextbox)
                        {
                            ((DGTextbox)oCtrl).Paste();
                        }
                        break;
                    case "selectall":

                        if (oCtrl is DGTextbox)
                        {
                            ((DGTextbox)oCtrl).SelectAll();
                        }
                        break;
                    
                    // Empties the box only; any macro Tag and the box's enabled state stay as they
                    // are.
                    case "delete":
                        //Don't reset macro controls, and don't disable the buttons and dropdowns
                        if (oCtrl is DGTextbox)
                        {
                            ((DGTextbox)oCtrl).Clear();
                        }
                        break;

                    // Any other Name is a macro Key set by OfferMacros and is looked up in the
                    // filter set's FilterMacros.
                    default:

                        myMacro = this._fltParent._oFilterSet.FilterMacros[sKey];
                        this.SetControlMacroValue(oCtrl, myMacro);

                        break;
                }

            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        /// <summary>
        /// Resets every value control that has a Tag: text boxes are emptied, calculators go to 0,
        /// and date pickers only lose their Tag and keep their date. It does not re-enable text
        /// boxes or change visibility. Callers follow it with SetState, which does both.
        /// </summary>
        private void ClearRowMacroValues()
        {
            if (this.txtFrom.Tag != null)
            {
                this.txtFrom.Tag = null;
                this.txtFrom.Text = "";
            }

            if (this.txtTo.Tag != null)
            {
                this.txtTo.Tag = null;
                this.txtTo.Text = "";
            }

            if (this.dtpFrom.Tag != null)
            {
                this.dtpFrom.Tag = null;
            }

            if (this.dtpTo.Tag != null)
            {
                this.dtpTo.Tag = null;
            }

            if (this.calcFrom.Tag != null)
            {
                this.calcFrom.Tag = null;
                this.calcFrom.NumericValue = 0;
            }

            if (this.calcTo.Tag != null)
            {
                this.calcTo.Tag = null;
                this.calcTo.NumericValue = 0;
            }
        }

        /// <summary>
        /// A date macro lives on the text box that replaced the picker, so clearing it hides that
        /// box, empties it and shows the picker again. The match is by control Name, and a date
        /// macro on any other control changes nothing. Other macros are removed by emptying the
        /// text, re-enabling the control and clearing its Tag.
        /// </summary>
        private void ClearControlMacroValue(Control oCtrl, CoListDialogFilterSet.FilterMacroType macro)
        {

            //If it's a date macro, reset the UI to show a datepicker.
            if (macro.TypeCode == CoListDialogFilterSet.enmColumnType.DATETIME)
            {
                try
                {
                    this.pnlFrom.SuspendLayout();
                    this.pnlTo.SuspendLayout();

                    if (oCtrl.Name == this.txtFrom.Name)
                    {
                        this.txtFrom.Visible = false;
                        this.txtFrom.Text = "";
                        this.txtFrom.Enabled = true;
                        this.txtFrom.Tag = null;
                        this.dtpFrom.Visible = true;
                    }
                    else if (oCtrl.Name == this.txtTo.Name)
                    {
                        this.txtTo.Visible = false;
                        this.txtTo.Text = "";
                        this.txtTo.Enabled = true;
                        this.txtTo.Tag = null;
                        this.dtpTo.Visible = true;
                    }

                }
                finally
                {
                    this.pnlFrom.ResumeLayout(true);
                    this.pnlTo.ResumeLayout(true);
                }
            }
            else
            {
                //Otherwise, just disable and clear the text.
                oCtrl.Text = "";
                oCtrl.Enabled = true;
                oCtrl.Tag = null;
            }
        }

        /// <summary>
        /// A date macro aimed at a picker is moved to the text box in the same panel, because a
        /// picker can't show macro text. The target then holds the macro in its Tag, is disabled
        /// and shows the macro's DisplayKey. Being disabled, it no longer gets mouse events, so the
        /// panel handlers take over for it.
        /// </summary>
        private void SetControlMacroValue(Control oCtrl, CoListDialogFilterSet.FilterMacroType macro)
        {

            if (macro.TypeCode == CoListDialogFilterSet.enmColumnType.DATETIME)
            {

                try
                {
                    this.pnlFrom.SuspendLayout();
                    this.pnlTo.SuspendLayout();

                    //Force a switch from datepicker to textbox for date values.
                    if (oCtrl.Name == this.dtpFrom.Name)
                    {
                        this.dtpFrom.Visible = false;
                        this.txtFrom.Visible = true;
                        oCtrl = this.txtFrom;
                    }
                    else if (oCtrl.Name == this.dtpTo.Name)
                    {
                        this.dtpTo.Visible = false;
                        this.txtTo.Visible = true;
                        oCtrl = this.txtTo;
                    }
                }
                finally
                {
                    this.pnlFrom.ResumeLayout(true);
                    this.pnlTo.ResumeLayout(true);
                }
            }

            oCtrl.Tag = macro;
            oCtrl.Enabled = false;
            oCtrl.Text = macro.DisplayKey;
        }

        #endregion


        /// <summary>
        /// Runs before the logic menu opens and enables each item based on this row and its
        /// neighbours. The item keys must match those added in LoadUp.
        /// </summary>
        private void mnuLogic_ButtonDropDown(object sender, EventArgs e)
        {
            try
            {
                //In this method, we just enable or disable certain logic values based on this row's
                // parents rows around it.

                FilterRow LitThis = this._fltParent.GetSiblingRow(this.RowIndex - 1);
                FilterRow BigThat = this._fltParent.GetSiblingRow(this.RowIndex + 1);

                //GROUP.
                if ((this.IsLogicOnly) || (BigThat != null && BigThat.IsLogicOnly))
                {
                    // Grouping is blocked on a logic-only row and just before a logic-only row.
                    this.mnuLogic.EnableMenuItem(-1, "GROUP", false);
                }
                else
                {
                    this.mnuLogic.EnableMenuItem(-1, "GROUP", true);
                }

                //DELETEFOLLOWING/INSERT.
                if (IsLogicOnly || BigThat == null)
                {
                    // The last row has nothing after it to insert before or delete, and neither
                    // action is offered on logic-only rows.
                    mnuLogic.EnableMenuItem(-1, "DELETEFOLLOWING", false);
                    mnuLogic.EnableMenuItem(-1, "INSERT", false);

                }
                else
                {
                    mnuLogic.EnableMenuItem(-1, "DELETEFOLLOWING", true);
                    mnuLogic.EnableMenuItem(-1, "INSERT", true);
                }

                //AND/OR.  Don't allow filter operations between two logic-only groups.
                //Also don't allow logic-only groups inside a group of logic-only's.

                if (BigThat != null && BigThat.IsLogicOnly)
                {
                    // AND and OR are blocked just before a logic-only row, which also keeps
                    // ButtonMenuClick's ClearLogic branch from being reached from this menu.
                    this.mnuLogic.EnableMenuItem(-1, "AND", false);
                    this.mnuLogic.EnableMenuItem(-1, "OR", false);
                }
                else
                {
                    this.mnuLogic.EnableMenuItem(-1, "AND", true);
                    this.mnuLogic.EnableMenuItem(-1, "OR", true);
                }

                //DELETE.  For logic-only's, only allow deleting ones that are
                // "ungrouped," i.e. that fit inside the "ungrouped range" of
                // row indeces.  (The range starts and ends with logic-only rows.)

                if (LitThis != null && LitThis.IsLogicOnly && BigThat != null && BigThat.IsLogicOnly || this.RowIndex == 0 || this.IsLogicOnly)
                {
                    // && binds tighter than ||, so DELETE is blocked when both neighbours are
                    // logic-only rows, or on row 0, or on a logic-only row. For example, a normal
                    // row 3 between two logic-only rows cannot be deleted.
                    mnuLogic.EnableMenuItem(-1, "DELETE", false);
                }
                else
                {
                    this.mnuLogic.EnableMenuItem(-1, "DELETE", true);
                }

            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }

        }

        

        /// <summary>
        /// Wired to every value editor. Pressing Enter sends ENTERPRESSED straight to the parent's
        /// Row_Action, without raising the event.
        /// </summary>
        private void ctl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    this._fltParent.Row_Action(this, new FilterRow.FilterRowActionEventArgs(this.RowIndex, FilterRow.FilterRowActions.ENTERPRESSED));
                }
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }

        }

        /// <summary>
        /// Right-click on an enabled text box opens the macro menu at the click point, in the box's
        /// own coordinates.
        /// </summary>
        private void txtFrom_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {

                if (e.Button == MouseButtons.Right)
                {
                    this.OfferMacros(this.txtFrom, e.Location);
                }
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        private void txtTo_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    this.OfferMacros(this.txtTo, e.Location);
                }
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        /// <summary>
        /// Works only while the picker is enabled. Once a date macro is set, the text box is shown
        /// in its place and the panel handlers take over.
        /// </summary>
        private void dtpFrom_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //Anyway we can trap a right click on a disabled dropdown.
                if (e.Button == MouseButtons.Right)
                {
                    this.OfferMacros(this.dtpFrom, e.Location);
                }
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }

        }

        private void dtpTo_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //Anyway we can trap a right click on a disabled dropdown.
                if (e.Button == MouseButtons.Right)
                {
                    this.OfferMacros(this.dtpTo, e.Location);
                }
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }

        }

        /// <summary>
        /// Disabled controls get no mouse events, so the panel handles them. When the pointer
        /// leaves the panel, the hint of every disabled text box in it is hidden, wherever the
        /// pointer was.
        /// </summary>
        private void Disabled_MouseLeave(object sender, EventArgs e)
        {

            Control oCtrl = (Control)sender;

            // Only pnlFrom and pnlTo are handled, matched by Name, and inside them only the text
            // boxes named txtFrom and txtTo.
            if (oCtrl.Name == this.pnlFrom.Name || oCtrl.Name == this.pnlTo.Name)
            {
                foreach (Control ctl in oCtrl.Controls)
                {
                    if (!ctl.Enabled)
                    {
                        switch (ctl.Name)
                        {
                            case "txtFrom":
                            case "txtTo":

                                this.HideMacroHint(ctl);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hovering anywhere over the panel shows the hint for its disabled text box. ShowMacroHint
        /// does nothing unless that box's text is a macro.
        /// </summary>
        private void Disabled_MouseHover(object sender, EventArgs e)
        {
            Control oCtrl = (Control)sender;

            if (oCtrl.Name == this.pnlFrom.Name || oCtrl.Name == this.pnlTo.Name)
            {
                foreach (Control ctl in oCtrl.Controls)
                {
                    if (!ctl.Enabled)
                    {
                        switch (ctl.Name)
                        {
                            case "txtFrom":
                            case "txtTo":
                                
                                this.ShowMacroHint(ctl);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Right-clicking a panel opens the macro menu for the disabled text box under the pointer.
        /// The panel-relative point is tested against the box's Bounds, which are in the same panel
        /// coordinates. It is then converted through screen coordinates into the box's own
        /// coordinates, so the menu opens where the user clicked.
        /// </summary>
        private void Disabled_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {

                Control oCtrl = (Control)sender;

                if (oCtrl.Name == this.pnlFrom.Name || oCtrl.Name == this.pnlTo.Name)
                {
                    foreach (Control ctl in oCtrl.Controls)
                    {
                        if (!ctl.Enabled)
                        {
                            if (ctl.Bounds.Contains(e.Location))
                            {

                                switch (ctl.Name)
                                {
                                    case "txtFrom":
                                    case "txtTo":

                                        this.OfferMacros(ctl, ctl.PointToClient(oCtrl.PointToScreen(e.Location)));
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The panels receive the clicks that disabled macro text boxes can't.
        /// </summary>
        private void pnlFrom_MouseDown(object sender, MouseEventArgs e)
        {
            //Apparently, MouseHover, MouseLeave, MouseEnter is skipped entirely if the
            // control is disabled. Wrap back around and use the underlying panel
            // controls to do what we wanted to do.

            try
            {
                this.Disabled_MouseDown(sender, e);
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        private void pnlTo_MouseDown(object sender, MouseEventArgs e)
        {

            try
            {
                this.Disabled_MouseDown(sender, e);
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }

        }

        private void pnlTo_MouseHover(object sender, EventArgs e)
        {
            try
            {
                this.Disabled_MouseHover(sender, e);
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        private void pnlFrom_MouseHover(object sender, EventArgs e)
        {
            try
            {
                this.Disabled_MouseHover(sender, e);
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        private void pnlFrom_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                this.Disabled_MouseLeave(sender, e);
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        private void pnlTo_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                this.Disabled_MouseLeave(sender, e);
            }
            catch (Exception myException)
            {
                DGControlErrors.OnError(this, myException);
            }
        }

        /// <summary>
        /// Disposes the designer components and detaches the parent's Row_Action handler.
        /// _fltParent is nulled afterwards, so any code that needs the parent, such as Remove, must
        /// use it before disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

                if (components != null)
                {
                    components.Dispose();
                }

                if (_fltParent != null)
                {
                    //Unsubscribe from the parent's Do event.
                    this.FilterRowAction -= this._fltParent.Row_Action;
                    this._fltParent = null;
                }
            }

            base.Dispose(disposing);

        }

        #region "Component Designer generated code"

        /// <summary>
        /// Lays out the row as four columns: the column combo, the relation combo, pnlType and the
        /// logic button. pnlType holds pnlFrom, the "to" label and pnlTo. Each value panel stacks a
        /// radio, a picker, a text box and a calculator in rows 0 to 3, and because the panels
        /// auto-size with GrowAndShrink, hidden editors take no space. Several methods compare
        /// control Name strings, so names set here must stay as they are.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlRow = new System.Windows.Forms.TableLayoutPanel();
            this.pnlType = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTo = new System.Windows.Forms.TableLayoutPanel();
            this.txtTo = new DGTextbox();
            this.optNo = new DGRadioButton();
            this.calcTo = new DGCalc();
            this.dtpTo = new DGDateTimePicker();
            this.pnlFrom = new System.Windows.Forms.TableLayoutPanel();
            this.txtFrom = new DGTextbox();
            this.calcFrom = new DGCalc();
            this.optYes = new DGRadioButton();
            this.dtpFrom = new DGDateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.cboRelation = new System.Windows.Forms.ComboBox();
            this.cboFilter = new System.Windows.Forms.ComboBox();
            this.mnuLogic = new DGMenuButton();
            this.dgRadioGrouper1 = new DGRadioGrouper();
            this.pnlRow.SuspendLayout();
            this.pnlType.SuspendLayout();
            this.pnlTo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calcTo)).BeginInit();
            this.pnlFrom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calcFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mnuLogic)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlRow
            // 
            this.pnlRow.AutoSize = true;
            this.pnlRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlRow.ColumnCount = 4;
            this.pnlRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlRow.Controls.Add(this.pnlType, 2, 0);
            this.pnlRow.Controls.Add(this.cboRelation, 1, 0);
            this.pnlRow.Controls.Add(this.cboFilter, 0, 0);
            this.pnlRow.Controls.Add(this.mnuLogic, 3, 0);
            this.pnlRow.Location = new System.Drawing.Point(0, 0);
            this.pnlRow.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
            this.pnlRow.Name = "pnlRow";
            this.pnlRow.Padding = new System.Windows.Forms.Padding(0, 1, 1, 1);
            this.pnlRow.RowCount = 1;
            this.pnlRow.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlRow.Size = new System.Drawing.Size(589, 104);
            this.pnlRow.TabIndex = 0;
            // 
            // pnlType
            // 
            this.pnlType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pnlType.AutoSize = true;
            this.pnlType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlType.ColumnCount = 3;
            this.pnlType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlType.Controls.Add(this.pnlTo, 2, 0);
            this.pnlType.Controls.Add(this.pnlFrom, 0, 0);
            this.pnlType.Controls.Add(this.lblTo, 1, 0);
            this.pnlType.Location = new System.Drawing.Point(287, 1);
            this.pnlType.Margin = new System.Windows.Forms.Padding(0);
            this.pnlType.MinimumSize = new System.Drawing.Size(205, 0);
            this.pnlType.Name = "pnlType";
            this.pnlType.RowCount = 1;
            this.pnlType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlType.Size = new System.Drawing.Size(235, 102);
            this.pnlType.TabIndex = 2;
            // 
            // pnlTo
            // 
            this.pnlTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pnlTo.AutoSize = true;
            this.pnlTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlTo.ColumnCount = 1;
            this.pnlTo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlTo.Controls.Add(this.txtTo, 0, 2);
            this.pnlTo.Controls.Add(this.optNo, 0, 0);
            this.pnlTo.Controls.Add(this.calcTo, 0, 3);
            this.pnlTo.Controls.Add(this.dtpTo, 0, 1);
            this.pnlTo.Location = new System.Drawing.Point(129, 0);
            this.pnlTo.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTo.Name = "pnlTo";
            this.pnlTo.RowCount = 4;
            this.pnlTo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTo.Size = new System.Drawing.Size(106, 102);
            this.pnlTo.TabIndex = 2;
            this.pnlTo.MouseLeave += new System.EventHandler(this.pnlTo_MouseLeave);
            this.pnlTo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlTo_MouseDown);
            this.pnlTo.MouseHover += new System.EventHandler(this.pnlTo_MouseHover);
            // 
            // txtTo
            // 
            this.txtTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtTo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtTo.Location = new System.Drawing.Point(3, 50);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new System.Drawing.Size(100, 21);
            this.txtTo.TabIndex = 7;
            this.txtTo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            this.txtTo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtTo_MouseDown);
            // 
            // optNo
            // 
            this.optNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.optNo.AutoCheck = false;
            this.optNo.AutoSize = true;
            this.optNo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dgRadioGrouper1.SetGroupID(this.optNo, 1);
            this.optNo.Location = new System.Drawing.Point(3, 3);
            this.optNo.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.optNo.Name = "optNo";
            this.optNo.Size = new System.Drawing.Size(49, 17);
            this.optNo.TabIndex = 1;
            this.optNo.Text = "no";
            this.optNo.UseVisualStyleBackColor = true;
            this.optNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            // 
            // calcTo
            // 
            this.calcTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.calcTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcTo.CalculatorVisible = true;
            this.calcTo.CanBeEmpty = false;
            this.calcTo.CtlEnabled = -1;
            this.calcTo.DecimalPlaces = 2;
            this.calcTo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.calcTo.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.RoundBasic;
            this.calcTo.Location = new System.Drawing.Point(3, 77);
            this.calcTo.MinimumSize = new System.Drawing.Size(60, 22);
            this.calcTo.Name = "calcTo";
            this.calcTo.NumericValue = 0D;
            this.calcTo.Padding = new System.Windows.Forms.Padding(2);
            this.calcTo.Size = new System.Drawing.Size(100, 22);
            this.calcTo.TabIndex = 10;
            this.calcTo.TextFormat = DGCalc.DGCalcNumericFormat.NONE;
            this.calcTo.UseThousandsSeparator = true;
            this.calcTo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            // 
            // dtpTo
            // 
            this.dtpTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.dtpTo.CustomFormat = DGDateTimePickerCustomFormat.Short;
            this.dtpTo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(3, 23);
            this.dtpTo.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(100, 21);
            this.dtpTo.TabIndex = 4;
            this.dtpTo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtpTo_MouseDown);
            this.dtpTo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            // 
            // pnlFrom
            // 
            this.pnlFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFrom.AutoSize = true;
            this.pnlFrom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlFrom.ColumnCount = 1;
            this.pnlFrom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlFrom.Controls.Add(this.txtFrom, 0, 2);
            this.pnlFrom.Controls.Add(this.calcFrom, 0, 3);
            this.pnlFrom.Controls.Add(this.optYes, 0, 0);
            this.pnlFrom.Controls.Add(this.dtpFrom, 0, 1);
            this.pnlFrom.Location = new System.Drawing.Point(0, 0);
            this.pnlFrom.Margin = new System.Windows.Forms.Padding(0);
            this.pnlFrom.Name = "pnlFrom";
            this.pnlFrom.RowCount = 4;
            this.pnlFrom.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlFrom.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlFrom.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlFrom.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlFrom.Size = new System.Drawing.Size(106, 102);
            this.pnlFrom.TabIndex = 1;
            this.pnlFrom.MouseLeave += new System.EventHandler(this.pnlFrom_MouseLeave);
            this.pnlFrom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlFrom_MouseDown);
            this.pnlFrom.MouseHover += new System.EventHandler(this.pnlFrom_MouseHover);
            // 
            // txtFrom
            // 
            this.txtFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFrom.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtFrom.Location = new System.Drawing.Point(3, 50);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new System.Drawing.Size(100, 21);
            this.txtFrom.TabIndex = 5;
            this.txtFrom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            this.txtFrom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtFrom_MouseDown);
            // 
            // calcFrom
            // 
            this.calcFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.calcFrom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcFrom.CalculatorVisible = true;
            this.calcFrom.CanBeEmpty = false;
            this.calcFrom.CtlEnabled = -1;
            this.calcFrom.DecimalPlaces = 2;
            this.calcFrom.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.calcFrom.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.RoundBasic;
            this.calcFrom.Location = new System.Drawing.Point(3, 77);
            this.calcFrom.MinimumSize = new System.Drawing.Size(60, 22);
            this.calcFrom.Name = "calcFrom";
            this.calcFrom.NumericValue = 0D;
            this.calcFrom.Padding = new System.Windows.Forms.Padding(2);
            this.calcFrom.Size = new System.Drawing.Size(100, 22);
            this.calcFrom.TabIndex = 8;
            this.calcFrom.TextFormat = DGCalc.DGCalcNumericFormat.NONE;
            this.calcFrom.UseThousandsSeparator = true;
            this.calcFrom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            // 
            // optYes
            // 
            this.optYes.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.optYes.AutoCheck = false;
            this.optYes.AutoSize = true;
            this.optYes.Checked = true;
            this.optYes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dgRadioGrouper1.SetGroupID(this.optYes, 1);
            this.optYes.Location = new System.Drawing.Point(49, 3);
            this.optYes.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.optYes.Name = "optYes";
            this.optYes.Size = new System.Drawing.Size(54, 17);
            this.optYes.TabIndex = 0;
            this.optYes.TabStop = true;
            this.optYes.Text = "yes";
            this.optYes.UseVisualStyleBackColor = true;
            this.optYes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            // 
            // dtpFrom
            // 
            this.dtpFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpFrom.CustomFormat = DGDateTimePickerCustomFormat.Short;
            this.dtpFrom.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(3, 23);
            this.dtpFrom.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(100, 21);
            this.dtpFrom.TabIndex = 2;
            this.dtpFrom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtpFrom_MouseDown);
            this.dtpFrom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctl_KeyUp);
            // 
            // lblTo
            // 
            this.lblTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTo.AutoSize = true;
            this.lblTo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblTo.Location = new System.Drawing.Point(109, 44);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(17, 13);
            this.lblTo.TabIndex = 3;
            this.lblTo.Text = "to";
            // 
            // cboRelation
            // 
            this.cboRelation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboRelation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRelation.DropDownWidth = 120;
            this.cboRelation.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cboRelation.FormattingEnabled = true;
            this.cboRelation.Location = new System.Drawing.Point(159, 41);
            this.cboRelation.Name = "cboRelation";
            this.cboRelation.Size = new System.Drawing.Size(125, 21);
            this.cboRelation.TabIndex = 1;
            this.cboRelation.SelectedIndexChanged += new System.EventHandler(this.cboRelation_SelectedIndexChanged);
            // 
            // cboFilter
            // 
            this.cboFilter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFilter.DropDownWidth = 150;
            this.cboFilter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cboFilter.FormattingEnabled = true;
            this.cboFilter.Location = new System.Drawing.Point(3, 41);
            this.cboFilter.Name = "cboFilter";
            this.cboFilter.Size = new System.Drawing.Size(150, 21);
            this.cboFilter.TabIndex = 0;
            this.cboFilter.SelectedIndexChanged += new System.EventHandler(this.cboFilter_SelectedIndexChanged);
            // 
            // mnuLogic
            // 
            this.mnuLogic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.mnuLogic.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mnuLogic.BackColor = System.Drawing.Color.Transparent;
            this.mnuLogic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mnuLogic.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.mnuLogic.Image = null;
            this.mnuLogic.Location = new System.Drawing.Point(525, 41);
            this.mnuLogic.MenuButtonWidth = 18;
            this.mnuLogic.Name = "mnuLogic";
            this.mnuLogic.Size = new System.Drawing.Size(60, 21);
            this.mnuLogic.TabIndex = 3;
            this.mnuLogic.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.mnuLogic.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.mnuLogic.ToolTipIsBalloon = false;
            this.mnuLogic.ToolTipText = "";
            this.mnuLogic.ButtonMenuClick += new DGMenuButton.ButtonMenuClickEventHandler(this.mnuLogic_ButtonMenuClick);
            this.mnuLogic.ButtonDropDown += new System.EventHandler(this.mnuLogic_ButtonDropDown);
            // 
            // FilterRow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlRow);
            this.Name = "FilterRow";
            this.Size = new System.Drawing.Size(590, 105);
            this.pnlRow.ResumeLayout(false);
            this.pnlRow.PerformLayout();
            this.pnlType.ResumeLayout(false);
            this.pnlType.PerformLayout();
            this.pnlTo.ResumeLayout(false);
            this.pnlTo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calcTo)).EndInit();
            this.pnlFrom.ResumeLayout(false);
            this.pnlFrom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calcFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mnuLogic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
