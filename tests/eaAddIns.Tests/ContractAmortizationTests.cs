/*
 * Drives the contract accrual amortization edit form against freshly seeded contracts and checks
 * both the on-screen schedule and the rows it writes. Each test seeds its own customers, accrual
 * account, code and contract under a new key. It opens the form through Open, enters terms with
 * Terms, presses a button and reads schedule rows through Row, then queries SHAmortizations,
 * SCContracts and SCContractMiscCharges. The first test runs save, save again, then buyout in that
 * order, each later step working on the amortization the first save attached to the contract.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI;
using eaAddIns.SCContractAccrualAmortizations;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// Contract accrual amortization (MainForm "SCContractAmortizations" is behind the licence check, which refuses
    /// here): the form MainForm opens, for the contract whose ID the launcher passes.
    /// </summary>
    public class ContractAmortizationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test opens the default company
        /// connection and sets the user before seeding.
        /// </summary>
        public ContractAmortizationTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "Admin";
        }


        /// <summary>A contract of a customer billed to another, its code's accrual account iAccrualGL.</summary>
        static int SeedContract(string sKey, out int iAccrualGL)
        {
            int iCust = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName) VALUES ('C" + sKey + "', 'Lessee')");
            int iBillTo = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName) VALUES ('L" + sKey + "', 'Lease Co')");
            // INSERT IGNORE lets every test reuse the one-month billing cycle 9301 without failing
            // on the fixed key once an earlier test has made it.
            Connection.Execute("INSERT IGNORE INTO SCBillingCycles (BillingCycleID, Description, Months) VALUES (9301, 'Monthly', 1)");
            iAccrualGL = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('ACC" + sKey + "')");
            int iCode = Seed("INSERT INTO SCContractCodeBases (AccrualGLID) VALUES (" + iAccrualGL + ")");
            // The code base's ID is only known after its insert, so its contract code is set
            // afterwards to 900000 plus that ID, the value the contract row below refers to.
            Connection.Execute("UPDATE SCContractCodeBases SET ContractCodeID = " + (900000 + iCode) + " WHERE ContractCodeBaseID = " + iCode);
            // Taxable starts at 1; after a save the first test reads it back as 0.
            return Seed("INSERT INTO SCContracts (ContractNumber, CustomerID, BillToID, StartDate, ExpDate, BaseRate, ContractCodeID, BaseBillingCycleID, Taxable) " +
                "VALUES ('K" + sKey + "', " + iCust + ", " + iBillTo + ", '2026-01-10', '2027-01-10', 860.66, " + (900000 + iCode) + ", 9301, 1)");
        }

        static void Open(int iContractID, Action<Form> act)
        {
            var frm = new frmSCContractAccrualAmortizationEdit();
            frm.Init(iContractID);
            // WhenShown runs act once the form is up, and the refusal test expects a save error
            // raised there to come out of this call; FormUnload sits in finally so the form is
            // released even when act throws.
            try { GLBudgetTests.WhenShown("frmSCContractAccrualAmortizationEdit", () => frm.ShowDialog(), act); }
            finally { FormManager.FormUnload(frm); }
        }

        /// <summary>
        /// The rate goes in as a percent: 6 here is stored as 0.06 in InterestRate.
        /// </summary>
        static void Terms(Form f, DateTime dtFunding, DateTime dtFirstPayment, int iTerm, double dRate, double dFinanced, double dPayment)
        {
            Find<DateTimePicker>(f, "dtpFundingDate").Value = dtFunding;
            Find<DateTimePicker>(f, "dtpPaymentStartDate").Value = dtFirstPayment;
            Find<DG.Controls.DGCalc>(f, "calcTerm").NumericValue = iTerm;
            Find<DG.Controls.DGCalc>(f, "calcInterestRate").NumericValue = dRate;
            Find<DG.Controls.DGCalc>(f, "calcFinancedAmount").NumericValue = dFinanced;
            Find<DG.Controls.DGCalc>(f, "calcPaymentAmount").NumericValue = dPayment;
        }

        /// <summary>
        /// Column texts of a schedule row in list order; the tests read index 0 as the payment
        /// number or Buyout, 2 as payment, 3 as principal, 4 as interest and 5 as balance.
        /// </summary>
        static string[] Row(ListViewItem it) { return it.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray(); }

        [Fact]
        public void A_lease_schedule_is_saved_to_its_contract_and_bought_out_mid_month()
        {
            string sKey = Key();
            int iAccrualGL;
            int iContract = SeedContract(sKey, out iAccrualGL);
            int iBuyoutGL = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('BUY" + sKey + "')");

            // 10,000.00 at 6% over 12 payments of 860.66 from Feb 1st, funded Jan 10th (22 days in the first month).
            string[] last = null;
            int nRows = 0;
            Open(iContract, f =>
            {
                Assert.Contains("K" + sKey + " - [Customer: #C" + sKey + " - Lessee] - [Bill To: #L" + sKey + " - Lease Co]", Find<Label>(f, "lblContract").Text);
                Terms(f, new DateTime(2026, 1, 10), new DateTime(2026, 2, 1), 12, 6, 10000, 860.66);
                Find<Button>(f, "cmdSave").PerformClick();
                var lvw = Find<ListView>(f, "lvwSchedule");
                nRows = lvw.Items.Count;
                last = Row(lvw.Items[nRows - 1]);
                f.Close();
            });
            Assert.Equal(12, nRows);
            Assert.Equal("0.00", last[5]);   // the last row closes the balance
            int iAmort = Connection.GetSingleDBValueInt("SELECT AccrualAmortizationID FROM SCContracts WHERE ContractID = " + iContract);
            // 12 payments of 860.66 make the PaymentBalance 10327.92; counted monthly from
            // 2026-02-01, the twelfth falls on 2027-01-01.
            Assert.Equal("12|0.06|10000.0000|860.6600|10327.9200|2027-01-01|" + iAccrualGL, Connection.GetSingleDBValueString(
                "SELECT CONCAT(Term, '|', InterestRate, '|', FinancedAmount, '|', PaymentAmount, '|', PaymentBalance, '|', DATE(PaymentEndDate), '|', FinancedGLID) FROM SHAmortizations WHERE AmortizationID = " + iAmort));
            // All principal is the amount financed, so the interest is what the payments add to it.
            Assert.Equal(327.92m, Dec("SELECT InterestTotal FROM SHAmortizations WHERE AmortizationID = " + iAmort));
            // Jan 10 to Jan 31, counting both ends, gives the 22 pre-billing days; accrual is
            // dated from the first of the funding month, and the expiry becomes 2027-02-01, a
            // month past the last payment.
            Assert.Equal("2026-01-10|2027-02-01|2026-01-01|22|0", Connection.GetSingleDBValueString(
                "SELECT CONCAT(DATE(StartDate), '|', DATE(ExpDate), '|', DATE(BaseLastAccrualDate), '|', BasePreBillingNoDays, '|', Taxable + 0) FROM SCContracts WHERE ContractID = " + iContract));
            // The LEASEINT charge rate is the interest total negated, -327.92.
            Assert.Equal("-327.9200|2|1", Connection.GetSingleDBValueString(
                "SELECT CONCAT(m.Rate, '|', m.BillFrequencyID, '|', m.BillWithID) FROM SCContractMiscCharges m INNER JOIN SCContractMiscChargeCodes c ON c.MiscChargeCodeID = m.ChargeCodeID WHERE c.MiscChargeCode = 'LEASEINT' AND m.ContractID = " + iContract));

            // Saved again: the same amortization and the same interest charge are updated.
            Open(iContract, f => { Find<Button>(f, "cmdSave").PerformClick(); f.Close(); });
            // One charge row and the same AccrualAmortizationID remain: a second save reuses both
            // instead of adding new ones.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCContractMiscCharges WHERE ContractID = " + iContract));
            Assert.Equal(iAmort, Connection.GetSingleDBValueInt("SELECT AccrualAmortizationID FROM SCContracts WHERE ContractID = " + iContract));

            // Bought out on June 16th (half of June): June's payment is prorated, the principal left is the buyout.
            string[] payoff = null, june = null;
            Open(iContract, f =>
            {
                Find<DateTimePicker>(f, "dtpBuyoutDate").Value = new DateTime(2026, 6, 16);
                Find<DG.Controls.DGLookup>(f, "lkupBuyoutGL").SetIDFireLookupID(iBuyoutGL);
                // The Yes click is queued on the box with BeginInvoke instead of being made inside
                // the callback.
                GLBudgetTests.WhenShown("MessageBoxForm", () => Find<Button>(f, "cmdBuyout").PerformClick(),
                    box => { var b = box.Controls.OfType<Button>().First(x => x.Text.Contains("Yes")); box.BeginInvoke((Action)(() => b.PerformClick())); });
                var lvw = Find<ListView>(f, "lvwSchedule");
                payoff = Row(lvw.Items[lvw.Items.Count - 1]);
                june = Row(lvw.Items[lvw.Items.Count - 2]);
                Assert.False(Find<Button>(f, "cmdSave").Enabled);
                f.Close();
            });
            Assert.Equal("Buyout", payoff[0]);
            // The 16th leaves 15 of June's 30 days, so the June payment is 860.66 / 2 = 430.33.
            Assert.Equal("430.33", june[2]);
            Assert.Equal(Dec("SELECT BuyoutAmount FROM SHAmortizations WHERE AmortizationID = " + iAmort).ToString("N2"), payoff[2]);
            Assert.Equal(430.33m, Dec("SELECT BuyoutPrincipalAmount + BuyoutInterestAmount FROM SHAmortizations WHERE AmortizationID = " + iAmort));
            // The buyout leaves FinancedBalance at 0 and records the termination date and the
            // chosen account.
            Assert.Equal("2026-06-16|" + iBuyoutGL + "|0.0000", Connection.GetSingleDBValueString(
                "SELECT CONCAT(DATE(TerminationDate), '|', BuyoutGLID, '|', FinancedBalance) FROM SHAmortizations WHERE AmortizationID = " + iAmort));
            // The contract's expiry is pulled in from 2027-02-01 to the buyout date.
            Assert.Equal("2026-06-16", Connection.GetSingleDBValueString("SELECT DATE_FORMAT(ExpDate, '%Y-%m-%d') FROM SCContracts WHERE ContractID = " + iContract));
        }

        [Fact]
        public void Funded_before_a_first_payment_that_is_not_the_first_of_a_month_is_refused_and_nothing_saved()
        {
            string sKey = Key();
            int iAccrualGL;
            int iContract = SeedContract(sKey, out iAccrualGL);
            var ex = Assert.Throws<Exception>(() => Open(iContract, f =>
            {
                // Funding on Jan 10 with a first payment on Feb 5 is the refused case; the save's
                // error comes out of Open.
                Terms(f, new DateTime(2026, 1, 10), new DateTime(2026, 2, 5), 12, 6, 10000, 860.66);
                Find<Button>(f, "cmdSave").PerformClick();
            }));
            Assert.Contains("Payment start date must be the first day of the month", ex.Message);
            // Nothing was stored: the contract has no amortization (null read as 0) and keeps its
            // seeded expiry.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COALESCE(AccrualAmortizationID, 0) FROM SCContracts WHERE ContractID = " + iContract));
            Assert.Equal("2027-01-10", Connection.GetSingleDBValueString("SELECT DATE_FORMAT(ExpDate, '%Y-%m-%d') FROM SCContracts WHERE ContractID = " + iContract));
        }

        [Fact]
        public void Funded_on_the_last_day_of_a_month_before_a_shorter_month_counts_one_pre_billing_day()
        {
            string sKey = Key();
            int iAccrualGL;
            int iContract = SeedContract(sKey, out iAccrualGL);
            string[] first = null;
            Open(iContract, f =>
            {
                // Funding on Jan 31 with payments from Feb 1 leaves one day in the funding month.
                Terms(f, new DateTime(2026, 1, 31), new DateTime(2026, 2, 1), 12, 6, 10000, 860.66);
                Find<Button>(f, "cmdSave").PerformClick();
                first = Row(Find<ListView>(f, "lvwSchedule").Items[0]);
                f.Close();
            });
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT BasePreBillingNoDays FROM SCContracts WHERE ContractID = " + iContract));
            // One day of the 6% on 10,000.00: 50.00 / 30.41667 days.
            Assert.Equal("1.64", first[4]);
        }

        [Fact]
        public void Payments_that_overpay_the_amount_end_with_principal_equal_to_it_the_excess_as_interest()
        {
            string sKey = Key();
            int iAccrualGL;
            int iContract = SeedContract(sKey, out iAccrualGL);
            string[] last = null, secondLast = null;
            Open(iContract, f =>
            {
                // 0% on 1,000.00 paid as 3 x 340.00, funded on the first payment date (no partial month).
                Terms(f, new DateTime(2026, 3, 1), new DateTime(2026, 3, 1), 3, 0, 1000, 340);
                // Calculate only fills the schedule and totals on screen; this test checks no
                // table.
                Find<Button>(f, "cmdCalculate").PerformClick();
                var lvw = Find<ListView>(f, "lvwSchedule");
                last = Row(lvw.Items[2]);
                secondLast = Row(lvw.Items[1]);
                Assert.Equal("20.00", Find<Label>(f, "lblInterestTotalValue").Text);
                f.Close();
            });
            // At 0% the first two rows are all principal, and 1000.00 - 340.00 - 340.00 leaves
            // 320.00. The third 340.00 then takes 320.00 principal, and the remaining 20.00 counts
            // as interest, which is the 1020.00 paid less 1000.00.
            Assert.Equal(new[] { "2", "340.00", "340.00", "0.00", "320.00" }, new[] { secondLast[0], secondLast[2], secondLast[3], secondLast[4], secondLast[5] });
            Assert.Equal(new[] { "3", "340.00", "320.00", "20.00", "0.00", "0.00" }, new[] { last[0], last[2], last[3], last[4], last[5], last[6] });
        }
    }
}
