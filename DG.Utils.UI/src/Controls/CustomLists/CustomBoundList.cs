/*
 * Keeps a list control's rows in step with a backing collection of T, linking each row's string
 * key to the position of its object in the collection. A two-row integer map pairs every list key
 * with a collection index. LoadView fills the map one-to-one, Add appends to it, and removals
 * compact it so that later collection indexes shift down. Row content is never built here: each
 * load, update, add, remove and ID request goes out as a dedicated event or, when that event has
 * no subscriber, as one CustomBoundListCallback carrying a COLVC_MSG code. Init must supply the
 * collection before LoadView, Add or any lookup runs.
 */
using System;
using System.Text;

using DG.Utils;
using DG.Utils.Conversion;
using DG.Utils.UI;
using COLVC_MSG = DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG;

namespace DG.Controls.CustomLists {
  // T is A collectable type
  public class CustomBoundList<T> : CustomList where T :class, ICoCollectable {

    /// <summary>
    /// Single-entry alternative to ICustomBoundListEvents: the handler receives every request and
    /// tells them apart by ListCallbackEventArgs.Message.
    /// </summary>
    public interface ICustomBoundListCallback {
      int OnCustomBoundListCallback(object sender, ListCallbackEventArgs args);
    }

    /// <summary>
    /// One handler per request; Init with this interface subscribes each method to the matching
    /// event, which then takes precedence over the callback.
    /// </summary>
    public interface ICustomBoundListEvents {

      void OnLoadRow(object sender, ListSyncEventArgs args);
      void OnUpdateRow(object sender, ListSyncEventArgs args);
      void OnLoadHeaderRow(object sender, ListSyncEventArgs args);
      /// <summary>
      /// Return above zero when the row was removed from the collection; Remove and RemoveSelected
      /// compact the map only then.
      /// </summary>
      int OnRemoveRow(object sender, ListSyncEventArgs args);
      // Return a real object name, int or string depending on the implementation
      int OnGetID(object sender, ListSyncEventArgs args);
      // Find the object in the collection by ID which was gotten from OnGetID
      int OnIndexByID(object sender, ListSyncEventArgs args);
      /// <summary>
      /// Return the collection index of the added object, or Consts.INDEX_INVALID to let Add append
      /// a map entry itself.
      /// </summary>
      int OnAddRow(object sender, ListSyncEventArgs args);

    }


    #region "" Events

    public delegate void ListSyncEventHandler(object sender, ListSyncEventArgs args);
    public delegate int ListSyncEventHandler2(object sender, ListSyncEventArgs args);
    public delegate int ListCallbackEventHandler(object sender, ListCallbackEventArgs args);

    /// <summary>
    /// Each event, when subscribed, replaces the callback fallback for its request; the
    /// int-returning ones pass the handler's result back to the caller.
    /// </summary>
    public event ListSyncEventHandler2 IndexByID;
    public event ListSyncEventHandler2 GetID;
    public event ListSyncEventHandler LoadRow;
    public event ListSyncEventHandler UpdateRow;
    public event ListSyncEventHandler LoadHeaderRow;
    public event ListSyncEventHandler2 RemoveRow;
    public event ListSyncEventHandler2 AddRow;
    public event ListCallbackEventHandler CustomBoundListCallback;
    
    /// <summary>
    /// Default method for LoadRow handling.
    /// </summary>
    /// <param name="args"></param>
    protected virtual void OnLoadRow(ListSyncEventArgs args) {
      // Dispatches to the event if any handler is attached; otherwise the same request goes to
      // CustomBoundListCallback with lvcLoadRow, and is dropped if that is also unset.
      if (LoadRow != null) {
        LoadRow(this, args);
      }
      else {
        OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcLoadRow, args.CurrentKey));

      }

    }

    protected virtual void OnUpdateRow(ListSyncEventArgs args) {

      if (UpdateRow != null) {
        UpdateRow(this, args);
      }
      else {
        OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcUpdate, args.CurrentKey));
      }
    }

    protected virtual void OnLoadHeaderRow(ListSyncEventArgs args) {

      if (LoadHeaderRow != null) {
        LoadHeaderRow(this, args);
      }
      else {
        OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcLoadHeaderRow, args.CurrentKey));
      }
    }

    protected virtual int OnRemoveRow(ListSyncEventArgs args) {

      if (RemoveRow != null) {
        return RemoveRow(this, args);
      }
      else {
        // The callback returns -1 when nobody handles it; that becomes 0 so the "> 0" test in
        // Remove treats the row as not removed and leaves the map alone.
        int lTemp = OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcRemove, args.CurrentKey));
        if (lTemp == -1) {
          return 0;
        }
        else {
          return lTemp;
        }
      }
    }

    protected virtual int OnGetID(ListSyncEventArgs args) {

      if (GetID != null) {
        return GetID(this, args);
      }
      else {
        // Without a GetID subscriber or a callback handler this yields -1.
        return OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcGetID, args.CurrentKey));
      }

    }

    protected virtual int OnIndexByID(ListSyncEventArgs args) {

      if (IndexByID != null) {
        return IndexByID(this, args);
      }
      else {
        return OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcIndexByID, args.CurrentKey));
      }
    }

    protected virtual int OnAddRow(ListSyncEventArgs args) {

      if (AddRow != null) {
        return AddRow(this, args);
      }
      else {
        return OnCustomBoundListCallback(new ListCallbackEventArgs(args.CurrentObject, COLVC_MSG.lvcAdd, args.CurrentKey));
      }
    }

    /// <summary>
    /// Last stop for every On* fallback: returns the handler's result, or -1 when no callback is
    /// attached.
    /// </summary>
    protected int OnCustomBoundListCallback(ListCallbackEventArgs args) {
      if (CustomBoundListCallback != null) {
        return CustomBoundListCallback(this, args);
      }
      else {
        return -1;
      }
    }


    #endregion

    /// <summary>
    /// Payload for the single callback; Message says which request it stands for.
    /// </summary>
    public class ListCallbackEventArgs : EventArgs {
      public T CurrentObject;
      public string CurrentKey;
      public COLVC_MSG Message;

      public ListCallbackEventArgs(T oCurObj, COLVC_MSG enmMessage, string sCurKey) {
        CurrentObject = oCurObj;
        CurrentKey = sCurKey;
        Message = enmMessage;
      }
    }

    /// <summary>
    /// CurrentKey is the list row key built by IDToKey, except where a caller passes another
    /// string: ItemFromID passes the ID, and InitView and IDFromItem pass an empty string.
    /// </summary>
    public class ListSyncEventArgs : EventArgs {
      public T CurrentObject;
      public string CurrentKey;
      public ListSyncEventArgs(T oCurObj, string sCurKey) {
        CurrentObject = oCurObj;
        CurrentKey = sCurKey;
      }
    }

    /// <summary>
    /// Empties the map and resets the key counter so keys start from 0 again after the rows are cleared.
    /// </summary>
    public override void Clear() { 
      // A zero-width map has GetUpperBound(1) of -1, so the lookup loops find nothing and the next
      // Add writes map row 0.
      _lNextKey = 0;
      _arMap = new int[NUM_MAP_COLS, 0];
      base.Clear();
    }


    #region "-- Movement Functions --"

    /// <summary>
    /// Takes a collection index and returns the collection index of the row below it in sorted list
    /// order. At the last row it returns the collection index of that same row.
    /// </summary>
    public int NextItemSorted(int lIndex) {

      // Example: collection index 4 is shown in row 2 of 6. Row 3's name decodes to a list key,
      // which FindColByKey turns back into a collection index. If row 2 were the last row,
      // Rows[lIndex - 1] would be that same row.
      if (lIndex >= 0 && lIndex < _oCol.Count) {
        lIndex = ListItem(lIndex).Index + 1;
        if (lIndex < Rows.Count) {
          lIndex = FindColByKey((DG.Utils.Conversion.General.KeyToID(Rows[lIndex].Name)));
        }
        else {
          lIndex = FindColByKey(DG.Utils.Conversion.General.KeyToID(Rows[lIndex - 1].Name));
        }
      }
      else {
        // Only the collection bound is checked here; an index with no map entry can still fail
        // inside ListItem.
        throw new ApplicationException("Invalid index.");
      }

      return lIndex;
    }


    /// <summary>
    /// The mirror of NextItemSorted. At the first row it returns the collection index of that same row.
    /// </summary>
    public int PreviousItemSorted(int lIndex) {

      if (lIndex >= 0 && lIndex < _oCol.Count) {
        // This is negative only when the object sits in row 0, in which case lIndex + 1 points
        // back at that row.
        lIndex = ListItem(lIndex).Index - 1;
        if (lIndex >= 0) {
          lIndex = FindColByKey(DG.Utils.Conversion.General.KeyToID(Rows[lIndex].Name));
        }
        else {
          lIndex = FindColByKey(DG.Utils.Conversion.General.KeyToID(Rows[lIndex + 1].Name));
        }
      }
      else {
        throw new ApplicationException("Invalid index.");
      }

      return lIndex;
    }

    #endregion
    #region "-- Selection Functions --"
    public void UnSelectAll() {
      SelectedRows.Clear();

    }

    #endregion


    #region "-- Properties--"

    public int ColCount {
      get {
        // Counts collection members, while ListCount counts displayed rows.
        return _oCol.Count;
      }
    }

    public int ListCount {
      get {
        return Rows.Count;
      }
    }

    /// <summary>
    /// Takes a collection index, not a row position; returns false when ListItem finds no row.
    /// </summary>
    public bool get_Selected(int lIndex) {
      bool returnValue = false;
      ListRow oItem = null;
      oItem = ListItem(lIndex);
      if (oItem != null) {
        returnValue = oItem.Selected;
      }
      return returnValue;
    }




    /// <summary>
    /// Returns the key of the current object in the collection.
    /// </summary>
    /// <returns>Key value of current entity.</returns>
    /// <remarks>
    /// This function is meant for use by only the class that currently
    /// has that object loaded.
    /// </remarks>
    public string CurObjColKey {
      // Holds the key passed to the most recent Add, so an AddRow or LoadRow handler can read it
      // during that call.
      get {
        return _sColKey;
      }

    }

    public ICoCollection<T> Col {
      get {
        return _oCol;
      }
    }


    /// <summary>
    /// Returns the COLLECTION'S index (not the list) of the current object
    /// in the collection.
    /// </summary>
    /// <returns>Index of the Collection member.</returns>
    public int ColIndex {
      get {
        // LoadView, Add, Remove, RemoveSelected, Update and IDFromItem set this before raising
        // their handlers, so a handler can learn which collection item the request is about.
        return _lColIndex;
      }

    }

    /// <summary>
    /// Returns the LISTVIEW'S index (not the collection) of the current
    /// object in the collection.
    /// </summary>
    public int LVIndex {
      get {
        // Only Remove and RemoveSelected set this, to the row position of the item being removed.
        return _lLVIndex;
      }

    }

    #endregion


    #region "-- Sort and select entities --"

    public void Resort(int lItemToSelectID) {

      // Reselection comes after sorting because the chosen row's position may have changed.
      base.Sort();
      if (lItemToSelectID != Consts.INDEX_INVALID) {
        SelectItemByID(lItemToSelectID);
      }

    }


    public void Resort() {
      Resort(Consts.INDEX_INVALID);
    }


    public void SelectItemByID(int lID, bool bEnsureVisible) {

    UnSelectAll();

    if (lID != Consts.INDEX_INVALID) {
      // The lID compared here is the list key decoded from the row name, the same number the map
      // stores in its key column, not a value from GetID.
      for (int i = 0; i < Rows.Count; i++) {
        if (DG.Utils.Conversion.General.KeyToID(Rows[i].Name) == lID) {
          Rows[i].Selected = true;
          // Only the first matching row is selected; with bEnsureVisible the list also scrolls to
          // its position.
          if (!bEnsureVisible) {
            break;
          }
          else {
            VScrollTo(i);
            break;
          }
        }
      }
    }

  }


  public void SelectItemByID(int lID) {
    SelectItemByID(lID, true);
  }

  #endregion

    /// <summary>
    /// Next list key to hand out; it is -1 until InitView, Clear or LoadView sets it. Add
    /// increments it and nothing here decrements it, so keys of removed rows are not handed out
    /// again until one of those resets it.
    /// </summary>
    private int _lNextKey = -1;
    private ICoCollection<T> _oCol;
    private int _lColIndex = Consts.INDEX_INVALID;
    private int _lLVIndex = Consts.INDEX_INVALID;
    private string _sColKey = String.Empty;
    /// <summary>
    /// A 2 × n map: [MAP_LVKEY_COL, i] holds a list key and [MAP_COLNDX_COL, i] holds the
    /// collection index of the object on that row.
    /// </summary>
    private int[,] _arMap;
    const int NUM_MAP_COLS = 2;
    // Extra columns in the array
    const int MAP_LVKEY_COL = 0;
    const int MAP_COLNDX_COL = 1;

    /// <summary>
    /// Row position cursor for NextSelectedItem; a negative value means the next scan starts from
    /// the bottom of the list.
    /// </summary>
    private int _lLastSelectedIndex = -1;

    /// <summary>
    /// Only LoadView sets this to true.
    /// </summary>
    private bool _bLoaded;
    const string ME_NAME = "CustomBoundList";
    #region "-- Construction, Initialization, and Loading --"

    public CustomBoundList() {
      // The try/catch routes any error to ErrMod.DisplayError instead of throwing from the
      // constructor.
      try {
        _bLoaded = false;
        _lLastSelectedIndex = -1;

      }
      catch (Exception ex) {
        ErrMod.DisplayError(ex);
      }
    }


    public void Init(ICustomBoundListCallback oParentForm, ICoCollection<T> oCol) {

      _oCol = oCol;

      // Setting the event to null first drops any earlier subscriber, so only this form's handler
      // is called.
      CustomBoundListCallback = null;
      CustomBoundListCallback += new ListCallbackEventHandler(oParentForm.OnCustomBoundListCallback);

    }

    public void Init(ICustomBoundListEvents oParentForm, ICoCollection<T> oCol) {

      _oCol = oCol;

      // prevent multiple subscriptions if init is called from two form levesl
      AddRow -= new ListSyncEventHandler2(oParentForm.OnAddRow);
      UpdateRow -= new ListSyncEventHandler(oParentForm.OnUpdateRow);
      GetID -= new ListSyncEventHandler2(oParentForm.OnGetID);
      LoadRow -= new ListSyncEventHandler(oParentForm.OnLoadRow);
      LoadHeaderRow -= new ListSyncEventHandler(oParentForm.OnLoadHeaderRow);
      RemoveRow -= new ListSyncEventHandler2(oParentForm.OnRemoveRow);
      IndexByID -= new ListSyncEventHandler2(oParentForm.OnIndexByID);

      // Removing a delegate that was never added does nothing, so after the removals above each
      // event holds this form's method once, however often Init runs.
      AddRow += new ListSyncEventHandler2(oParentForm.OnAddRow);
      UpdateRow += new ListSyncEventHandler(oParentForm.OnUpdateRow);
      GetID += new ListSyncEventHandler2(oParentForm.OnGetID);
      LoadRow += new ListSyncEventHandler(oParentForm.OnLoadRow);
      LoadHeaderRow += new ListSyncEventHandler(oParentForm.OnLoadHeaderRow);
      RemoveRow += new ListSyncEventHandler2(oParentForm.OnRemoveRow);
      IndexByID += new ListSyncEventHandler2(oParentForm.OnIndexByID);

    }


    public void InitView() {

      // Rows are cleared before the header row is requested; the request carries a null object and
      // an empty key because no item is involved.
      Columns.Clear();
      ((CustomVList)this).Clear();
      OnLoadHeaderRow(new ListSyncEventArgs((T)null, String.Empty));
      // Reset after the header load so list keys for data rows start at 0.
      _lNextKey = 0;

    }

    /// <summary>
    /// Grows or shrinks the map to lNewHeight rows, keeping the leading entries of both columns.
    /// </summary>
    private void ResizeMapArray(int lNewHeight) {
      
      int[,] arTemp;
      int lDiff = 0;
      int lCurRows = 0;
      
      if (_arMap == null) {
        // Create it
        // Pass 2, so it will have 0/lvkey, 1/colkey
        _arMap = new int[NUM_MAP_COLS, lNewHeight];
      }
      else {
        arTemp = _arMap;
        // Dimension 1 of the map is the number of mapped rows.
        lCurRows = _arMap.GetUpperBound(1) + 1;
        lDiff = lNewHeight - lCurRows;

        if (lDiff < 0) {
          // Array.Copy walks a 2-D array in row-major order, so the key column occupies flat
          // positions 0..lCurRows-1 and the col-index column starts at lCurRows. Each column is
          // therefore copied separately to its new offset. Example: shrinking 5 to 3 copies flat
          // 0-2 to 0-2 and flat 5-7 to 3-5.
          _arMap = new int[NUM_MAP_COLS, lNewHeight];
          // Move the information (copy the needed portion)
          Array.Copy(arTemp, 0, _arMap, 0, lNewHeight);
          Array.Copy(arTemp, lCurRows, _arMap, lNewHeight, lNewHeight);
        }
        else if (lDiff > 0) {
          // Growing copies all lCurRows entries of each column; the new tail stays 0 until the
          // caller writes it.
          _arMap = new int[NUM_MAP_COLS, lNewHeight];
          Array.Copy(arTemp, 0, _arMap, 0, lCurRows);
          Array.Copy(arTemp, lCurRows, _arMap, lNewHeight, lCurRows);
        }
        else {
          // No Resize needed
        }
      }
    }

    public void LoadView() {
      bool bTemp = false;
      int lIndex = 0;
      int lRows = 0;

      if (this == null || _oCol == null) {
        return;
      }

      // Sorting is switched off while rows load so the list does not reorder between OnLoadRow
      // calls; it is then restored and applied once by Sort.
      bTemp = AllowSorting;
      AllowSorting = false;

      Rows.Clear();

      // Load the front-end controls from the back-end
      lIndex = 0;

      // Set up for the array
      lRows = _oCol.Count;
      ResizeMapArray(lRows);


      // Loading builds an identity map. With 3 items the map becomes (0,0),(1,1),(2,2), row keys
      // are IDToKey(0..2), and _lNextKey ends at 3.
      for (lIndex = 0; lIndex < lRows; lIndex++) {
        _arMap[MAP_LVKEY_COL, lIndex] = lIndex;
        _arMap[MAP_COLNDX_COL, lIndex] = lIndex;

        // Set before each OnLoadRow so the handler can read ColIndex for the item being loaded.
        _lColIndex = lIndex;

        OnLoadRow(new ListSyncEventArgs(_oCol[lIndex], DG.Utils.Conversion.General.IDToKey(lIndex)));
      }

      AllowSorting = bTemp;
      Sort();
      _lNextKey = lIndex;
      _bLoaded = true;
    }
    #endregion

    public bool IsLoaded() {
      return _bLoaded;
    }

    /// <summary>
    /// Check if an Item exists in the Collection
    /// </summary>
    /// <param name="obj">Object of a derived type of IEqualityObject</param>
    /// <returns>True if the item exists as determined by the object</returns>
    /// <remarks>
    /// Only members of collections in which the type supports IEqualityObject
    /// are semantically checked for equality.
    /// </remarks>
    public bool ItemExists(object obj) {
      bool returnValue = false;
      
      try {
        // Each item is cast to IEqualityObject and IDeletableObject. An item lacking either throws
        // InvalidCastException, which is wrapped in the ApplicationException below.
        for (int i = 0; i < _oCol.Count; i++) {
          if (((IEqualityObject)_oCol[i]).Equal(obj)) {

            //Check for deleted entity
            if (!((IDeletableObject)_oCol[i]).Deleted) {
              return true;
            }
          }
        }
      }
      catch (Exception ex){
        throw new ApplicationException("System Error: Object of type " + typeof(T).Name + " does not support the required interface for .ItemExists() to function.", ex);
      }
      return returnValue;
    }



    /// <summary>
    /// Assumes the object is already in the collection
    /// </summary>
    /// <param name="obj"></param>
    /// <returns>Col index of the object in the collection</returns>
    /// <remarks>For adding new objects into the collection</remarks>

    public int Add(T obj, string sKey) {
      ListRow oItem = null;
      int lKey;
      int lIndex = Consts.INDEX_INVALID;
      string sTemp;

      // Stored first so handlers raised by this call can read it through CurObjColKey.
      _sColKey = sKey;

      // Overload Can Add to the Col
      lIndex = OnAddRow(new ListSyncEventArgs(obj, sKey));

      _lColIndex = lIndex;

      // Added to the collection through override.
      if (lIndex != Consts.INDEX_INVALID) {
          // The handler added the object and returned its collection index. The list key is looked
          // up from the map entry, which a newly added object gets here.
          lKey = FindKeyByColIndex(lIndex);
          // -1 means no map row yet holds this collection index, so a new map row pairs the next
          // list key with it. Example: map (0,0),(1,1) with _lNextKey 2, and the handler returns
          // 2; map row 2 becomes (2,2) and _lNextKey becomes 3.
          if (lKey == -1) {
            int lRow = _arMap.GetUpperBound(1) + 1;
            ResizeMapArray(lRow + 1);
            _arMap[MAP_LVKEY_COL, lRow] = _lNextKey;
            _arMap[MAP_COLNDX_COL, lRow] = lIndex;
            lKey = _lNextKey++;
          }
          sTemp = DG.Utils.Conversion.General.IDToKey(lKey);
      }
      else {
        // Manually grow the array, no callback known
        lKey = _arMap.GetUpperBound(1) + 1;
        _lColIndex = lKey;
        ResizeMapArray(lKey + 1);
        _arMap[MAP_LVKEY_COL, lKey] = _lNextKey;
        _arMap[MAP_COLNDX_COL, lKey] = lKey;
        sTemp = DG.Utils.Conversion.General.IDToKey(_lNextKey);
        _lNextKey++;
      }

      // Have the object loaded into the node
      OnLoadRow(new ListSyncEventArgs(obj, sTemp));

      // Unselect All and then select the item
      oItem = Rows[sTemp];
      if (oItem != null) {
        if (SelectedRows.Count > 0) {
          UnSelectAll();
        }
        oItem.Selected = true;
        VScrollTo(oItem.Index);
        oItem = null;
      }

      // This is either the handler's collection index or, on the fallback path, the appended map
      // row number.
      return _lColIndex;
    }


    public int Add(T obj) {

      return Add(obj, "");
    }


    /// <summary>
    /// Translates a collection index to its row through the map: collection index, then list key,
    /// then row position. Returns null if that position is out of range for Rows.
    /// </summary>
    public ListRow ListItem(int lIndex) {
      
      int lListKey = 0;
      int lLlistIndex = Consts.INDEX_INVALID;

      lListKey = FindKeyByColIndex(lIndex);

      lLlistIndex = FindLvByKey(lListKey);

      try {
        return Rows[lLlistIndex];
      }
      catch (ArgumentOutOfRangeException) {
        return null;
      }
    }


    /// <summary>
    /// Indexes the collection directly, not the list.
    /// </summary>
    public T this[int lIndex] {
      get {
        return _oCol[lIndex];
      }
    }


    public void Remove(int lIndex) {
      int lListKey = -1;
      int lLlistIndex = -1;
      int[] arColKeysRemoved = new int[1];
      arColKeysRemoved[0] = lIndex;

      // Both positions are worked out before the handler runs, while the map still has the entry.
      // They are published in ColIndex and LVIndex for the handler to read.
      lListKey = FindKeyByColIndex(lIndex);
      lLlistIndex = FindLvByKey(lListKey);

      _lColIndex = lIndex;
      _lLVIndex = lLlistIndex;

      // Overload -- Can remove from Col up to this point
      if (OnRemoveRow(new ListSyncEventArgs(_oCol[lIndex], Rows[lLlistIndex].Name)) > 0) {
        // Update the array
        UpdateArrayAfterRemove(arColKeysRemoved);
      }

    }

    public bool RemoveSelected() {
      int lIndex = 0;
      int lColIndex = 0;
      int lLVIndex = 0;
      int[] arColKeysRemoved = new int[1];
      string sKey = null;

      if (SelectedRows.Count > 0) {
        // Walks SelectedRows from the last entry to the first, raising a removal for each and
        // compacting the map after each accepted one.
        for(int i = SelectedRows.Count-1; i>=0; i--) {
          sKey = SelectedRows[i].Name;
          // Despite the name, this is the list key decoded from the row name; FindColByKey turns
          // it into the collection index.
          lColIndex = DG.Utils.Conversion.General.KeyToID(sKey);
          lLVIndex = SelectedRows[i].Index;
          lIndex = FindColByKey(lColIndex);
          _lColIndex = lIndex;
          _lLVIndex = lLVIndex;

          // Overload -- Can remove from Col up to this point
          if (OnRemoveRow(new ListSyncEventArgs(this[_lColIndex], sKey)) > 0) {
            // Update the array
            arColKeysRemoved[0] = lIndex;
            UpdateArrayAfterRemove(arColKeysRemoved);
          }
        }
      }
      // Returns true whether or not any handler accepted a removal.
      return true;
    }


    public void ChangeColKey(string sOldKey, string sNewKey) {
      // Passes straight to the collection; the map and row names are untouched.
      _oCol.ChangeKey(sOldKey, sNewKey);
    }

    public void Update(int lIndex, bool FromNavControl) {
      int lKey = -1;

      // The flag is true only while the update handler runs, and only for calls from a navigation
      // control.
      _bSuppressSortOnCommit = FromNavControl;
      lKey = FindKeyByColIndex(lIndex);
      _lColIndex = lIndex;
      OnUpdateRow(new ListSyncEventArgs(_oCol[lIndex], DG.Utils.Conversion.General.IDToKey(lKey)));
      _bSuppressSortOnCommit = false;
    }

    public void Update(int lIndex) {
      Update(lIndex, false);
    }

    public int GetColIndexFromLVIndex(int lLVIndex) {
      // Goes from row position to row name, then to list key, then to collection index.
      return FindColByKey(DG.Utils.Conversion.General.KeyToID(Rows[lLVIndex].Name));
    }

    public int SelectedItem() {

      if (SelectedRows.Count > 0) {
        FixSelectionIssue();
        // Only the first entry of SelectedRows is reported, as a collection index.
        return (FindColByKey((DG.Utils.Conversion.General.KeyToID((SelectedRows[0].Name)))));
      }
      else {
        return Consts.INDEX_INVALID;
      }
    }

    private void FixSelectionIssue() {
    }


    public T SelectedObject() {
      int i = SelectedItem();
      // A negative result means nothing is selected, so null is returned.
      if (i >= 0) {
        return this[i];
      }

      return null;
    }

    /// <summary>
    /// Searches the collection for the object that represents the 
    /// passed in ListRow
    /// </summary>
    /// <param name="oItem"></param>
    /// <returns>Object from the collection that is represented by oItem</returns>
    public T ObjectFromListItem(ListRow oItem, ref int iObjectColIndex) {
      T returnValue = null;
      // A row name whose key is absent from the map yields -1 here and a null result.
      iObjectColIndex = FindColByKey(DG.Utils.Conversion.General.KeyToID(oItem.Name));
      if (iObjectColIndex > Consts.INDEX_INVALID) {
        returnValue = this[iObjectColIndex];
      }
      return returnValue;
    }

    public T ObjectFromListItem(ListRow oItem) {
      // The ref variable exists only to call the two-argument form.
      int dummyToAvoidOverloadingConflict = 0;
      return ObjectFromListItem(oItem, ref dummyToAvoidOverloadingConflict);
    }

    public T RemoveNextSelectedobject() {
      T returnValue = null;
      int lIndex = -1;

      // Returns the object before removing it, or null when no selected row remains below the
      // cursor.
      lIndex = NextSelectedItem();
      if (lIndex >= 0) {
        returnValue = this[lIndex];
        if (returnValue == null) {
          throw new Exception("Collection does not contain selected object.");
        }
        Remove(lIndex);
      }
      return returnValue;
    }

    public int NextSelectedItem(bool bResetFirst) {

      // Example: five rows with rows 1 and 3 selected. The first call starts at 5, scans 4 and 3,
      // and returns row 3's collection index. The next call scans 2 and 1 and returns row 1's. The
      // third scans row 0, finds nothing and resets the cursor to -1, so the following call starts
      // at the bottom again.
      if (_lLastSelectedIndex < 0 | bResetFirst) {
        _lLastSelectedIndex = Rows.Count;
      }

      // With nothing selected the cursor is reset, so a later selection is scanned from the
      // bottom.
      if (SelectedRows.Count == 0) {
        _lLastSelectedIndex = -1;
        return -1;
      }

      for (int i = _lLastSelectedIndex - 1; i >= 0; i--) {
        if (Rows[i].Selected) {
          _lLastSelectedIndex = i;
          return (FindColByKey(DG.Utils.Conversion.General.KeyToID(Rows[i].Name)));
        }
      }

      _lLastSelectedIndex = -1;
      return -1;
    }


    public int NextSelectedItem() {
      return NextSelectedItem(false);
    }
    #region "-- Functions for searching and associating --"

    public object IDFromItem(int lIndex) {
      _lColIndex = lIndex;
      // The key is empty; the handler gets the item as CurrentObject and its collection index
      // through ColIndex, set just above.
      return OnGetID(new ListSyncEventArgs(_oCol[lIndex], ""));
    }


    public object ItemFromID(int iID) {
      object returnValue = null;
      int lIndex = 0;

      // The ID travels as text in CurrentKey with no object. The handler returns the collection
      // index, or Consts.INDEX_INVALID when the ID is not found.
      lIndex = OnIndexByID(new ListSyncEventArgs(null, iID.ToString()));
      if (lIndex != Consts.INDEX_INVALID) {
        returnValue = _oCol[lIndex];
      }

      return returnValue;
    }
    #endregion
    #region "-- Private support functions for manpulating the Array --"

    /// <summary>
    /// Linear scan of the map; returns the collection index paired with the first matching list
    /// key, or -1.
    /// </summary>
    private int FindColByKey(int lListKey) {
      
      for (int i = 0; i <= _arMap.GetUpperBound(1); i++) {
        if (_arMap[MAP_LVKEY_COL, i] == lListKey) {
          return _arMap[MAP_COLNDX_COL, i];
        }
      }

      return -1;
    }

    /// <summary>
    /// Reverse of FindColByKey: returns the list key of the first map row holding this collection
    /// index, or -1.
    /// </summary>
    private int FindKeyByColIndex(int lColIndex) {

      for (int i = 0; i <= _arMap.GetUpperBound(1); i++) {
        if (_arMap[MAP_COLNDX_COL, i] == lColIndex) {
          return _arMap[MAP_LVKEY_COL, i];
        }
      }

      return -1;
    }

    private int FindLvByKey(int lListKey) {
      // Row position of the row named by this list key.
      return Rows[DG.Utils.Conversion.General.IDToKey(lListKey)].Index;
    }

    /// <summary>
    /// Drops map rows whose collection index was removed and lowers the indexes of later rows.
    /// </summary>
    private void UpdateArrayAfterRemove(int[] lColIndexesRemoved) {
      int i = 0;
      int lLo = 0;
      int lHi = 0;
      int lShiftIndex = 0;

      lLo = lColIndexesRemoved.Length - 1;
      lHi = lColIndexesRemoved.Length - 1;
      QuickSort(ref lColIndexesRemoved, ref lLo, ref lHi);

      lLo = 0;
      lHi = lColIndexesRemoved.Length;

      // Walks map rows in order, counting matches in lShiftIndex and pulling each later row up by
      // that count. Example: map (0,0),(1,1),(2,2) with index 1 removed. Row 1 matches, so the
      // count becomes 1; row 2 is shifted to row 1 as (2,1), and the map is then cut to 2 rows.
      for (i = 0; i <= _arMap.GetUpperBound(1); i++) {

        if (lLo < lHi) {
          if (_arMap[MAP_COLNDX_COL, i] == lColIndexesRemoved[lLo]) {
            lShiftIndex++;
            lLo++;
          }
          else {
            if (lShiftIndex > 0) {
              // Shift, since no delete
              Shift(i, lShiftIndex);
            }
          }
        }
        else {
          if (lShiftIndex > 0) {
            //Shift since no more deleted
            Shift(i, lShiftIndex);
          }
        }
      }



      int lRows = 0;
      // After shifting, as many rows as were matched are dropped from the end.
      lRows = (_arMap.GetUpperBound(1) + 1) - lShiftIndex;

      // Reduce the Array size
      ResizeMapArray(lRows);

    }

    /// <summary>
    /// Uses 0 and 1 directly for MAP_LVKEY_COL and MAP_COLNDX_COL. Moves map row lRow up by
    /// lShiftIndex, keeping its list key and lowering its collection index by the same count.
    /// </summary>
    private void Shift(int lRow, int lShiftIndex) {
      
      if (lShiftIndex > 0) {
        _arMap[1, lRow - lShiftIndex] = _arMap[1, lRow] - lShiftIndex;
        _arMap[0, lRow - lShiftIndex] = _arMap[0, lRow];
      }
    }

    public void ShowArray() {
      int i = 0;
      StringBuilder sArray = new StringBuilder();
      sArray.Append(String.Empty);

      sArray = new StringBuilder("Key,ColIndex\r\n");
      for (i = 0; i <= _arMap.GetUpperBound(1); i++) {
        sArray.Append(_arMap[0, i].ToString() + "," + _arMap[1, i].ToString() + "\r\n");
      }
    }

    public void ShowList() {
      int i = 0;
      StringBuilder sList = new StringBuilder();
      sList.Append(String.Empty);
      for (i = 0; i < Rows.Count; i++) {
        if (Rows[i].Fields.Count > 0) {
          sList.Append(i.ToString() + ": " + Rows[i].Fields[0].Text + " " + Rows[i].Fields[0].Text + " Key: " + Rows[i].Name + "\r\n");
        }
      }
    }

    public void ShowCol() {
      try {

        int i = 0;
        StringBuilder sCol = new StringBuilder();
        sCol.Append(String.Empty);
        for (i = 0; i < _oCol.Count; i++) {
        }
      }
      catch {
      }
    }

    public void SHOWALL() {
      ShowArray();
      ShowList();
      ShowCol();
    }

    /// <summary>
    /// Sorts a in ascending order, in place, between lo0 and hi0 inclusive, partitioning around the
    /// middle element's value.
    /// </summary>
    private void QuickSort(ref int[] a, ref int lo0, ref int hi0) {
      int lo = 0;
      int hi = 0;
      int mid = 0;

      lo = lo0;
      hi = hi0;

      if (hi0 > lo0) {
        // Convert.ToInt32 rounds halves to even: lo0 0 with hi0 3 gives 1.5, which becomes 2, and
        // lo0 0 with hi0 5 gives 2.5, which also becomes 2.
        mid = a[Convert.ToInt32((lo0 + hi0) / 2d)];

        while (lo <= hi) {
          while (lo < hi0 && a[lo] < mid) {
            ++lo;
          }
          while (hi > lo0 && a[hi] > mid) {
            --hi;
          }
          if (lo <= hi) {
            swap(a, ref lo, ref hi);
            ++lo;
            --hi;
          }
        }
        if (lo0 < hi) {
          QuickSort(ref a, ref lo0, ref hi);
        }
        if (lo < hi0) {
          QuickSort(ref a, ref lo, ref hi0);
        }
      }
    }

    private void swap(int[] a, ref int i, ref int j) {
      int lTemp = 0;

      lTemp = a[i];
      a[i] = a[j];
      a[j] = lTemp;
    }

    public void ColorLVRow(int lIndex, System.Drawing.Color oleColor, bool bColorChildren) {
      int i = 0;

      // Takes a collection index; negative values return without touching the list.
      if (lIndex < 0) {
        return;
      }

      // Find the ListItem
      ListRow oLi = null;
      oLi = ListItem(lIndex);
      if (oLi != null) {
        oLi.ForeColor = oleColor;
        // Each field up to Columns.Count gets the same foreground colour as the row.
        for (i = 0; i < Columns.Count; i++) {
          oLi.Fields[i].ForeColor = oleColor;
        }
      }
    }

    public void ColorLVRow(int lIndex, System.Drawing.Color oleColor) {
      ColorLVRow(lIndex, oleColor, false);
    }
    #endregion
  }
}
