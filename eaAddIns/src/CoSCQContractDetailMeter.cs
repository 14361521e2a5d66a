/*
 * Represents one meter attached to a quoted contract detail, tracks whether its saved fields have
 * changed, and writes it to the SCQContractDetailMeters table. Setters for the saved IDs, volume
 * and flags mark the object dirty and push that up to the parent, unless loading mode is on. Save
 * runs in a transaction: it deletes the row when Deleted is set, otherwise it fills in the detail
 * and group IDs from the linked objects and then updates or inserts. Assign and Clone copy state
 * between instances.
 */
using System;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Environment;
using DG.Exceptions;
using DG.Utils;

namespace eaAddIns {
	[System.Runtime.InteropServices.ProgId("CoSCQContractDetailMeter_NET.CoSCQContractDetailMeter")]
	public class CoSCQContractDetailMeter : ICoCollectable, IClonableObject {
		private const string ME_NAME = "CoSCQContractDetailMeter";

		public int QContractDetailMeterID = Basic.IDNull;
		/// <summary>
		/// Reset to IDNull whenever Save writes, and set only by an insert, so after a save it
		/// holds a value only if a new row was created.
		/// </summary>
		public int QContractDetailMeterID_Temp = Basic.IDNull;
		private int _lQContractMeterGroupID = Basic.IDNull;
		public int QContractMeterGroupIndex = Consts.INDEX_INVALID;

		private bool _bSequentialMeter;
		public int QContractDetailID = Basic.IDNull;

		public int QContractDetailIndex = Consts.INDEX_INVALID;

		private int _lMeterID = Basic.IDNull;
		public int MeterTypeID = Basic.IDNull;
		private int _lEquipmentID = Basic.IDNull;
		private double _dblExpectedMonthlyVolume;
		private int _lQContractDetailID = Basic.IDNull;
		private string _strMeterType = String.Empty;
		public DateTime ReadingDate = Basic.DateNull;
		public DateTime OverrideBillingDate = Basic.DateNull;
		private bool _bActive;
		/// <summary>
		/// Must be set before saving a meter whose ContractDetailID is 0, because Save reads the
		/// new detail ID from it.
		/// </summary>
		private CoSCQContractDetail _oQContractDetail;
		public CoSCContractDetail NewContractDetail;
		private CoSCQContractMeterGroup _oQContractMeterGroup;
		public double MeterDisplay;

		public bool ReadingIsEstimate;
		private bool _bIsDirty;
		private bool _bDeleted;
		private bool _bLoadingClass;
		private ICoDirtyable _oParent;

        /// <summary>
        /// Two meters count as equal when both MeterID and QContractMeterGroupID match; every other
        /// field is ignored.
        /// </summary>
        public bool Equal(eaAddIns.CoSCQContractDetailMeter oRVal)
        { 
            bool cRVal = false;

            if (oRVal.MeterID == MeterID && oRVal.QContractMeterGroupID == QContractMeterGroupID)
            {
                cRVal = true;
            }

            return cRVal;
        }

        /// <summary>
        /// While true, SetIsDirty returns at once, so filling properties from stored data does not
        /// mark this object or its parent dirty.
        /// </summary>
        public bool LoadingClass {
            set { _bLoadingClass = value; }
        }

		public CoSCQContractDetail QContractDetail {
			get { return _oQContractDetail; }
			set { _oQContractDetail = value; }
		}

		public CoSCQContractMeterGroup QContractMeterGroup {
			get { return _oQContractMeterGroup; }
			set { _oQContractMeterGroup = value; }
		}

		public ICoDirtyable Parent {
			get { return _oParent; }
			set { _oParent = value; }
		}

		/// <summary>
		/// Each such setter compares before storing, so assigning the current value leaves the
		/// dirty flag alone.
		/// </summary>
		public int QContractMeterGroupID {
			get { return _lQContractMeterGroupID; }
			set {
				if (value != _lQContractMeterGroupID) { SetIsDirty(true); }
				_lQContractMeterGroupID = value;
			}
		}

		public bool SequentialMeter {
			get { return _bSequentialMeter; }
			set { _bSequentialMeter = value; }
		}

		public int MeterID {
			get { return _lMeterID; }
			set {
				if (value != _lMeterID) { SetIsDirty(true); }
				_lMeterID = value;
			}
		}

		public double ExpectedMonthlyVolume {
			get { return _dblExpectedMonthlyVolume; }
			set {
				if (value != _dblExpectedMonthlyVolume) { SetIsDirty(true); }
				_dblExpectedMonthlyVolume = value;
			}
		}

		public int EquipmentID {
			get { return _lEquipmentID; }
			set {
				if (value != _lEquipmentID) { SetIsDirty(true); }
				_lEquipmentID = value;
			}
		}

		public int ContractDetailID {
			get { return _lQContractDetailID; }
			set {
				if (value != _lQContractDetailID) { SetIsDirty(true); }
				_lQContractDetailID = value;
			}
		}

		/// <summary>
		/// Saved by Save, but changing it alone does not call SetIsDirty.
		/// </summary>
		public string MeterType {
			get { return _strMeterType; }
			set { _strMeterType = value; }
		}

		public bool Active {
			get { return _bActive; }
			set {
				if (value != _bActive) { SetIsDirty(true); }
				_bActive = value;
			}
		}

		public bool Deleted {
			get { return _bDeleted; }
			set {
				if (value != _bDeleted) { SetIsDirty(true); }
				_bDeleted = value;
			}
		}

		public string GetStatus(CoSCQContract oContract) {
		    return "";
		}


	   /// <summary>
	   /// Builds one string from the matching messages, each prefixed "**". A meter with a valid
	   /// group index but no reading date gives "**Missing start meter reading"; an invalid index
	   /// gives "**No meter group". The two tests exclude each other, so the result is empty or
	   /// holds one message.
	   /// </summary>
	   public string GetWarnings(CoSCQContract oContract)
        {
            string cRVal="";
               
            if (this.QContractMeterGroupIndex != DG.Utils.Consts.INDEX_INVALID && this.ReadingDate ==DG.DB.Utils.Basic.DateNull)
            {
                 cRVal+="**Missing start meter reading";
            }

           if (this.QContractMeterGroupIndex == DG.Utils.Consts.INDEX_INVALID)
            {
                cRVal += "**No meter group";
            }
            return cRVal;
        }

        /// <summary>
        /// Copies straight into backing fields, skipping the setters, so nothing is marked dirty
        /// and the source's dirty flag is taken as is. Public fields such as
        /// QContractDetailMeterID, ReadingDate and MeterDisplay, plus Deleted and
        /// QContractMeterGroup, are not copied.
        /// </summary>
        public void Assign(CoSCQContractDetailMeter oRVal)
        {
            _bActive = oRVal.Active;
            _lQContractDetailID = oRVal.ContractDetailID;
            _lQContractMeterGroupID = oRVal.QContractMeterGroupID;
            _lEquipmentID = oRVal.EquipmentID;
            _strMeterType = oRVal.MeterType;
            _lMeterID = oRVal.MeterID;
            _bSequentialMeter = oRVal.SequentialMeter;
            _dblExpectedMonthlyVolume = oRVal.ExpectedMonthlyVolume;
            _oQContractDetail = oRVal.QContractDetail;
            _oParent = oRVal.Parent;
            _bIsDirty = oRVal.GetIsDirty();
        }
		
		//Added IClonable so can get a freindly copy
		public Object Clone ()
		{
			// The copy shares the QContractDetail and Parent objects with the source.
			CoSCQContractDetailMeter cRVal = new CoSCQContractDetailMeter ();
			cRVal.Assign (this);
			return cRVal;
		}

		#region CoDirtyable members

		public bool GetIsDirty() {
			return _bIsDirty;
		}

		/// <summary>
		/// Only a true value is passed up; clearing this flag leaves the parent's flag unchanged.
		/// </summary>
		internal void SetIsDirty(bool bIsDirty) {
			if (_bLoadingClass) { return; }

			_bIsDirty = bIsDirty;
			if ((_oParent != null) && (bIsDirty)) { _oParent.IsDirty = true; }
		}

		#endregion

		public void Save(int iQContractID) {
			bool bLocalBegin = false;

			try {
				// Also runs when the detail ID is still 0, so a new meter is written even if no
				// setter marked it dirty.
				if (_bIsDirty || (_lQContractDetailID == 0)) {
					QContractDetailMeterID_Temp = Basic.IDNull;

					// bLocalBegin is filled here and handed to CommitTrans or RollbackTrans so the
					// end call matches this begin.
					Connection.BeginTrans("CoSCQContractDetailMeter.Save", ref bLocalBegin);

					if (Deleted) {
						Delete();
					}
					else {
						if (_lQContractDetailID == 0) {
							// Takes the detail's own ID, which must already be stored; a null
							// detail throws here and the catch rolls back.
							_lQContractDetailID = _oQContractDetail.QContractDetailID;
						}
					    // The group ID is recomputed from the linked group object on every save,
					    // replacing any value set through QContractMeterGroupID.
					    if (QContractMeterGroup == null)
					    {
					        _lQContractMeterGroupID = Basic.IDNull;
					    }
					    else
					    {
					        _lQContractMeterGroupID = QContractMeterGroup.ID;
					    }
					        
						SQLStatement oSQL = new SQLStatement ();
						oSQL.Reset ("SCQContractDetailMeters");
						oSQL.addInt ("QContractDetailID", _lQContractDetailID);
						oSQL.addZNInt ("MeterID", _lMeterID);
						oSQL.addZNInt ("MeterTypeID", MeterTypeID);
						oSQL.addString ("MeterType", MeterType);
						oSQL.addZNDate ("StartMeterReadingDate", ReadingDate);
						oSQL.addZNDate ("StartMeterReadingOverrideBillingDate", OverrideBillingDate);
						oSQL.addDouble ("StartMeterReadingDisplay", MeterDisplay);
						oSQL.addDouble ("StartMeterReadingActual", 0);
						oSQL.addBool ("StartMeterReadingIsEstimate", ReadingIsEstimate);
						oSQL.addDouble ("ExpectedMonthlyVolume", ExpectedMonthlyVolume);
                        oSQL.addZNInt ("QContractMeterGroupID", _lQContractMeterGroupID);
						oSQL.addString ("UpdatorID", Common.AppUserName);
						// GETDATE() is passed as prepared SQL, so the timestamp comes from the
						// database server.
						oSQL.addPreparedString ("LastUpdate", "GETDATE()");

						// A set ID means the row exists and is updated by key; otherwise a new row
						// is inserted with creator fields.
						if (QContractDetailMeterID != Basic.IDNull) {
							oSQL.Where.Append ("QContractDetailMeterID = [@QContractDetailMeterID]");
							oSQL.Where.addInt ("@QContractDetailMeterID", QContractDetailMeterID);
							Connection.ExecuteStatement (oSQL, SQLStatement.StatementType.kSTUpdate, false);
						}
						else {
							oSQL.addString ("CreatorID", Common.AppUserName);
							oSQL.addPreparedString ("CreateDate", "GETDATE()");

							// The insert returns the new key, stored in both ID fields so the next
							// Save updates instead of inserting again.
							QContractDetailMeterID_Temp = Connection.ExecuteStatement (oSQL, SQLStatement.StatementType.kSTInsert);
							QContractDetailMeterID = QContractDetailMeterID_Temp;
						}
					}
					Connection.CommitTrans("CoSCQContractDetailMeter.Save", ref bLocalBegin);
				}
			}
			catch (Exception ex) {
				// Rolls back with the same begin flag, then rethrows so the caller still sees the
				// failure.
				Connection.RollbackTrans("CoSCQContractDetailMeter.Save", bLocalBegin);
				DG.Exceptions.Utils.ReissueException(ex);
			}
		}

		/// <summary>
		/// Removes the row by QContractDetailMeterID; called only from Save, inside its
		/// transaction.
		/// </summary>
		private void Delete() {
			SQLStatement oSQL = new SQLStatement();
			oSQL.Reset ("SCQContractDetailMeters");
			oSQL.Where.Append ("QContractDetailMeterID = [@QContractDetailMeterID]");
			oSQL.Where.addInt ("@QContractDetailMeterID", QContractDetailMeterID);
			Connection.ExecuteStatement (oSQL, SQLStatement.StatementType.kSTDelete);
		}

		~CoSCQContractDetailMeter() {
		}
	}
}
