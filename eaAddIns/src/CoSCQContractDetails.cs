/*
 * Keeps the line items of a service contract in memory and tracks, beside them, which equipment
 * IDs were added or removed since loading, so get_EquipmentOnContractSQLStatement can describe the
 * contract's current equipment to SQL before anything is saved. Add and Remove keep two int arrays
 * in step with the collection, using 0 to mark an empty slot. ReSyncEquipmentMeters keeps each
 * line's meters in the shared AllMeters collection matched to the meters of its equipment or
 * model. FindIDs resolves typed-in equipment, item and location numbers to database IDs and then
 * resyncs meters. FindDetail, FindMeter, UpdateMeterReadings and UpdateFromSourceTransactions look
 * up or refresh single lines by their position in the collection. Removed lines stay in the
 * collection flagged Deleted, so positions don't shift.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.EA.BL;

namespace eaAddIns
{
    #region Class: CoSCQContractDetails

    public class CoSCQContractDetails : IListRemovableObject, ICoCollection<CoSCQContractDetail>
    {
        private const string ME_NAME = "CoSCQContractDetails";
        /// <summary>
        /// Starting number of slots (columns) in the removed-equipment array; Remove grows it one
        /// column at a time past this.
        /// </summary>
        private const int REMOVE_ARRAY_WIDTH = 2;
        //Array Columns
        private const int COL_EQUIPID = 1;
        /// <summary>
        /// Row indexes into the removed-equipment array: row COL_EQUIPID holds equipment IDs and
        /// row COL_CONTRACTDETAILID the matching contract detail IDs, each column being one
        /// removal. Row 0 is allocated but not read or written by the shown code.
        /// </summary>
        private const int COL_CONTRACTDETAILID = 2;

        #region Vars

        /// <summary>
        /// Three rows so that rows 1 and 2 are in range. A 0 in a column means the slot is empty;
        /// Add zeroes a column when the same equipment is added back.
        /// </summary>
        private int[,] _arrRemovedEquipment = new int[3, REMOVE_ARRAY_WIDTH]; //Holds equipments that were removed
        /// <summary>
        /// One equipment ID per slot, with 0 meaning empty. Remove zeroes an entry instead of
        /// shrinking the array.
        /// </summary>
        private int[] _arrAddedEquipment; //Holds equipments that were added

        /// <summary>
        /// Shared store of every line's meters; each line's Meters and DeletedMeters lists hold the
        /// values used to index into it. It is created lazily by AllMeters.
        /// </summary>
        private CoSCQContractDetailMeters _objMeters;

        private System.DateTime _dInitLoadDate = DG.DB.Utils.Basic.DateNull;

        #region Collection Object Functions

        private CoCollection<CoSCQContractDetail> _m_col;
        /// <summary>
        /// Creates the collection on first access, so reads through this property never see null.
        /// </summary>
        private CoCollection<CoSCQContractDetail> _col
        {
            get
            {
                if (_m_col == null)
                {
                    _m_col = new CoCollection<CoSCQContractDetail>();
                }
                return _m_col;
            }
            set
            {
                _m_col = value;
            }
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Includes lines flagged Deleted by Remove, since they stay in the collection.
        /// </summary>
        public int Count { get { return _col.Count; } }
        /// <summary>
        /// Subtracts the removed array's highest column index, which is 1 for a fresh array and
        /// rises by one for each column Remove adds. For example, 5 lines after two removals that
        /// grew the array to 3 columns gives 5 - 2 = 3.
        /// </summary>
        public int RealCount { get { return _col.Count - _arrRemovedEquipment.GetUpperBound(1); } }

        #endregion

        #region Functions

        #region SQLString

        /// <summary>
        /// Returns a WHERE-clause fragment over a column named EquipmentID. With bReverse false it
        /// selects equipment saved on contract iContractID, minus the removed IDs, plus the added
        /// IDs. With bReverse true it selects the opposite: equipment neither saved on the contract
        /// nor added, plus anything removed. For example, saved {10,11}, removed {11} and added
        /// {12} gives 10 and 12 normally, and everything except 10 and 12 when reversed.
        /// </summary>
        public string get_EquipmentOnContractSQLStatement(bool bReverse, int iContractID)
        {
            string sAddedEquipment = string.Empty;
            string sRemovedEquipment = string.Empty;
            sAddedEquipment = GetAddedEquipmentIDs();
            sRemovedEquipment = GetRemovedEquipmentIDs();

            //Return what is attached to the contract + what has been added - the equipment that
            //  was deleted
            if (sAddedEquipment == "")
            {
                // An empty list would leave "IN ()", which SQL Server rejects, so "0" is used as a
                // one-item list. 0 is the value the tracking arrays already use for an empty slot.
                sAddedEquipment = "0";
            }

            if (sRemovedEquipment == "")
            {
                sRemovedEquipment = "0";
            }

            if (bReverse)
            {
                return "  ((EquipmentID NOT IN ( SELECT EquipmentID FROM SCQContractDetails WHERE QContractID = " + iContractID.ToString() + " AND EquipmentID IS NOT NULL)AND EquipmentID NOT IN (" + sAddedEquipment + ") ) OR EquipmentID IN (" + sRemovedEquipment + ") )";
            }
            else
            {
                return "  ((EquipmentID IN ( SELECT EquipmentID FROM SCQContractDetails WHERE QContractID = " + iContractID.ToString() + " AND EquipmentID IS NOT NULL) AND EquipmentID NOT IN (" + sRemovedEquipment + ") ) OR EquipmentID IN (" + sAddedEquipment + ") )";
            }
        }

        #endregion

        #region Create functions

        /// <summary>
        /// Builds a detail without adding it; the caller still has to pass it to Add.
        /// </summary>
        public CoSCQContractDetail Create()
        {
            return new CoSCQContractDetail();
        }

        #endregion

        #region Index accessor

        /// <summary>
        /// Positional access, counting lines flagged Deleted.
        /// </summary>
        public CoSCQContractDetail this[int i]
        {
            get { return _col[i]; }
        }

        #endregion

        #region Key Accessor

        public void ChangeKey(string sOldKey, string sNewKey)
        {
            throw new NotImplementedException("Change key not implemented.");
        }

        #endregion

        #region Add Functions

        /// <summary>
        /// Stamps the creator and a server-adjusted create time (CoMain.GetServerTimeCached),
        /// appends the line and syncs its meters using its new index. It then updates the tracking
        /// arrays. The return value is the collection count after the append, which is the 1-based
        /// position of the new line.
        /// </summary>
        public int Add(CoSCQContractDetail detail)
        {
            int iRetcode = 0;
            int i = 0;

            detail.CreatorID = DG.Environment.Common.AppUserName;
            detail.CreateDate = CoMain.GetServerTimeCached();
            _col.Add(detail);
            iRetcode = _col.Count;

            //Update the Meter Collection
            ReSyncEquipmentMeters(detail, null, (_col.Count - 1));

            //If this equipment is in the deleted list, then remove it
            //  and update the indexes on the contract object
            i = _arrRemovedEquipment.GetUpperBound(1);

            // Lines whose EquipmentID is IDNull only get meters synced; they never enter the added
            // or removed arrays.
            if (detail.EquipmentID != DG.DB.Utils.Basic.IDNull)
            {
                // Re-adding equipment that was removed clears every matching removed column in
                // both ID rows. The equipment then no longer appears in GetRemovedEquipmentIDs or
                // GetRemovedContractDetailIDs.
                for (int j = 0; j <= i; j++)
                {
                    if (_arrRemovedEquipment[COL_EQUIPID, j] != 0)
                    {
                        if (_arrRemovedEquipment[COL_EQUIPID, j] == detail.EquipmentID)
                        {
                            //Found equipment, remove it from the Remove Equipment Array
                            _arrRemovedEquipment[COL_EQUIPID, j] = 0;
                            _arrRemovedEquipment[COL_CONTRACTDETAILID, j] = 0;
                        }
                    }

                }

                //Add the equipment to the unique "Added" Index
                i = _arrAddedEquipment.GetUpperBound(0);
                // Growth trace: a fresh int[2] has upper bound 1 and slot 1 empty, so the first ID
                // goes into slot 1 with no resize. The second finds slot 1 taken, resizes to
                // int[3] and writes slot 2. From then on i > 1 forces a one-slot resize on every
                // add. Slot 0 is never written here, and slots zeroed by Remove are not reused.
                if (i > 1 | _arrAddedEquipment[i] != 0)
                {
                    i = i + 1;
                    int[] temp = new int[i + 1];
                    // Copies the old entries into the front of the larger array, leaving the new
                    // last slot 0 for the line being added.
                    System.Array.Copy(_arrAddedEquipment, temp, System.Math.Min(_arrAddedEquipment.Length, temp.Length));
                    _arrAddedEquipment = temp;
                }
                _arrAddedEquipment[i] = detail.EquipmentID;
            }
            return iRetcode;
        }

        public int Add(CoSCQContractDetail obj, string key)
        {
            throw new NotImplementedException("Add with key not implemented.");
        }

        #endregion

        #region Remove Functions

        /// <summary>
        /// Flags line i Deleted rather than taking it out, so later positions don't shift. Its
        /// equipment moves from the added list to the removed list, and its meters leave AllMeters.
        /// </summary>
        public void Remove(int i)
        {
            int j = 0;

            //Remove from the added array:
            if (this[i].EquipmentID != DG.DB.Utils.Basic.IDNull)
            {
                j = _arrAddedEquipment.GetUpperBound(0);
                // Zeroes every added slot that holds this equipment ID, so GetAddedEquipmentIDs no
                // longer reports it.
                for (int x = 0; x <= j; x++)
                {
                    if (_arrAddedEquipment[x] != 0)
                    {
                        if (_arrAddedEquipment[x] == this[i].EquipmentID)
                        {
                            _arrAddedEquipment[x] = 0;
                        }
                    }

                }

                //Add to the removed array:
                //Resize the array if appropriate
                j = _arrRemovedEquipment.GetUpperBound(1);
                // Uses the same growth rule as the added array in Add, but a column counts as
                // taken only when its contract detail ID row is non-zero. With a fresh [3,2], the
                // first removal writes column 1 and the next grows the array to 3 columns.
                if (j > 1 | _arrRemovedEquipment[COL_CONTRACTDETAILID, j] != 0)
                {
                    j = j + 1;
                    int[, ] temp = new int[3, j + 1];
                    // A rectangular array can't be resized in place. A flat Array.Copy would
                    // misplace elements once the column count changes, because elements are stored
                    // row by row, so each [r, c] is copied on its own.
                    for (int r = 0; r <= _arrRemovedEquipment.GetUpperBound(0); r++)
                    {
                        for (int c = 0; c <= _arrRemovedEquipment.GetUpperBound(1); c++)
                        {
                            temp[r, c] = _arrRemovedEquipment[r, c];
                        }
                    }
                    _arrRemovedEquipment = temp;
                }
                // Records both the equipment ID and the saved detail's ID; the latter is read by
                // GetRemovedContractDetailIDs.
                _arrRemovedEquipment[COL_EQUIPID, j] = _col[i].EquipmentID;
                _arrRemovedEquipment[COL_CONTRACTDETAILID, j] = _col[i].QContractDetailID;
            }

            //Remove all meters
            for (int x = this[i].Meters.Count - 1; x >= 0; x--)
            {
                //Dont need to update meter ID array since the meter can't exist unless the equipment
                //  exists.
                AllMeters.Remove(this[i].Meters[x]);
            }

            // The line itself stays in the collection, so Count still includes it, while
            // FindDetail skips it.
            this[i].Deleted = true;
        }

        /// <summary>
        /// Empties the collection and replaces both tracking arrays with fresh ones through
        /// InitArrays. The meters held in AllMeters are left as they are.
        /// </summary>
        public void Clear()
        {
            this._col.Clear();
            if (_arrRemovedEquipment != null) { System.Array.Clear(_arrRemovedEquipment, 0, _arrRemovedEquipment.Length); }
            if (_arrAddedEquipment != null) { System.Array.Clear(_arrAddedEquipment, 0, _arrAddedEquipment.Length); }
            
            InitArrays();
        }

        #endregion

        //-----------------------
        public string GetRemovedContractDetailIDs()
        {
            // Lists the non-zero contract detail IDs from the removed array, appending ", " after
            // each one unless it sits in the final column. For example, columns [0, 31, 57] give
            // "31, 57".
            int i = 0;
            StringBuilder sRetString = new StringBuilder(string.Empty);

            sRetString = new StringBuilder("");
            i = _arrRemovedEquipment.GetUpperBound(1);
            for (int j = 0; j <= i; j++)
            {
                if (_arrRemovedEquipment[COL_CONTRACTDETAILID, j] != 0 )
                {
                    sRetString.Append(_arrRemovedEquipment[COL_CONTRACTDETAILID, j].ToString());
                    if (j != i)
                    {
                        sRetString.Append(", ");
                    }
                }
            }
            return sRetString.ToString();
        }

        /// <summary>
        /// Comma-joins the non-zero equipment IDs from the removed array with no spaces, then trims
        /// the trailing comma. For example, columns [0, 12, 0, 40] give "12,40"; with nothing to
        /// list it returns "", which get_EquipmentOnContractSQLStatement turns into "0".
        /// </summary>
        public string GetRemovedEquipmentIDs()
        {
            StringBuilder sRetString = new StringBuilder(string.Empty);
            string sTemp = string.Empty;

            sRetString = new StringBuilder("");
            int i = _arrRemovedEquipment.GetUpperBound(1);
            for (int j = 0; j <= i; j++)
            {
                if (_arrRemovedEquipment[COL_EQUIPID, j] != 0)
                {
                    sRetString.Append(_arrRemovedEquipment[COL_EQUIPID, j].ToString() + ",");
                }
            }

            if (sRetString.ToString().Length > 0)
            {
                // Drops the last character, which is always the comma appended after the final ID.
                sRetString = new StringBuilder(sRetString.ToString().Substring(0, sRetString.ToString().Length - 1));
            }

            return sRetString.ToString();
        }

        /// <summary>
        /// Uses the same format as GetRemovedEquipmentIDs over the added array; for example, [0, 7,
        /// 9] gives "7,9".
        /// </summary>
        public string GetAddedEquipmentIDs()
        {
            StringBuilder sRetString = new StringBuilder(string.Empty);
            string sTemp = string.Empty;
            sRetString = new StringBuilder("");
            int i = _arrAddedEquipment.GetUpperBound(0);
            for (int j = 0; j <= i; j++)
            {
                if (_arrAddedEquipment[j] != 0)
                {
                    sRetString.Append(_arrAddedEquipment[j].ToString() + ",");
                }
            }

            if (sRetString.ToString().Length > 0)
            {
                sRetString = new StringBuilder(sRetString.ToString().Substring(0, sRetString.ToString().Length - 1));
            }

            return sRetString.ToString();
        }

        //Clears or initializes the arrays
        private void InitArrays()
        {
            // Both arrays start with two empty slots. The growth checks in Add and Remove rely on
            // this when deciding whether the last slot is still free.
            _arrRemovedEquipment = new int[3, REMOVE_ARRAY_WIDTH];
            _arrAddedEquipment = new int[2];
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The arrays must exist before Add, Remove or the ID getters run, since those read bounds
        /// and slots with no null checks.
        /// </summary>
        public CoSCQContractDetails()
        {
            InitArrays();
        }

        /// <summary>
        /// Zeroes both arrays when the object is finalized; it releases nothing else.
        /// </summary>
        ~CoSCQContractDetails()
        {
            if (_arrRemovedEquipment != null) { System.Array.Clear(_arrRemovedEquipment, 0, _arrRemovedEquipment.Length); }
            if (_arrAddedEquipment != null) { System.Array.Clear(_arrAddedEquipment, 0, _arrAddedEquipment.Length); }
        }

        #endregion

        /// <summary>
        /// Appends one detail per record, each loaded from the current row, then advances the
        /// Results until HasMoreRecords is false. Existing lines, tracking arrays and meters are
        /// not reset. Loaded lines don't go through Add, so they are not stamped, not recorded as
        /// added and don't have their meters synced here.
        /// </summary>
        public void Load(Results rs)
        {
            CoSCQContractDetail obj = null;

            if (_col == null)
            {
                _col = new CoCollection<CoSCQContractDetail>();
            }

            // The loop body runs before the first check, so an empty result set (a contract
            // without details) is not entered.
            if (rs != null && rs.HasMoreRecords())
            {
                do
                {
                    obj = new CoSCQContractDetail();
                    obj.Load(rs);
                    _col.Add(obj);
                    obj = null;

                    rs.MoveNext();
                } while (rs.HasMoreRecords());
            }
        }





        /// <summary>
        /// Created on first read and kept for the object's lifetime; Clear does not reset it.
        /// </summary>
        public CoSCQContractDetailMeters AllMeters
        {
            get
            {
                if (_objMeters == null)
                {
                    _objMeters = new CoSCQContractDetailMeters();
                }
                return _objMeters;
            }
        }


        //Resync contains full info about the contract that should be passed as parameter only in the 'to be added' situation;
        //  otherwise this can be passed as null.
        public void ReSyncEquipmentMeters(CoSCQContractDetail oDetail, CoSCQContract oContract, int iDetailIndex)
        {
            // Makes the line's meters in AllMeters match a meter source. The source is the
            // equipment's meters when an equipment ID or temporary equipment ID is set, otherwise
            // the model's meters, otherwise none. Meters are matched by MeterTypeID: an existing
            // one is updated in place, a deleted one is restored through MeterRestoreDeleted, and
            // a missing one is created and added. Afterwards, meters whose type the source lacks
            // are removed.
            CoMTMeters oMTMeters = null; //Will reference either Equipment or Model Meters
            int iCount = 0;

            if (oDetail.EquipmentID != DG.DB.Utils.Basic.IDNull || oDetail.EquipmentID_Temp != DG.DB.Utils.Basic.IDNull)
            {
                //Equipment -------------
                oMTMeters = oDetail.Equipment.Meters;
                iCount = oMTMeters.Count;
            }
            else if (oDetail.ModelID != DG.DB.Utils.Basic.IDNull)
            {
                //Model -------------
                oMTMeters = new CoMTMeters();
                // Model meters are loaded from the database again on every call.
                oMTMeters.LoadModelMeters(oDetail.ModelID, true);
                iCount = oMTMeters.Count;
            }
            else
            {
                // With no source, oMTMeters stays null and the match loop is skipped. With iCount
                // 0, every existing meter of the line fails the mapping check below and is
                // removed.
                iCount = 0;
            }

            if (oMTMeters != null)
            {
                CoSCQContractDetailMeter cDetailMeter = null;

                for (int i = 0; i < oMTMeters.Count; i++)
                {
                    DG.EA.BL.CoMTMeter oMTMeter = oMTMeters[i];
                    bool bFoundMeter = false;

                    //Check existing meters ----------------
                    for (int j = 0; j < oDetail.Meters.Count; j++)
                    {
                        // Reads this._objMeters directly rather than through AllMeters, so it must
                        // already have been created whenever the line has meters.
                        cDetailMeter = this._objMeters[oDetail.Meters[j]];
                        if (cDetailMeter.MeterTypeID == oMTMeter.MeterTypeID)
                        {
                            bFoundMeter = true;
                            break;
                        }
                    }

                    //Check deleted meters ------------------
                    if (bFoundMeter == false)
                    {
                        // DeletedMeters index into the same collection. A match means the meter
                        // existed before, so it is restored instead of a second one being created.
                        for (int j = 0; j < oDetail.DeletedMeters.Count; j++)
                        {
                            cDetailMeter = this._objMeters[oDetail.DeletedMeters[j]];
                            if (cDetailMeter.MeterTypeID == oMTMeter.MeterTypeID)
                            {
                                bFoundMeter = true;

                                //Meter already existed, so restore
                                oDetail.MeterRestoreDeleted(iDetailIndex, cDetailMeter, oDetail.DeletedMeters[j]);

                                break;
                            }
                        }
                    }

                    // A new meter gets its fields set below, then is linked to the line and added
                    // to the collection.
                    if (bFoundMeter == false)
                    {
                        //Create a dummy meter, for future comparison
                        cDetailMeter = new CoSCQContractDetailMeter();
                    }

                    // Model meters have no equipment, so their MeterID is IDNull; equipment meters
                    // keep their own ID.
                    cDetailMeter.MeterID = oMTMeter.EquipmentID == DG.DB.Utils.Basic.IDNull ? DG.DB.Utils.Basic.IDNull : oMTMeter.ID;
                    cDetailMeter.MeterTypeID = oMTMeter.MeterTypeID;
                    cDetailMeter.MeterType = oMTMeter.MeterType.MeterType;
                    cDetailMeter.EquipmentID = oMTMeter.EquipmentID;
                    cDetailMeter.SequentialMeter = oMTMeter.SequentialMeter;
                    // Restored or updated meters are also cleared of the Deleted flag.
                    cDetailMeter.Deleted = false;

                    if (bFoundMeter == false)
                    {
                        cDetailMeter.QContractDetail = oDetail;
                        cDetailMeter.Parent = _objMeters;

                        //Set the expected monthly volume, if this is a sequential meter
                        cDetailMeter.ExpectedMonthlyVolume = oMTMeter.TargetMonthlyVolume;

                        // Passes the line, the contract and the line's index so the collection can
                        // link the meter to it; oContract is null when the call comes from Add.
                        _objMeters.Add(cDetailMeter, true, oDetail, oContract, iDetailIndex, Consts.INDEX_INVALID);
                    }

                    cDetailMeter = null;
                    oMTMeter = null;
                }
            }

            // The cleanup runs only when the counts differ; with equal counts the line is taken to
            // hold no extra meters.
            if (iCount != oDetail.Meters.Count)
            {
                //Check for meters that are set that dont exist on the
                //  equipment
                for (int j = oDetail.Meters.Count - 1; j >= 0; j--)
                {
                    // Walks from the last meter down, which keeps the remaining indexes valid if a
                    // removal shortens the line's Meters list.
                    CoSCQContractDetailMeter cDetailMeter = this._objMeters[oDetail.Meters[j]];
                    DG.EA.BL.CoMTMeter oMTMeter = null;
                    bool bMTFoundMeter = false;

                    //Loop through the good meters to find a mapping
                    for (int i = 0; i < iCount; i++)
                    {
                        oMTMeter = oMTMeters[i];
                        if (cDetailMeter.MeterTypeID == oMTMeter.MeterTypeID)
                        {
                            bMTFoundMeter = true;
                            break;
                        }
                    }

                    // Removes a meter whose type the source lacks. For example, equipment with
                    // meter types A and B and a line holding A, B and C loses C.
                    if (bMTFoundMeter == false)
                    {
                        //Meter cant be resolved, remove it, as long as it hasnt
                        //  been saved.
                        this._objMeters.Remove(oDetail.Meters[j]);
                    }

                    cDetailMeter = null;
                    oMTMeter = null;
                }
            }
        }

        /// <summary>
        /// Puts the array element and meter collection to Copy Mode.  This will force a new record to 
        /// be created when saving, when 
        /// Since we are working with child tables with IDENT IDs that are not the primary key, we can't
        /// rely on IsDirty and instead need to work with the ID columns directly.  Saving marked a record
        /// as dirty, but when in copy mode, there wouldnt be an underlying record to traverse and update, 
        /// which wipes out data. </summary>
        public void SetToCopyMode()
        {
            // Clears the detail and detail-meter IDs on every meter, then lets each line clear its
            // own IDs, so saving inserts new rows. Lines flagged Deleted are included.
            for (int i = 0; i < AllMeters.Count; i++)
            {
                AllMeters[i].QContractDetailID = Basic.IDNull;
                AllMeters[i].QContractDetailMeterID = Basic.IDNull;
            }

            for (int i = 0; i < _col.Count; i++)
            {
                this[i].SetToCopyMode();
            }
        }
        #region Functions

        /// <summary>
        /// Fills in IDs for lines that carry only typed-in numbers, in three passes: equipment,
        /// then item, then location. A line resolved by the equipment pass gets ItemID, EquipmentID
        /// and LocationID set, so the later passes skip it.
        /// </summary>
        public bool FindIDs(CoSCQContract oQContract)
        {
            bool bRetcode = false;
            bool bRetcodeForMethod = false;
            CoSCQContractDetail oComparison = null;

            oComparison = new CoSCQContractDetail();

            #region Equipment
            for (int i = 0; i < this.Count; i++)
            {
                // Because && binds tighter than ||, a line qualifies when it has no EquipmentID
                // and has either an equipment number or both a serial number and an item.
                CoSCQContractDetail oQuoteDetail = this[i];

                //Equipment
                if (oQuoteDetail.EquipmentNumber.Length > 0 && oQuoteDetail.EquipmentID == Basic.IDNull || (oQuoteDetail.SerialNumber.Length > 0 && oQuoteDetail.Item.Length > 0 && oQuoteDetail.EquipmentID == DG.DB.Utils.Basic.IDNull))
                {
                    SQLString sql = new SQLString();
                    Results rs = null;

                    sql.Append(@"SELECT e.EquipmentID, e.EquipmentNumber, i.ItemID, e.SerialNumber, i.Item, i.Description [ItemDesc], m.ModelID, m.Model, ma.MakeID, ma.Make, i.Serialized, ec.EquipmentCodeID, ec.EquipmentCode, mc.ModelCategoryID, mc.ModelCategory, ");

                    sql.Append(@"e.Location, loc.CustomerID [LocationID], loc.CustomerName, loc.CustomerNumber, loc.Address, loc.City, loc.State, loc.Zip, loc.Country, loc.TaxCodeID, tc.Description [TaxCode]");
                    sql.Append(@" FROM ICItems i ");
                    sql.Append(@"     INNER JOIN SCEquipments e ON e.ItemID = i.ItemID");
                    sql.Append(@"     INNER JOIN ICModels m ON m.ModelID = i.ModelID");
                    sql.Append(@"     INNER JOIN ICModelCategories mc ON mc.ModelCategoryID = m.ModelCategoryID");
                    sql.Append(@"     INNER JOIN ICMakes ma ON ma.MakeID = m.MakeID");
                    sql.Append(@"     INNER JOIN ARCustomers loc ON loc.CustomerID = ISNULL(e.LocationID, e.CustomerID)");
                    sql.Append(@"     LEFT JOIN ICEquipmentCodes ec ON ec.EquipmentCodeID = i.EquipmentCodeID");
                    sql.Append(@"     LEFT JOIN ShTaxCodes tc ON tc.TaxCodeID = loc.TaxCodeID");

                    // An empty or "(Next)" equipment number makes the lookup use serial number
                    // plus item instead.
                    if (oQuoteDetail.EquipmentNumber.Length > 0 && oQuoteDetail.EquipmentNumber != "(Next)")
                    {
                        sql.Append(@" WHERE e.EquipmentNumber = [@Equipment]");
                        sql.addString("@Equipment", oQuoteDetail.EquipmentNumber);
                    }
                    else
                    {
                        sql.Append(@" WHERE e.SerialNumber = [@SerialNumber] AND i.Item = [@Item]");
                        sql.addString("@SerialNumber", oQuoteDetail.SerialNumber);
                        sql.addString("@Item", oQuoteDetail.Item);
                    }

                    // When the call returns true, the line takes equipment, item, model, make,
                    // category, location and tax code values from the current row. Its meters are
                    // then resynced against the resolved equipment.
                    if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    {
                        bRetcode = true;
                        bRetcodeForMethod = true;

                        oQuoteDetail.EquipmentSourceMethod = 2;
                        oQuoteDetail.EquipmentNumber = rs.FieldValueString("EquipmentNumber");
                        oQuoteDetail.EquipmentID = rs.FieldValueInt("EquipmentID");
                        oQuoteDetail.SerialNumber = rs.FieldValueString("SerialNumber");

                        oQuoteDetail.ItemID = rs.FieldValueInt("ItemID");
                        oQuoteDetail.Item = rs.FieldValueString("Item");
                        oQuoteDetail.ItemDesc = rs.FieldValueString("ItemDesc");
                        oQuoteDetail.ModelID = rs.FieldValueInt("ModelID");
                        oQuoteDetail.MakeID = rs.FieldValueInt("MakeID");
                        oQuoteDetail.Model = rs.FieldValueString("Model");
                        oQuoteDetail.Make = rs.FieldValueString("Make");
                        oQuoteDetail.ItemSerialized = rs.FieldValueBool("Serialized");
                        oQuoteDetail.ItemEquipmentCodeID = rs.NZFieldValueInt("EquipmentCodeID");
                        oQuoteDetail.ItemEquipmentCode = rs.NZFieldValueString("EquipmentCode");
                        oQuoteDetail.ModelCategoryID = rs.NZFieldValueInt("ModelCategoryID");
                        oQuoteDetail.ModelCategory = rs.NZFieldValueString("ModelCategory");

                        // Merges the location text: an empty line location takes the equipment's.
                        // Otherwise, a non-empty equipment location is appended after a space, so
                        // "Dock 3" and "Bldg A" give "Dock 3 Bldg A".
                        oQuoteDetail.LocationID = rs.FieldValueInt("LocationID");
                        //We already have a location address defined (i.e. we entered it in manually, in which case use it:
                        if (oQuoteDetail.Location == "")
                        {
                            oQuoteDetail.Location = rs.NZFieldValueString("Location");
                        }
                        else
                        {
                            if (rs.NZFieldValueString("Location") == "")
                            {
                                //do nothing
                            }
                            else
                            {
                                //We have both a location string and an address from the customers file: combine the two
                                oQuoteDetail.Location = oQuoteDetail.Location + " " + rs.NZFieldValueString("Location");
                            }
                        }
                        oQuoteDetail.LocationNumber = rs.NZFieldValueString("CustomerNumber");
                        oQuoteDetail.LocationName = rs.NZFieldValueString("CustomerName");
                        oQuoteDetail.SyncLocationAddress = true;
                        oQuoteDetail.Address = rs.FieldValueString("Address");
                        oQuoteDetail.City = rs.FieldValueString("City");
                        oQuoteDetail.State = rs.FieldValueString("State");
                        oQuoteDetail.Zip = rs.FieldValueString("Zip");
                        oQuoteDetail.Country = rs.FieldValueString("Country");
                        oQuoteDetail.TaxCodeID = rs.NZFieldValueInt("TaxCodeID");
                        oQuoteDetail.TaxCode = rs.NZFieldValueString("TaxCode");

                        ReSyncEquipmentMeters(oQuoteDetail, oQContract, i);
                    }
                    // Results are closed whether or not the query succeeded.
                    DG.DB.Connection.CloseResults(rs); rs = null;

                    sql = null;
                }
            }
            #endregion

            #region Item
            // oComparison keeps the last successful item lookup. Any later line whose item text
            // equals its Item reuses those values without another query.
            oComparison = new CoSCQContractDetail();
            for (int i = 0; i < this.Count; i++)
            {
                CoSCQContractDetail oQuoteDetail = this[i];

                //Item
                if (oQuoteDetail.Item.Length > 0 && oQuoteDetail.ItemID == Basic.IDNull && oQuoteDetail.EquipmentID == DG.DB.Utils.Basic.IDNull)
                {
                    SQLString sql = null;
                    Results rs = null;

                    // Only lines with item text but neither ItemID nor EquipmentID get here.
                    bRetcode = false;

                    // Compares against the Item value returned by the last successful lookup. A
                    // failed lookup leaves the cached values unchanged, so the same text is
                    // queried again for the next line.
                    if (oComparison.Item != oQuoteDetail.Item)
                    {
                        sql = new SQLString();

                        sql.Append(@"SELECT i.ItemID, i.Item, i.Description [ItemDesc], m.ModelID, m.Model, ma.MakeID, ma.Make, i.Serialized, ec.EquipmentCodeID, ec.EquipmentCode, mc.ModelCategoryID, mc.ModelCategory ");
                        sql.Append(@" FROM ICItems i ");
                        sql.Append(@"     INNER JOIN ICModels m ON m.ModelID = i.ModelID");
                        sql.Append(@"     INNER JOIN ICModelCategories mc ON mc.ModelCategoryID = m.ModelCategoryID");
                        sql.Append(@"     INNER JOIN ICMakes ma ON ma.MakeID = m.MakeID");
                        sql.Append(@"     LEFT JOIN ICEquipmentCodes ec ON ec.EquipmentCodeID = i.EquipmentCodeID");
                        sql.Append(@" WHERE i.Item = [@Item]");
                        sql.addString("@Item", oQuoteDetail.Item);

                        if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                        {
                            bRetcode = true;
                            bRetcodeForMethod = true;

                            oComparison.ItemID = rs.FieldValueInt("ItemID");
                            oComparison.Item = rs.FieldValueString("Item");
                            oComparison.ItemDesc = rs.FieldValueString("ItemDesc");
                            oComparison.ModelID = rs.FieldValueInt("ModelID");
                            oComparison.MakeID = rs.FieldValueInt("MakeID");
                            oComparison.Model = rs.FieldValueString("Model");
                            oComparison.Make = rs.FieldValueString("Make");
                            oComparison.ItemSerialized = rs.FieldValueBool("Serialized");
                            oComparison.ItemEquipmentCodeID = rs.NZFieldValueInt("EquipmentCodeID");
                            oComparison.ItemEquipmentCode = rs.NZFieldValueString("EquipmentCode");
                            oComparison.ModelCategoryID = rs.NZFieldValueInt("ModelCategoryID");
                            oComparison.ModelCategory = rs.NZFieldValueString("ModelCategory");
                        }
                        DG.DB.Connection.CloseResults(rs); rs = null;
                    }
                    else
                    {
                        bRetcode = true;
                    }
                    // Copies the item fields onto the line, marks it dirty and resyncs its meters.
                    // For a line without equipment, the meters then come from the new ModelID.
                    if (bRetcode == true)
                    {
                        oQuoteDetail.ItemID = oComparison.ItemID;
                        oQuoteDetail.Item = oComparison.Item;
                        oQuoteDetail.ItemDesc = oComparison.ItemDesc;
                        oQuoteDetail.ItemSerialized = oComparison.ItemSerialized;
                        oQuoteDetail.ModelID = oComparison.ModelID;
                        oQuoteDetail.Model = oComparison.Model;
                        oQuoteDetail.MakeID = oComparison.MakeID;
                        oQuoteDetail.Make = oComparison.Make;
                        oQuoteDetail.ItemEquipmentCodeID = oComparison.ItemEquipmentCodeID;
                        oQuoteDetail.ItemEquipmentCode = oComparison.ItemEquipmentCode;
                        oQuoteDetail.ModelCategoryID = oComparison.ModelCategoryID;
                        oQuoteDetail.ModelCategory = oComparison.ModelCategory;
                        oQuoteDetail.IsDirty = true;
                        ReSyncEquipmentMeters(oQuoteDetail, oQContract, i);
                    }

                    rs = null;
                    sql = null;
                }
            }
            #endregion

            #region Location
            // Uses the same caching as the item pass, keyed on LocationNumber. Location results
            // change only name, address and tax fields, so the line is neither marked dirty nor
            // resynced.
            oComparison = new CoSCQContractDetail();
            for (int i = 0; i < this.Count; i++)
            {
                CoSCQContractDetail oQuoteDetail = this[i];

                //Location
                if (oQuoteDetail.LocationNumber.Length > 0 && oQuoteDetail.LocationID == Basic.IDNull)
                {
                    SQLString sql = null;
                    Results rs = null;

                    bRetcode = false;

                    if (oComparison.LocationNumber != oQuoteDetail.LocationNumber)
                    {
                        sql = new SQLString();

                        sql.Append(@"SELECT loc.CustomerID [LocationID], loc.CustomerName, loc.CustomerNumber, loc.Address, loc.City, loc.State, loc.Zip, loc.Country, loc.TaxCodeID, tc.Description [TaxCode]");
                        sql.Append(@" FROM ARCustomers loc ");
                        sql.Append(@"     LEFT JOIN ShTaxCodes tc ON tc.TaxCodeID = loc.TaxCodeID");
                        sql.Append(@" WHERE loc.CustomerNumber = [@CustomerNumber]");
                        sql.addString("@CustomerNumber", oQuoteDetail.LocationNumber);

                        if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                        {
                            bRetcode = true;
                            bRetcodeForMethod = true;

                            oComparison.LocationID = rs.FieldValueInt("LocationID");
                            oComparison.LocationNumber = rs.NZFieldValueString("CustomerNumber");
                            oComparison.LocationName = rs.NZFieldValueString("CustomerName");
                            oComparison.SyncLocationAddress = true;
                            oComparison.Address = rs.FieldValueString("Address");
                            oComparison.City = rs.FieldValueString("City");
                            oComparison.State = rs.FieldValueString("State");
                            oComparison.Zip = rs.FieldValueString("Zip");
                            oComparison.Country = rs.FieldValueString("Country");
                            oComparison.TaxCodeID = rs.NZFieldValueInt("TaxCodeID");
                            oComparison.TaxCode = rs.NZFieldValueString("TaxCode");
                        }
                        DG.DB.Connection.CloseResults(rs); rs = null;
                    }
                    else
                    {
                        bRetcode = true;
                    }
                    if (bRetcode == true)
                    {
                        oQuoteDetail.LocationID = oComparison.LocationID;
                        oQuoteDetail.LocationNumber = oComparison.LocationNumber;
                        oQuoteDetail.LocationName = oComparison.LocationName;
                        oQuoteDetail.SyncLocationAddress = true;
                        oQuoteDetail.Address = oComparison.Address;
                        oQuoteDetail.City = oComparison.City;
                        oQuoteDetail.State = oComparison.State;
                        oQuoteDetail.Zip = oComparison.Zip;
                        oQuoteDetail.Country = oComparison.Country;
                        oQuoteDetail.TaxCodeID = oComparison.TaxCodeID;
                        oQuoteDetail.TaxCode = oComparison.TaxCode;
                    }

                    rs = null;
                    sql = null;
                }
            }
            #endregion

            oComparison = null;

            // True if any pass got results. Cache reuse happens only after a success, so it never
            // changes the outcome.
            return bRetcodeForMethod;
        }

        //Searches out for matches on all fields with equipment number first
        //then serial number/Item for detail collection and returns the detail index
        //that can be used to get other values
        internal int FindDetail(string EquipmentNumber, string SerialNumber, string Item, string Make, string Model)
        {
            //First check Equipment Num matches in detail
            int i = 0;
            // A usable equipment number is tried first; an empty or "(Next)" number skips straight
            // to serial matching. Lines flagged Deleted never match.
            if (!string.IsNullOrEmpty(EquipmentNumber) && EquipmentNumber != "(Next)")
            {
                for (i = 0; i < this.Count; i++)
                {
                    if (this[i].EquipmentNumber == EquipmentNumber && !this[i].Deleted)
                    {
                        //match is found
                        return i;
                    }
                }
            }

            // Serial matching runs only when a serial number is given: first serial plus item,
            // then serial plus make and model. Each takes the lowest matching index; with no match
            // the method returns Consts.INDEX_INVALID.
            if (!string.IsNullOrEmpty(SerialNumber))
            {
                // check SerialNum-Item-Make-Model matches in detail

                //try check SerialNum-Item details first
                for (i = 0; i < this.Count; i++)
                {
                    if (this[i].SerialNumber == SerialNumber && this[i].Item == Item && !this[i].Deleted)
                    {
                        //match is found
                        return i;
                    }
                }

                //try check SerialNum-Make-Model details next
                for (i = 0; i < this.Count; i++)
                {
                    if (this[i].SerialNumber == SerialNumber && this[i].Make == Make && this[i].Model == Model && !this[i].Deleted)
                    {
                        //match is found
                        return i;
                    }
                }
            }

            //no matches found
            return Consts.INDEX_INVALID;
        }

        #region Support for restoring deleted meters

        //Search for a specific type of meter in the collection
        internal CoSCQContractDetailMeter FindMeter(int iDetailIndex, string p)
        {
            // Matches the meter type name case-insensitively, lowercasing with the current
            // culture. It returns the first of the line's meters with that type, or null.
            int i = 0;

            for (i = 0; i < this[iDetailIndex].Meters.Count; i++)
            {
                if (this.AllMeters[this[iDetailIndex].Meters[i]].MeterType.ToLower() == p.ToLower())
                {
                    return this.AllMeters[this[iDetailIndex].Meters[i]];
                }
            }

            //Out of for loop and nothing found - nothing to return
            return null;
        }

        #endregion


        /// <summary>
        /// Runs SC_QGetMeterReadings for each meter of line iDetailIndex that has no display yet
        /// (MeterDisplay 0), or for every meter when bOverride is set. It copies the reading date,
        /// display, estimate flag and override billing date from the first row. Returns the number
        /// of meters updated; a meter whose stored display is 0 counts as unset and is queried on
        /// every call.
        /// </summary>
        public int UpdateMeterReadings(int iDetailIndex, System.DateTime contractStart, int iType, bool bOverride)
        {
            int iRetcode = 0;
            CoSCQContractDetail cDetail = this[iDetailIndex];
            Results rs = null;
            CoSCQContractDetailMeter oDetailMeter = null;
            Command command = null;

            #region Meter Readings
            //If the item is linked up to an equipment, then search
            //  out known meter counts based on the contract start date
            //  for the equipment
            for (int j = 0; j < cDetail.Meters.Count; j++)
            {
                oDetailMeter = AllMeters[cDetail.Meters[j]];

                //Only perform this if no meter display is set yet or the caller asks to override it.
                if (oDetailMeter.MeterDisplay == 0 | bOverride)
                {
                    command = new Command();
                    command.SetProcedure("SC_QGetMeterReadings", 3);
                    command.AddDateTime("@ContractStartDate", contractStart);
                    command.AddID("@MeterID", oDetailMeter.MeterID);
                    command.AddInt("@Type", iType);
                    Connection.ExecuteCommandWithRs(command, out rs);
                    if (rs.HasMoreRecords())
                    {
                        oDetailMeter.ReadingDate = rs.FieldValueDateTime("ReadingDate");
                        oDetailMeter.MeterDisplay = rs.FieldValueDouble("Display");
                        oDetailMeter.ReadingIsEstimate = rs.FieldValueBool("IsEstimate");
                        oDetailMeter.OverrideBillingDate = rs.NZFieldValueDateTime("OverrideBillingDate");

                        iRetcode++;
                    }
                    // Closes each meter's Results before the next query.
                    Connection.CloseResults(rs);
                }
            }
            #endregion

            return iRetcode;
        }

        /// <summary>
        /// Checks line iDetailIndex against its source sales-order bin or configured quote detail
        /// through SC_QContract_UpdateFromSourceTransactions. It returns true with a new detail,
        /// not added to the collection, in oDetail when the first row's serial number or quantity
        /// differs from the line. TempIndex points back to the line. Lines with neither source ID
        /// return false with oDetail null, and the collection itself is never changed here.
        /// </summary>
        internal bool UpdateFromSourceTransactions(int iDetailIndex, out CoSCQContractDetail oDetail)
        {
            bool bRetVal = false;
            CoSCQContractDetail cDetail = this[iDetailIndex];
            Results rs = null;

            oDetail = null;

            if (cDetail.SODetailBinID != Basic.IDNull || cDetail.ConfigQuoteDetailID != Basic.IDNull)
            {
                Command command = new Command();
                command.SetProcedure("SC_QContract_UpdateFromSourceTransactions", 1);
                command.AddID("@vi_ConfigQuoteDetailID", cDetail.ConfigQuoteDetailID);
                command.AddID("@vi_SODetailBinID", cDetail.SODetailBinID);
                Connection.ExecuteCommandWithRs(command, out rs);
                if (rs.HasMoreRecords())
                {
                    //serial number from source txn record does not match contract line
                    //or quantity is different and should be all or nothing
                    if (cDetail.SerialNumber != rs.NZFieldValueString("SerialNumber") || cDetail.Quantity != rs.FieldValueDouble("Quantity"))
                    {
                        oDetail = new CoSCQContractDetail();
                        oDetail.SerialNumber = rs.NZFieldValueString("SerialNumber");
                        oDetail.TempIndex = iDetailIndex;
                        oDetail.SONumber = rs.NZFieldValueString("SONumber");
                        oDetail.InvoiceNumber = rs.NZFieldValueString("InvoiceNumber");
                        oDetail.SODetailBinID = rs.NZFieldValueID("SODetailBinID");
                        oDetail.FulfillDetailBinID = rs.NZFieldValueID("FulfillDetailBinID");
                        oDetail.Quantity = rs.FieldValueDouble("Quantity");
                        // A source quantity of 0 marks the line for removal; any other difference
                        // is reported as an update.
                        if (oDetail.Quantity == 0)
                        {
                            oDetail.TempAction = "Remove";
                        }
                        else
                        {
                            oDetail.TempAction = "Update";
                        }
                        bRetVal = true;
                    }
                }
            }

            return bRetVal;
        }

        #endregion
    }
    #endregion
}
