namespace DG.Utils.UI
{

    using System.Collections.Generic;
    using DG.Resources;
    using System;

    /// <summary>Represents 'other' form capabiliites that show in our standard toolbars/context menus/sdulookup menus</summary>
    [System.Runtime.InteropServices.ProgIdAttribute("CoOtherFormCap_NET.CoOtherFormCap")]
    public class CoOtherFormCap
    {
        /// <summary>Used to specify that we want to override whatever this formCap would normally show for us</summary>
        public int OverrideFormCap = 0;
        /// <summary>Form Capability Enumeration Action Key</summary>
        public string FormCap = string.Empty;
        /// <summary>Name to display for this form capability</summary>
        public string DisplayName = string.Empty;
        /// <summary>Whether we should apply this based on toolbar, context menu, etc.</summary>
        public CoOtherFormCaps.enmFormCapsAppliesTo AppliesTo;
        /// <summary>
        /// Selection requirement for enabling the action, such as tbrMustHaveSelection; 0 means
        /// none.
        /// </summary>
        public DG.Utils.Consts.ToolbarButtonReqs DependsOnSelection;
        /// <summary>What image to show for this caps action</summary>
        public string ImageKey = string.Empty;
        /// <summary>Set the tooltip if this is a toolbar</summary>
        public string ToolTip = string.Empty;
        /// <summary>Used to specify a seperator type</summary>
        public bool TypeSeparator = false;
    }

    /// <summary>Represents a collection of 'other' form capabiliites that show in our standard toolbars/context menus/sdulookup menus</summary>
    [System.Runtime.InteropServices.ProgIdAttribute("CoOtherFormCaps_NET.CoOtherFormCaps")]
    public class CoOtherFormCaps
    {
        private const string ME_NAME = "CoOtherFormCaps";    // module name constant, used for logging, error handling, etc.

        // Specifics of where the form caps source List, Lookup

        public enum eOtherFormCapsSource
        {
            /// <summary>
            /// Only ofcList receives Delete, Merge, Copy, Print, Email and Queue in
            /// AssignFormCapsByMask.
            /// </summary>
            ofcNotSet = 0,      // still need to define eOtherFormCapsSource
            ofcList,
            ofcLookup,
            // Spellings callers use.
            ListDialog = ofcList,
            LookupCtrl = ofcLookup,
        }

        /// <summary>Where a form cap applies, as the lookup helper tests it (same bits as enmFormCapsAppliesTo).</summary>
        [FlagsAttribute] public enum eAppliesTo
        {
            LookupCtrl = 0x4,
        }

        // Enumerated constants for OtherFormCaps
        [FlagsAttribute] public enum enmFormCapsAppliesTo
        {
            /// <summary>
            /// Flag values can be combined; AddSeparator uses all three.
            /// </summary>
            Toolbar = 0x1,
            ContextMenu = 0x2,
            LookupMenu = 0x4,
            // Spellings callers use: toolbar, right-click (list) menu, or all three.
            alToolbar = Toolbar,
            fcatToolbarCheckedItem = Toolbar,
            enmFormCapsAppliesToGlobal = Toolbar,
            Entities = Toolbar,
            alRightClicklistMenu = ContextMenu,
            fcRecordSelected = ContextMenu,
            enmFormCapsAppliesToSelectedItems = ContextMenu,
            enmFormCapsAppliesToSpecificItem = ContextMenu,
            Searches = Toolbar | ContextMenu,
            alAll = Toolbar | ContextMenu | LookupMenu,
        }

        private List<CoOtherFormCap> m_col;

        /// <summary>
        /// Lazily created so that Count, indexing and inserting work on a new instance.
        /// </summary>
        private List<CoOtherFormCap> col     // private property to hide m_col reference.  Initialized on-demand, so no constructor needed
        {
            get
            {
                if (m_col == null)
                    m_col = new List<CoOtherFormCap>();  //  get member, created the first time accessed

                return m_col;
            }

            set
            {
                m_col = value;              // sets the value passed to the private property into the private field
            }
        }

        ~CoOtherFormCaps()
        {
        }

        /// <summary>The number of 'other' form capabilities this collection contains</summary>
        public int Count
        {
            get
            {
                return col.Count;
            }
        }

        /// <summary>Allow accessing an item in our collection by index</summary>
        public CoOtherFormCap this[int i]
        {
            get
            {
                return col[i];
            }
        }

        /// <summary>Insert a new 'other' form capability item before a specified item</summary>
        private int InsertBeforeInternal(string strCapName, string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, int nOverrideFormCap, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            // An unmatched key falls back to appending. With duplicate keys, the new item goes
            // before the first match.
            int insertIndex = col.Count;

            for (int i = 0; i < col.Count; i++)
            {
                if (col[i].FormCap == strCapName)               // found the item we're going to ADD BEFORE
                {
                    insertIndex = i;
                    break;
                }
            }

            return InsertInternal(insertIndex, strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, nOverrideFormCap, DependsOnSelection);
        }

        public int InsertBefore(string strCapName, string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            return InsertBeforeInternal(strCapName, strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, 0, DependsOnSelection);
        }

        public int InsertBefore(string strCapName, string strFormCap, string strDisplayName, int nOverrideFormCap)
        {
            return InsertBeforeInternal(strCapName, strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, nOverrideFormCap, 0);
        }

        public int InsertBefore(string strCapName, string strFormCap, string strDisplayName)
        {
            return InsertBeforeInternal(strCapName, strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, 0, 0);
        }

        /// <summary>Insert a new 'other' form capability item after a specified item</summary>
        private int InsertAfterInternal(string strCapName, string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, int nOverrideFormCap, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            int insertIndex = col.Count;

            for (int i = 0; i < col.Count; i++)
            {
                // No break, so with duplicate keys the new item goes after the last match; an
                // unmatched key appends.
                if (col[i].FormCap == strCapName)               // found the item we're going to add AFTER
                    insertIndex = i + 1;
            }

            return InsertInternal(insertIndex, strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, nOverrideFormCap, DependsOnSelection);
        }

        public int InsertAfter(string strCapName, string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            return InsertAfterInternal(strCapName, strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, 0, DependsOnSelection);
        }

        public int InsertAfter(string strCapName, string strFormCap, string strDisplayName, int nOverrideFormCap)
        {
            return InsertAfterInternal(strCapName, strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, nOverrideFormCap, 0);
        }

        public int InsertAfter(string strCapName, string strFormCap, string strDisplayName)
        {
            return InsertAfterInternal(strCapName, strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, 0, 0);
        }

        /// <summary>Insert a new 'other' form capability item by index</summary>
        private int InsertInternal(int index, string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, int nOverrideFormCap, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            CoOtherFormCap objFormCapsItem = null;

            // make our new item
            objFormCapsItem = new CoOtherFormCap();
            objFormCapsItem.FormCap = strFormCap;
            objFormCapsItem.DisplayName = strDisplayName;
            objFormCapsItem.OverrideFormCap = nOverrideFormCap;
            objFormCapsItem.ImageKey = strImageKey;
            objFormCapsItem.ToolTip = strToolTip;
            objFormCapsItem.AppliesTo = enmAppliesTo;
            objFormCapsItem.DependsOnSelection = DependsOnSelection;

            // Add the new item
            col.Insert(index, objFormCapsItem);

            // Returns the new count, not the index of the inserted item.
            int InsertInternal = col.Count;
            objFormCapsItem = null;

            return (InsertInternal);
        }

        public int Insert(int index, string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            return InsertInternal(index, strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, 0, DependsOnSelection);
        }

        public int Insert(int index, string strFormCap, string strDisplayName, int nOverrideFormCap)
        {
            return InsertInternal(index, strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, nOverrideFormCap, 0);
        }

        public int Insert(int index, string strFormCap, string strDisplayName)
        {
            return InsertInternal(index, strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, 0, 0);
        }

        /// <summary>Add a new 'other' form capability item to our collection</summary>
        private int AddInternal(string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, int nOverrideFormCap, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            CoOtherFormCap objFormCapsItem = null;

            // make our new item
            objFormCapsItem = new CoOtherFormCap();
            objFormCapsItem.FormCap = strFormCap;
            objFormCapsItem.DisplayName = strDisplayName;
            objFormCapsItem.OverrideFormCap = nOverrideFormCap;
            objFormCapsItem.ImageKey = strImageKey;
            objFormCapsItem.ToolTip = strToolTip;
            objFormCapsItem.AppliesTo = enmAppliesTo;
            objFormCapsItem.DependsOnSelection = DependsOnSelection;

            // Add the new item.
            col.Add(objFormCapsItem);

            // Returns the count, which is the 1-based position of the appended item.
            int AddInternal = col.Count;
            objFormCapsItem = null;

            return (AddInternal);
        }

        /// <summary>Add a new 'other' form capability item to our collection</summary>
        public int Add(string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo, Consts.ToolbarButtonReqs DependsOnSelection)
        {
            return AddInternal(strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, 0, DependsOnSelection);
        }

        public int Add(string strFormCap, string strDisplayName, string strImageKey, string strToolTip, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo)
        {
            return AddInternal(strFormCap, strDisplayName, strImageKey, strToolTip, enmAppliesTo, 0, 0);
        }

        public int Add(string strFormCap, string strDisplayName, int nOverrideFormCap)
        {
            return AddInternal(strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, nOverrideFormCap, 0);
        }

        public int Add(string strFormCap, string strDisplayName, int nOverrideFormCap, CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo)
        {
            return AddInternal(strFormCap, strDisplayName, "", "", enmAppliesTo, nOverrideFormCap, 0);
        }

        public int Add(string strFormCap, string strDisplayName)
        {
            return AddInternal(strFormCap, strDisplayName, "", "", CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu, 0, 0);
        }

        public int AddSeparator()
        {
            return AddSeparator(CoOtherFormCaps.enmFormCapsAppliesTo.LookupMenu | CoOtherFormCaps.enmFormCapsAppliesTo.ContextMenu | CoOtherFormCaps.enmFormCapsAppliesTo.Toolbar);
        }

        /// <summary>Add a new 'other' form capability item to our collection which is a separator; for use in toolbars/menus</summary>
        public int AddSeparator(CoOtherFormCaps.enmFormCapsAppliesTo enmAppliesTo)
        {
            CoOtherFormCap objFormCapsItem = null;

            // make our new item.
            objFormCapsItem = new CoOtherFormCap();
            // Separators use the key "-", so Remove("-") deletes them all and Rename("-", …) finds
            // the first one.
            objFormCapsItem.FormCap = "-";
            objFormCapsItem.AppliesTo = enmAppliesTo;
            objFormCapsItem.TypeSeparator = true;

            // Add the new item.
            col.Add(objFormCapsItem);

            int AddSeparator = col.Count;
            objFormCapsItem = null;

            return (AddSeparator);
        }

        /// <summary>Remove a specified item from our collection by index</summary>
        public void Remove(int vIndex)
        {
            col.RemoveAt(vIndex);
        }

        /// <summary>Remove all items with the specified form capability key from our collection</summary>
        public void Remove(string strCapName)
        {
            // Iterates backwards so removing an entry doesn't skip the one after it.
            for (int i = (col.Count - 1); i >= 0; i-- )
            {
                if (col[i].FormCap == strCapName)
                {
                    col.RemoveAt(i);
                }
            }
        }

        /// <summary>Remove all items from our collection</summary>
        public void Clear()
        {
            col.Clear();
        }

        /// <summary>
        /// Adds standard actions for each set bit in the order shown, not in bit order: Merge (64)
        /// comes before Copy (8). For example, a mask of 7 from a lookup adds only New and Edit,
        /// since Delete is for lists only. Bits 256, 2048 and above are ignored.
        /// </summary>
        public static void AssignFormCapsByMask(int lFormCaps, CoOtherFormCaps oOtherFormCaps, eOtherFormCapsSource oSource)
        {
            // This set leaves out only the lookup menu.
            CoOtherFormCaps.enmFormCapsAppliesTo TBandContextMenu = enmFormCapsAppliesTo.Toolbar | enmFormCapsAppliesTo.ContextMenu;
            CoOtherFormCaps.enmFormCapsAppliesTo TBandOther = enmFormCapsAppliesTo.Toolbar | enmFormCapsAppliesTo.ContextMenu | enmFormCapsAppliesTo.LookupMenu;
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormNew)!=0)
            {
                // Each action uses its key as the image key. The tooltip is the same localized
                // string as the display name, except that Queue gets its own tooltip string.
                oOtherFormCaps.Add("New", Strings.StringGet(ME_NAME, "New", Ops.StripAmpersand), "New", Strings.StringGet(ME_NAME, "New", Ops.StripAmpersand), TBandOther, 0);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormEdit)!=0)
            {
                oOtherFormCaps.Add("Edit", Strings.StringGet(ME_NAME, "Edit", Ops.StripAmpersand), "Edit", Strings.StringGet(ME_NAME, "Edit", Ops.StripAmpersand), TBandOther, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormDelete)!=0 && oSource == eOtherFormCapsSource.ofcList)
            {
                oOtherFormCaps.Add("Delete", Strings.StringGet(ME_NAME, "Delete", Ops.StripAmpersand), "Delete", Strings.StringGet(ME_NAME, "Delete", Ops.StripAmpersand), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormMerge)!=0 && oSource == eOtherFormCapsSource.ofcList)
            {
                // Merge and Queue text keeps its ampersands, unlike the others, which use
                // StripAmpersand.
                oOtherFormCaps.Add("Merge", Strings.StringGet(ME_NAME, "Merge"), "Merge", Strings.StringGet(ME_NAME, "Merge"), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormCopy)!=0 && oSource == eOtherFormCapsSource.ofcList)
            {
                oOtherFormCaps.Add("Copy", Strings.StringGet(ME_NAME, "Copy", Ops.StripAmpersand), "Copy", Strings.StringGet(ME_NAME, "Copy", Ops.StripAmpersand), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormView)!=0)
            {
                oOtherFormCaps.Add("View", Strings.StringGet(ME_NAME, "View", Ops.StripAmpersand), "View", Strings.StringGet(ME_NAME, "View", Ops.StripAmpersand), TBandOther, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormPrint)!=0 && oSource == eOtherFormCapsSource.ofcList)
            {
                oOtherFormCaps.Add("Print", Strings.StringGet(ME_NAME, "Print", Ops.StripAmpersand), "Print", Strings.StringGet(ME_NAME, "Print", Ops.StripAmpersand), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormEmail)!=0 && oSource == eOtherFormCapsSource.ofcList)
            {
                oOtherFormCaps.Add("Email", Strings.StringGet(ME_NAME, "Email", Ops.StripAmpersand), "Email", Strings.StringGet(ME_NAME, "Email", Ops.StripAmpersand), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormNotes)!=0)
            {
                oOtherFormCaps.Add("Notes", Strings.StringGet(ME_NAME, "Notes", Ops.StripAmpersand), "Notes", Strings.StringGet(ME_NAME, "Notes", Ops.StripAmpersand), TBandOther, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormAttachments)!=0)
            {
                oOtherFormCaps.Add("Attachments", Strings.StringGet(ME_NAME, "Attachments", Ops.StripAmpersand), "Attachments", Strings.StringGet(ME_NAME, "Attachments", Ops.StripAmpersand), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
            if ((lFormCaps & (int)Consts.FormCapMask.mscFormQueue)!=0 && oSource == eOtherFormCapsSource.ofcList)
            {
                oOtherFormCaps.Add("Queue", Strings.StringGet(ME_NAME, "Queue"), "Queue", Strings.StringGet(ME_NAME, "SendToDocumentQueue"), TBandContextMenu, Consts.ToolbarButtonReqs.tbrMustHaveSelection);
            }
        }

        public void Rename(string Key, string NewName, string NewToolTip)
        {
            // Only the first item with the key is renamed.
            for (int i = 0; i < col.Count; i++)
            {
                if (col[i].FormCap == Key)
                {
                    col[i].DisplayName = NewName;
                    col[i].ToolTip = NewToolTip;
                    break;
                }
            }
        }
    }
}
