/*
 * Represents one contract meter group: its overage, credit and base-amount settings, plus the
 * meters assigned to it. Most property setters set IsDirty when the value changes, and that pushes
 * the dirty state up to the parent CoSCQContractMeterGroups. Load fills the fields directly from a
 * result row without marking anything dirty. Save inserts, updates or deletes the row depending on
 * Deleted and ID. Member meters are tracked as indexes into the detail meters collection, with
 * their expected volumes summed. SetCoveredCopiesBaseMultiplier relates the base and overage
 * billing cycle lengths, counting a month as 30 days.
 */
namespace eaAddIns
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    
    using DG.DB;
    using DG.EA.BL;
    using DG.Utils;

    /// <summary>
    /// The MeterGroup (formerly Distribution) is where the Basic information for the contract is held. Many of these objects
    /// hold collections of individual Meters that are associated to specific equipment items. 
    /// This is a named, odd duck.
    /// </summary>
    public class CoSCQContractMeterGroup : ICoDirtyable, ICoCollectable, IClonableObject
    {
        private const string ME_NAME = "CoSCQContractMeterGroup";
        
        /// <summary>
        /// Reset at the start of each Save and, on insert, set to the new row ID returned by
        /// ExecuteStatement.
        /// </summary>
        public int QContractMeterGroupID_Temp = DG.DB.Utils.Basic.IDNull;
        
        private int _lQContractID;
        private int _lID;

        //We still allow the '*' and the .Copies coding for a name
        //Letters of the Alphabet ONLY at signify Groupings
        //weird things might happen... like a meter group becomes part of another group
        //but it should work.
        private string _sContractMeterGroup = string.Empty;
        private string _sDescription = string.Empty;
        //If this meter group counts for expiration...
        private bool _bApplyToExpiration;
        
        private bool _bUseOverages = true;
        //If false, we do not count for overages, since we don't use overages
        private int _lOverageMethodID = DG.DB.Utils.Basic.IDNull;
        /// <summary>
        /// Filled only by Load; Save does not write it and Assign does not copy it.
        /// </summary>
        public string OverageMethod = "";
        //Overage calc type, Overage or Credit
        private int _lOverageTypeID;
        private double _dblCoveredCopies;
        private double _dblCreditRate;
        private double _dOverageRate;
        private string _strOverageType = string.Empty;
        private bool _bBillMeterGroupBaseAmount;
        private double _dBaseRatePerCopy;
        private int _iRoundBaseAmountDigits = 2;  //By default the base amount is rounded to the nearest penny
        private double _dBaseAmount;
        private int _lBaseDistID = DG.DB.Utils.Basic.IDNull;
        private string _strBaseDist = string.Empty;
        
        private bool _bDeleted;

        //This is a transferable variable for storing the sum of associated meters
        public double ExpectedMonthlyVolume;
        /// <summary>
        /// Both multipliers are written only by SetCoveredCopiesBaseMultiplier and stay 0 until it
        /// is called.
        /// </summary>
        public double CoveredCopiesBaseMultiplier;
        public double CoveredCopiesBaseMultiplierReverse;
        private bool _bIsDirty;
        private CoSCQContractMeterGroups _oParent;
        
        /// <summary>
        /// Holds positions in the detail meters collection, not database IDs.
        /// CoSCQContractMeterGroups.RemoveMe uses them as indexes into the contract's
        /// Details.AllMeters.
        /// </summary>
        public List<int> Meters = new List<int>();
        public int AccumCopies;

        private int _lOverageBillingCycleID = DG.DB.Utils.Basic.IDNull;
        /// <summary>
        /// Cached cycle used by OverageBillingCycle, reloaded when its ID no longer matches
        /// OverageBillingCycleID.
        /// </summary>
        private CoSCBillingCycle _oOverageCycle;

        ~CoSCQContractMeterGroup()
        {
            this._oParent = null;
        }

        public CoSCQContractMeterGroups Parent
        {
            get
            {
                return this._oParent;
            }
            set
            {
                this._oParent = value;
            }
        }

        /// <summary>
        /// Unlike the collections' flags, this one can be set back to false. Only setting true is
        /// forwarded to the parent's SetIsDirty, and only when a parent is set.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this._bIsDirty;
            }
            set //bool
            {
                this._bIsDirty = value;

                if (this._oParent != null)
                {
                    if (value == true)
                        this._oParent.SetIsDirty (true); //If we get dirty, the parent gets dirty too
                }
            }
        }

        /// <summary>
        /// Setting a new value in either direction marks the group dirty; setting the same value
        /// does not.
        /// </summary>
        public bool Deleted
        {
            get
            {
                return this._bDeleted;
            }
            set //bool
            {
                if (value != this._bDeleted)
                    this.IsDirty = true;

                this._bDeleted = value;

            }
        }

        /// <summary>
        /// Changing the ID does not clear the cached cycle; the OverageBillingCycle getter notices
        /// the mismatch and reloads.
        /// </summary>
        public int OverageBillingCycleID 
        {
            get
            {
                return this._lOverageBillingCycleID;
            }
            set //int
            {
                if (value != this._lOverageBillingCycleID)
                {
                    this._lOverageBillingCycleID = value;
                    this.IsDirty = true;
                }
            }
        }
        
        public CoSCBillingCycle OverageBillingCycle  //Read Only
        {
            get
            {
                //you could have passed a zero into the Load, so check for it
                CoSCBillingCycle oCycle = null;

                // With a positive ID, the cycle is loaded once and kept. If the ID later changes,
                // for example from 4 to 7, the cached ID 4 no longer matches and a fresh cycle is
                // loaded for 7.
                if (this.OverageBillingCycleID > 0)
                {
                    if(_oOverageCycle == null)
                    {
                        _oOverageCycle = new CoSCBillingCycle();  //exists for the life of the gridcontractmeters
                        _oOverageCycle.Load (this.OverageBillingCycleID);
                    }
                    else if (_oOverageCycle.ID != this.OverageBillingCycleID)
                    {
                        _oOverageCycle = null;
                        _oOverageCycle = new CoSCBillingCycle();  //exists for the life of the gridcontractmeters
                        _oOverageCycle.Load (this.OverageBillingCycleID);
                    }
                    oCycle = _oOverageCycle;
                }
                // if you want it to revert to the base cycle, don't forget to reset
                else if (_oOverageCycle != null)
                {
                    // An ID of 0 or less returns null whether or not a cycle is cached. The cache
                    // is kept, so going back to the same positive ID reuses it without a reload.
                    oCycle = null;
                }
                return oCycle;
            }
        }

        public string ContractMeterGroup
        {
            get
            {
                return this._sContractMeterGroup;
            }
            set //string
            {
				if (value != this._sContractMeterGroup)
					this.IsDirty = true;
				this._sContractMeterGroup = value;
            }
        }

        public string Description
        {
            get
            {
                return this._sDescription;
            }
            set //string
            {
				if (value != this._sDescription)
                    this.IsDirty = true;
				this._sDescription = value;
            }
        }

        public bool ApplyToExpiration
        {
            get
            {
                return this._bApplyToExpiration;
            }
            set //bool
            {
                if (value != this._bApplyToExpiration)
                    this.IsDirty = true;
                this._bApplyToExpiration = value;
            }
        }

        /// <summary>
        /// This is the total allowance in the case of overage calcs
        /// This is the Minimum Allowance in the case of credit calcs
        /// </summary>
        public double CoveredCopies
        {
            get
            {
                return this._dblCoveredCopies;
            }
            set //double
            {
				if (value != this._dblCoveredCopies)
					this.IsDirty = true;
				this._dblCoveredCopies = value;
            }
        }

        public double CreditRate
        {
            get
            {
                return this._dblCreditRate;
            }
            set //double
            {
				if (value != this._dblCreditRate)
					this.IsDirty = true;
				this._dblCreditRate = value;
            }
        }

        public int OverageMethodID
        {
            get
            {
                return this._lOverageMethodID;
            }
            set //string
            {
                if (value != this._lOverageMethodID)
                {
                    this.IsDirty = true;
                    this._lOverageMethodID = value;
                }
            }
        }

        /// <summary>
        /// This setter and OverageType's do not set IsDirty, so changing only these leaves the
        /// group clean and Save skips it.
        /// </summary>
        public int OverageTypeID
        {
            get
            {
                return this._lOverageTypeID;
            }
            set //string
            {
                this._lOverageTypeID = value;
            }
        }

        public string OverageType
        {
            get
            {
                return this._strOverageType;
            }
            set //string
            {
                this._strOverageType = value;
            }
        }

        public bool UseOverages
        {
            get
            {
                return this._bUseOverages;
            }
            set
            {
                if (value != this._bUseOverages)
                    this.IsDirty = true;

                this._bUseOverages = value;
            }
        }

        public int QContractID
        {
            get
            {
                return this._lQContractID;
            }
            set //int
            {
				if (value != this._lQContractID)
					this.IsDirty = true;
				this._lQContractID = value;
            }
        }

        public int ID
        {
            get
            {
                return this._lID;
            }
            set //int
            {
                if (value != this._lID)
                    this.IsDirty = true;
                this._lID = value;
            }
        }

        public double OverageRate
        {
            get
            {
                return this._dOverageRate;
            }
            set //double
            {
				if (value != this._dOverageRate)
					this.IsDirty = true;
				this._dOverageRate = value;
            }
        }

        public bool BillMeterGroupBaseAmount
        {
            get
            {
                return this._bBillMeterGroupBaseAmount;
            }
            set //int
            {
				if (value != this._bBillMeterGroupBaseAmount)
					this.IsDirty = true;
				this._bBillMeterGroupBaseAmount = value;
            }
        }

        public double BaseRatePerCopy
        {
            get
            {
                return this._dBaseRatePerCopy;
            }
            set //double
            {
				if (value != this._dBaseRatePerCopy)
					this.IsDirty = true;
				this._dBaseRatePerCopy = value;
            }
        }

        public double BaseAmount
        {
            get
            {
                return this._dBaseAmount;
            }
            set //double
            {
				if (value != this._dBaseAmount)
					this.IsDirty = true;
				this._dBaseAmount = value;
            }
        }

        public int RoundBaseAmountDigits
        {
            get
            {
                return this._iRoundBaseAmountDigits;
            }
            set //int
            {
                if (value != this._iRoundBaseAmountDigits)
                    this.IsDirty = true;

                this._iRoundBaseAmountDigits = value;
            }
        }

        public int BaseDistID
        {
            get
            {
                return this._lBaseDistID;
            }
            set //int
            {
                // The text lookup runs only when the ID changes. A positive ID reads the code from
                // SCContractBaseDistCodes, and 0 or less clears the text.
                if (value != this._lBaseDistID)
                {
                    this.IsDirty = true;
                    if (value > 0)
                    {
                        _strBaseDist = DG.DB.Connection.GetSingleDBValueString ("BaseDistributionCode", "SCContractBaseDistCodes", "BaseDistributionCodeID = " + value.ToString());
                    }
                    else
                    {
                        _strBaseDist = "";
                    }
                }
                this._lBaseDistID = value;
            }
        }

        /// <summary>
        /// Two groups are equal when QContractID, ID and the group name all match; rates, flags and
        /// meters are not compared.
        /// </summary>
        public bool Equal(CoSCQContractMeterGroup oRVal)
        {
            bool nRetVal = false;
            //QContractMeterGroupID pulled from the contract group meter construct is always the same.  Missed it
            if ((oRVal.QContractID == this.QContractID) && (oRVal.ID == this.ID) && (oRVal.ContractMeterGroup == this.ContractMeterGroup))
            {
                nRetVal = true;
            }

            return nRetVal;
        }

        /// <summary>
        /// Writes the backing fields directly, so no dirty propagation happens; the parent
        /// reference and the dirty flag are copied as values. The base-amount fields, BaseDistID,
        /// Deleted, OverageMethod, the meter list and the multipliers are not copied and keep this
        /// object's current values.
        /// </summary>
        public void Assign(CoSCQContractMeterGroup oRVal)
        {
            this._bApplyToExpiration = oRVal.ApplyToExpiration;
            this._lQContractID = oRVal.QContractID;
            this._sContractMeterGroup = oRVal.ContractMeterGroup;
            this._dblCoveredCopies = oRVal.CoveredCopies;
            this._dblCreditRate = oRVal.CreditRate;
            this._sDescription = oRVal.Description;
            this._lID = oRVal.ID;
            this._dOverageRate = oRVal.OverageRate;
            this._lOverageTypeID = oRVal.OverageTypeID;
            this._lOverageMethodID = oRVal.OverageMethodID;
            this._strOverageType = oRVal.OverageType;
            this._bUseOverages = oRVal.UseOverages;
            this._lOverageBillingCycleID = oRVal._lOverageBillingCycleID;
            this._oParent = oRVal.Parent;
            this._bIsDirty = oRVal.IsDirty;
        }

        /// <summary>
        /// The copy shares the source's parent but starts with an empty Meters list and a zero
        /// ExpectedMonthlyVolume, since Assign does not copy them.
        /// </summary>
        public object Clone()
        {
            CoSCQContractMeterGroup oRetVal = new CoSCQContractMeterGroup();
            oRetVal.Assign (this);
            return oRetVal;
        }
        
        public void Clear()
        {
            
        }



        /// <summary>
        /// Reads only the current row and does not advance rs; CoSCQContractMeterGroups.Load moves
        /// to the next row. The row's RoundBaseAmountDigits replaces the default of 2, and no dirty
        /// flag is set.
        /// </summary>
        public void Load(Results rs)
        {
            this._lID = rs.FieldValueInt("QContractMeterGroupID");
            this._lQContractID = rs.FieldValueInt("QContractID");
            this._sContractMeterGroup = rs.FieldValueString("QContractMeterGroup");
            this._sDescription = rs.FieldValueString("Description");
            this._bApplyToExpiration = rs.NZFieldValueBool("ApplyToExpiration");
            this._lOverageTypeID = rs.NZFieldValueInt("OverageTypeID");
            this._lOverageMethodID = rs.NZFieldValueInt("OverageMethodID");
            this.OverageMethod = rs.NZFieldValueString("OverageMethod");
            this._strOverageType = rs.NZFieldValueString("ContractOverageType");
            this._bUseOverages = rs.NZFieldValueBool("UseOverages");
            this._dblCoveredCopies = rs.NZFieldValueDouble("CoveredCopies");
            this._dblCreditRate = rs.NZFieldValueDouble("CreditRate");
            this._dOverageRate = rs.FieldValueDouble("OverageRate");
            this._bBillMeterGroupBaseAmount = rs.FieldValueBool("BillMeterGroupBaseAmount");
            this._dBaseRatePerCopy = rs.NZFieldValueDouble("BaseRatePerCopy");
            this._iRoundBaseAmountDigits = rs.NZFieldValueInt("RoundBaseAmountDigits");
            this._dBaseAmount = rs.NZFieldValueDouble("BaseAmount");
            this._lBaseDistID = rs.NZFieldValueInt("DistCodeID");
            this._lOverageBillingCycleID = rs.NZFieldValueInt ("OverageBillingCycleID");
        }

        //Save gets called by the MeterGroup collection which takes care of the transaction management
        //This function cannot be called individually anymore
        public void Save(int iQContractID)
        {
            bool bTransactionStarted = false;

            try
            {
                // Only dirty groups reach the database. A group that was created and then deleted,
                // with ID 0, only opens and commits the transaction. A deleted group with an ID
                // above 0 removes its row. Any other group is updated or inserted.
                if (this.IsDirty == true)
                {
                    //Make sure this is set to zero on the way back in
                    QContractMeterGroupID_Temp = DG.DB.Utils.Basic.IDNull;

                    DG.DB.Connection.BeginTrans("CoSCQContractMeterGroup.Save", ref bTransactionStarted);

                    if ((this.Deleted == true) && (this._lID == 0))
                    {
                        //nothing to do, it was created and then deleted
                    }
                    else if ((this.Deleted == true) && (this._lID > 0))
                    {
                        Delete();
                    }
                    else
                    {
                        DG.DB.SQLStatement oStmt = new DG.DB.SQLStatement();
                        oStmt.Reset("SCQContractMeterGroups");
                        // The contract ID comes from the parameter, not from _lQContractID, so the
                        // saved row always follows the caller's contract.
                        oStmt.addInt("QContractID", iQContractID);
                        oStmt.addString("QContractMeterGroup", this._sContractMeterGroup);
                        oStmt.addString("Description", this._sDescription);
                        oStmt.addDouble("CoveredCopies", this._dblCoveredCopies);
                        oStmt.addDouble("CreditRate", this._dblCreditRate);
                        oStmt.addBool("ApplyToExpiration", this._bApplyToExpiration);
                        oStmt.addZNInt("OverageTypeID", this._lOverageTypeID);
                        oStmt.addZNInt("OverageMethodID", this._lOverageMethodID);
                        oStmt.addBool("UseOverages", this._bUseOverages);
                        oStmt.addDouble("OverageRate", this._dOverageRate);
                        oStmt.addString("UpdatorID", DG.Environment.Common.AppUserName);
                        // LastUpdate is taken from the database server's GETDATE(), not from the
                        // client clock.
                        oStmt.addPreparedString("LastUpdate", "GETDATE()");
                        oStmt.addBool("BillMeterGroupBaseAmount", this._bBillMeterGroupBaseAmount);
                        oStmt.addDouble("BaseRatePerCopy", this._dBaseRatePerCopy);
                        oStmt.addInt("RoundBaseAmountDigits", this._iRoundBaseAmountDigits);
                        oStmt.addDouble("BaseAmount", this._dBaseAmount);
                        oStmt.addZNInt("DistCodeID", this._lBaseDistID);
                        oStmt.addZNInt ("OverageBillingCycleID", this.OverageBillingCycleID);

                        // An ID equal to IDNull means the row does not exist yet. The insert adds
                        // creator fields and stores the returned ID in _lID, so a later Save
                        // updates the row instead of inserting it again.
                        if (this._lID != DG.DB.Utils.Basic.IDNull)
                        {
                            oStmt.Where.Append("QContractMeterGroupID = [@QContractMeterGroupID]");
                            oStmt.Where.addInt("@QContractMeterGroupID", this._lID);
                            DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.Update, false);
                        }
                        else
                        {
                            oStmt.addString("CreatorID", DG.Environment.Common.AppUserName);
                            oStmt.addPreparedString("CreateDate", "GETDATE()");
                            QContractMeterGroupID_Temp = DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.Insert);
                            this._lID = this.QContractMeterGroupID_Temp;
                        }
                    }

                    DG.DB.Connection.CommitTrans ("CoSCQContractMeterGroup.Save", ref bTransactionStarted);
                }
            }
            catch(Exception ex)
            {
                // On any failure the transaction is rolled back only if it was started, and the
                // exception is rethrown.
                DG.DB.Connection.RollbackTrans("CoSCQContractMeterGroup.Save", bTransactionStarted);
                DG.Exceptions.Utils.ReissueException(ex);
            }
            finally
            {
            }
        }


        
        /// <summary>
        /// First clears the group ID on every detail-meter row that points at this group, then
        /// deletes the group row. The order ensures no meter row still refers to the group when it
        /// is removed. The same statement object is reused after Reset.
        /// </summary>
        private void Delete()
        {
            DG.DB.SQLStatement oStmt = new DG.DB.SQLStatement();

            //Clear out meter associations to this group before you try to delete
            oStmt.Reset ("SCQContractDetailMeters");
            oStmt.addZNInt ("QContractMeterGroupID", DG.DB.Utils.Basic.IDNull);
            oStmt.Where.Append ("QContractMeterGroupID = [@QContractMeterGroupID]");
            oStmt.Where.addInt ("@QContractMeterGroupID", this._lID);
            DG.DB.Connection.ExecuteStatement (oStmt, SQLStatement.StatementType.Update, false);

            // now delete the MeterGroup
            oStmt.Reset("SCQContractMeterGroups");
            oStmt.Where.Append("QContractMeterGroupID = [@QContractMeterGroupID]");
            oStmt.Where.addInt("@QContractMeterGroupID", this._lID);
            DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.Delete);
        }


        /// <summary>
        /// nMyIndex is this group's position in the groups collection, and nMeterIndex is the
        /// meter's position in the detail meters list. The group's own dirty flag is not touched.
        /// Example: adding meters of 1000 and 2500 gives ExpectedMonthlyVolume 3500.
        /// </summary>
        public void MeterAdd(int nMyIndex, CoSCQContractDetailMeter oMeter, int nMeterIndex)
        {
            this.Meters.Add(nMeterIndex);
            oMeter.QContractMeterGroup = this;
            oMeter.QContractMeterGroupIndex = nMyIndex;
            this.ExpectedMonthlyVolume = this.ExpectedMonthlyVolume + oMeter.ExpectedMonthlyVolume;
            oMeter.SetIsDirty(true);
        }

        /// <summary>
        /// Removes only the first entry equal to nMeterIndex. If there is none, the list stays as
        /// it is, but the volume is still subtracted and the meter still unlinked; for example,
        /// 3500 minus a 1000 meter leaves 2500.
        /// </summary>
        public void MeterRemove(CoSCQContractDetailMeter oMeter, int nMeterIndex)
        {
            for (int i = 0; i < this.Meters.Count; i++)
            {
                if (this.Meters[i] == nMeterIndex)
                {
                    this.Meters.RemoveAt(i);
                    break;
                }
            }

            this.ExpectedMonthlyVolume = this.ExpectedMonthlyVolume - oMeter.ExpectedMonthlyVolume;
            oMeter.QContractMeterGroup = null;
            oMeter.QContractMeterGroupIndex = DG.Utils.Consts.INDEX_INVALID;
            oMeter.SetIsDirty(true);
        }

        /// <summary>
        /// An empty string means nothing is missing. Each problem adds a message starting with
        /// "**", so a group with no overage method and no meters gives "**Missing overage
        /// method**Missing meters".
        /// </summary>
        public string GetStatus(CoSCQContract oContract)
        {
            string sStatus = "";

            if (this.OverageMethodID == DG.DB.Utils.Basic.IDNull)
            {
                sStatus = sStatus + "**Missing overage method";
            }
            if (this.OverageTypeID == DG.DB.Utils.Basic.IDNull)
            {
                sStatus = sStatus + "**Missing overage distribution code";
            }
            if (this.Meters.Count == 0)
            {
                sStatus = sStatus + "**Missing meters";
            }
            if ((this.BillMeterGroupBaseAmount == true) && (this.BaseDistID == DG.DB.Utils.Basic.IDNull))
            {
                sStatus = sStatus + "**Missing base distribution code";
            }

            return sStatus;
        }

        /// <summary>
        /// Builds its result the same way as GetStatus. The zero credit rate warning applies only
        /// when OverageMethodID is 3.
        /// </summary>
        public string GetWarnings(CoSCQContract oContract)
        {
            string sWarnings = "";
            
            if (this.OverageRate == 0)
            {
                sWarnings = sWarnings + "**Overage rate is zero";
            }
        
            if ((this.OverageMethodID == 3) && (this.CreditRate == 0))
            {
                sWarnings = sWarnings + "**Credit rate is zero";
            }

            if ((this.BillMeterGroupBaseAmount == true) && (this.BaseRatePerCopy == 0))
            {
                sWarnings = sWarnings + "**Base rate per copy is zero";
            }

            return sWarnings;
        }

        /// <summary>
        /// Compares cycle lengths in days, counting a month as 30 days, and always passes the
        /// shorter cycle first to CalcMultipliersForTwoCycles. Example: a 1-month base and a
        /// 3-month overage cycle give a multiplier of 1/3 and a reverse of 3. A 3-month base and a
        /// 1-month overage cycle get the same two numbers from the helper, then swapped, so the
        /// multiplier is 3 and the reverse 1/3.
        /// </summary>
        public void SetCoveredCopiesBaseMultiplier(int iBaseBillingCycleMonths, int iBaseBillingCycleDays, int iOverageBillingCycleMonths, int iOverageBillingCycleDays)
        {
            double dblCoveredCopiesBaseMultiplier = 0;
            double dblCoveredCopiesBaseMultiplierReverse = 0;
            
            if ((iBaseBillingCycleMonths * 30) + iBaseBillingCycleDays < (iOverageBillingCycleMonths * 30) + iOverageBillingCycleDays)
            {
                // overage cycle is longer than base cycle
                CalcMultipliersForTwoCycles(iBaseBillingCycleMonths,
                                    iBaseBillingCycleDays,
                                    iOverageBillingCycleMonths,
                                    iOverageBillingCycleDays,
                                    ref dblCoveredCopiesBaseMultiplier, ref dblCoveredCopiesBaseMultiplierReverse);
                this.CoveredCopiesBaseMultiplier = dblCoveredCopiesBaseMultiplier;
                this.CoveredCopiesBaseMultiplierReverse = dblCoveredCopiesBaseMultiplierReverse;
                return;
            }
            if ((iBaseBillingCycleMonths * 30) + iBaseBillingCycleDays > (iOverageBillingCycleMonths * 30) + iOverageBillingCycleDays)
            {
                // overage cycle is shorter than base cycle - the multiplier is the inverse of the larger cycle (and reverse is the opposite)
                CalcMultipliersForTwoCycles(iOverageBillingCycleMonths,
                                    iOverageBillingCycleDays,
                                    iBaseBillingCycleMonths,
                                    iBaseBillingCycleDays,
                                    ref dblCoveredCopiesBaseMultiplier, ref dblCoveredCopiesBaseMultiplierReverse);
                this.CoveredCopiesBaseMultiplier = dblCoveredCopiesBaseMultiplierReverse;
                this.CoveredCopiesBaseMultiplierReverse = dblCoveredCopiesBaseMultiplier;
                return;
            }
            // base and overage cycles are the same - multiplier is 1
            this.CoveredCopiesBaseMultiplier = 1;
            this.CoveredCopiesBaseMultiplierReverse = 1;
        }

        /// <summary>
        /// When the longer cycle is whole months and the shorter has no extra days, it returns the
        /// ratio of months; for example, 2 and 6 months give 0.333 and 3. Otherwise it uses day
        /// equivalents, so 15 days against 1 month gives 0.5 and 2.
        /// </summary>
        private void CalcMultipliersForTwoCycles(int iBaseBillingCycleMonths,
                                                    int iBaseBillingCycleDays,
                                                    int iOverageBillingCycleMonths,
                                                    int iOverageBillingCycleDays,
                                                    ref double dblCoveredCopiesBaseMultiplier,
                                                    ref double dblCoveredCopiesBaseMultiplierReverse)
        {
            if ((iBaseBillingCycleMonths * 30) + iBaseBillingCycleDays < (iOverageBillingCycleMonths * 30) + iOverageBillingCycleDays) 
            {
                // overage cycle is longer than base cycle

                if (iOverageBillingCycleMonths != 0 && iOverageBillingCycleDays == 0 && iBaseBillingCycleDays == 0)
                {
                    dblCoveredCopiesBaseMultiplier = Convert.ToDouble(iBaseBillingCycleMonths) / Convert.ToDouble(iOverageBillingCycleMonths);
                    dblCoveredCopiesBaseMultiplierReverse = Convert.ToDouble(iOverageBillingCycleMonths) / Convert.ToDouble(iBaseBillingCycleMonths);
                }
                else
                {
                    double OverageCycleDaysEquiv = (iOverageBillingCycleMonths * 30) + iOverageBillingCycleDays;
                    
                    // If the longer cycle works out to 0 days, both ref values keep what the
                    // caller passed in, which is 0 from SetCoveredCopiesBaseMultiplier.
                    if((int)OverageCycleDaysEquiv != 0)
                    {
                        dblCoveredCopiesBaseMultiplier = (Convert.ToDouble(iBaseBillingCycleMonths) * Convert.ToDouble(30) + Convert.ToDouble(iBaseBillingCycleDays)) / (Convert.ToDouble(iOverageBillingCycleMonths) * Convert.ToDouble(30) + Convert.ToDouble(iOverageBillingCycleDays));
                        dblCoveredCopiesBaseMultiplierReverse = (Convert.ToDouble(iOverageBillingCycleMonths) * Convert.ToDouble(30) + Convert.ToDouble(iOverageBillingCycleDays)) / (Convert.ToDouble(iBaseBillingCycleMonths) * Convert.ToDouble(30) + Convert.ToDouble(iBaseBillingCycleDays));
                    }
                }
            }
            else
            {
                // Used when the first cycle is not shorter. SetCoveredCopiesBaseMultiplier only
                // calls the helper with a strictly shorter first cycle, so this branch does not
                // run from there.
                dblCoveredCopiesBaseMultiplier = 1;
                dblCoveredCopiesBaseMultiplierReverse = 1;
            }
        }

    }
}
