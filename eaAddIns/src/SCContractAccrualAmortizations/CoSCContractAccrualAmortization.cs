/*
 * Links a service contract to an accrual amortization schedule held in Amort and keeps the
 * contract row in step with it. Load reads the contract with its customer, bill-to and
 * billing-cycle data, then loads the linked amortization through Amort. Save writes Amort first.
 * Between one BeginTrans and CommitTrans it then copies the schedule's dates and the amortization
 * ID into SCContracts and posts the interest total as a negative one-time misc charge. Buyout
 * passes the payoff to a stored procedure. Delete unlinks contracts before removing the
 * amortization row.
 */
using System;
using DG.Exceptions;
using DG.Utils;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Environment;

namespace eaAddIns.SCContractAccrualAmortizations
{
	internal class CoSCContractAccrualAmortization
	{
		#region Variables/Constants

		private const string ME_NAME = "CoSCContractAccrualAmortization";

		public int ContractID = Basic.IDNull;
		public int AccrualAmortizationID = Basic.IDNull;
		public int ContractCodeID = Basic.IDNull;
		public currency BaseRate = 0;
		public int ContractBaseBillingNoOfMonths = 0;
		public DateTime ContractStartDate = Basic.DateNull;
		public DateTime ContractExpDate = Basic.DateNull;
		public int ContractBaseBillingCycleID = Basic.IDNull;
		public DateTime ContractBaseBilledThruDate = Basic.DateNull;
		public DateTime ContractBaseAccruedThruDate = Basic.DateNull;
		public currency UnearnedBalance = 0;
		/// <summary>
		/// Caption built by Load from the contract number, customer and bill-to; it stays empty
		/// until a contract row is found.
		/// </summary>
		public string FormText = "";
		/// <summary>
		/// Owned schedule object: Load fills it from AccrualAmortizationID, and Save takes its
		/// dates, terms and InterestTotal from here.
		/// </summary>
		public CoSHAmortization Amort = new CoSHAmortization();

		#endregion

		#region Public Methods

		/// <summary>
		/// Method to load a SCContractAccrualAmortization
		/// </summary>
		/// <param name="iContractID"></param>
		public void Load(int iContractID)
		{
			SQLString sql = new SQLString();
			Results rs = null;

			//Load from table
			sql.Append("SELECT co.ContractNumber, co.StartDate, co.ExpDate, co.BaseRate, co.BaseRatePeriod, co.ContractCodeID, co.BaseRate, ");
			sql.Append(" c.CustomerNumber, c.CustomerName, billto.CustomerNumber [BillToNumber], billto.CustomerName [BillToName], ");
			sql.Append(" co.BaseBillingCycleID, bcy.BillingCycle, bcy.Months, co.BaseBilledThruDate, BaseAccruedThruDate, co.UnearnedBalance, co.AccrualAmortizationID ");
			sql.Append(" FROM SCContracts co ");
			sql.Append("    INNER JOIN ARCustomers c ON c.CustomerID = co.CustomerID ");
			sql.Append("    INNER JOIN ARCustomers billto ON billto.CustomerID = co.BillToID ");
			// LEFT JOIN lets a contract with no base billing cycle still load, with BillingCycle
			// and Months coming back null.
			sql.Append("    LEFT JOIN SCBillingCycles bcy ON bcy.BillingCycleID = co.BaseBillingCycleID ");
			sql.Append(" WHERE co.ContractID = [@ContractID]");
			sql.addID("@ContractID", iContractID);

			// Fields change only when the query returns a row; for an unknown contract ID the
			// object keeps its previous values and Amort is not reloaded.
			if (Connection.ExecuteSQLStringWithRs(sql, out rs))
			{
				this.ContractID = iContractID;
				this.FormText = rs.FieldValueString("ContractNumber") + " - [Customer: #" + rs.FieldValueString("CustomerNumber") + " - " + rs.FieldValueString("CustomerName") + "] - [Bill To: #" + rs.FieldValueString("BillToNumber") + " - " + rs.FieldValueString("BillToName") + "]";
				this.ContractStartDate = rs.FieldValueDateTime("StartDate");
				this.ContractExpDate = rs.NZFieldValueDateTime("ExpDate");
				this.ContractBaseBillingCycleID = rs.NZFieldValueInt("BaseBillingCycleID");
				// Months is read as a double and truncated to an int by the cast.
				this.ContractBaseBillingNoOfMonths = (int)rs.NZFieldValueDouble("Months");
				this.ContractBaseBilledThruDate = rs.NZFieldValueDateTime("BaseBilledThruDate");
				this.ContractBaseAccruedThruDate = rs.NZFieldValueDateTime("BaseAccruedThruDate");
				this.UnearnedBalance = rs.FieldValueCurrency("UnearnedBalance");
				this.AccrualAmortizationID = rs.NZFieldValueID("AccrualAmortizationID");
				this.ContractCodeID = rs.FieldValueID("ContractCodeID");
				this.BaseRate = rs.FieldValueCurrency("BaseRate");

				// Amort.Load also rebuilds the payment schedule in Amort.Details from the loaded
				// terms.
				this.Amort.Load(this.AccrualAmortizationID);
			}
			// Results are closed whether or not a row was found.
			Connection.CloseResults(rs);
		}
		/// <summary>
		/// Method to save changes to a SCContractAccrualAmortization
		/// </summary>
		/// <param name="iContractID"></param>
		public void Save(int iContractID)
		{
			bool bInTransaction = false;
			SQLStatement sqls = null;
			int iNewID = Basic.IDNull;
			
			// The rights check and the GL lookup run before the transaction opens, so a failure
			// there reaches the catch with bInTransaction still false.
			try
			{
				//Valid rights?
				Core.CheckRights("SCContracts", Core.CO_RIGHTS_ENUM.UPDATE);

				int iFinanceGLID = Basic.IDNull;
				int iFinanceDeptID = Basic.IDNull;

				//Retrieve the default Debit GL Account
				SQLString sqlDefDeb = new SQLString();
				// TOP 1 means only one base row for the contract code supplies the accrual GL. If
				// none exists, iFinanceGLID stays IDNull and is written as the amortization's
				// FinancedGLID.
				sqlDefDeb.Append("SELECT TOP 1 AccrualGLID, AccrualDeptID ");
				sqlDefDeb.Append(" FROM SCContractCodeBases ");
				sqlDefDeb.Append(" WHERE ContractCodeID = [@ContractCodeID]");
				sqlDefDeb.addID("@ContractCodeID", this.ContractCodeID);

				Results rsDefDeb;
				if (Connection.ExecuteSQLStringWithRs(sqlDefDeb, out rsDefDeb))
				{
					iFinanceGLID = rsDefDeb.FieldValueID("AccrualGLID");
					iFinanceDeptID = rsDefDeb.NZFieldValueID("AccrualDeptID");
				}
				Connection.CloseResults(rsDefDeb);



				sqls = new SQLStatement();
				Connection.BeginTrans(ME_NAME + ".Save", ref bInTransaction);

				this.Amort.FinancedGLID = iFinanceGLID;
				// The amortization is saved before the contract update because its ID, new on a
				// first save, is written into SCContracts.AccrualAmortizationID.
				iNewID = this.Amort.Save(this.Amort.AmortizationID);

				sqls.Reset("SCContracts");
				sqls.addZNInt("AccrualAmortizationID", iNewID);

				sqls.addDate("StartDate", this.Amort.FundingDate);
				// Expiration, initial expiration and next billing are all set one month past the
				// last payment date.
				sqls.addDate("ExpDate", this.Amort.PaymentEndDate.AddMonths(1));
				sqls.addDate("ExpDateInitial", this.Amort.PaymentEndDate.AddMonths(1));

				sqls.addInt("BaseRatePeriod", 1);
				sqls.addInt("BaseRatePeriodType", 1);
				sqls.addBool("BaseArrears", false);

				sqls.addInt("BaseBillingCycleID", this.ContractBaseBillingCycleID);
				sqls.addDate("BaseLastBillingDate", this.Amort.PaymentStartDate);
				sqls.addDate("BaseNextBillingDate", this.Amort.PaymentEndDate.AddMonths(1));

				// When funding precedes the first payment, the last accrual date is one month
				// before the payment start; otherwise it is the payment start itself.
				if (Convert.ToDateTime(this.Amort.FundingDate) < Convert.ToDateTime(this.Amort.PaymentStartDate))
				{
					sqls.addDate("BaseLastAccrualDate", this.Amort.PaymentStartDate.AddMonths(-1));
				}
				else
				{
					sqls.addDate("BaseLastAccrualDate", this.Amort.PaymentStartDate);
				}
				sqls.addZNDate("BaseNextAccrualDate", Basic.DateNull);


				DateTime dtEndOfFirstMonth;
				int iNoDays = 0;
				// The last day of the funding month, e.g. funded 2010-03-10 gives 03-31.
				dtEndOfFirstMonth = DateUtils.CalculateLastDayOfMonth(this.Amort.FundingDate);
				iNoDays = dtEndOfFirstMonth.Day;

				// Counts days from the funding day through month end, inclusive: funding on day 20
				// of a 30-day month gives 30 - 20 + 1 = 11.
				sqls.addInt("BasePreBillingNoDays", (iNoDays - Convert.ToInt32(this.Amort.FundingDate.Day) + 1));
				sqls.addInt("BasePreBillingNoMonths", 0);

				sqls.addBool("Taxable", false);

				sqls.Where.Append("ContractID = [@ContractID]");
				sqls.Where.addInt("@ContractID", iContractID);
				Connection.ExecuteStatement(sqls, SQLStatement.StatementType.UPDATE);


				//Save interest expense
				CoSCMiscChargeDetail miscCharge = new CoSCMiscChargeDetail();
				SQLString sql = new SQLString();
				sql.Append("SELECT MiscChargeCodeID, Description FROM SCContractMiscChargeCodes WHERE MiscChargeCode = [@MiscChargeCode]");
				sql.addString("@MiscChargeCode", "LEASEINT");

				Results rs;
				if (Connection.ExecuteSQLStringWithRs(sql, out rs))
				{
					miscCharge.ChargeCodeID = rs.FieldValueInt("MiscChargeCodeID");
					miscCharge.Description = rs.FieldValueString("Description");
				}
				Connection.CloseResults(rs);

				// A missing LEASEINT code throws into the catch, which rolls back the transaction
				// opened above and rethrows.
				if (miscCharge.ChargeCodeID == Basic.IDNull)
					throw new AssertionFailedException("Cannot find the 'LEASEINT' contract misc charge code.");


				sql.Reset();
				sql.Append("SELECT MiscChargeID FROM SCContractMiscCharges WHERE ContractID = [@ContractID] AND ChargeCodeID = [@ChargeCodeID]");
				sql.addInt("@ContractID", iContractID);
				sql.addInt("@ChargeCodeID", miscCharge.ChargeCodeID);

				// Looks up any charge already on this contract with the LEASEINT code and gives
				// its ID to miscCharge before Save.
				miscCharge.MiscChargeID = Connection.GetSingleDBValueNZInt(sql.getSQLString());
				sql = null;

				miscCharge.Quantity = 1;
				// Interest is posted as a negative rate with quantity 1. For example, an
				// InterestTotal of 1,250.00 gives a one-time charge of -1,250.00 billed with the
				// base.
				miscCharge.Rate = ((double) this.Amort.InterestTotal) * -1;
				miscCharge.BillFrequencyID = MiscChargeBillFrequencies.ONETIME;
				miscCharge.BillingEnabled = true;
				miscCharge.BillWithID = MiscChargeBillWiths.BASE;
				miscCharge.ParentID = iContractID;
				miscCharge.Save();



				Connection.CommitTrans(ME_NAME + ".Save", ref bInTransaction);
				sqls = null;
				// The new ID is stored only after the commit, so a failed save leaves
				// AccrualAmortizationID unchanged.
				this.AccrualAmortizationID = iNewID;
			}
			catch
			{
				Connection.RollbackTrans(ME_NAME + ".Save", bInTransaction);
				throw;
			}
		}
		/// <summary>
		/// Method to buyout a SCContractAccrualAmortization
		/// </summary>
		/// <param name="dBuyoutDate"></param>
		/// <param name="cBuyoutAmount"></param>
		/// <param name="cPrincipalAmount"></param>
		/// <param name="cInterestAmount"></param>
		/// <param name="iBuyoutGLID"></param>
		public void Buyout(DateTime dBuyoutDate, currency cBuyoutAmount, currency cPrincipalAmount, currency cInterestAmount, int iBuyoutGLID)
		{
			bool bInTransaction = false;
			int iNewID = Basic.IDNull;

			try
			{
				//Valid rights?
				Core.CheckRights("SCContracts", Core.CO_RIGHTS_ENUM.UPDATE);

				SQLStatement sqls = new SQLStatement();
				Connection.BeginTrans(ME_NAME + ".Buyout", ref bInTransaction);

				DG.DB.Command cmd = new Command();
				// The stored procedure does the payoff work. This method only checks rights and
				// wraps the call in a transaction, which is rolled back before the exception is
				// rethrown.
				cmd.SetProcedure("SC_ContractAmortization_Accrual_Buyout");
				cmd.AddInt("@vi_ContractID", this.ContractID);
				cmd.AddDate("@vd_BuyoutDate", dBuyoutDate);
				cmd.AddCurrency("@vd_BuyoutAmount", cBuyoutAmount);				
				cmd.AddCurrency("@vm_PrincipalAmount", cPrincipalAmount);
				cmd.AddCurrency("@vm_InterestAmount", cInterestAmount);
				cmd.AddString("@vs_UserID", Common.AppUserName);
				cmd.AddID("@vi_BuyoutGLID", iBuyoutGLID);
				Connection.ExecuteCommand(cmd);


				Connection.CommitTrans(ME_NAME + ".Buyout", ref bInTransaction);
			}
			catch
			{
				Connection.RollbackTrans(ME_NAME + ".Buyout", bInTransaction);
				throw;
			}
		}

		/// <summary>
		/// Method to delete a SCContractAccrualAmortization
		/// </summary>
		/// <param name="iAmortizationID"></param>
		public void Delete(int iAmortizationID)
		{
			try
			{
				// An unset amortization ID does nothing.
				if (iAmortizationID == Basic.IDNull)
					return;

				// Clears the link on every contract pointing at this amortization before the row
				// is deleted, so no contract keeps the removed ID. No transaction wraps the two
				// steps.
				SQLStatement sqls = new SQLStatement();
				sqls.Reset("SCContracts");
				sqls.addZNInt("AccrualAmortizationID", Basic.IDNull);
				sqls.Where.Append("AccrualAmortizationID = [@AmortizationID]");
				sqls.Where.addInt("@AmortizationID", iAmortizationID);
				Connection.ExecuteStatement(sqls, SQLStatement.StatementType.UPDATE, false);

				this.Amort.Delete(iAmortizationID);
			}
			catch(Exception ex)
			{
				Utils.ReissueException(ex);
			}
		}

		#endregion
	}
}
