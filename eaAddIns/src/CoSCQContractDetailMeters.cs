/*
 * Holds the meters of one meter type on a contract detail. Load reads them from a result set,
 * checks each row against the contract's details and meter groups, and registers each meter with
 * its detail and, when it has one, its meter group. The position a meter takes in this list is
 * passed to the detail and group through MeterAdd, so the indexes those objects keep point into
 * this list. Removing meters only flags them Deleted and sets the dirty flag, which goes from
 * false to true and never back. Save writes every meter in one transaction when that flag is set.
 */
namespace eaAddIns
{
    using System;
    using DG.DB;
    using DG.EA.BL;
    using DG.Exceptions;
    using DG.Utils;

    /// <summary>
    /// This class holds a collection of meters that are associated to a meter type
    /// which is to be assigned to a contract detail.
    /// </summary>
    public class CoSCQContractDetailMeters : ICoDirtyable, DG.Utils.ICoCollection<CoSCQContractDetailMeter>
    {
        private const string ME_NAME = "CoSCQContractDetailMeters";
        /// <summary>
        /// Backing list for the _colMeters property, which creates it on first read, so members
        /// never see null through the property.
        /// </summary>
        private CoCollection<CoSCQContractDetailMeter> _m_colMeters;

        public CoSCQContractDetailMeters()
        {
            // Leaves the field null on purpose, so the property getter builds an empty collection
            // on first use.
            this._colMeters = null;
        }

        private CoCollection<CoSCQContractDetailMeter> _colMeters
        {
            get
            {
                if (this._m_colMeters == null)
                {
                    this._m_colMeters = new CoCollection<CoSCQContractDetailMeter>();
                }
                return this._m_colMeters;
            }
            set //CoCollection<CoSCQContractDetailMeter>
            {
                this._m_colMeters = value;
            }
        }

        /// <summary>
        /// A null rs returns with nothing added. oContract must already have its Details and
        /// ContractMeterGroups filled, because each row indexes into them. A mismatch throws
        /// AssertionFailedException, and meters read before the bad row stay in the list.
        /// </summary>
        public void Load(Results rs, CoSCQContract oContract)
        {
            CoSCQContractDetailMeter oMeter;
            int nDetailIndex;
            int nGroupIndex;
            
            if(rs == null)   return;

            while (rs.HasMoreRecords())
            {
                oMeter = new CoSCQContractDetailMeter();
                
                oMeter.LoadingClass = true; //We need this to prevent siganling for ischanged

                oMeter.QContractDetailMeterID = rs.FieldValueID("QContractDetailMeterID");
                oMeter.QContractDetailID = rs.FieldValueInt("QContractDetailID");
                oMeter.QContractMeterGroupID = rs.NZFieldValueInt("QContractMeterGroupID");
                oMeter.EquipmentID = rs.NZFieldValueInt("EquipmentID");
                oMeter.ExpectedMonthlyVolume = rs.FieldValueDouble("ExpectedMonthlyVolume");
                oMeter.MeterID = rs.NZFieldValueInt("MeterID");
                oMeter.MeterType = rs.FieldValueString("MeterType");
                oMeter.MeterTypeID = rs.NZFieldValueInt("MeterTypeID");
                oMeter.SequentialMeter = rs.NZFieldValueBool("SequentialMeter");
                oMeter.ReadingDate = rs.NZFieldValueDateTime("StartMeterReadingDate");
                oMeter.OverrideBillingDate = rs.NZFieldValueDateTime("StartMeterReadingOverrideBillingDate");
                oMeter.MeterDisplay = rs.NZFieldValueDouble("StartMeterReadingDisplay");
                // The estimate flag arrives as a number, and only exactly 1.0 counts as an
                // estimate; 0 or 2 both give false.
                oMeter.ReadingIsEstimate = ((rs.NZFieldValueDouble("StartMeterReadingIsEstimate")) == 1.0);
                oMeter.Active = true;
                oMeter.Parent = this;

                //If we re-arrange the sort order in the db sproc, we will need to remap this
                nDetailIndex = rs.FieldValueInt("QContractDetailIndex") - 1;
                // The row indexes are one-based and are turned into zero-based positions, so
                // QContractDetailIndex 3 selects Details[2]. A group index that ends up equal to
                // Consts.INDEX_INVALID means the meter has no group, and the group check and group
                // registration are skipped.
                nGroupIndex = rs.NZFieldValueInt("QContractMeterGroupIndex") - 1;

                // Each meter's equipment must match the detail it is attached to; otherwise
                // loading stops with an exception.
                if (oMeter.EquipmentID != oContract.Details[nDetailIndex].EquipmentID)
                {
                    throw new AssertionFailedException("EquipmentID on meter does not match the associated EquipmentID on Contract Detail");
                }
                if (nGroupIndex != Consts.INDEX_INVALID)
                {
                    if (oMeter.QContractMeterGroupID != oContract.ContractMeterGroups[nGroupIndex].ID)
                    {
                        throw new AssertionFailedException("MeterGroupID on meter does not match the associated MeterGroupID on Contract Meter Group");
                    }
                }

                oMeter.LoadingClass = false; //We need this to prevent siganling for ischanged 
                // Passes false so that loading existing rows does not mark the collection dirty.
                this.Add(oMeter, false, oContract.Details[nDetailIndex], oContract, nDetailIndex, nGroupIndex);
                oMeter = null;
                rs.MoveNext();
            }
        }

        /// <summary>
        /// The current Count is read before the append on the last line and passed to the detail
        /// and group as the meter's index, so the index they record is the position Item takes in
        /// this list. A group index equal to Consts.INDEX_INVALID skips the group.
        /// </summary>
        public int Add(CoSCQContractDetailMeter Item, bool bIsDirty, CoSCQContractDetail oDetail, CoSCQContract oContract, int iDetailIndex, int iGroupIndex)
        {
            if (bIsDirty)
                this.IsDirty = true;

            Item.Parent = this;
            oDetail.MeterAdd(iDetailIndex, Item, this._colMeters.Count);
            if (iGroupIndex != Consts.INDEX_INVALID)
            {
                oContract.ContractMeterGroups[iGroupIndex].MeterAdd(iGroupIndex, Item, this._colMeters.Count);
            }
            return this._colMeters.Add(Item);
        }

        /// <summary>
        /// Throws, so callers must use the six-argument Add, which links the meter to its detail
        /// and group.
        /// </summary>
        public int Add(CoSCQContractDetailMeter Item)
        {
            throw new System.NotImplementedException("Simple Add is not implemented.");
        }

        public int Add(CoSCQContractDetailMeter Item, string sKey)
        {
            throw new System.NotImplementedException("Add with key not implemented.");
        }

        public void ChangeKey(string sOldKey, string sNewKey)
        {
            throw new System.NotImplementedException("Change key not implemented.");
        }

        public CoSCQContractDetailMeter this[int i]
        {
            get
            {
                return this._colMeters[i];
            }
        }

        /// <summary>
        /// Marks the CoSCQContractDetailMeter at the specified index for deletion
        /// and signals a change for the CoSCQContractMeterGroup.
        /// </summary>
        /// <param name="index"></param>
        public void Remove(int index)
        {
            // The meter is not taken out of the list. It is unlinked from its detail and group and
            // flagged Deleted, so the indexes other objects hold for later meters stay valid.
            this.IsDirty = true;
            CoSCQContractDetailMeter oMeter = this._colMeters[index];
            this._colMeters[index].QContractDetail.MeterRemove (oMeter,index);

            
            // Group unlinking only happens when the meter has a group. A group left with no meters
            // is flagged Deleted and dirty, and through its IsDirty setter this also marks the
            // groups collection dirty.
            if(oMeter.QContractMeterGroupIndex != DG.Utils.Consts.INDEX_INVALID )
            {
                CoSCQContractMeterGroup oContractMeterGroup = oMeter.QContractMeterGroup;
                oContractMeterGroup.MeterRemove (oMeter,index);
                
                if (oContractMeterGroup.Meters.Count == 0)
                {
                    oContractMeterGroup.Deleted = true;
                    oContractMeterGroup.IsDirty = true;
                }
                oContractMeterGroup = null;
            }

            // A meter flagged here still counts in Count but not in NonDeletedCount; Save handles
            // the deletion.
            oMeter.Deleted = true;

            oMeter = null;
        }

        public int Count
        {
            get
            {
                return this._colMeters.Count;
            }
        }


        /// <summary>
        /// Counts meters not flagged Deleted; for example, 5 meters with 2 removed gives 3.
        /// </summary>
        public int NonDeletedCount
        {
            get
            {
                int nRetVal = 0;

                for (int i = 0; i < this._colMeters.Count; i++)
                {
                    if (this._colMeters[i].Deleted == false)
                        nRetVal++;
                }

                return nRetVal;
            }
        }

        /// <summary>
        /// Returns true at the first meter not flagged Deleted, and false for an empty list.
        /// </summary>
        public bool AtLeaseOneNonDeletedExists
        {
            get
            {
                bool bRetVal = false;

                for (int i = 0; i < this._colMeters.Count; i++)
                {
                    if (this._colMeters[i].Deleted == false)
                    {
                        bRetVal = true;
                        break;
                    }
                }

                return bRetVal;
            }
        }

        private bool _bIsDirty;
        /// <summary>
        /// Nothing in this class can reset _bIsDirty, so once it is true the collection reports
        /// dirty for the rest of its life, even after Save.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this._bIsDirty;
            }
            set //bool
            {
                if (this._bIsDirty == false)    //We only change it from false to true.  We don't change it from true to false
                    this._bIsDirty = value;
            }
        }

        //We get called by the CoSCQContractDetails class
        public void Save(int iQContractID)
        {
            // Does nothing unless dirty. bTransactionStarted is passed by reference to BeginTrans
            // and CommitTrans, and by value to RollbackTrans when any meter's Save throws.
            bool bTransactionStarted = false;

            try
            {
                if (this._bIsDirty)
                {
                    DG.DB.Connection.BeginTrans("CoSCQContractDetailMeters.Save", ref bTransactionStarted);
                    CoSCQContractDetailMeter oMeter;

                    for (int i = 0; i < this._colMeters.Count; i++)
                    {
                        oMeter = this._colMeters[i];
                        // Every meter, deleted or not, has its QContractMeterGroupID set to 0 and
                        // is then saved with the contract ID.
                        oMeter.QContractMeterGroupID = 0;
                        oMeter.Save(iQContractID);
                    }

                    DG.DB.Connection.CommitTrans("CoSCQContractDetailMeters.Save", ref bTransactionStarted);
                }
            }
            catch (Exception ex)
            {
                // Rolls back first and then rethrows through ReissueException, so the caller still
                // sees the failure.
                DG.DB.Connection.RollbackTrans("CoSCQContractDetailMeters.Save", bTransactionStarted);
                DG.Exceptions.Utils.ReissueException(ex);
            }
            finally
            {
            }
        }

        public void DeleteAll()
        {
            //We are being asked to delete all the meters because the user
            //is removing the meter type from the parent contract detail. We are doing a mass delete 
            for (int i = 0; i < this._colMeters.Count; i++)
                this._colMeters[i].Deleted = true;  //Save takes care of deleting anything marked for deletion when the contract and contract details are saved
            
            // Without this flag, Save would skip the meters that were just marked.
            this.IsDirty = true;
        }

        public void Clear()
        {
            // Empties the list without setting the dirty flag and without unlinking meters from
            // their details or groups.
            this._colMeters.Clear();
        }
    }
}
