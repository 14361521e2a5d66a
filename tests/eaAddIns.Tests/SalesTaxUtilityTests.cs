/*
 * Drives the A/R sales-tax payable utility end to end against the company database. Each test
 * seeds its own tax vendor, authority and taxed invoices through TaxSetup, runs the utility's
 * commands through form 100015 with its dialogs filled by callbacks, then checks the rows left in
 * the queued-voucher and voucher tables. CreateQueue has to run first, because the edit, payable
 * and report steps all start from the queued voucher it leaves, found through QVoucherID. Most
 * rows are not removed afterwards, so assertions filter by the setup's key, vendor or batch.
 * Registry values for the adjustment line are written before the commands read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Utils.ProgressIndicatorUtils;
using DG.Utils.UI;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// The AR sales-tax payable utility (MainForm "ARSalesTax" is behind the licence check, which refuses here): the form
    /// of its list (ShDialogs 100015, frmAPQVoucherEdit) and its commands, on A/R invoices with tax made here.
    /// </summary>
    public class SalesTaxUtilityTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It opens the
        /// default company database and sets the user name. It registers the ShDialogs factory,
        /// created by reflection with its non-public constructor allowed, so FormManager can build
        /// the utility's forms. It also turns off the two tax registry options, so every test
        /// starts from the same settings.
        /// </summary>
        public SalesTaxUtilityTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
            CoAddIn.InitConnections();
            Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxMethodIsCashBased", false);
            Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCycles", false);
        }

        /// <summary>
        /// The next free key is MAX + 1, and IFNULL gives 1 on an empty table. The field and table
        /// names are pasted straight into the SQL text.
        /// </summary>
        static int NextID(string sField, string sTable) { return Connection.GetSingleDBValueInt("SELECT IFNULL(MAX(" + sField + "), 0) + 1 FROM " + sTable); }
        /// <summary>
        /// Formats only the date part as a quoted yyyy-MM-dd literal for the INSERT statements, so
        /// the time of day is dropped.
        /// </summary>
        static string D(DateTime dt) { return "'" + dt.ToString("yyyy-MM-dd") + "'"; }

        /// <summary>A tax vendor (terms: due in 30 days) and its tax authority, whose branch and division have a balance sheet group.</summary>
        class TaxSetup
        {
            /// <summary>
            /// The 8-character random key goes into every name and number this setup writes, so a
            /// test can pick out its own rows among those of earlier runs.
            /// </summary>
            public string Key = TestUtils.Key();
            public int VendorID, TaxAuthorityID, GLID, BranchID, DivisionID;

            /// <summary>
            /// Seeds the chain the utility follows from a tax to a payable: terms with a 30-day due
            /// period, a vendor on those terms, and an authority paying that vendor into a GL
            /// account, branch and division. The branch/division pair is put into a balance sheet
            /// group, so voucher lines made on it get a group; the payable test checks this.
            /// </summary>
            public TaxSetup()
            {
                int iTerm = NextID("TermID", "SHTerms");
                Connection.Execute("INSERT INTO SHTerms (TermID, Description, DuePeriod) VALUES (" + iTerm + ", 'Net 30', 30)");
                VendorID = NextID("VendorID", "APVendors");
                Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, TermID) VALUES (" + VendorID + ", 'T" + Key + "', 'Tax " + Key + "', " + iTerm + ")");
                // Seed returns LAST_INSERT_ID, so these tables assign their own IDs, unlike the
                // terms and vendor, whose IDs come from NextID.
                GLID = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('2" + Key + "')");
                BranchID = Seed("INSERT INTO GLBranches (BranchNumber) VALUES ('B" + Key + "')");
                DivisionID = Seed("INSERT INTO GLDivisions (Division) VALUES ('V" + Key + "')");
                int iGroup = Seed("INSERT INTO GLBalanceSheetGroups (BalanceSheetGroup) VALUES ('G" + Key + "')");
                Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) VALUES (" + iGroup + ", " + BranchID + ", " + DivisionID + ")");
                TaxAuthorityID = Seed("INSERT INTO SHTaxAuthorities (TaxAuthority, Description, VendorID, GLID, BranchID, DivisionID) VALUES ('A" + Key + "', 'State " + Key + "', " +
                    VendorID + ", " + GLID + ", " + BranchID + ", " + DivisionID + ")");
                // The adjustment line of a queued voucher goes to the same account, branch and division.
                Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjGLID", GLID);
                Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjBranchID", BranchID);
                Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDivisionID", DivisionID);
            }

            /// <summary>An invoice of the date with one tax of this authority.</summary>
            public int Invoice(DateTime dt, decimal dTaxed, decimal dTax)
            {
                int iID = NextID("InvoiceID", "ARInvoices");
                // The invoice total is the taxed amount plus the tax (100 and 10 give 110), and
                // Due is 0. The tax detail row is what the queue links to, through its
                // InvoiceTaxDetailID.
                Connection.Execute("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, `Date`, Total, Due) VALUES (" + iID + ", 'I" + iID + "', " + D(dt) + ", " + (dTaxed + dTax) + ", 0)");
                Connection.Execute("INSERT INTO ARInvoiceTaxDetails (InvoiceID, TaxAuthorityID, TaxedAmount, Amount) VALUES (" + iID + ", " + TaxAuthorityID + ", " + dTaxed + ", " + dTax + ")");
                return iID;
            }

            /// <summary>
            /// This is the newest queued voucher of this vendor. The tests read it right after a
            /// queue run, when the vendor has a single one.
            /// </summary>
            public int QVoucherID { get { return Connection.GetSingleDBValueInt("SELECT MAX(QVoucherID) FROM APQVouchers WHERE VendorID = " + VendorID); } }
        }

        /// <summary>
        /// Form 100015 is built by the ShDialogs factory registered in the constructor. Each call
        /// asks FormManager again.
        /// </summary>
        static DGFormEntity Utility() { return (DGFormEntity)FormManager.GetForm(100015); }

        /// <summary>The CreateQueue command: the dialog with the cut-off date, vendor invoice and description, then OK.</summary>
        static void CreateQueue(TaxSetup s, DateTime dtCutOff)
        {
            // The command runs inside WhenShown, and the callback fills frmARSalesTaxCreateQueue
            // once it appears. The cut-off date decides which invoices are taken, and the vendor
            // invoice text becomes the queued voucher's InvoiceNumber.
            GLBudgetTests.WhenShown("frmARSalesTaxCreateQueue", () => Utility().OtherCommand(null, "CreateQueue", 0), f =>
            {
                Find<DG.Controls.DGDateTimePicker>(f, "dtpDate").SetDatePickerValue(dtCutOff);
                Find<TextBox>(f, "txtVendorInvoice").Text = "VI" + s.Key;
                Find<TextBox>(f, "txtDescription").Text = "Sales tax " + s.Key;
                GLBudgetTests.Click(f, "cmdOK");
            });
        }

        [Fact]
        public void CreateQueue_queues_the_taxes_of_the_invoices_up_to_the_cut_off_on_a_voucher_of_the_tax_vendor()
        {
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            s.Invoice(DateTime.Today.AddDays(-15), 50, 5);
            int iLate = s.Invoice(DateTime.Today.AddDays(-2), 30, 3);

            // With the cut-off ten days back, the invoices from 20 and 15 days back are taken and
            // the one from 2 days back is left, so 10 + 5 gives the total of 15 checked below.
            CreateQueue(s, DateTime.Today.AddDays(-10));

            int iQ = s.QVoucherID;
            // Only this vendor's queued vouchers are counted, because one run also queues other
            // authorities' taxes, as the worker-thread test shows.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE VendorID = " + s.VendorID));
            Assert.Equal("VI" + s.Key, Connection.GetSingleDBValueString("SELECT InvoiceNumber FROM APQVouchers WHERE QVoucherID = " + iQ));
            Assert.Equal(15m, Dec("SELECT Total FROM APQVouchers WHERE QVoucherID = " + iQ));
            // The tax line carries the authority. The links to the invoices' tax details sit in
            // APQVoucherARTaxDetails, one per queued tax, hence 2.
            Assert.Equal(s.TaxAuthorityID, Connection.GetSingleDBValueInt("SELECT TaxAuthorityID FROM APQVoucherDetails WHERE QVoucherID = " + iQ));
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVoucherARTaxDetails WHERE QVoucherID = " + iQ));
            // The late invoice's tax detail is joined through InvoiceTaxDetailID to show that no
            // link was made to it.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVoucherARTaxDetails q JOIN ARInvoiceTaxDetails t ON t.InvoiceTaxDetailID = q.InvoiceTaxDetailID WHERE t.InvoiceID = " + iLate));

            // Queued taxes are not queued twice.
            CreateQueue(s, DateTime.Today.AddDays(-10));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE VendorID = " + s.VendorID));
        }

        [Fact]
        public void CreateQueue_by_period_with_no_period_chosen_asks_for_it_and_stays_open()
        {
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            // iResult starts at -1, so the assertion below shows that the command really returned
            // 0.
            int iResult = -1;
            GLBudgetTests.WhenShown("frmARSalesTaxCreateQueue", () => iResult = Utility().OtherCommand(null, "CreateQueue", 0), f =>
            {
                // Choosing optPeriod switches the dialog to a period, and none is picked before
                // OK.
                Find<DG.Controls.DGRadioButton>(f, "optPeriod").Checked = true;
                Find<TextBox>(f, "txtVendorInvoice").Text = "VI" + s.Key;
                Find<TextBox>(f, "txtDescription").Text = "Sales tax " + s.Key;
                GLBudgetTests.Click(f, "cmdOK");
            });
            // The message about the missing period keeps the dialog open; the test then closes it, so nothing is queued.
            Assert.Equal(0, iResult);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE VendorID = " + s.VendorID));
        }

        [Fact]
        public void A_queued_voucher_is_edited_and_saved_with_its_note_and_tax_adjustment()
        {
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            // A cut-off of today takes the invoice from 20 days back, so the queued total is its
            // tax of 10.
            CreateQueue(s, DateTime.Today);
            int iQ = s.QVoucherID;

            GLBudgetTests.WhenShown("frmAPQVoucherEdit", () => Utility().Edit(null, iQ), f =>
            {
                Find<TextBox>(f, "txtDescription").Text = "Edited " + s.Key;
                Find<TextBox>(f, "txtPrimaryNote").Text = "Note " + s.Key;
                // The adjustment of -1.5 is added to the queued 10, giving the 8.5 total checked
                // below. It is saved as a detail line with no authority, on the account set from
                // the APVoucherARTaxAdj registry keys.
                Find<DG.Controls.DGCalc>(f, "calcAdjAmount").NumericValue = -1.5;
                GLBudgetTests.Click(f, "cmdOK");
            });

            Assert.Equal("Edited " + s.Key, Connection.GetSingleDBValueString("SELECT Description FROM APQVouchers WHERE QVoucherID = " + iQ));
            Assert.Equal("Note " + s.Key, Connection.GetSingleDBValueString("SELECT PrimaryNote FROM APQVouchers WHERE QVoucherID = " + iQ));
            Assert.Equal(8.5m, Dec("SELECT Total FROM APQVouchers WHERE QVoucherID = " + iQ));
            Assert.Equal(-1.5m, Dec("SELECT Amount FROM APQVoucherDetails WHERE TaxAuthorityID IS NULL AND QVoucherID = " + iQ));
            Assert.Equal(s.GLID, Connection.GetSingleDBValueInt("SELECT GLID FROM APQVoucherDetails WHERE TaxAuthorityID IS NULL AND QVoucherID = " + iQ));

            // Opened again, the adjustment is split off the queued amount.
            var q = new CoAPQVoucher();
            q.LoadInTaxUtilityMode(iQ);
            // Amount is the tax part (10) and AdjAmount is the line without an authority (-1.5),
            // and their sum is the stored 8.5.
            Assert.Equal(10m, (decimal)q.Amount);
            Assert.Equal(-1.5m, (decimal)q.AdjAmount);
        }

        [Fact]
        public void CreatePayables_makes_the_voucher_with_its_lines_taxes_and_note_and_empties_the_queue()
        {
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            s.Invoice(DateTime.Today.AddDays(-19), 50, 5);
            CreateQueue(s, DateTime.Today);
            int iQ = s.QVoucherID;
            var q = new CoAPQVoucher();
            q.LoadInTaxUtilityMode(iQ);
            q.PrimaryNote = "Paid by " + s.Key;
            // The adjustment is set on both the voucher and its adjustment line and then saved in
            // sales-tax mode, so the queued total becomes 15 + 2 = 17 before the payable is made.
            q.AdjAmount = (DG.DB.currency)2;
            q.AdjARSalesTaxDetail.Amount = (DG.DB.currency)2;
            q.AdjARSalesTaxDetail.Description = "Tax Adjustment";
            q.SaveARSalesTaxMode();

            DateTime dtDate = DateTime.Today.AddDays(-1);
            // CreatePayables2 gets the queued voucher ID directly, with no list. The dialog
            // supplies the voucher date and the batch, and the batch is how the new voucher is
            // found below.
            GLBudgetTests.WhenShown("frmARSalesTaxCreatePayable", () => Utility().OtherCommand(null, "CreatePayables2", iQ), f =>
            {
                Find<DG.Controls.DGDateTimePicker>(f, "dtpDate").SetDatePickerValue(dtDate);
                Find<TextBox>(f, "txtBatch").Text = "B" + s.Key;
                GLBudgetTests.Click(f, "cmdOK");
            });

            int iV = Connection.GetSingleDBValueInt("SELECT VoucherID FROM APVouchers WHERE Batch = 'B" + s.Key + "'");
            Assert.NotEqual(0, iV);
            Assert.Equal(s.VendorID, Connection.GetSingleDBValueInt("SELECT VendorID FROM APVouchers WHERE VoucherID = " + iV));
            // The voucher number is "ST" followed by the queued voucher ID, and the due date is
            // the voucher date plus the vendor's 30-day terms.
            Assert.Equal("ST" + iQ, Connection.GetSingleDBValueString("SELECT VoucherNumber FROM APVouchers WHERE VoucherID = " + iV));
            Assert.Equal("STP", Connection.GetSingleDBValueString("SELECT SubType FROM APVouchers WHERE VoucherID = " + iV));
            Assert.Equal(17m, Dec("SELECT Total FROM APVouchers WHERE VoucherID = " + iV));
            Assert.Equal(dtDate.AddDays(30), Connection.GetSingleDBValueDateTime("SELECT DueDate FROM APVouchers WHERE VoucherID = " + iV));
            // The lines keep the split: 15 on the authority line and 2 on the adjustment line. The
            // tax links sum to the 15 of queued tax, not to the 17 total.
            Assert.Equal(15m, Dec("SELECT Amount FROM APVoucherDetails WHERE VoucherID = " + iV + " AND TaxAuthorityID = " + s.TaxAuthorityID));
            Assert.Equal(2m, Dec("SELECT Amount FROM APVoucherDetails WHERE VoucherID = " + iV + " AND TaxAuthorityID IS NULL"));
            // Every line must carry a balance sheet group, which comes from the branch and
            // division that TaxSetup put into a group.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APVoucherDetails WHERE VoucherID = " + iV + " AND BalanceSheetGroupID IS NULL"));
            Assert.Equal(15m, Dec("SELECT SUM(Amount) FROM APVoucherARTaxDetails WHERE VoucherID = " + iV));
            // The note is linked both ways: the voucher's NoteID points at it, and the note's
            // VoucherID points back.
            Assert.Equal("Paid by " + s.Key, Connection.GetSingleDBValueString("SELECT n.Note FROM APVoucherNotes n JOIN APVouchers v ON v.NoteID = n.NoteID WHERE v.VoucherID = " + iV));
            Assert.Equal(iV, Connection.GetSingleDBValueInt("SELECT VoucherID FROM APVoucherNotes WHERE Note = 'Paid by " + s.Key + "'"));
            // Making the payable removes the queued voucher together with its tax links.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE QVoucherID = " + iQ));
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVoucherARTaxDetails WHERE QVoucherID = " + iQ));

            // Paid taxes are not queued again.
            CreateQueue(s, DateTime.Today);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE VendorID = " + s.VendorID));
        }

        [Fact]
        public void CreatePayables_from_the_list_makes_a_voucher_of_each_listed_queued_voucher_on_the_worker_thread()
        {
            // More than one record: the payables are made on a worker thread behind the progress window, and the
            // form raises the worker's exception only when there was one.
            var s1 = new TaxSetup();
            var s2 = new TaxSetup();
            s1.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            s2.Invoice(DateTime.Today.AddDays(-20), 200, 20);
            // Only s1's texts are entered, yet this one run queues the taxes of both setups, each
            // on a voucher of its own vendor, as the two totals below show.
            CreateQueue(s1, DateTime.Today);

            var frmList = new frmListModalEz();
            // The list is filtered to the two vendors, so the command sees just these queued
            // vouchers.
            frmList.Init(null, "AP_QUEUE_VOUCHERS_TAXES", "Sales Tax", "v.VendorID IN (" + s1.VendorID + ", " + s2.VendorID + ")");
            GLBudgetTests.WhenShown("frmARSalesTaxCreatePayable", () => Utility().OtherCommand(frmList, "CreatePayables", 0), f =>
            {
                // No date is set, so the dialog's default date is used. Both vouchers share the
                // batch named by s1's key.
                Find<TextBox>(f, "txtBatch").Text = "L" + s1.Key;
                GLBudgetTests.Click(f, "cmdOK");
            });
            FormManager.FormUnload(frmList);

            Assert.Equal(10m, Dec("SELECT Total FROM APVouchers WHERE Batch = 'L" + s1.Key + "' AND VendorID = " + s1.VendorID));
            Assert.Equal(20m, Dec("SELECT Total FROM APVouchers WHERE Batch = 'L" + s1.Key + "' AND VendorID = " + s2.VendorID));
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE VendorID IN (" + s1.VendorID + ", " + s2.VendorID + ")"));
        }

        [Fact]
        public void PrintReports_prints_the_sales_tax_of_the_queued_vouchers_by_authority()
        {
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            CreateQueue(s, DateTime.Today);
            // The consumption tax type is set to sales tax before the print dialog opens. The
            // by-authority box is then asserted as checked.
            Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.eAddIns, "ConsumptionTaxType", (int)DG.Utils.Consts.TaxConsumptionTypes.SalesTax);
            // The report files are those the build copies beside the program (here the test assembly).
            Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.Settings_General, "ReportsPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports"));
            // ClearCache is called after the reports path changes, so the reports are looked up
            // under the new path.
            RPF.CoMain.ClearCache();
            // The printer name carries the key, and print jobs for it are written to a folder of
            // that name under the temp path, which is read below.
            string sPrinter = "Tax " + s.Key;

            var frmList = new frmListModalEz();
            frmList.Init(null, "AP_QUEUE_VOUCHERS_TAXES", "Sales Tax");
            // The WhenShown calls nest. The inner one runs the command and answers
            // frmPrintReports, and the outer one answers the frmPrint dialog that follows with the
            // printer. Unchecking exemptions leaves the by-authority report as the single job.
            GLBudgetTests.WhenShown("frmPrint", () => GLBudgetTests.WhenShown("frmPrintReports", () => Utility().OtherCommand(frmList, "PrintReports", 0), f =>
            {
                Assert.True(Find<CheckBox>(f, "chkSalesTaxByAuthority").Checked);
                Find<CheckBox>(f, "chkSalesTaxExemptions").Checked = false;
                GLBudgetTests.Click(f, "cmdOK");
            }), f =>
            {
                Find<ComboBox>(f, "ctlPrinter").Text = sPrinter;
                GLBudgetTests.Click(f, "cmdPrint");
            });
            FormManager.FormUnload(frmList);

            string[] aJobs = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "CrystalPrinter", sPrinter));
            Assert.Single(aJobs);
            string sText = File.ReadAllText(aJobs[0]);
            Assert.Contains("ARSalesTaxByAuthority", sText);
            // The job text holds a tab-separated row of the authority, its description, the vendor
            // number and the taxed amount of 100.
            Assert.Contains("A" + s.Key + "\tState " + s.Key + "\tT" + s.Key + "\t100", sText);
        }

        [Fact]
        public void CreatePayable_after_an_ID_that_gives_no_rows_still_makes_the_next_voucher()
        {
            // An ID list left over from a query without rows must not be glued to the next ID ("999999" + "12,").
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            CreateQueue(s, DateTime.Today);
            int iQ = s.QVoucherID;

            object oUtility = Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.CoAPSalesTaxUtility"), true);
            // The first record's ID, 999999, yields no rows, and the second is the real queued
            // voucher.
            var colIDs = new List<StepRecord> { new StepRecord(999999, 0, 1), new StepRecord(iQ, 1, 2) };
            // Reflection reaches CreatePayable by name. Its arguments are the voucher date, an
            // empty second date, the batch, the ID records and null.
            oUtility.GetType().GetMethod("CreatePayable").Invoke(oUtility, new object[] { DateTime.Today, Basic.DateNull, "C" + s.Key, colIDs, null });

            // The voucher of iQ is found by batch and vendor and must carry the tax of 10.
            Assert.Equal(10m, Dec("SELECT Total FROM APVouchers WHERE Batch = 'C" + s.Key + "' AND VendorID = " + s.VendorID));
        }

        [Fact]
        public void A_payable_is_refused_in_a_closed_period_and_its_queued_voucher_kept()
        {
            var s = new TaxSetup();
            s.Invoice(DateTime.Today.AddDays(-20), 100, 10);
            CreateQueue(s, DateTime.Today);
            int iQ = s.QVoucherID;
            // A closed period far ahead: the voucher's date falls in it, so it would post there.
            var dtStart = new DateTime(2900, 1, 1);
            // The period row is inserted as closed and runs from the first to the last day of its
            // month.
            int iPeriod = 290001;
            Connection.Execute("INSERT INTO GLPeriods (Period, StartDate, EndDate, Closed) VALUES (" + iPeriod + ", " + D(dtStart) + ", " + D(dtStart.AddMonths(1).AddDays(-1)) + ", 1)");
            // The period is deleted in finally, so later tests are not refused even when an
            // assertion here fails.
            try
            {
                object oUtility = Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.CoAPSalesTaxUtility"), true);
                var colIDs = new List<StepRecord> { new StepRecord(iQ, 0, 1) };
                // Invoke wraps whatever CreatePayable throws in a TargetInvocationException, so
                // the message is read from InnerException.
                var ex = Assert.Throws<System.Reflection.TargetInvocationException>(() =>
                    oUtility.GetType().GetMethod("CreatePayable").Invoke(oUtility, new object[] { dtStart.AddDays(3), Basic.DateNull, "P" + s.Key, colIDs, null }));
                Assert.Contains("closed", ex.InnerException.Message);
                // The refusal leaves nothing behind: no voucher exists in the batch, and the
                // queued voucher is kept for a later run.
                Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APVouchers WHERE Batch = 'P" + s.Key + "'"));
                Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM APQVouchers WHERE QVoucherID = " + iQ));
            }
            finally { Connection.Execute("DELETE FROM GLPeriods WHERE Period = " + iPeriod); }
        }
    }
}
