/*
 * Keeps a contract's meter groups in load order and saves them together. Load builds one group per
 * result row without marking anything dirty. Save runs each group's own Save inside one
 * transaction when the collection is dirty. Groups are never taken out of the list by RemoveMe or
 * DeleteAll, only flagged Deleted, so the group indexes stored on meters stay valid. The dirty
 * flag goes from false to true through Add, RemoveMe or a member group's IsDirty setter, and
 * nothing here clears it.
 */
namespace eaAddIns
{
    using System;
    
    using DG.DB;
    using DG.Utils;

    public class CoSCQContractMeterGroups : DG.Utils.ICoCollection<CoSCQContractMeterGroup>
    {
        private const string ME_NAME = "CoSCQContractMeterGroups";
        private CoCollection<CoSCQContractMeterGroup> _colContractMeterGroups = new DG.Utils.CoCollection<CoSCQContractMeterGroup>();

        private bool _bIsDirty;

        public int Count
        {
            get
            {
                return this._colContractMeterGroups.Count;
            }
        }

        /// <summary>
        /// Groups from iStartingIndex on that have no meters are passed to RemoveMe, which flags
        /// them Deleted but leaves them in the list, so the loop index stays valid. An already
        /// deleted empty group is passed again, and that still marks this collection dirty.
        /// </summary>
        public void RemoveOrphans(CoSCQContract oContract, int iStartingIndex)
        {
            for (int i = iStartingIndex; i < this._colContractMeterGroups.Count; i++)
            {
                if (this._colContractMeterGroups[i].Meters.Count == 0)
                {
                    this.RemoveMe(i, oContract);
                }
            }
        }


        public bool AtLeaseOneNonDeletedExists
        {
            get
            {
                bool bRetVal = false;
                bRetVal = false;

                for (int i = 0; i < this._colContractMeterGroups.Count; i++)
                {
                    if (this._colContractMeterGroups[i].Deleted == false)
                    {
                        bRetVal = true;
                        break;
                    }
                }

                return bRetVal;
            }
        }

        /// <summary>
        /// True only for a group that is both not deleted and set to UseOverages; an empty
        /// collection gives false.
        /// </summary>
        public bool AtLeaseOneNonDeletedUseOverageMeterGroupExists
        {
            get
            {
                bool bRetVal = false;
                bRetVal = false;

                for (int i = 0; i < this._colContractMeterGroups.Count; i++)
                {
                    CoSCQContractMeterGroup oMeterGroup = this._colContractMeterGroups[i];

                        if (oMeterGroup.Deleted == false && oMeterGroup.UseOverages == true)
                    {
                        bRetVal = true;
                        break;
                    }
                }

                return bRetVal;
            }
        }

        #region ICoCollection Implementation..

        /// <summary>
        /// Runs from the last index down so that removing by index never shifts an item not yet
        /// visited. It does not set the dirty flag.
        /// </summary>
        public void Clear()
        {
            for (int i = this._colContractMeterGroups.Count-1; i >= 0; i--)
            {
                this._colContractMeterGroups[i].Clear();
                this._colContractMeterGroups.Remove(i);
            }
        }

        /// <summary>
        /// Each group reads the current row, is added with bIsDirty false, and then the cursor
        /// advances. The result set is closed here only when an exception occurs, before it is
        /// rethrown.
        /// </summary>
        public void Load(Results rs)
        {
            CoSCQContractMeterGroup oMeterGroup = null;

            try
            {
                if (rs != null)
                {
                    while (rs.HasMoreRecords())
                    {
                        oMeterGroup = new CoSCQContractMeterGroup();
                        oMeterGroup.Load(rs);
                        this.Add(oMeterGroup, false);
                        oMeterGroup = null;
                        rs.MoveNext();
                    }
                }
            }
            catch (Exception ex)
            {
                DG.DB.Connection.CloseResults(rs);
                DG.Exceptions.Utils.ReissueException(ex);
            }
        }

        /// <summary>
        /// Each group's Save also checks its own IsDirty, so clean groups are skipped even inside
        /// this loop. Any failure rolls back and rethrows.
        /// </summary>
        public void Save(int lQContractID)
        {
            bool bTransactionStarted = false;

            try
            {
                if (this.GetIsDirty())
                {
                    DG.DB.Connection.BeginTrans("CoSCQContractMeterGroups.Save", ref bTransactionStarted);

                    for (int i = 0; i < this._colContractMeterGroups.Count; i++)
                    {
                        this._colContractMeterGroups[i].Save(lQContractID);
                    }

                    DG.DB.Connection.CommitTrans ("CoSCQContractMeterGroups.Save", ref bTransactionStarted);
                }
            }
            catch(Exception ex)
            {
                DG.DB.Connection.RollbackTrans("CoSCQContractMeterGroups.Save", bTransactionStarted);
                DG.Exceptions.Utils.ReissueException(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Each group whose Deleted value changes sets its own IsDirty, and that marks this
        /// collection dirty through its parent link.
        /// </summary>
        public void DeleteAll()
        {
            for (int i = this._colContractMeterGroups.Count - 1; i >= 0; i--)
            {
                this._colContractMeterGroups[i].Deleted = true;
            }
        }


        public int Add(CoSCQContractMeterGroup Item, bool bIsDirty)
        {
            // The parent is set before the group is stored, so later setter changes on the group
            // reach this collection's dirty flag.
            Item.Parent = this;
            if (bIsDirty)
                this.SetIsDirty (true);
            
            return this._colContractMeterGroups.Add(Item);
        }

        public int Add(CoSCQContractMeterGroup Item)
        {
            // Adding through this overload always counts as a change and marks the collection
            // dirty.
            return this.Add(Item, true);
        }

        public int Add(CoSCQContractMeterGroup Item, string sKey)
        {
            throw new System.NotImplementedException("Add with key not implemented.");
        }

        public void ChangeKey(string sOldKey, string sNewKey)
        {
            throw new System.NotImplementedException("Change key not implemented.");
        }

        public CoSCQContractMeterGroup this[int i]
        {
            get
            {
                return this._colContractMeterGroups[i];
            }
        }

        /// <summary>
        /// Throws because removal needs the contract to find member meters; callers must use
        /// RemoveMe.
        /// </summary>
        public void Remove(int index)
        {
            throw new System.ApplicationException("Please Use RemoveMe");
        }

        /// <summary>
        /// Walks the group's Meters list from the end because MeterRemove deletes entries during
        /// the loop. For example, Meters [4, 7] first unlinks AllMeters[7], leaving [4], then
        /// AllMeters[4], leaving the list empty.
        /// </summary>
        public void RemoveMe(int index, CoSCQContract oContract)
        {
            this.SetIsDirty (true);

            CoSCQContractMeterGroup oMeterGroup = this._colContractMeterGroups[index];
            for (int iMeterIndex = oMeterGroup.Meters.Count - 1; iMeterIndex >= 0; iMeterIndex--)
            {
                CoSCQContractDetailMeter oMeter = oContract.Details.AllMeters[oMeterGroup.Meters[iMeterIndex]];
                oMeterGroup.MeterRemove (oMeter, oMeterGroup.Meters[iMeterIndex]);
            }

            oMeterGroup.Deleted = true;
            oMeterGroup = null;
        }

        public bool GetIsDirty()
        {
            return this._bIsDirty;
        }

        /// <summary>
        /// Internal so that a member group's IsDirty setter can call it. Passing false while clean
        /// leaves the flag false.
        /// </summary>
        internal void SetIsDirty(bool bIsDirty)
        {
            if (this._bIsDirty == false)    //We only go from false to true, not the other way around
                this._bIsDirty = bIsDirty;
        }

        #endregion
    }
}
