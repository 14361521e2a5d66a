/*
 * Builds and stores a loan-style amortization: fixed monthly payments on a financed amount at an
 * annual interest rate, with an optional buyout date that cuts the schedule short.
 * CoSHAmortization holds the header fields mirrored in SHAmortizations. Load reads them and then
 * calls CalculateAmortizationSchedule, which rebuilds Details as CoSHAmortizationDetail rows and
 * sets the Buyout totals. Save writes only the header back, inserting when AmortizationID is unset
 * and updating otherwise, and resets the stored balances to full-term totals. The schedule is
 * recomputed from the header rather than stored.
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
	/// <summary>
	/// One row of the computed schedule. BuyOutDetail marks the extra payoff row that follows a
	/// buyout payment and shares its DetailID and date.
	/// </summary>
	internal class CoSHAmortizationDetail : ICoCollectable
	{
		public int DetailID;
		public DateTime Date = Basic.DateNull;
		public currency PaymentAmount = 0;
		public currency PrincipalAmount = 0;
		public currency InterestAmount = 0;
		public currency BalanceAmount = 0;
		/// <summary>
		/// Scheduled payments still owed after this row: PaymentAmount times Term, minus each
		/// payment so far. It stays 0 on the payoff row.
		/// </summary>
		public currency RemainingPaymentBalanceAmount = 0;
		public bool BuyOutDetail = false;

		#region Constructor/Destructor
		public CoSHAmortizationDetail()
		{
		}
		#endregion

	}

	internal class CoSHAmortization
	{
		#region Variables/Constants

		private const string ME_NAME = "CoSHAmortization";
		
		public int AmortizationID = Basic.IDNull;
		public DateTime FundingDate = Basic.DateNull;
		public DateTime PaymentStartDate = Basic.DateNull;
		public DateTime PaymentEndDate = Basic.DateNull;
		public DateTime LastPaymentDate = Basic.DateNull;
		public DateTime NextPaymentDate = Basic.DateNull;
		/// <summary>
		/// Load passes this as the buyout date; left unset, the schedule runs the full term.
		/// </summary>
		public DateTime TerminationDate = Basic.DateNull;
		public int Term = 0;
		public int AmortizationTerminationCodeID = Basic.IDNull;
		public double InterestRate = 0;
		public currency FinancedAmount = 0;
		public currency PaymentAmount = 0;
		/// <summary>
		/// Loaded and saved as stored; CalculateAmortizationSchedule sums interest only into a
		/// local and does not change this field.
		/// </summary>
		public currency InterestTotal = 0;
		public currency PaymentBalance = 0;
		public currency InterestBalance = 0;
		public currency FinancedBalance = 0;
		/// <summary>
		/// Set by CalculateAmortizationSchedule: BuyoutAmount is the balance left after the buyout
		/// payment, and the other two split a part-month buyout payment; all three are zero without
		/// a buyout.
		/// </summary>
		public currency BuyoutAmount = 0;
		public currency BuyoutPrincipalAmount = 0;
		public currency BuyoutInterestAmount = 0;
		public int FinancedGLID = Basic.IDNull;

		private CoCollection<CoSHAmortizationDetail>_m_col;
		public CoCollection<CoSHAmortizationDetail> Details
		{
			get
			{
				// Created on first access and again after null is assigned through the setter, so
				// the getter never returns null.
				if (null == _m_col) _m_col = new CoCollection<CoSHAmortizationDetail>();
				return _m_col;
			}
			set
			{
				_m_col = value;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Method to load a SHAmortization
		/// </summary>
		/// <param name="iAmortizationID"></param>
		public void Load(int iAmortizationID)
		{
			SQLString sql = new SQLString();
			Results rs = null;

			//Load from table
			sql.Append("SELECT * FROM SHAmortizations ");
			sql.Append(" WHERE AmortizationID = [@AmortizationID]");
			sql.addID("@AmortizationID", iAmortizationID);

			// No field changes and no schedule is built when no row matches.
			if (Connection.ExecuteSQLStringWithRs(sql, out rs))
			{
				this.AmortizationID = rs.FieldValueID("AmortizationID");
				this.FundingDate = rs.FieldValueDateTime("FundingDate");
				this.PaymentStartDate = rs.FieldValueDateTime("PaymentStartDate");
				this.PaymentEndDate = rs.FieldValueDateTime("PaymentEndDate");
				this.LastPaymentDate = rs.NZFieldValueDateTime("LastPaymentDate");
				this.NextPaymentDate = rs.NZFieldValueDateTime("NextPaymentDate");
				this.TerminationDate = rs.NZFieldValueDateTime("TerminationDate");
				this.Term = rs.FieldValueInt("Term");
				this.InterestRate = rs.FieldValueDouble("InterestRate");
				this.FinancedAmount = rs.FieldValueCurrency("FinancedAmount");
				this.PaymentAmount = rs.FieldValueCurrency("PaymentAmount");
				this.InterestTotal = rs.FieldValueCurrency("InterestTotal");
				this.PaymentBalance = rs.FieldValueCurrency("PaymentBalance");
				this.InterestBalance = rs.FieldValueCurrency("InterestBalance");
				this.FinancedBalance = rs.FieldValueCurrency("FinancedBalance");
				this.FinancedGLID = rs.FieldValueID("FinancedGLID");

                // TerminationDate is passed as the buyout date, so a terminated amortization
                // yields a shortened schedule ending in a payoff row.
                this.CalculateAmortizationSchedule(this.FundingDate, this.PaymentStartDate, this.Term, this.InterestRate, this.PaymentAmount, this.FinancedAmount, this.TerminationDate);

			}
			Connection.CloseResults(rs);
		}
		/// <summary>
		/// Method to save changes to a SHAmortization
		/// </summary>
		/// <param name="iAmortizationID"></param>
		public int Save(int iAmortizationID)
		{
			bool bInTransaction = false;			
			SQLStatement sqls = null;
			
			try
			{
				sqls = new SQLStatement();
				Connection.BeginTrans(ME_NAME + ".Save", ref bInTransaction);

				sqls.Reset("SHAmortizations");
				sqls.addDate("FundingDate", this.FundingDate);
				sqls.addDate("PaymentStartDate", this.PaymentStartDate);
				sqls.addDate("PaymentEndDate", this.PaymentEndDate);
				// NextPaymentDate is reset to the payment start on each save, and LastPaymentDate
				// is not written.
				sqls.addDate("NextPaymentDate", this.PaymentStartDate);
				sqls.addZNDate("TerminationDate", this.TerminationDate);
				sqls.addInt("Term", this.Term);
				sqls.addDouble("InterestRate", this.InterestRate);
				sqls.addCurrency("FinancedAmount", this.FinancedAmount);
				sqls.addCurrency("PaymentAmount", this.PaymentAmount);
				sqls.addCurrency("InterestTotal", this.InterestTotal);

				// Balances restart from full-term totals on each save. For example, a 250.00
				// payment over 36 months stores a PaymentBalance of 9,000.00.
				sqls.addCurrency("PaymentBalance", (currency) ((double) this.PaymentAmount * this.Term));
				sqls.addCurrency("InterestBalance", this.InterestTotal);
				sqls.addCurrency("FinancedBalance", this.FinancedAmount);

				sqls.addInt("FinancedGLID", this.FinancedGLID);


				sqls.addString("UpdatorID", Common.AppUserName);
				sqls.addPreparedString("LastUpdate", "GETDATE()");
				
				// Insert versus update is chosen by the object's own AmortizationID, not the
				// parameter. The update path stores and returns the parameter, so callers pass the
				// current AmortizationID.
				if (this.AmortizationID == Basic.IDNull)
				{
					sqls.addString("CreatorID", Common.AppUserName);
					sqls.addPreparedString("CreateDate", "GETDATE()");

					// The ID returned by the insert becomes AmortizationID after the commit.
					iAmortizationID = Connection.ExecuteStatement(sqls, SQLStatement.StatementType.INSERT, true);
				}
				else
				{
					sqls.Where.Append("AmortizationID = [@AmortizationID]");
					sqls.Where.addInt("@AmortizationID", this.AmortizationID);
					Connection.ExecuteStatement(sqls, SQLStatement.StatementType.UPDATE);
				}

				Connection.CommitTrans(ME_NAME + ".Save", ref bInTransaction);
				sqls = null;
				this.AmortizationID = iAmortizationID;
				return this.AmortizationID;
			}
			catch
			{
				Connection.RollbackTrans(ME_NAME + ".Save", bInTransaction);
				throw;
			}
		}

		/// <summary>
		/// Method to delete a SHAmortization
		/// </summary>
		/// <param name="iAmortizationID"></param>
		public void Delete(int iAmortizationID)
		{
			try
			{
				// Deletes only the header row; a caller that links contracts to it clears those
				// links first, as the contract class's Delete does.
				if (iAmortizationID == Basic.IDNull)
					return;

				SQLStatement sqls = new SQLStatement();
				sqls.Reset("SHAmortizations");
				sqls.Where.Append("AmortizationID = [@AmortizationID]");
				sqls.Where.addInt("@AmortizationID", iAmortizationID);
				Connection.ExecuteStatement(sqls, SQLStatement.StatementType.DELETE, false);
			}
			catch(Exception ex)
			{
				Utils.ReissueException(ex);
			}
		}

        /// <summary>
        /// Rebuilds Details month by month from the payment start. Each row charges a month's
        /// interest on the running balance, rounded to cents, and the rest of the payment reduces
        /// principal. An earlier funding date prorates the first row's interest. A buyout date
        /// within the term ends the schedule with a part-month payment and a payoff row; otherwise
        /// the last row absorbs rounding so principal totals the amount financed.
        /// </summary>
        public void CalculateAmortizationSchedule(DateTime dFundingDate, DateTime dPaymentStartDate, int iTerm, double dblAnnualInterestRate, currency cPaymentAmount, currency cAmountFinanced, DateTime dBuyOutDate)
		{
			// Plain division: an annual rate of 0.06 gives 0.005 per month.
			double dblMonthlyInterestRate = dblAnnualInterestRate / 12;
			currency cBalance = cAmountFinanced;
			DateTime dDate = dPaymentStartDate;
			int iDetail = 0;
			bool bBuyoutDetail = false;
			bool bBuyoutAccrual = false;
			currency cInterestAccrued = 0;
			currency cPinciPaid = 0;
			currency cInterestTotal = 0;
			currency cPincipalTotal = 0;
			// Starts at the full-term payment total and drops by each row's payment to feed
			// RemainingPaymentBalanceAmount.
			currency cTotalPayments = (currency)((double)cPaymentAmount * iTerm);

            // Divisor that turns the day count of the funding month's stub into a fraction of a
            // month.
            const double monDayRatio = 30.41667;


			// Cleared first so a schedule with no buyout reports zero buyout amounts.
			this.BuyoutAmount = 0;
			this.BuyoutPrincipalAmount = 0;
			this.BuyoutInterestAmount = 0;


			// With no buyout date, the cutoff is the end of the term; every payment date in the
			// loop falls before it, so only regular rows are produced.
			if (dBuyOutDate == Basic.DateNull)
			{
				dBuyOutDate = dPaymentStartDate.AddMonths(iTerm);
			}


            // Details is rebuilt from scratch on every call.
            this.Details.Clear();

			#region For each payment
			for (iDetail = 0; iDetail < iTerm; iDetail++)
			{
				// Rows are made only while the payment date is earlier than one month past the
				// buyout date. After a buyout row, dDate sits at that limit and is no longer
				// advanced, so later iterations add nothing.
				if (dDate < dBuyOutDate.AddMonths(1))
				{

                    #region Original Calculation
					CoSHAmortizationDetail sched;
					double dblMonthyFactor;
					DateTime dtEndOfMonth;
                    // Interest on the first payment covers only the days from funding to the end
                    // of the funding month. For example, funding on day 20 of a 31-day month gives
                    // 12 / 30.41667 ≈ 0.3945. At a 0.005 monthly rate on 10,000.00 that is 19.73
                    // interest, and principal is the full payment minus 19.73.
                    if (iDetail == 0 && dFundingDate < dPaymentStartDate)
                    {
                        if (dPaymentStartDate.Day == 1)
                        {

                            dtEndOfMonth = DateUtils.CalculateLastDayOfMonth(dFundingDate);

                            dblMonthyFactor = (dtEndOfMonth.Day - dFundingDate.Day + 1) / monDayRatio;

                            cInterestAccrued = (currency)(dblMonthlyInterestRate * (double)cBalance * dblMonthyFactor);
                            cInterestAccrued = (currency)System.Math.Round((double)cInterestAccrued, 2);
                            cPinciPaid = cPaymentAmount - cInterestAccrued;
                            cBalance = cBalance - cPinciPaid;
                        }
                        else
                        {
                            // This exception ends the calculation, and with it any Load that
                            // called it.
                            throw new ApplicationException("Payment start date must be the first day of the month if the funding date is prior to the payment start date");
                        }

                    }
                    else
                    {

                        if (dDate < dBuyOutDate)
                        {
                            #region Regular Amortization Payment
                            //calc the payment
                            cInterestAccrued = (currency)(dblMonthlyInterestRate * (double)cBalance);
                            // For example, 10,000.00 at 0.005 gives 50.00 interest; with a 200.00
                            // payment, 150.00 goes to principal and the balance becomes 9,850.00.
                            cInterestAccrued = (currency)System.Math.Round((double)cInterestAccrued, 2);
                            cPinciPaid = cPaymentAmount - cInterestAccrued;
                            cBalance = cBalance - cPinciPaid;
                            #endregion
                        }
                        else
                        {
                            #region Buyout Payment
                            double dblMonthyFactor2 = 0;
                            dtEndOfMonth = DateUtils.CalculateLastDayOfMonth(dBuyOutDate);
                            int iNoDaysInBuyoutMonth = dtEndOfMonth.Day;

                            // A buyout on the payment day counts as a full month. Otherwise the
                            // fraction is the days before the buyout day over the days in that
                            // month: a buyout on day 16 of a 30-day month gives 15 / 30 = 0.5,
                            // halving both interest and payment.
                            if (dBuyOutDate.Day == dDate.Day)
                            {
                                dblMonthyFactor2 = 1;
                            }
                            else
                            {
                                dblMonthyFactor2 = (dBuyOutDate.Day - 1) / (double)iNoDaysInBuyoutMonth;
                            }

                            cInterestAccrued = (currency)(dblMonthlyInterestRate * (double)cBalance * dblMonthyFactor2);
                            cInterestAccrued = (currency)System.Math.Round((double)cInterestAccrued, 2);
                            cPaymentAmount = (currency)System.Math.Round((double)cPaymentAmount * dblMonthyFactor2, 2);
                            cPinciPaid = cPaymentAmount - cInterestAccrued;
                            cBalance = cBalance - cPinciPaid;
                            // The buyout row is dated on the buyout day itself.
                            dDate = dBuyOutDate;
                            // A part-month buyout has its principal and interest copied to the
                            // Buyout totals when the row is added below.
                            if (dblMonthyFactor2 != 1)
                            {
                                bBuyoutAccrual = true;
                            }
                            bBuyoutDetail = true;
                            #endregion
                        }
                    }

                    cPincipalTotal = cPincipalTotal + cPinciPaid;
                    cInterestTotal = cInterestTotal + cInterestAccrued;
                    cTotalPayments = cTotalPayments - cPaymentAmount;

                    #region Last Amortization Payment - Resolve discrepancies
                    // On the last regular row, the gap between summed principal and the amount
                    // financed moves between principal and interest, and the balance is forced to
                    // zero. For example, principal summing to 10,000.40 on 10,000.00 financed cuts
                    // this row's principal by 0.40 and adds 0.40 to its interest.
                    if (iDetail == (iTerm - 1) && bBuyoutDetail == false)
                    {
                        if (cPincipalTotal != cAmountFinanced)
                        {
                            if (cPincipalTotal > cAmountFinanced)
                            {
                                cPinciPaid = cPinciPaid - (currency)System.Math.Abs((decimal)(cAmountFinanced - cPincipalTotal));
                                cInterestAccrued = cInterestAccrued + (currency)System.Math.Abs((decimal)(cAmountFinanced - cPincipalTotal));
                            }
                            else
                            {
                                cPinciPaid = cPinciPaid + (currency)System.Math.Abs((decimal)(cAmountFinanced - cPincipalTotal));
                                cInterestAccrued = cInterestAccrued - (currency)System.Math.Abs((decimal)(cAmountFinanced - cPincipalTotal));
                            }
                        }
                        cBalance = 0;
                    }
                    #endregion

					#region Add Detail
					sched = new CoSHAmortizationDetail();
					sched.DetailID = iDetail + 1;
					sched.Date = dDate;
					sched.PaymentAmount = cPaymentAmount;
					sched.InterestAmount = cInterestAccrued;
					sched.PrincipalAmount = cPinciPaid;
					sched.BalanceAmount = cBalance;
					sched.RemainingPaymentBalanceAmount = cTotalPayments;
					if (bBuyoutAccrual)
					{
						this.BuyoutPrincipalAmount = cPinciPaid;
						this.BuyoutInterestAmount = cInterestAccrued;
					}
					this.Details.Add(sched);
					sched = null;
					#endregion

					#region Add Detail - Buyout
					// The payoff row pays the remaining balance as principal with no interest, and
					// that balance becomes BuyoutAmount; its RemainingPaymentBalanceAmount stays
					// 0.
					if (bBuyoutDetail)
					{
						sched = new CoSHAmortizationDetail();
						sched.DetailID = iDetail + 1;
						sched.Date = dDate;
						sched.PaymentAmount = cBalance;
						sched.InterestAmount = 0;
						sched.PrincipalAmount = cBalance;
						sched.BalanceAmount = 0;
						sched.BuyOutDetail = true;
						this.BuyoutAmount = cBalance;
						this.Details.Add(sched);
						sched = null;
					}
					#endregion
                    #endregion
					
					
					dDate = dDate.AddMonths(1);  //increment the date
				}
			}
			#endregion
		}

		#endregion
	}
}
