/*
 * Loads one APQVouchers voucher and its adjustment detail row (the first detail with no tax
 * authority). Callers can edit the header and adjustment amount, then write both back in one
 * transaction; a voucher can also be deleted together with its detail tables. LoadInTaxUtilityMode
 * must run before SaveARSalesTaxMode for an update, because it sets the private voucher and
 * adjustment detail IDs that choose between insert and update. Load splits the stored Total into
 * Amount and AdjAmount, and Save adds them back together. CoAPQVoucherDetail only holds one detail
 * row's values.
 */
namespace eaAddIns {
	using System;
	public class CoAPQVoucher {
		private const String ME_NAME = "CoAPQVoucher";
		/// <summary>
		/// Stays IDNull until a load or an insert sets it; Save treats IDNull as a new voucher to
		/// insert and any other value as an existing row to update.
		/// </summary>
		private int _iQVoucherID = DG.DB.Utils.Basic.IDNull;

		private CoAPQVoucherDetail _oAdjARSalesTaxDetail;

        /// <summary>
        /// Created on first read when nothing was loaded, so Save can read its fields without a
        /// null check; a caller can also replace it through the setter.
        /// </summary>
        public CoAPQVoucherDetail AdjARSalesTaxDetail {
            get {
                if (_oAdjARSalesTaxDetail == null) {
                    _oAdjARSalesTaxDetail = new CoAPQVoucherDetail();
                }
                return _oAdjARSalesTaxDetail;
            }
            set {
                _oAdjARSalesTaxDetail = value;
            }
        }

		/// <summary>
		/// VendorNumber and VendorName are filled from the vendor join on load; Save does not write
		/// them back.
		/// </summary>
		public	String		VendorNumber = String.Empty;
		public	String		VendorName = String.Empty;
		public	String		VoucherNumber = String.Empty;
		public	String		VendorInvoice = String.Empty;
		public	String		Description = String.Empty;
		public	String		PrimaryNote = String.Empty;
		/// <summary>
		/// After a load, Amount holds the stored Total minus the adjustment, so Amount plus
		/// AdjAmount equals the Total that Save writes.
		/// </summary>
		public	DG.DB.currency		Amount = (DG.DB.currency)0;
		public	DG.DB.currency		AdjAmount = (DG.DB.currency)0;
		public	int		TaxConsumptionTypeID = DG.DB.Utils.Basic.IDNull;
		/// <summary>
		/// Set only when an existing adjustment row was loaded; while it is IDNull, Save inserts a
		/// new detail row instead of updating one.
		/// </summary>
		private	int		_iAdjDetailID = DG.DB.Utils.Basic.IDNull;
		public CoAPQVoucher() {
		}

		public void LoadInTaxUtilityMode(int iQVoucherID) {
			// Clearing the previous detail and its ID first keeps a reload from updating a row
			// that belonged to an earlier voucher.
			_oAdjARSalesTaxDetail = null;
			_iAdjDetailID = DG.DB.Utils.Basic.IDNull;

			DG.DB.SQLString SQLStr = new DG.DB.SQLString();
			DG.DB.Results Rs = null;

			SQLStr.Append("SELECT * FROM APQVouchers v INNER JOIN APVendors vn ON vn.VendorID = v.VendorID ");
			SQLStr.Append(" WHERE v.QVoucherID = [@QVoucherID] ");
			// The batch returns two result sets: the voucher header with vendor columns, then the
			// detail rows that have no tax authority.
			SQLStr.Append(" SELECT * FROM APQVoucherDetails d  ");
			SQLStr.Append(" WHERE d.TaxAuthorityID IS NULL AND d.QVoucherID = [@QVoucherID] ");
			SQLStr.addID("@QVoucherID", iQVoucherID);

			if (DG.DB.Connection.ExecuteSQLStringWithRs(SQLStr, out Rs)) {
				_iQVoucherID = Rs.FieldValueInt("QVoucherID");
				Amount = Rs.FieldValueCurrency("Total");
				VoucherNumber = Rs.FieldValueString("QVoucherNumber");
				VendorInvoice = Rs.FieldValueString("InvoiceNumber");
				Description = Rs.FieldValueString("Description");
				PrimaryNote = Rs.FieldValueString("PrimaryNote");
				VendorName = Rs.FieldValueString("VendorName");
				VendorNumber = Rs.FieldValueString("VendorNumber");
				TaxConsumptionTypeID = Rs.FieldValueInt("TaxConsumptionTypeID");
				// Only the first row of the second result set is taken as the adjustment.
				Rs.NextResults();
				if (Rs.HasMoreRecords()) {
					_oAdjARSalesTaxDetail = new CoAPQVoucherDetail();
					_oAdjARSalesTaxDetail.Amount = Rs.FieldValueCurrency("Amount");
					_oAdjARSalesTaxDetail.GLID = Rs.FieldValueInt("GLID");
					_oAdjARSalesTaxDetail.BranchID = Rs.FieldValueInt("BranchID");
					_oAdjARSalesTaxDetail.DeptID = Rs.FieldValueInt("DeptID");
					_oAdjARSalesTaxDetail.DivisionID = Rs.FieldValueInt("DivisionID");
					_oAdjARSalesTaxDetail.DetailID = Rs.FieldValueInt("DetailID");
					_oAdjARSalesTaxDetail.Description = Rs.FieldValueString("Description");
					_iAdjDetailID = _oAdjARSalesTaxDetail.DetailID;
					// Example: a Total of 100.00 with an adjustment row of 7.50 gives Amount 92.50
					// and AdjAmount 7.50.
					Amount -= _oAdjARSalesTaxDetail.Amount;
					AdjAmount = _oAdjARSalesTaxDetail.Amount;
				} else {
					// With no adjustment row, the defaults come from the add-ins settings
					// and Amount stays at the stored Total.
					_oAdjARSalesTaxDetail = new CoAPQVoucherDetail();
					_oAdjARSalesTaxDetail.Amount = (DG.DB.currency)0;
					AdjAmount = (DG.DB.currency)0;
					_oAdjARSalesTaxDetail.GLID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjGLID");
					_oAdjARSalesTaxDetail.BranchID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjBranchID");
					_oAdjARSalesTaxDetail.DeptID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDeptID");
					_oAdjARSalesTaxDetail.DivisionID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDivisionID");
					// One past the highest existing DetailID, so with details numbered up to 3
					// this gives 4; _iAdjDetailID stays IDNull, so Save inserts this row.
					_oAdjARSalesTaxDetail.DetailID = 1 + DG.DB.Connection.GetSingleDBValueInt("MAX(DetailID)", "APQVoucherDetails", "QVoucherID = " + iQVoucherID.ToString());
				}
			}
			
			// Runs whether or not the query succeeded; if it failed, the header fields keep their
			// earlier values.
			DG.DB.Connection.CloseResults(Rs);
		}

		public void SaveARSalesTaxMode() {
			bool bTrans = false;
			int iOut = DG.DB.Utils.Basic.IDNull;
			DG.DB.SQLStatement SQLS = null;
			try {
				if (_iQVoucherID == DG.DB.Utils.Basic.IDNull) {
					// The rights check runs before any statement is built or transaction opened,
					// so a denied user changes nothing.
					DG.DB.Utils.Core.CheckRights("APQVoucherARTaxDetails", DG.DB.Utils.Core.CO_RIGHTS_ENUM.CO_RIGHTS_ADD);
				} else {
					DG.DB.Utils.Core.CheckRights("APQVoucherARTaxDetails", DG.DB.Utils.Core.CO_RIGHTS_ENUM.CO_RIGHTS_UPDATE);
				}
				SQLS = new DG.DB.SQLStatement();
				SQLS.Reset("APQVouchers");
				SQLS.addString("QVoucherNumber", VoucherNumber);
				SQLS.addString("InvoiceNumber", VendorInvoice);
				SQLS.addString("Description", Description);
				SQLS.addString("PrimaryNote", PrimaryNote);
				// Recombines the split made on load: 92.50 plus 7.50 writes back a Total of
				// 100.00.
				SQLS.addCurrency("Total", Amount + AdjAmount);
				SQLS.addString("UpdatorID", DG.Environment.Common.AppUserName);
				SQLS.addPreparedString("LastUpdate", "GETDATE()");
				DG.DB.Connection.BeginTrans("CoAPQVoucher.Save", ref bTrans);
				if (_iQVoucherID == DG.DB.Utils.Basic.IDNull) {
					SQLS.addString("CreatorID", DG.Environment.Common.AppUserName);
					SQLS.addPreparedString("CreateDate", "GETDATE()");
					// The value returned by the insert becomes the voucher's ID once the
					// transaction commits; the adjustment detail is written only on the update
					// path.
					iOut = DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_INSERT, true);
				} else {
					iOut = _iQVoucherID;
					SQLS.Where.Append("QVoucherID = [@QVoucherID]");
					SQLS.Where.addInt("@QVoucherID", _iQVoucherID);
					DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_UPDATE);
					// The same statement object is reset and reused for the detail row, inside the
					// same transaction as the header update.
					SQLS.Reset("APQVoucherDetails");
					SQLS.addInt("QVoucherID", iOut);
					SQLS.addCurrency("Amount", AdjAmount);
					SQLS.addInt("GLID", AdjARSalesTaxDetail.GLID);
					SQLS.addInt("BranchID", AdjARSalesTaxDetail.BranchID);
					SQLS.addZNInt("DeptID", AdjARSalesTaxDetail.DeptID);
					SQLS.addInt("DivisionID", AdjARSalesTaxDetail.DivisionID);
					SQLS.addString("Description", AdjARSalesTaxDetail.Description);
					SQLS.addString("UpdatorID", DG.Environment.Common.AppUserName);
					if (_iAdjDetailID == DG.DB.Utils.Basic.IDNull) {
						// With no existing row, a zero adjustment writes nothing, while an
						// existing row is updated even when the amount is zero.
						if (AdjAmount != (DG.DB.currency)0) {
							SQLS.addInt("DetailID", AdjARSalesTaxDetail.DetailID);
							SQLS.addString("CreatorID", DG.Environment.Common.AppUserName);
							SQLS.addPreparedString("CreateDate", "GETDATE()");
							DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_INSERT, false);
						}
					} else {
						SQLS.Where.Append("QVoucherID = [@QVoucherID] AND DetailID = [@DetailID]");
						SQLS.Where.addInt("@QVoucherID", _iQVoucherID);
						SQLS.Where.addInt("@DetailID", AdjARSalesTaxDetail.DetailID);
						DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_UPDATE);
					}
				}
				SQLS = null;
				DG.DB.Connection.CommitTrans("CoAPQVoucher.Save", ref bTrans);
				// Assigned only after commit, so a failed save leaves ID unchanged.
				_iQVoucherID = iOut;
			} catch {
				// bTrans tells the rollback whether BeginTrans opened a transaction; the exception
				// is then rethrown to the caller.
				DG.DB.Connection.RollbackTrans("CoAPQVoucher.Save", bTrans);
				throw;
			} 
		}

		public void Delete(int iQVoucherID) {
			DG.DB.SQLStatement SQLS = null;
			bool bTrans = false;
			try {
				// An IDNull voucher ID returns at once: no transaction is opened and nothing is
				// deleted.
				if (iQVoucherID == DG.DB.Utils.Basic.IDNull) {
					return;
				}
				SQLS = new DG.DB.SQLStatement();
				// Child tables are deleted before APQVouchers, so detail rows are always removed
				// before their header, all in one transaction.
				DG.DB.Connection.BeginTrans("CoAPQVoucher.Delete", ref bTrans);
				SQLS.Reset("APQVoucherARTaxDetails");
				SQLS.Where.Append("QVoucherID=[@QVoucherID]");
				SQLS.Where.addInt("@QVoucherID", iQVoucherID);
				DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_DELETE);
				SQLS.Reset("APQVoucherDetails");
				SQLS.Where.Append("QVoucherID=[@QVoucherID]");
				SQLS.Where.addInt("@QVoucherID", iQVoucherID);
				DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_DELETE);
				SQLS.Reset("APQVouchers");
				SQLS.Where.Append("QVoucherID=[@QVoucherID]");
				SQLS.Where.addInt("@QVoucherID", iQVoucherID);
				DG.DB.Connection.ExecuteStatement(SQLS, DG.DB.SQLStatement.StatementType.SQL_DELETE);
				DG.DB.Connection.CommitTrans("CoAPQVoucher.Delete", ref bTrans);
			} catch (Exception err) {
				DG.DB.Connection.RollbackTrans("CoAPQVoucher.Delete", bTrans);
				// Any failure in the three deletes is passed on to the caller after the rollback.
				DG.Exceptions.Utils.ReissueException(err);
			} 
		}

		/// <summary>
		/// Returns IDNull until a load or an insert has set the voucher ID.
		/// </summary>
		public int ID {
			get {
				return this._iQVoucherID;
			}
		}

	} // end class

	/// <summary>
	/// Holds one APQVoucherDetails row's values; it has no database code of its own and is filled
	/// and saved by CoAPQVoucher.
	/// </summary>
	public class CoAPQVoucherDetail {
		private const String ME_NAME = "CoAPQVoucherDetail";

		/// <summary>
		/// Mirrors DetailID, which stays IDNull until set.
		/// </summary>
		public int ID {
			get {
				return this.DetailID;
			}
		}

		public int DetailID = DG.DB.Utils.Basic.IDNull;
		public int GLID = DG.DB.Utils.Basic.IDNull;
		public int DeptID = DG.DB.Utils.Basic.IDNull;
		public int BranchID = DG.DB.Utils.Basic.IDNull;
		public int DivisionID = DG.DB.Utils.Basic.IDNull;
		public String Description = String.Empty;
		public DG.DB.currency Amount = (DG.DB.currency)0;

		public CoAPQVoucherDetail() {
		}
	}
}
