/*
 * Holds one detail row of a CoSCQContract: the equipment, item, pricing, location, dates and meter
 * links for that row. Load fills it from a DG.DB.Results row, rewrites the equipment source code
 * and the equipment number from what the row links to, then applies the global branch, division
 * and balance sheet group defaults. The date, equipment number and equipment instance setters
 * rebuild cached display strings, and most of the other setters raise the dirty flag. The
 * Equipment object and the location name are loaded lazily and kept until their key changes.
 * GetStatus, GetWarnings and IsValidForCreateEquipmentOnSave check the row against its parent
 * contract and the global GL settings.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using System.Collections.Generic;
using System.Windows.Forms;

using DG.Environment;

using DG.Utils;

using DG.DB;
using DG.EA.BL;


namespace eaAddIns
{
	#region CoSCQContractDetail
	/// <summary>
	/// Implements ICoDirtyable through IsDirty and ICoCollectable, so a parent collection can track
	/// and save its detail rows.
	/// </summary>
	public class CoSCQContractDetail: DG.EA.BL.ICoDirtyable, DG.Utils.ICoCollectable
	{
		private const string ME_NAME = "CoSCQContractDetail";

		/// <summary>
		/// Equipment source codes kept in EquipmentSourceMethod; Load rewrites the stored code when
		/// the row has no equipment or lacks the link that the code needs.
		/// </summary>
		private const int EQUIP_SOURCE_NEW = 0;
		private const int EQUIP_SOURCE_PENDING_CONFIG_QUOTE = 1;
		private const int EQUIP_SOURCE_ALREADY_SPECIFIED = 2;
		private const int EQUIP_SOURCE_PENDING_CONFIG_QUOTE_OR_SO = 3;

		/// <summary>
		/// Every ID field starts at IDNull, and the checks in GetStatus and
		/// IsValidForCreateEquipmentOnSave compare against IDNull.
		/// </summary>
		public int EquipmentID = DG.DB.Utils.Basic.IDNull;
		public int EquipmentID_Temp = DG.DB.Utils.Basic.IDNull;
		public int QContractDetailID_Temp = DG.DB.Utils.Basic.IDNull;
		private string _strEquipmentNumber = string.Empty;
		public string SerialNumber = string.Empty;
		public string Item = string.Empty;
		public int ItemID = DG.DB.Utils.Basic.IDNull;
		public string ItemDesc = string.Empty;
		public string Make = string.Empty;

		public int MakeID = DG.DB.Utils.Basic.IDNull;
		public string Model = string.Empty;
		public int ModelID = DG.DB.Utils.Basic.IDNull;
        /// <summary>
        /// Starts at 1 so a new row counts as one unit before any quantity is entered.
        /// </summary>
        public double Quantity = 1;
		public DG.DB.currency UnitBaseRate = 0.00;
		public DG.DB.currency BaseRate = 0.00;
		public string Remarks = string.Empty;
		public string IPAddress = string.Empty;
		public string MACAddress = string.Empty;
		public int BillCodeID = DG.DB.Utils.Basic.IDNull;
		public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
		public string TaxCode = "";
		public int ParentContractID;
		private int _lLocationID = DG.DB.Utils.Basic.IDNull;
		/// <summary>
		/// Setting a new location also clears the cached location name, so the next read of
		/// LocationName queries the name again.
		/// </summary>
		public int LocationID
		{
			get
			{
				return this._lLocationID;
			}
			set
			{
				this._lLocationID = value;
				_strLocationName="";
			}
		}
		private string _strLocationName = string.Empty;
		public string LocationNumber = "";
		public string Address = string.Empty;
		public string City = string.Empty;
		public string State = string.Empty;
		public string Zip = string.Empty;
		public string Country = string.Empty;
		public int ServiceHourCodeID = DG.DB.Utils.Basic.IDNull;
		public int BaseDistributionCodeID = DG.DB.Utils.Basic.IDNull;
		public int BranchID = DG.DB.Utils.Basic.IDNull;
		public int DivisionID = DG.DB.Utils.Basic.IDNull;
		public int BalanceSheetGroupID = DG.DB.Utils.Basic.IDNull;

		/// <summary>
		/// Dirty flag read by the parent through IsDirty; setters write it directly because the
		/// IsDirty setter cannot clear it.
		/// </summary>
		private bool _bIsDirty;
		private bool _bSaving;
		private int _lQContractDetailID;
		private bool _bDeleted;
		private CoSCQContract _oParentContract;

		public string Location = "";
		public string LocationOrig = "";
		private int _iOrigEquipmentID = DG.DB.Utils.Basic.IDNull;
		public int ItemEquipmentCodeID = DG.DB.Utils.Basic.IDNull;
		public string ItemEquipmentCode = "";
		public int ModelCategoryID = DG.DB.Utils.Basic.IDNull;
		public string ModelCategory = "";

		public string ConfigQuoteName = "";
		public string SONumber = "";
		public string InvoiceNumber = "";
		public int ConfigQuoteDetailID = DG.DB.Utils.Basic.IDNull;
		public int SODetailBinID = DG.DB.Utils.Basic.IDNull;
		public int FulfillDetailBinID = DG.DB.Utils.Basic.IDNull;

		/// <summary>
		/// Public backing field for CreateEquipOnSave, so code can write it without going through
		/// the property.
		/// </summary>
		public bool _bCreateEquipOnSave;

		/// <summary>
		/// Indices of the meters attached to this row; MeterRemove moves an index from Meters into
		/// DeletedMeters, and MeterRestoreDeleted moves it back.
		/// </summary>
		public System.Collections.Generic.List<int> Meters = new List<int>();
		public System.Collections.Generic.List<int> DeletedMeters = new List<int>();

		private System.DateTime _dStartDate = DG.DB.Utils.Basic.DateNull;
		private System.DateTime _dEndDate = DG.DB.Utils.Basic.DateNull;
		private System.DateTime _dBillStartDate = DG.DB.Utils.Basic.DateNull;

		//GUI cache
		private string _strEquipmentNumberForGUI = string.Empty;
		/// <summary>
		/// Display copies of the dates, rebuilt by the Set...ForGUICache methods whenever the
		/// matching date changes through a setter or SetToCopyMode.
		/// </summary>
		private string _strStartDateForGUI = string.Empty;
		private string _strEndDateForGUI = string.Empty;
		private string _strBillStartDateForGUI = string.Empty;

		private bool _bIsCurrent = true;

		/// <summary>
		/// Starts at INDEX_INVALID until a caller assigns a working index.
		/// </summary>
		public int TempIndex = DG.Utils.Consts.INDEX_INVALID;
		public string TempAction = "";

		public System.DateTime CreateDate = DG.DB.Utils.Basic.DateNull;
		public string CreatorID = "";

		public CoSCQContractDetail()
		{
		}

		/// <summary>
		/// Adds a leading "*" when equipment is to be created on save, and wraps the number in
		/// parentheses for a pending config quote source; for example "E100" in both cases gives
		/// "*(E100)".
		/// </summary>
		public string EquipmentNumberForList
		{
			get
			{
				if (EquipmentSourceMethod == EQUIP_SOURCE_PENDING_CONFIG_QUOTE)
				{
					return (CreateEquipOnSave ? "*" : "") + "(" + this.EquipmentNumber + ")";
				}
				else
				{
					return (CreateEquipOnSave ? "*" : "") + this.EquipmentNumber;
				}
			}
		}

		/// <summary>
		/// The setter writes only while the flag is false, so once the flag is true it stays true;
		/// only Load and Clone reset it by writing the field.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return this._bIsDirty;
			}
			set
			{
				if (!this._bIsDirty)
				{
					this._bIsDirty = value;
				}
			}
		}

		public bool Saving
		{
			get
			{
				return this._bSaving;
			}
			set
			{
				this._bSaving = value;
			}
		}

		/// <summary>
		/// Refreshes the display string and marks the row dirty on every assignment, even when the
		/// value is unchanged.
		/// </summary>
		public System.DateTime StartDate
		{
			get
			{
				return this._dStartDate;
			}
			set
			{
				this._dStartDate = value;
				SetStartDateForGUICache();
				_bIsDirty = true;
			}
		}

		public System.DateTime BillStartDate
		{
			get
			{
				return this._dBillStartDate;
			}
			set
			{
				this._dBillStartDate = value;
				SetBillStartDateForGUICache();
				_bIsDirty = true;
			}
		}

		public string StartDateForGUI
		{
			get
			{
				return this._strStartDateForGUI;
			}
		}

		public System.DateTime EndDate
		{
			get
			{
				return this._dEndDate;
			}
			set
			{
				this._dEndDate = value;
				SetEndDateForGUICache();
				this._bIsDirty = true;
			}
		}

		public string EndDateForGUI
		{
			get
			{
				return this._strEndDateForGUI;
			}
		}

		/// <summary>
		/// Soft delete: the row stays in memory, and the dirty flag lets the save path see the
		/// change.
		/// </summary>
		public bool Deleted
		{
			get
			{
				return this._bDeleted;
			}
			set
			{
				this._bDeleted = value;
				this._bIsDirty = true;
			}
		}

		/// <summary>
		/// Marks the row dirty; Load and Clone write the backing field instead, so they do not trip
		/// the flag.
		/// </summary>
		public int QContractDetailID
		{
			get
			{
				return this._lQContractDetailID;
			}
			set
			{
				this._lQContractDetailID = value;
				this._bIsDirty = true;
			}
		}

		public CoSCQContract ParentContract
		{
			get
			{
				return this._oParentContract;
			}
			set
			{
				this._oParentContract = value;
			}
		}

		public bool CreateEquipOnSave
		{
			get
			{
				return this._bCreateEquipOnSave;
			}
			set
			{
				this._bCreateEquipOnSave = value;
			}
		}


		/// <summary>
		/// Refreshes the display cache but does not mark the row dirty.
		/// </summary>
		public string EquipmentNumber
		{
			get
			{
				return this._strEquipmentNumber;
			}
			set
			{
				this._strEquipmentNumber = value;
				SetEquipmentNumberForGUICache();
			}
		}

		public string EquipmentNumberForGUI
		{
			get
			{
				return this._strEquipmentNumberForGUI;
			}
		}

		private int _lEquipmentInstance;
		/// <summary>
		/// A changed instance count alters the display text (see SetEquipmentNumberForGUICache), so
		/// the cache is rebuilt here.
		/// </summary>
		public int EquipmentInstance
		{
			get
			{
				return this._lEquipmentInstance;
			}
			set
			{
				this._lEquipmentInstance = value;
				SetEquipmentNumberForGUICache();
			}
		}

		public bool SyncLocationAddress;
        public int EquipmentSourceMethod;

        public bool ItemSerialized;

        /// <summary>
        /// Lazy lookup: when the cache is empty and LocationID is positive, the name is read as
        /// CustomerName from ARCustomers. An empty result leaves the cache empty, so the query runs
        /// again on the next read.
        /// </summary>
        public string LocationName
		{
			get
			{
				if (_strLocationName == "" && LocationID > 0)
				{
					_strLocationName = DG.DB.Connection.GetSingleDBValueString("CustomerName", "ARCustomers",
						"CustomerID=" + LocationID.ToString());
				}
				return _strLocationName;
			}
			set
			{
				_strLocationName = value;
			}
		}

		private DG.EA.BL.CoSCEquipment _oEquipment;

        /// <summary>
        /// The cached object is cleared and dropped when its ID matches neither EquipmentID nor
        /// EquipmentID_Temp. A new object is loaded only when EquipmentID is positive; otherwise an
        /// empty CoSCEquipment is returned. An object assigned through the setter survives only
        /// while its ID matches one of the two.
        /// </summary>
        public DG.EA.BL.CoSCEquipment Equipment
        {
            get
            {
                if ((_oEquipment != null) && (_oEquipment.ID != EquipmentID) && (_oEquipment.ID != EquipmentID_Temp))
                {
                    _oEquipment.Clear();
                    _oEquipment = null;
                }
                if (_oEquipment == null)
                {
                    _oEquipment = new DG.EA.BL.CoSCEquipment();
                    if (EquipmentID > 0)
                        _oEquipment.Load(EquipmentID);
                }
                return _oEquipment;
            }
            set { _oEquipment = value; }
        }

		/// <summary>
		/// Copies a chosen subset of fields from another row and does nothing on null. Fields not
		/// listed, such as the equipment number, serial number, item fields and meters, keep their
		/// current values. The dirty flag is copied from the source instead of being raised.
		/// </summary>
		public void Clone(CoSCQContractDetail oTempCD)
		{
			//clone the following fields
			if (oTempCD != null)
			{
				EquipmentID = oTempCD.EquipmentID;
				// The setter rebuilds the number cache from this row's own equipment number,
				// because the number itself is not copied.
				EquipmentInstance = oTempCD.EquipmentInstance;
				this.MakeID = oTempCD.MakeID;
				this.Make = oTempCD.Make;
				this.ModelID = oTempCD.ModelID;
				this.Model = oTempCD.Model;
				this.Quantity = oTempCD.Quantity;
				this.UnitBaseRate = oTempCD.UnitBaseRate;
				this.BaseRate = oTempCD.BaseRate;
				this.Remarks = oTempCD.Remarks;
				this.IPAddress = oTempCD.IPAddress;
				this.MACAddress = oTempCD.MACAddress;
				this.BillCodeID = oTempCD.BillCodeID;
				this.TaxCodeID = oTempCD.TaxCodeID;
				this.TaxCode = oTempCD.TaxCode;
				this.BaseDistributionCodeID = oTempCD.BaseDistributionCodeID;
				this.BranchID = oTempCD.BranchID;
				this.DivisionID = oTempCD.DivisionID;
				EquipmentInstance = oTempCD.EquipmentInstance;
                this._bIsDirty = oTempCD.IsDirty;
				this._dStartDate = oTempCD.StartDate;
                this._dBillStartDate = oTempCD._dBillStartDate;
				this._strStartDateForGUI = oTempCD.StartDateForGUI; 
				this._dEndDate = oTempCD.EndDate; 
				this._strEndDateForGUI = oTempCD.EndDateForGUI;
				this._lQContractDetailID = oTempCD.QContractDetailID;
				this._lLocationID = oTempCD.LocationID;
				// Reading the source's LocationName may query the database when its cached name is
				// empty.
				this.LocationName = oTempCD.LocationName;
				this.Location = oTempCD.Location;
				this.LocationOrig = oTempCD.LocationOrig;
				this.SyncLocationAddress = oTempCD.SyncLocationAddress;
				this.Address = oTempCD.Address;
				this.City = oTempCD.City;
				this.State = oTempCD.State;
				this.Zip = oTempCD.Zip;
				this.Country = oTempCD.Country;
				this.ServiceHourCodeID = oTempCD.ServiceHourCodeID;
                this.CreateDate = oTempCD.CreateDate;
                this.CreatorID = oTempCD.CreatorID;
            }
		}

		/// <summary>
		/// Turns the row into a new unsaved copy by clearing its ID and dates and resetting the
		/// instance to 1, then rebuilds the start date, end date and equipment number caches. The
		/// creation date becomes the cached server time.
		/// </summary>
		public void SetToCopyMode()
		{
			this._lQContractDetailID = DG.DB.Utils.Basic.IDNull; 
			this._dStartDate = DG.DB.Utils.Basic.DateNull;
            this._dBillStartDate = DG.DB.Utils.Basic.DateNull;
			this._dEndDate = DG.DB.Utils.Basic.DateNull;
			this._lEquipmentInstance = 1;
			SetStartDateForGUICache();
			SetEndDateForGUICache();
			SetEquipmentNumberForGUICache();
            this.CreateDate = CoMain.GetServerTimeCached();
		}

		/// <summary>
		/// A set date is formatted like "03/05/2024" for March 5, where "/" is the current
		/// culture's date separator; a null date shows "---".
		/// </summary>
		private void SetStartDateForGUICache()
		{
			if (!DG.DB.Utils.Basic.IsDateNull(this._dStartDate))
			{
				this._strStartDateForGUI = this._dStartDate.ToString("MM/dd/yyyy");
			}
			else
			{
				this._strStartDateForGUI = "---";
			}
		}

		private void SetBillStartDateForGUICache()
		{
			if (!DG.DB.Utils.Basic.IsDateNull(this._dBillStartDate))
			{
				this._strBillStartDateForGUI = this._dBillStartDate.ToString("MM/dd/yyyy");
			}
			else
			{
				this._strBillStartDateForGUI = "---";
			}
		}

		private void SetEndDateForGUICache()
		{
			if (!DG.DB.Utils.Basic.IsDateNull(this._dEndDate))
			{
				this._strEndDateForGUI = this._dEndDate.ToString("MM/dd/yyyy");
			}
			else
			{
				this._strEndDateForGUI = "---";
			}
		}

		/// <summary>
		/// Does nothing when rs is null. It writes backing fields directly, so setters do not raise
		/// the dirty flag while the row is read.
		/// </summary>
		public void Load(DG.DB.Results rs)
		{
			if (rs != null)
			{
				this._lEquipmentInstance = rs.FieldValueInt("EquipmentInstance");
				EquipmentID = rs.NZFieldValueID("EquipmentID");
				// Keeps the equipment ID as read, before the source code is rewritten below.
				this._iOrigEquipmentID = this.EquipmentID;
				this._strEquipmentNumber = rs.NZFieldValueString("EquipmentNumber");
                EquipmentSourceMethod = rs.FieldValueInt("EquipmentSourceMethod");
				this.ConfigQuoteName = rs.NZFieldValueString("ConfigQuoteName");
				this.SONumber = rs.NZFieldValueString("SONumber");
				this.InvoiceNumber = rs.NZFieldValueString("InvoiceNumber");
				this.ConfigQuoteDetailID = rs.NZFieldValueID("ConfigQuoteDetailID");
				this.SODetailBinID = rs.NZFieldValueID("SODetailBinID");
				this.FulfillDetailBinID = rs.NZFieldValueID("FulfillDetailBinID");

                // A row with equipment is always treated as already specified, whatever source
                // code was stored.
                if (EquipmentID != DG.DB.Utils.Basic.IDNull)
                {
                    EquipmentSourceMethod = EQUIP_SOURCE_ALREADY_SPECIFIED;
                }
                else
                {
                    // Without equipment, each source code that lacks what it needs drops back to
                    // NEW with the "(Next)" number. Example: code 3 with neither a config quote
                    // detail nor an SO bin becomes NEW. Codes outside 0 to 3 stay as read.
                    switch (EquipmentSourceMethod)
                    {
                        case EQUIP_SOURCE_NEW:
                            this._strEquipmentNumber = "(Next)";
                            break;
                        case EQUIP_SOURCE_PENDING_CONFIG_QUOTE:
                            // A pending config quote row whose stored number is "(next)" in any
                            // letter case is treated as a new row.
                            if (this._strEquipmentNumber.ToLower() == "(Next)".ToLower())
                            {
                                EquipmentSourceMethod = EQUIP_SOURCE_NEW;
                                this._strEquipmentNumber = "(Next)";
                            }
                            break;
                        case EQUIP_SOURCE_ALREADY_SPECIFIED:
                            // In this branch _iOrigEquipmentID equals EquipmentID, which is
                            // IDNull, so the condition always holds and the code always becomes
                            // NEW.
                            if (this._iOrigEquipmentID == DG.DB.Utils.Basic.IDNull)
                            {
                                EquipmentSourceMethod = EQUIP_SOURCE_NEW;
                                this._strEquipmentNumber = "(Next)";
                            }
                            break;
                        case EQUIP_SOURCE_PENDING_CONFIG_QUOTE_OR_SO:
                            if (ConfigQuoteDetailID == DG.DB.Utils.Basic.IDNull
                                && SODetailBinID == DG.DB.Utils.Basic.IDNull)
                            {
                                EquipmentSourceMethod = EQUIP_SOURCE_NEW;
                                this._strEquipmentNumber = "(Next)";
                            }
                            break;
                    }
                }
				this.Quantity = rs.FieldValueDouble("Quantity");
				this.UnitBaseRate = rs.FieldValueCurrency("UnitBaseRate");
				this.BaseRate = rs.NZFieldValueCurrency("BaseRate");
				this.Remarks = rs.FieldValueString("Remarks");
				this.IPAddress = rs.NZFieldValueString("IPAddress");
				this.MACAddress = rs.NZFieldValueString("MACAddress");
				this.BillCodeID = rs.NZFieldValueInt("BillCodeID");
				this.BaseDistributionCodeID = rs.NZFieldValueInt("BaseDistributionCodeID");
				this.BranchID = rs.NZFieldValueInt("BranchID");
				this.DivisionID = rs.NZFieldValueInt("DivisionID");
				this.BalanceSheetGroupID = rs.NZFieldValueInt("BalanceSheetGroupID");
				this.SerialNumber = rs.FieldValueString("SerialNumber");
				this.Item = rs.NZFieldValueString("Item");
				this.ItemID = rs.NZFieldValueID("ItemID");
				this.ItemDesc = rs.NZFieldValueString("Description");
				this.ItemSerialized = rs.FieldValueBool("ItemSerialized");
				this.TaxCodeID = rs.NZFieldValueInt("TaxCodeID");
				this.TaxCode = rs.NZFieldValueString("TaxCode");
				this.MakeID = rs.NZFieldValueID("MakeID");
				// An empty or null Make or Model is shown as "---".
				this.Make = (rs.NZFieldValueString("Make").Length == 0 ? "---" : rs.FieldValueString("Make"));
				this.ModelID = rs.NZFieldValueID("ModelID");
				this.Model = (rs.NZFieldValueString("Model").Length == 0 ? "---" :  rs.FieldValueString("Model"));
				this.ItemEquipmentCodeID = rs.NZFieldValueInt("ItemEquipmentCodeID");
				this.ItemEquipmentCode = rs.NZFieldValueString("ItemEquipmentCode");
				this.ModelCategoryID = rs.NZFieldValueInt("ModelCategoryID");
				this.ModelCategory = rs.NZFieldValueString("ModelCategory");

				this._lQContractDetailID = rs.FieldValueInt("QContractDetailID");
				this._dStartDate = rs.NZFieldValueDateTime("StartDate");
                this._dBillStartDate = rs.NZFieldValueDateTime("BillStartDate");
				this._lLocationID = rs.NZFieldValueID("LocationID");
				this.Location = rs.FieldValueString("Location");
				this.LocationOrig = this.Location;
				this.LocationNumber = rs.NZFieldValueString("LocationNumber");
				// Loading the name from the row keeps the LocationName getter from querying when
				// the row already has one.
				this._strLocationName = rs.NZFieldValueString("LocationName");
				this.SyncLocationAddress = rs.FieldValueBool("SyncLocationAddress");
				this.Address = rs.FieldValueString("Address");
				this.City = rs.FieldValueString("City");
				this.State = rs.FieldValueString("State");
				this.Zip = rs.FieldValueString("Zip");
				this.Country = rs.FieldValueString("Country");
				this.ServiceHourCodeID = rs.NZFieldValueInt("ServiceHourCodeID");
                this.CreateDate = rs.FieldValueDateTime("CreateDate");
                this.CreatorID = rs.FieldValueString("CreatorID");
                // Rows without a stored creator are credited to the current application user.
                if (this.CreatorID.Length == 0) this.CreatorID = DG.Environment.Common.AppUserName;

                // When the GL setup hides branches, divisions or multiple balance sheet groups,
                // the row's stored values are replaced by the global default ones.
                if (!CoConnection.Instance.GL.Branches.ShowBranching)
                {
                    this.BranchID = CoConnection.Instance.GL.Branches.DefaultBranchID;
                }
                if (!CoConnection.Instance.GL.Divisions.ShowDivisions)
                {
                    this.DivisionID = CoConnection.Instance.GL.Divisions.MainDivisionID;
                }
                if (!CoConnection.Instance.GL.BalanceSheetGroups.ShowMultipleBalanceSheetGroups)
                {
                    this.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.MainBalanceSheetGroupID;
                }
                // Cleared after every field is read, so a freshly loaded row is not reported as
                // changed.
                this._bIsDirty = false;
				// Only the start date and equipment number caches are rebuilt here.
				SetStartDateForGUICache();
				SetEquipmentNumberForGUICache();
			}
		}

		/// <summary>
		/// Appends the instance count when it is above 1: "E100" with instance 3 gives "E100 (3)",
		/// while instance 0 or 1 shows just "E100".
		/// </summary>
		private void SetEquipmentNumberForGUICache()
		{
			if (this._lEquipmentInstance > 1)
			{
				this._strEquipmentNumberForGUI = this._strEquipmentNumber + " (" +  this._lEquipmentInstance.ToString() + ")";
			}
			else
			{
				this._strEquipmentNumberForGUI = this._strEquipmentNumber;
			}
		}

		/// <summary>
		/// Clears and drops the cached equipment, so the next read of Equipment creates and loads
		/// it again.
		/// </summary>
		public void ResetEquipmentObject()
		{
			if (this._oEquipment != null)
			{
				this._oEquipment.Clear();
			}
			this._oEquipment = null;
		}

		/// <summary>
		/// Records the meter's index and links the meter back to this row and to this row's index
		/// iMyIndex. Duplicate indices are not checked.
		/// </summary>
		public void MeterAdd(int iMyIndex, CoSCQContractDetailMeter oMeter, int iMeterIndex)
		{
			this.Meters.Add(iMeterIndex);
			oMeter.QContractDetail = this;
			oMeter.QContractDetailIndex = iMyIndex;
			oMeter.SetIsDirty(true);
		}

		/// <summary>
		/// Re-adds the meter as in MeterAdd, then removes only the first matching index from
		/// DeletedMeters.
		/// </summary>
		public void MeterRestoreDeleted(int iMyIndex, CoSCQContractDetailMeter oMeter, int iMeterIndex)
		{
			MeterAdd(iMyIndex, oMeter, iMeterIndex);
			oMeter.Deleted = false;
			for (int c = 0; c < this.DeletedMeters.Count; c++)
			{
				if (this.DeletedMeters[c] == iMeterIndex)
				{
					this.DeletedMeters.RemoveAt(c);
					break;
				}
			}
		}

		/// <summary>
		/// Moves the first matching index from Meters to DeletedMeters. The meter is unlinked even
		/// when its index was not found, in which case neither list changes.
		/// </summary>
		public void MeterRemove(CoSCQContractDetailMeter oMeter, int iMeterIndex)
		{
			for (int c = 0; c < this.Meters.Count; c++)
			{
				if (this.Meters[c] == iMeterIndex)
				{
					this.DeletedMeters.Add(iMeterIndex);
					this.Meters.RemoveAt(c);
					break;
				}
			}
			oMeter.QContractDetail = null;
			oMeter.QContractDetailIndex = DG.Utils.Consts.INDEX_INVALID;
		}

		/// <summary>
		/// Builds a string of "**"-prefixed problems, where an empty result means no problem was
		/// found. For example, a missing item and a missing branch give "**Invalid item
		/// number**Missing branch". oContract is dereferenced for the location and tax checks.
		/// </summary>
		public string GetStatus(bool isForDisplay, CoSCQContract oContract)
		{
			string strStatus = "";
			if (this.ItemID == DG.DB.Utils.Basic.IDNull)
			{
				strStatus += "**Invalid item number";
			}
			// Serial numbers are required only for serialized items with a valid item ID, so an
			// invalid item is not reported twice.
			if (this.ItemSerialized && this.SerialNumber.Length == 0 && this.ItemID != DG.DB.Utils.Basic.IDNull)
			{
				strStatus += "**Missing serial number";
			}
			if (this.BranchID == DG.DB.Utils.Basic.IDNull)
			{
				strStatus += "**Missing branch";
			}
			if (this.DivisionID == DG.DB.Utils.Basic.IDNull)
			{
				strStatus += "**Missing division";
			}
			// The branch and division pair is checked only when both are set and multiple balance
			// sheet groups are shown. The message from GetBalanceSheetGroupID, filled through ref,
			// is added when no group matches.
			if (this.BranchID != DG.DB.Utils.Basic.IDNull
				&& this.DivisionID != DG.DB.Utils.Basic.IDNull
				&& CoConnection.Instance.GL.BalanceSheetGroups.ShowMultipleBalanceSheetGroups)
			{
				string msg = "";
				if (CoConnection.Instance.GL.BalanceSheetGroups.GetBalanceSheetGroupID(this.BranchID, this.DivisionID, ref msg)
					== DG.DB.Utils.Basic.IDNull)
				{
					strStatus += "**" + msg;
				}
			}

			if (this.LocationID == DG.DB.Utils.Basic.IDNull)
			{
				strStatus += "**Missing location number";
			}
			else if (this.LocationID != DG.DB.Utils.Basic.IDNull
				&& !oContract.IsValidLocation(oContract.CustomerID, LocationID))
			{
				strStatus += "**Invalid location";
			}

            // A tax code per row is required only when the contract uses individual tax codes, or
            // uses an alternate overage bill-to with individual tax codes.
            if (oContract.UseIndividualTaxCodes
                || (oContract.UseAlternateOvgBillTo && oContract.OvgBillToUseIndividualTaxCodes))
            {
                if (this.TaxCodeID == DG.DB.Utils.Basic.IDNull)
                {
                    strStatus += "**Missing tax code";
                }
            }

            // Pending equipment is reported only for display, and only when no other problem was
            // found, so it never hides a real error.
            if (strStatus.Length == 0 && isForDisplay && this.EquipmentID == DG.DB.Utils.Basic.IDNull
                 && !this.CreateEquipOnSave)
            {
                strStatus += "**Pending equipment";
            }
			return strStatus;
		}

		/// <summary>
		/// Warns only about a zero base rate, and only when the contract sums the rows' base rates.
		/// </summary>
		public string GetWarnings(CoSCQContract oContract)
		{
			string strWarn = "";
            if (oContract.SumIndividualBaseRates && this.BaseRate == (decimal)0.00)
			{
				strWarn += "**Base rate is zero";
			}

            return strWarn;
		}

		/// <summary>
		/// Checks in order and returns false at the first failure. Rows with a pending config quote
		/// or SO source, or with equipment already set, cannot create equipment. Branch, division
		/// and tax code are not checked here.
		/// </summary>
		public bool IsValidForCreateEquipmentOnSave()
		{
			if (this.ItemID == DG.DB.Utils.Basic.IDNull)
			{
				return false;
			}
            if (this.ItemSerialized && this.SerialNumber.Length == 0)
            {
                return false;
            }

            if (this.LocationID == DG.DB.Utils.Basic.IDNull)
			{
				return false;
			}

            if (this.EquipmentSourceMethod == EQUIP_SOURCE_PENDING_CONFIG_QUOTE_OR_SO)
            {
                return false;
            }

            if (this.EquipmentID != DG.DB.Utils.Basic.IDNull)
            {
                return false;
            }

			return true;
		}

		/// <summary>
		/// Clears the cached equipment object when the garbage collector finalizes this row.
		/// </summary>
		~CoSCQContractDetail()
		{
			if (this._oEquipment != null)
			{
				this._oEquipment.Clear();
			}
		}
	}
    #endregion

}
