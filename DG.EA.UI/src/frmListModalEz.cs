/*
 * Shows a list of records for a dialog type in a filtered list control, with a toolbar and
 * right-click menu for acting on the selected rows. Init stores its arguments and calls FormSetup,
 * which sets up the list, the toolbar, the title and the saved window state, so the settable
 * properties must be set before Init. LoadToolBar builds a capability list from the dialog's
 * interface object and LoadCaps turns it into toolbar buttons and popup items. Clicks,
 * double-clicks and menu picks all reach DoAction as a key string. DoAction gets a fresh entity
 * form for each action and unloads it when done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DG.DB.Utils;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;
using DG.Controls.CustomLists;
using DG.Controls.Filter;

namespace DG.EA.UI
{
    //This form can be called up to show a list of records.
    //If used to list a dialog with an appropriate Interface Object (ID),
    //then the form will provide editing; if none, list only, no editing.
    //Allows editing on the selected record from within the form
    //(The HEAVY work is carried out by the list control
    //that is used by this form.)

    public class frmListModalEz : DGFormBase
    {
        /// <summary>
        /// Used as the resource section for icons and strings, and as the form's Name.
        /// </summary>
        private const string ME_NAME = "frmListModalEz";

        /// <summary>
        /// The embedded list control that holds the records, the filter and the dialog definition.
        /// It is created in InitializeComponent, and almost every method here reads it.
        /// </summary>
        private CustomFilteredVList flModal;

        //Initialised...
        private string _strDialogType = string.Empty;
        /// <summary>
        /// Extra condition given to the list; it is applied only when not empty.
        /// </summary>
        private string _strAdditionalWhere = string.Empty;
        /// <summary>
        /// Saved filter state as XML; it is applied only when not empty.
        /// </summary>
        private string _strXMLFilterState = string.Empty;
        /// <summary>
        /// Caption set by Init; when empty, the title comes from the list's name.
        /// </summary>
        private string _strTitle = string.Empty;
        /// <summary>
        /// Read only during FormSetup, so RefreshListOnLoad has no effect unless it is set before
        /// Init.
        /// </summary>
        private bool _bRefreshListOnLoad;
        //Unique...
        private bool _bResizeToParent;
        //Standard...
        public int HelpIndex = 1000;
        public ToolTip ToolTip1;

        /// <summary>
        /// Read only when ResizeToParent is set, to match this form's bounds to the parent in the
        /// Shown handler.
        /// </summary>
        private DGFormBase _frmParent;

        // ------------------------------------------------------
        // The two special lines for the Right-Click Menu:
        // ------------------------------------------------------
        private PopupMenu _PopupMenu;
        /// <summary>
        /// The toolbar that LoadCaps fills. Each button's Name is the action key passed to
        /// DoAction, and its Tag holds the selection rule that UpdateEditButtons reads.
        /// </summary>
        public ToolStrip tbEditControls;

        /// <summary>
        /// Ordered list of capabilities (action key, caption, image, tooltip, target and selection
        /// rule). It is built by LoadToolBar and consumed by LoadCaps.
        /// </summary>
        private CoOtherFormCaps _objOtherFormCaps2;
        private bool _bShowExtendedFormCaps;
        /// <summary>
        /// Optional init parameter, added to a DGFormEntity's InitParams before the "New" action
        /// and before custom commands.
        /// </summary>
        private clsFormInitParam _oInitParamNew;

        /// <summary>
        /// Capability bitmask from FormManager.GetFormCaps. It stays 0 for a list-only dialog, so
        /// double-click and custom commands then do nothing.
        /// </summary>
        private int _lFormCaps;
        /// <summary>
        /// Set by the constructor while InitializeComponent runs, so the resize clamp does not act
        /// on the designer's sizes.
        /// </summary>
        private bool isInitializingComponent;

        /// <summary>
        /// Exposes the embedded control's list as this form's entity list.
        /// </summary>
        public override DBCustomVList EntityList
        {
            get { return flModal.List; }
        }

        /// <summary>
        /// Convenience overload: no extra where clause and no filter state.
        /// </summary>
        public void Init(DGFormBase frmParent, string strDialogType, string strTitle)
        {
            Init(frmParent, strDialogType, strTitle, "", "");
        }

        /// <summary>
        /// Convenience overload: no filter state.
        /// </summary>
        public void Init(DGFormBase frmParent, string strDialogType, string strTitle, string strAdditionalWhere)
        {
            Init(frmParent, strDialogType, strTitle, strAdditionalWhere, "");
        }

        /// <param name="strXMLFilterState">An xml string to reload a filter</param>
        public void Init(DGFormBase frmParent, string strDialogType, string strTitle, string strAdditionalWhere,
            string strXMLFilterState)
        {
            // Convenience overload: passes no init parameter.
            Init(frmParent, strDialogType, strTitle, strAdditionalWhere, strXMLFilterState, null);
        }

        /// <summary>
        /// Main Init. It stores everything first because FormSetup and the methods it calls read
        /// these fields.
        /// </summary>
        public void Init(DGFormBase frmParent, string strDialogType, string strTitle, string strAdditionalWhere,
            string strXMLFilterState, clsFormInitParam oInitParamNew)
        {
            _frmParent = frmParent;
            _strDialogType = strDialogType;
            _strAdditionalWhere = strAdditionalWhere;
            _strTitle = strTitle;
            _strXMLFilterState = strXMLFilterState;

            _oInitParamNew = oInitParamNew;

            FormSetup();
        }

        /// <summary>
        /// Sorts by the given column and direction. EnableSorting is switched on only around the
        /// Sort call and is left false afterwards.
        /// </summary>
        public void ForceSorting(int iSortCol, enmSortDirection enSortDirection)
        {
            flModal.List.EnableSorting = true;
            flModal.List.Sort(iSortCol, enSortDirection);
            flModal.List.EnableSorting = false;
        }

        /// <summary>
        /// When ResizeToParent is set, places the form 20 pixels below the parent's top, 20 pixels
        /// shorter, with the parent's left edge and width. Any exception, for example when no
        /// parent was given, is ignored so the form still shows.
        /// </summary>
        private void frmListModalEz_Shown(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                if (_bResizeToParent)
                {
                    Top = _frmParent.Top + 20;
                    Height = _frmParent.Height - 20;
                    Left = _frmParent.Left;
                    Width = _frmParent.Width;
                }
            }
            catch
            {
            }
        }

        // Handle hard-coded control keys on form
        private void frmListModalEz_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so this sees keys before the child controls.
            Utils.UI.Forms.OnAppKey(sender, e, 0);
        }

        /// <summary>
        /// Runs once from Init. The list must be initialised with the dialog type before any
        /// filter, toolbar or settings step, because each of those reads flModal.ListDialog or the
        /// filter.
        /// </summary>
        private void FormSetup()
        {
            // The icon is looked up in the resources under this form's name.
            Icon = Images.IconGet(ME_NAME, "ico1EA");

            // Binds the list control to the dialog type. Later steps rely on ListDialog being set
            // here.
            flModal.Init(_strDialogType, false);

            // If additional where was required set it:
            if (_strAdditionalWhere != "")
            {
                flModal.AdditionalWhere = _strAdditionalWhere;
            }

            if (_strXMLFilterState != "")
            {
                flModal.Filter.SetStateXML(_strXMLFilterState);
            }

            // When a refresh is requested, the filter is restored from XML or else cleared, and Go
            // runs the query at once instead of waiting for the user.
            if (_bRefreshListOnLoad)
            {
                if (_strXMLFilterState != "")
                {
                    flModal.Filter.SetStateXML(_strXMLFilterState);
                }
                else
                {
                    flModal.Filter.Clear();
                }
                flModal.Go();
            }

            // The image list must be assigned before LoadToolBar, because buttons pick their
            // images by ImageKey.
            tbEditControls.ImageList = Images.ImageListGet(ME_NAME, "imgListsToolbar");
            LoadToolBar();

            // Override the base form title:
            if (_strTitle != "")
            {
                Text = _strTitle;
            }
            else
            {
                Text = flModal.ListName;
            }

            // Restores saved layout last, once ListDialog.DialogType is known.
            LoadSettings();
        }

        // For those cases when it wants to refresh the list
        // on the load process (the user is returning to the
        // that dialog list from another one...)...
        public bool RefreshListOnLoad
        {
            // Write-only. It must be set before Init to take effect.
            set { _bRefreshListOnLoad = value; }
        }

        public bool SaveDefaultFilterOnUnload
        {
            // Passed straight to the list control, so it can be set at any time before the form
            // closes.
            set { flModal.SaveDefaultFilterOnUnload = value; }
        }

        public bool ShowExtendedFormCaps
        {
            // Write-only and read in LoadToolBar. When true, the capability list from FormManager
            // is kept as is; when false, it is rebuilt from the bitmask.
            set { _bShowExtendedFormCaps = value; }
        }

        /// <summary>
        /// Settings are keyed by dialog type; for a type "Customers" the window key would be
        /// "ListDialogs\\Customers". Window position is restored only when not resizing to the
        /// parent, because the Shown handler overrides the bounds anyway. Column widths are always
        /// restored.
        /// </summary>
        private void LoadSettings()
        {
            // Appearance (no inner withs called...):
            if (!_bResizeToParent)
            {
                // Restores the window position and size saved under this dialog type.
                MachineSettings.RestoreWindowState("ListDialogs\\" + flModal.ListDialog.DialogType, this);
            }
            // Column widths are stored under a separate sub-key, ListColWidths, for each dialog
            // type.
            MachineSettings.RestoreListState("ListDialogs\\ListColWidths\\" + flModal.ListDialog.DialogType,
                flModal.List);
        }

        /// <summary>
        /// Mirror of LoadSettings, run when the form closes. It uses the same keys, so the state
        /// restored next time matches what is saved here.
        /// </summary>
        private void SaveSettings()
        {
            AuProperties objMachineSettings = new AuProperties();
            string strFilterName = String.Empty;

            if (flModal.Filter != null)
            {
                strFilterName = flModal.Filter.FilterName;
            }

            // Machine settings:
            //- ListDlg:
            MachineSettings.WriteSettings("ListDialogs\\" + flModal.ListDialog.DialogType, objMachineSettings);
            //Appearance (no inner withs called...):
            MachineSettings.SaveListState("ListDialogs\\ListColWidths\\" + flModal.ListDialog.DialogType,
                flModal.List);

            // Window state is skipped when resizing to the parent, matching LoadSettings.
            if (!_bResizeToParent)
            {
                MachineSettings.SaveWindowState("ListDialogs\\" + flModal.ListDialog.DialogType, this);
            }

            objMachineSettings = null;
        }

        /// <summary>
        /// Write-only. It is read during Init by LoadSettings and later by the Shown handler, so
        /// set it before Init.
        /// </summary>
        public bool ResizeToParent
        {
            set { _bResizeToParent = value; }
        }

        /// <summary>
        /// Keeps the form at least 333 wide and 200 high. Width is checked first, and height is
        /// checked only when the width is already at least 333.
        /// </summary>
        private void frmListModalEz_Resize(object eventSender, EventArgs eventArgs)
        {
            // Skips the clamp while designer code is setting sizes.
            if (isInitializingComponent)
            {
                return;
            }
            try
            {
                if (Width < 333)
                {
                    Width = 333;
                }
                else if (Height < 200)
                {
                    Height = 200;
                }
            }
            catch (Exception e)
            {
                ErrMod.DisplayError(e);
            }
        }

        /// <summary>
        /// SaveSettings must run before the references are cleared, because it reads flModal.
        /// </summary>
        private void frmListModalEz_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();

            _PopupMenu = null;
            _frmParent = null;
            //CLEANUP
            flModal = null;
        }

        // -----------------------------
        // Special attention below used by Right-Click Menu code...
        // -----------------------------

        // Build the menu
        private void LoadToolBar()
        {
            //first build correct list...
            _objOtherFormCaps2 = new CoOtherFormCaps();

            // if NULL then it is equivalent to list only... 
            // then only export, refresh and close... 
            if (flModal.ListDialog.InterfaceObjectID != Basic.IDNull)
            {
                // Only runs when the dialog has an interface object; a list-only dialog gets just
                // Export, Refresh and Close. GetFormCaps returns the capability bitmask and may
                // also fill the capability list.
                _lFormCaps = FormManager.GetFormCaps(flModal.ListDialog.InterfaceObjectID,
                    flModal.ListDialog.InterfaceObjectMode, _objOtherFormCaps2,
                    CoOtherFormCaps.eOtherFormCapsSource.ListDialog);

                // Without extended caps, the list is cleared and rebuilt with at most Edit, View,
                // Print and Notes, each added only when its bit is set in _lFormCaps.
                if (!_bShowExtendedFormCaps)
                {
                    _objOtherFormCaps2.Clear();

                    // Edit, View and Print target both the toolbar and the popup, and need exactly
                    // one selected row.
                    if ((_lFormCaps & (int)Consts.FormCapMask.mscFormEdit) != 0)
                    {
                        _objOtherFormCaps2.Add("Edit", Strings.StringGet(ME_NAME, "Edit", Ops.RemoveAmpersand), "Edit",
                            Strings.StringGet(ME_NAME, "Edit", Ops.RemoveAmpersand), CoOtherFormCaps.enmFormCapsAppliesTo.alAll,
                            Consts.ToolbarButtonReqs.OnlyOneEntitySelected);
                    }

                    if ((_lFormCaps & (int)Consts.FormCapMask.mscFormView) != 0)
                    {
                        _objOtherFormCaps2.Add("View", Strings.StringGet(ME_NAME, "View", Ops.RemoveAmpersand), "View",
                            Strings.StringGet(ME_NAME, "View", Ops.RemoveAmpersand), CoOtherFormCaps.enmFormCapsAppliesTo.alAll,
                            Consts.ToolbarButtonReqs.OnlyOneEntitySelected);
                    }
                    if ((_lFormCaps & (int)Consts.FormCapMask.mscFormPrint) != 0)
                    {
                        _objOtherFormCaps2.Add("Print", Strings.StringGet(ME_NAME, "Print", Ops.RemoveAmpersand), "Print",
                            Strings.StringGet(ME_NAME, "Print", Ops.RemoveAmpersand), CoOtherFormCaps.enmFormCapsAppliesTo.alAll,
                            Consts.ToolbarButtonReqs.OnlyOneEntitySelected);
                    }
                    // Notes goes on the toolbar only.
                    if ((_lFormCaps & (int)Consts.FormCapMask.mscFormNotes) != 0)
                    {
                        _objOtherFormCaps2.Add("Notes", Strings.StringGet(ME_NAME, "Notes", Ops.RemoveAmpersand), "Notes",
                            Strings.StringGet(ME_NAME, "Notes", Ops.RemoveAmpersand),
                            CoOtherFormCaps.enmFormCapsAppliesTo.alToolbar,
                            Consts.ToolbarButtonReqs.OnlyOneEntitySelected);
                    }
                }
                // Part of the Interface ID capabilities...
                _objOtherFormCaps2.AddSeparator(CoOtherFormCaps.enmFormCapsAppliesTo.alAll);
            }
            // OTHER FORM behaviors not in the Interface ID capabilities:
            _objOtherFormCaps2.Add("Export", Strings.StringGet(ME_NAME, "Export", Ops.RemoveAmpersand), "Excel",
                Strings.StringGet(ME_NAME, "ExportList"), CoOtherFormCaps.enmFormCapsAppliesTo.alToolbar,
                Consts.ToolbarButtonReqs.None);
            // Export, Refresh and Close are toolbar-only and need no selection. They are handled
            // in DoAction without an entity form.
            _objOtherFormCaps2.Add("Refresh", Strings.StringGet(ME_NAME, "Refresh", Ops.RemoveAmpersand), "Refresh",
                Strings.StringGet(ME_NAME, "RefreshList", Ops.RemoveAmpersand), CoOtherFormCaps.enmFormCapsAppliesTo.alToolbar,
                Consts.ToolbarButtonReqs.None);

            // Close is the last toolbar entry. The popup gets its own Close item at the end of
            // LoadCaps.
            _objOtherFormCaps2.Add("Close", Strings.StringGet(ME_NAME, "Close", Ops.RemoveAmpersand), "Close", Strings.StringGet(ME_NAME, "Close", Ops.RemoveAmpersand), CoOtherFormCaps.enmFormCapsAppliesTo.alToolbar, Consts.ToolbarButtonReqs.None);

            // Turns the finished capability list into controls.
            LoadCaps();
        }

        /// <summary>
        /// Walks the capabilities in order and adds each to the popup, the toolbar or both,
        /// depending on the bits in AppliesTo. The two flags start true and become false after a
        /// real item, so a leading separator is dropped and back-to-back separators collapse. For
        /// example, the entries [-, Edit, -, -, Export] give the toolbar Edit, one separator and
        /// Export.
        /// </summary>
        private void LoadCaps()
        {
            bool bPrevMenuSepCreatedOK = true;
            bool bPrevPopupSepCreatedOK = true;

            ToolStripButton tbrMenu;
            ToolStripSeparator tbrSeparator;

            // A new popup is bound to the list on every call.
            _PopupMenu = new PopupMenu();
            _PopupMenu.Init(flModal.List, 0);

            if (_objOtherFormCaps2.Count > 0)
            {
                for (int i = 0; i < _objOtherFormCaps2.Count; i++)
                {
                    // The bit test lets one entry, such as one marked alAll, appear in both
                    // places.
                    if (((int)_objOtherFormCaps2[i].AppliesTo & (int)CoOtherFormCaps.enmFormCapsAppliesTo.alRightClicklistMenu) ==
                        (int)CoOtherFormCaps.enmFormCapsAppliesTo.alRightClicklistMenu)
                    {
                        // Context sensitive menu...
                        if (_objOtherFormCaps2[i].FormCap == "-")
                        {
                            if (!bPrevPopupSepCreatedOK)
                            {
                                _PopupMenu.AddSeparator();
                                bPrevPopupSepCreatedOK = true;
                            }
                        }
                        else
                        {
                            // The popup item keeps the entry's selection rule so the right-click
                            // handler can enable it.
                            _PopupMenu.AddPopUpItem(_objOtherFormCaps2[i].DisplayName, _objOtherFormCaps2[i].FormCap, false, _objOtherFormCaps2[i].DependsOnSelection);
                            bPrevPopupSepCreatedOK = false;
                        }
                    }

                    // Toolbar pass for the same entry, kept in the same loop so both places share
                    // one order.
                    if (((int)_objOtherFormCaps2[i].AppliesTo & (int)CoOtherFormCaps.enmFormCapsAppliesTo.alToolbar) == (int)CoOtherFormCaps.enmFormCapsAppliesTo.alToolbar)
                    {
                        // Taskbar...
                        if (_objOtherFormCaps2[i].FormCap == "-")
                        {
                            if (!bPrevMenuSepCreatedOK)
                            {
                                tbrSeparator = new ToolStripSeparator();

                                tbEditControls.Items.Add(tbrSeparator);

                                // The index makes each separator name unique.
                                tbrSeparator.Name = "Separator" + i;
                                tbrSeparator.Text = "";
                                tbrSeparator.Width = 6;
                                tbrSeparator.Overflow = ToolStripItemOverflow.AsNeeded;
                                tbrSeparator.BackColor = SystemColors.Control;
                                tbrSeparator.ForeColor = SystemColors.ControlDark;

                                bPrevMenuSepCreatedOK = true;
                            }
                        }
                        else
                        {
                            // Add (within this loop for sync) Caption array items to Menu...
                            tbrMenu = new ToolStripButton();

                            tbEditControls.Items.Add(tbrMenu);

                            // The action key becomes the button Name, which the click handler
                            // passes to DoAction.
                            tbrMenu.Name = _objOtherFormCaps2[i].FormCap;
                            tbrMenu.Text = _objOtherFormCaps2[i].DisplayName;
                            tbrMenu.ImageKey = _objOtherFormCaps2[i].ImageKey;
                            tbrMenu.ToolTipText = _objOtherFormCaps2[i].ToolTip;
                            // The selection rule is stored in Tag and later cast back to
                            // ToolbarButtonReqs by UpdateEditButtons.
                            tbrMenu.Tag = _objOtherFormCaps2[i].DependsOnSelection;
                            tbrMenu.Overflow = ToolStripItemOverflow.AsNeeded;
                            tbrMenu.TextImageRelation = TextImageRelation.ImageAboveText;

                            bPrevMenuSepCreatedOK = false;
                        }
                    }
                }
            }

            // Right Click menu always has these two options (use CAPTION array here not toolbars Menu object...
            if (!bPrevPopupSepCreatedOK)
            {
                // Adds the separator only when the last popup entry was a real item, so Close
                // never follows two separators.
                _PopupMenu.AddSeparator();
            }
            _PopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "Close", Ops.RemoveAmpersand), "Close");
        }

        // Event handler
        private void tbEditControls_ButtonClick(object eventSender, ToolStripItemClickedEventArgs eventArgs)
        {
            // Any error from the action is shown to the user and is not thrown further.
            try
            {
                // Handle Click
                ToolStripItem button = (ToolStripItem)eventArgs.ClickedItem;

                // Do the action
                DoAction(button.Name);
            }
            catch (Exception e)
            {
                ErrMod.DisplayError(e);
            }
        }

        /// <summary>
        /// Runs one action by key. Keys other than Export, Refresh and Close on a dialog with an
        /// interface object get an entity form from FormManager. A DGFormEntity sets bIsNewEntity
        /// to true and uses entityOld; any other form uses entity. When no form is obtained, only
        /// Close, Refresh and Export do anything and other keys are ignored. The finally block
        /// unloads the form after every action, including failed ones.
        /// </summary>
        private void DoAction(string strActionKey)
        {
            DGFormBase frmEntity = null;

            try
            {
                DGEntityFormOld entity = null;
                DGFormEntity entityOld = null;

                bool bIsNewEntity = true;

                if (strActionKey != "Export" && strActionKey != "Refresh" && strActionKey != "Close" &&
                    flModal.ListDialog.InterfaceObjectID != Basic.IDNull)
                {
                    frmEntity = FormManager.GetForm(flModal.ListDialog.InterfaceObjectID,
                        flModal.ListDialog.InterfaceObjectMode);

                    if (frmEntity != null)
                    {
                        if (frmEntity is DGFormEntity)
                        {
                            bIsNewEntity = true;
                            entityOld = (DGFormEntity)frmEntity;
                        }
                        else
                        {
                            bIsNewEntity = false;
                            entity = (DGEntityFormOld)frmEntity;
                        }
                    }
                }


                // Set only by Edit, to decide whether the edited row must be refreshed.
                bool bDoRefreshList = false;
                int lID = Basic.IDNull;

                if (frmEntity != null)
                {
                    switch (strActionKey)
                    {
                        case "New":
                            if (bIsNewEntity)
                            {
                                // This MUST BE ADDED PRIOR TO Create() BEING CALLED ON UNDERLYING FORM:
                                if (_oInitParamNew != null)
                                {
                                    ((IFormEx)entityOld).Ex.InitParams.Add(_oInitParamNew);
                                }
                                // Add returns the new record's ID, or IDNull when nothing was
                                // created. Only a real ID is refreshed into the list.
                                lID = entityOld.Add(this, true);
                            }
                            else
                            {
                                lID = entity.Add(this, true);
                            }
                            if (lID != Basic.IDNull)
                            {
                                flModal.RefreshList(lID);
                            }

                            break;
                        case "Edit":
                            // Edit works on the single selected row's ID.
                            lID = flModal.List.GetSelectedID();

                            if (bIsNewEntity)
                            {
                                // The DGFormEntity path returns a bool; the other path returns an
                                // ID, which is compared with IDNull.
                                bDoRefreshList = entityOld.Edit(this, lID);
                            }
                            else
                            {
                                bDoRefreshList = entity.Edit(this, lID) != Basic.IDNull;
                            }

                            if (bDoRefreshList)
                            {
                                flModal.RefreshList(lID);
                            }

                            break;
                        case "View":
                            lID = flModal.List.GetSelectedID();
                            if (bIsNewEntity)
                            {
                                entityOld.View(this, lID);
                            }
                            else
                            {
                                entity.View(this, lID);
                            }

                            break;
                        case "Copy":
                            lID = flModal.List.GetSelectedID();
                            if (bIsNewEntity)
                            {
                                // Copy returns the ID of the copy, which is then refreshed into
                                // the list.
                                lID = entityOld.Copy(this, lID);
                            }
                            else
                            {
                                lID = entity.Copy(this, lID);
                            }
                            if (lID != Basic.IDNull)
                            {
                                flModal.RefreshList(lID);
                            }

                            break;
                        case "Delete":
                            {
                                lID = flModal.List.GetSelectedID();
                                // The text of the selected row's first column and that column's
                                // header are passed to the other form type's Delete, and the
                                // header is also used in its message.
                                int iSelectedIndex = flModal.List.GetSelectedItemIndex();
                                string strSelectedPrimary = flModal.List.GetFieldText(iSelectedIndex, 0); // == Primary
                                string strPrimaryName = flModal.List.Columns[0].Text;

                                bool bIsDeleted = false;
                                if (bIsNewEntity)
                                {
                                    bIsDeleted = entityOld.Delete(this, lID);
                                }
                                else
                                {
                                    entity.Delete(this, lID, strSelectedPrimary, strPrimaryName, true,
                                        Strings.StringGet(ME_NAME, "DeleteItemname", Ops.None, strPrimaryName));
                                    // On this path the code assumes the delete took place and
                                    // always re-runs the list.
                                    bIsDeleted = true;
                                }
                                if (bIsDeleted)
                                {
                                    // Re-runs the whole list with Go instead of calling
                                    // RefreshList(lID) as the other cases do.
                                    flModal.Go();
                                }
                                break;
                            }
                        case "Print":
                            // The Print button is disabled for the duration of the call, and
                            // DoEvents lets the toolbar repaint before the call blocks.
                            tbEditControls.Items["Print"].Enabled = false;
                            Application.DoEvents();

                            lID = flModal.List.GetSelectedID();
                            if (bIsNewEntity)
                            {
                                entityOld.Print(this, lID);
                            }
                            else
                            {
                                entity.Print(this, lID);
                            }

                            tbEditControls.Items["Print"].Enabled = true;
                            Application.DoEvents();

                            break;
                        case "Email":
                            // Same disable-and-repaint pattern as Print, using the Email button.
                            tbEditControls.Items["Email"].Enabled = false;
                            Application.DoEvents();

                            lID = flModal.List.GetSelectedID();
                            if (bIsNewEntity)
                            {
                                entityOld.Email(this, lID);
                            }
                            else
                            {
                                entity.Email(this, lID);
                            }

                            tbEditControls.Items["Email"].Enabled = true;
                            Application.DoEvents();

                            break;
                        case "Merge":
                            lID = flModal.List.GetSelectedID();

                            if (bIsNewEntity)
                            {
                                // Merge returns the surviving ID, which is refreshed when it is
                                // not IDNull.
                                lID = entityOld.Merge(this, lID);
                            }
                            else
                            {
                                lID = entity.Merge(this, lID);
                            }

                            if (lID != Basic.IDNull)
                            {
                                flModal.RefreshList(lID);
                            }

                            break;
                        case "Queue":
                            // Same disable-and-repaint pattern, using the Queue button.
                            tbEditControls.Items["Queue"].Enabled = false;
                            Application.DoEvents();

                            lID = flModal.List.GetSelectedID();
                            if (bIsNewEntity)
                            {
                                entityOld.Queue(this, lID);
                            }
                            else
                            {
                                entity.Queue(this, lID);
                            }

                            tbEditControls.Items["Queue"].Enabled = true;
                            Application.DoEvents();

                            break;
                        case "Notes":
                            lID = flModal.List.GetSelectedID();
                            if (bIsNewEntity)
                            {
                                entityOld.Notes(this, lID);
                            }
                            else
                            {
                                entity.Notes(this, lID);
                            }

                            break;
                        default:
                            // Any other key is treated as a custom command, but only when either
                            // the mscFormOther bit or the mscFormOtherFormCaps bit is set. The &
                            // operators bind before |, so the two masks are tested separately.
                            if ((_lFormCaps & (int)Consts.FormCapMask.mscFormOther | _lFormCaps & (int)Consts.FormCapMask.mscFormOtherFormCaps) != 0)
                            {
                                lID = flModal.List.GetSelectedID();

                                // This MUST BE ADDED PRIOR TO Create() BEING CALLED ON UNDERLYING FORM:
                                if (bIsNewEntity)
                                {
                                    if (_oInitParamNew != null)
                                    {
                                        ((IFormEx)entityOld).Ex.InitParams.Add(_oInitParamNew);
                                    }
                                    // OtherCommand gets the key and the selected ID. A returned ID
                                    // other than IDNull is refreshed into the list.
                                    lID = entityOld.OtherCommand(this, strActionKey, lID);
                                }
                                else
                                {
                                    lID = entity.OtherCommand(this, strActionKey, lID);
                                }
                                if (lID != Basic.IDNull)
                                {
                                    flModal.RefreshList(lID);
                                }
                            }

                            break;
                    }
                }
                else
                {
                    // These ones have no lower level dependencies:
                    switch (strActionKey)
                    {
                        case "Close":
                            // Close hides the form with OK through FormManager.
                            FormManager.FormHide(this, DialogResult.OK);
                            break;
                        case "Refresh":
                            flModal.Go();
                            break;
                        case "Export":
                            flModal.ExportList();
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                ErrMod.DisplayError(e);
            }
            finally
            {
                if (frmEntity != null)
                {
                    FormManager.FormUnload(frmEntity);
                    frmEntity = null;
                }
            }
        }

        /// <summary>
        /// Returns the query the list is currently using.
        /// </summary>
        public string GetListQuery()
        {
            return flModal.List.GetListQuery();
        }

        // Event handlers
        private void flModal_lvItemDoubleClick(object Sender, EventArgs e)
        {
            // A double-click does nothing unless a row is selected. It then prefers Edit over
            // View, depending on the capability bits; with neither bit set, nothing happens.
            try
            {
                // Is this for selected filter or ALL items...

                if (flModal.List.GetSelectedItemIndex() != Consts.INDEX_INVALID)
                {
                    if ((_lFormCaps & (int)Consts.FormCapMask.mscFormEdit) != 0)
                    {
                        DoAction("Edit");
                    }
                    else if ((_lFormCaps & (int)Consts.FormCapMask.mscFormView) != 0)
                    {
                        DoAction("View");
                    }
                }
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        private void flModal_lvSelectedIndexChanged(object Sender, EventArgs e)
        {
            //enable NEW/+COPY/+DELETE/EDIT/PRINT buttons if item is selected,
            //otherwise grey them out
            try
            {
                // Until the first selection change, every button keeps its default enabled state.
                UpdateEditButtons();
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        /// <summary>
        /// Enables each toolbar button from the selection count and the rule in its Tag, skipping
        /// separators. With two rows selected, for example, OnlyOneEntitySelected buttons turn off,
        /// while EntitySelected and TwoOrMore buttons turn on. Any other rule leaves the button
        /// enabled.
        /// </summary>
        private void UpdateEditButtons()
        {
            // If "one selected" needed:
            int iSelectCount = flModal.List.GetSelectionCount();

            // For Taskbar...
            ToolStripButton tbrMenu;
            for (int i = 0; i < tbEditControls.Items.Count; i++)
            {
                if ((tbEditControls.Items[i]) is ToolStripButton)
                {
                    tbrMenu = (ToolStripButton)tbEditControls.Items[i];

                    if ((Consts.ToolbarButtonReqs)tbrMenu.Tag == Consts.ToolbarButtonReqs.None)
                    {
                        tbrMenu.Enabled = true;
                    }
                    else if ((Consts.ToolbarButtonReqs)tbrMenu.Tag == Consts.ToolbarButtonReqs.OnlyOneEntitySelected)
                    {
                        tbrMenu.Enabled = (iSelectCount == 1);
                    }
                    else if ((Consts.ToolbarButtonReqs)tbrMenu.Tag == Consts.ToolbarButtonReqs.TwoOrMore)
                    {
                        tbrMenu.Enabled = (iSelectCount > 1);
                    }
                    else if ((Consts.ToolbarButtonReqs)tbrMenu.Tag == Consts.ToolbarButtonReqs.EntitySelected)
                    {
                        tbrMenu.Enabled = (iSelectCount > 0);
                    }
                    else
                    {
                        tbrMenu.Enabled = true;
                    }
                }
            }
        }

        // Handle Context(Popup) menu request
        private void flModal_lvRtButtonClick(object sender, MouseEventArgs e)
        {
            // Sets each popup item's enabled state from the current selection, then shows the menu
            // at the mouse position and runs the chosen key.
            try
            {
                // Part one - Set enabled/disabled menu items

                // Brought into line with menus from toolbar:
                for (int i = 0; i < _PopupMenu.Count; i++)
                {
                    // The popup counts the list's SelectedRows, while the toolbar uses
                    // GetSelectionCount. Items with no matching rule keep their current state.
                    PopupMenuItem popupItem = _PopupMenu[i];

                    if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.None) // No selection required
                    {
                        popupItem.Enabled = true;
                    }
                    else if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.OnlyOneEntitySelected) // One item selected
                    {
                        popupItem.Enabled = flModal.List.SelectedRows.Count == 1;
                    }
                    else if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.EntitySelected) // One or more items selected...
                    {
                        popupItem.Enabled = flModal.List.SelectedRows.Count > 0;
                    }
                    else if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.TwoOrMore) // 2+ items selected...
                    {
                        popupItem.Enabled = flModal.List.SelectedRows.Count > 1;
                    }
                }
                // Show and perform requestion action (if any)
                string strActionKey = String.Empty;

                for (int i = 0; i < _PopupMenu.Count; i++)
                {
                    PopupMenuItem popupItem = _PopupMenu[i];

                    if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.None) // No selection required
                    {
                        popupItem.Enabled = true;
                    }
                    else if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.OnlyOneEntitySelected) // One item selected
                    {
                        popupItem.Enabled = flModal.List.SelectedRows.Count == 1;
                    }
                    else if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.EntitySelected)
                    {
                        popupItem.Enabled = flModal.List.SelectedRows.Count > 0;
                    }
                    else if (popupItem.SelectionDependency == Consts.ToolbarButtonReqs.TwoOrMore) // 2+ items selected...
                    {
                        popupItem.Enabled = flModal.List.SelectedRows.Count > 1;
                    }
                }
                // Returns the chosen item's key, or an empty string when the menu is dismissed.
                strActionKey = _PopupMenu.ShowPopupMenuAndReturnKey(e.X, e.Y);

                // An empty key means nothing was picked, so no action runs.
                if (strActionKey.Length > 0)
                {
                    DoAction(strActionKey);
                }
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        /// <summary>
        /// LocalizeCommit sits in the finally block, so it runs even when LocalizeInit throws.
        /// </summary>
        [DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                Global.LocalizeInit(this.Name, this);
            }
            finally
            {
                Global.LocalizeCommit(this);
            }
        }

        /// <summary>
        /// Passes key releases to the help system with this form's HelpIndex.
        /// </summary>
        private void frmListModalEz_KeyUp(object sender, KeyEventArgs e)
        {
            // This only works if ME has focus...
            HelpSystem.CaptureAppKeys(sender, e, HelpIndex);
        }

        /// <summary>
        /// InitializeComponent runs with the resize guard on. Localize follows so the controls it
        /// works on already exist. The form is not usable until Init is called.
        /// </summary>
        public frmListModalEz()
        {
            isInitializingComponent = true;
            InitializeComponent();
            isInitializingComponent = false;
            Localize();
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, and then the base form.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Designer container that owns components such as ToolTip1.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Creates the toolbar and the list control and wires up the events. Toolbar item clicks go
        /// to DoAction through the button handler, and the list's right-click, double-click and
        /// selection events go to the handlers above. The form's closing, shown, size-changed and
        /// key events are also attached here, with KeyPreview on.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ToolTip1 = new System.Windows.Forms.ToolTip(components);
            tbEditControls = new System.Windows.Forms.ToolStrip();
            flModal = new CustomFilteredVList();
            SuspendLayout();

            //tbEditControls
            //
            tbEditControls.CanOverflow = false;
            tbEditControls.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tbEditControls.Location = new System.Drawing.Point(0, 0);
            tbEditControls.Name = "tbEditControls";
            tbEditControls.Size = new System.Drawing.Size(782, 25);
            tbEditControls.TabIndex = 2;
            tbEditControls.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tbEditControls_ButtonClick);

            //flModal
            //
            flModal.Dock = System.Windows.Forms.DockStyle.Fill;
            flModal.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            flModal.Location = new System.Drawing.Point(0, 25);
            flModal.MinimumSize = new System.Drawing.Size(780, 130);
            flModal.Name = "flModal";
            flModal.ReadOnly = false;
            flModal.RefreshListOnLoad = false;
            flModal.SaveDefaultFilterOnUnload = false;
            flModal.SearchControlsMode = enmSearchControlsMode.NoSearchControls;
            flModal.Size = new System.Drawing.Size(782, 272);
            flModal.TabIndex = 3;
            flModal.lvRtButtonClick += new System.Windows.Forms.MouseEventHandler(this.flModal_lvRtButtonClick);
            flModal.lvRowDoubleClick += new CustomFilteredVList.lvRowDoubleClickHandler(this.flModal_lvItemDoubleClick);
            flModal.lvSelectedIndexChanged +=
                new CustomFilteredVList.lvSelectedIndexChangedHandler(this.flModal_lvSelectedIndexChanged);

            //frmListModalEz
            //
            AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            BackColor = SystemColors.Control;
            ClientSize = new System.Drawing.Size(782, 297);
            Controls.Add(flModal);
            Controls.Add(tbEditControls);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            KeyPreview = true;
            Location = new System.Drawing.Point(4, 20);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(790, 200);
            Name = ME_NAME;
            RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "[Form1]";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmListModalEz_FormClosing);
            Shown += new EventHandler(frmListModalEz_Shown);
            SizeChanged += new System.EventHandler(this.frmListModalEz_Resize);
            KeyDown += new System.Windows.Forms.KeyEventHandler(frmListModalEz_KeyDown);
            KeyUp += new System.Windows.Forms.KeyEventHandler(frmListModalEz_KeyUp);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
