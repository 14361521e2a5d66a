/*
 * Tests that run report builders against seeded database rows and then read back what they wrote
 * to disk, to a file or to printer job folders. A static constructor seeds one contract and two
 * invoices once for the class, and each test adds its own rows, always deleting by key first so a
 * rerun starts from the same state. Output is checked through Param, which pulls one named
 * parameter line from the text of a written report. Tests that change shared settings (registry
 * flags, report cache, thread culture) put them back in a finally block. The UI tests drive forms
 * through Setup.RunUI with a polled callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using Microsoft.Win32;
using Xunit;

namespace RPF.Tests
{
    public class RPFTests
    {
        /// <summary>
        /// Runs once, before the first test of the class. It seeds contract 5001, invoice 5001
        /// (with one detail line and tied to that contract) and invoice 5002 (with no contract),
        /// which several tests share.
        /// </summary>
        static RPFTests()
        {
            Setup.Open();
            // Each insert is preceded by a delete on the same keys, so the seed can run again
            // against a database a previous run left filled.
            Connection.Execute("DELETE FROM SCContracts WHERE ContractID = 5001");
            Connection.Execute("INSERT INTO SCContracts (ContractID, ReportDefinitionGroupID) VALUES (5001, 1)");
            Connection.Execute("DELETE FROM ARInvoices WHERE InvoiceID IN (5001, 5002)");
            Connection.Execute("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, Date, Total, ContractID) VALUES (5001, 'SI-5001', '2026-03-02', 120.5, 5001), (5002, 'SI-5002', '2026-03-03', 80, NULL)");
            Connection.Execute("DELETE FROM ARInvoiceDetails WHERE InvoiceID IN (5001, 5002)");
            Connection.Execute("INSERT INTO ARInvoiceDetails (InvoiceID, Description, Quantity, Price, Amount) VALUES (5001, 'Service call C-5001', 1, 120.5, 120.5)");
        }

        /// <summary>
        /// xUnit makes a new instance for every test, so Setup.Open is called again before each
        /// one, after the static seed.
        /// </summary>
        public RPFTests()
        {
            Setup.Open();
        }

        /// <summary>
        /// Returns the text after "  name = " on the first line of sText that starts that way, and
        /// fails the test if there is no such line. Lines are split on '\n' and lose a trailing
        /// '\r', so both line endings match.
        /// </summary>
        private static string Param(string sText, string sName)
        {
            string sLine = sText.Split('\n').Select(s => s.TrimEnd('\r')).FirstOrDefault(s => s.StartsWith("  " + sName + " = "));
            Assert.True(sLine != null, sName + " is not in the output");
            // The prefix is two spaces, the name and " = ", so it is sName.Length + 5 characters
            // long. For "  ShowDetails = True" that skips 2 + 11 + 3 = 16 characters and leaves
            // "True".
            return sLine.Substring(sName.Length + 5);
        }

        [Fact]
        public void ServiceInvoice_ToDisk_WritesTheInvoiceItsIDSelects_WithANewPrintID()
        {
            // The registry counter is read before the report runs; the report is expected to take
            // the next number, checked below as iPrintID + 1.
            int iPrintID = Core.GetRegValueEZInt(Core.REG_SUBKEY_ENUM.Settings_LocIDav, "PrintID");
            CoReportRPF rptRPF = new CoReportRPF();
            rptRPF.InitService();
            string sFile = "";
            rptRPF.SC.ServiceInvoice(null, 5001, "", CoRPReportDirect.ReportDestination.DestinationDisk, ref sFile, false, false, true);

            Assert.EndsWith(".pdf", sFile);
            string sText = Setup.Text(sFile);
            Assert.StartsWith("Report: SCServiceInvoiceSummary", sText);
            // The where parameter is trimmed before comparing because padding around it is not
            // part of what is checked.
            Assert.Equal("InvoiceID = 5001", Param(sText, "@vs_Invoice_Where").Trim());
            Assert.Equal("True", Param(sText, "ShowDetails"));
            Assert.Equal((iPrintID + 1).ToString(), Param(sText, "@vi_PrintID"));
            // The invoice as the service invoices are written (ARInvoices), with its lines.
            Assert.Contains("5001\tSI-5001\t", sText);
            Assert.Contains("\tService call C-5001\t1.0000\t120.5000\t120.5000", sText);
            // Invoice 5002 is in ARInvoices too; its absence shows that the invoice filter selects
            // only invoice 5001.
            Assert.DoesNotContain("SI-5002", sText);
        }

        [Fact]
        public void SalesQuote_ToDisk_HoldsTheQuotesLines()
        {
            // Header and detail rows are deleted before the inserts, so the fixed keys never
            // collide on a rerun.
            Connection.Execute("DELETE FROM SOQuotes WHERE QuoteID = 5011");
            Connection.Execute("DELETE FROM SOQuoteDetails WHERE QuoteID = 5011");
            Connection.Execute("INSERT INTO SOQuotes (QuoteID, QuoteNumber, TransDate) VALUES (5011, 'Q-5011', '2026-03-04')");
            Connection.Execute("INSERT INTO SOQuoteDetails (QuoteID, LineNumber, Description, Quantity, Price) VALUES (5011, 1, 'Copier lease', 1, 99), (5011, 2, 'Toner', 3, 20)");
            string sFile = "";
            new rptSO().SalesQuote(null, 5011, "", CoRPReportDirect.ReportDestination.Disk, ref sFile);

            string sText = Setup.Text(sFile);
            // The output line that holds the detail text also begins with the quote number, so
            // each line carries its quote's header field.
            Assert.StartsWith("Q-5011\t", sText.Split('\n').First(l => l.Contains("Copier lease")));
            // No amount is inserted for the quote lines, yet the output shows 60.0000, which is
            // quantity 3 times price 20.
            Assert.Contains("\tToner\t3.0000\t20.0000\t60.0000", sText);
        }

        [Fact]
        public void SalesOrder_ToDisk_HoldsTheOrdersLines()
        {
            Connection.Execute("DELETE FROM SOOrders WHERE SOID = 5021");
            Connection.Execute("DELETE FROM SOOrderDetails WHERE SOID = 5021");
            Connection.Execute("INSERT INTO SOOrders (SOID, SONumber, OrderDate) VALUES (5021, 'SO-5021', '2026-03-05')");
            Connection.Execute("INSERT INTO SOOrderDetails (SOID, LineNumber, Description, Quantity, Price) VALUES (5021, 1, 'Staples', 4, 2.5)");
            string sFile = "";
            new rptSO().SalesOrder(null, 5021, "", CoRPReportDirect.ReportDestination.Disk, ref sFile);

            Assert.Contains("SO-5021\t", Setup.Text(sFile));
            // As with the quote, the amount 10.0000 is not inserted: quantity 4 times price 2.5.
            Assert.Contains("\tStaples\t4.0000\t2.5000\t10.0000", Setup.Text(sFile));
        }

        [Fact]
        public void MiscChargeInvoice_ToDisk_HoldsTheInvoicesLines()
        {
            Connection.Execute("DELETE FROM ARInvoices WHERE InvoiceID = 5031");
            Connection.Execute("DELETE FROM ARInvoiceDetails WHERE InvoiceID = 5031");
            Connection.Execute("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, Date, Total) VALUES (5031, 'MC-5031', '2026-03-06', 35)");
            Connection.Execute("INSERT INTO ARInvoiceDetails (InvoiceID, Description, Quantity, Price, Amount) VALUES (5031, 'Late fee', 1, 35, 35)");
            string sFile = "";
            new rptAR().MiscChargeInvoice(null, 5031, "", CoRPReportDirect.ReportDestination.Disk, ref sFile);

            Assert.Contains("MC-5031\t", Setup.Text(sFile));
            Assert.Contains("\tLate fee\t1.0000\t35.0000\t35.0000", Setup.Text(sFile));
        }

        [Fact]
        public void ContractInvoiceDefinition_ToDisk_GivesTheDefinitionsValuesAndTheInvoiceFilter()
        {
            CoReportRPF rptRPF = new CoReportRPF();
            rptRPF.InitService();
            string sFile = "";
            // The RTF export format is passed here, and the assertion below shows it decides the
            // file extension (.rtf, where the service invoice test got .pdf).
            rptRPF.SC.ContractInvoiceDefinition(null, 5001, 1, DG.Utils.Consts.ReportExportFormatType.CrystalRTFFormat, 0, "", CoRPReportDirect.ReportDestination.Disk, ref sFile, true, false, true);

            Assert.EndsWith(".rtf", sFile);
            string sText = Setup.Text(sFile);
            Assert.StartsWith("Report: SCContractInvoice", sText);
            // ShowMeterDetail, InvoiceMessage and DocName are not inserted by this class; the
            // contract seeded with ReportDefinitionGroupID 1 brings them in from data the database
            // already holds.
            Assert.Equal("1", Param(sText, "ShowMeterDetail"));
            Assert.Equal("Thank you for your business", Param(sText, "InvoiceMessage"));
            Assert.Equal("WHERE a.InvoiceID = 5001", Param(sText, "@vs_Where").Trim());
            Assert.Equal("0", Param(sText, "@vb_Proposal"));
            Assert.Equal("Contract Invoice", Param(sText, "DocName"));
        }

        [Fact]
        public void ContractPrebillAudit_ToFile_KeepsTheCallersName()
        {
            // The report's Operator parameter is expected to be this user name.
            DG.Environment.Common.AppUserName = "Admin";
            string sFile = Path.Combine(Path.GetTempPath(), "AccrualAudit_" + Guid.NewGuid().ToString("N") + ".pdf");
            // With the File destination the path passed in is kept, so the test can read the exact
            // file it named.
            new CoReportRPF().SC.ContractPrebillAudit(null, CoRPReportDirect.ReportDestination.File, ref sFile);

            string sText = Setup.Text(sFile);
            Assert.Equal("Contoso Copiers", Param(sText, "CompanyName"));
            Assert.Equal("Admin", Param(sText, "Operator"));
        }

        [Fact]
        public void CallTicket_ToDisk_ReadsTheCall()
        {
            Connection.Execute("DELETE FROM SCCalls WHERE CallID = 5001");
            Connection.Execute("INSERT INTO SCCalls (CallID, CallNumber, Description) VALUES (5001, 'C-5001', 'Paper jam in tray 2')");
            string sFile = "";
            new rptSC().CallTicket(null, 5001, CoRPReportDirect.ReportDestination.Disk, ref sFile);

            string sText = Setup.Text(sFile);
            Assert.Equal("5001", Param(sText, "@v_iCallID"));
            Assert.Contains("C-5001\tPaper jam in tray 2", sText);
        }

        [Fact]
        public void InitService_WritesTheCompanyDSN_AndDropsOnesUnusedFor30Days()
        {
            const string LAST_USED = @"SOFTWARE\FenraRa Inc\NET\e-automate\ODBC Last Used";
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(LAST_USED))
            {
                // Two last-used entries, 40 and 5 days old, on either side of the 30-day limit,
                // each with its own DSN key created below.
                rk.SetValue("OldCo_", DateTime.Now.AddDays(-40).ToString());
                rk.SetValue("RecentCo_", DateTime.Now.AddDays(-5).ToString());
            }
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ODBC\ODBC.INI\OldCo_").Close();
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ODBC\ODBC.INI\RecentCo_").Close();

            // InitService is expected to write a DSN for the current company database, stamp it as
            // used, and remove both the DSN and the last-used entry of any company not used for 30
            // days.
            new CoReportRPF().InitService();

            // The DSN key is the company database name followed by an underscore, the same naming
            // the seeded entries use.
            string sKey = DG.Environment.Common.CompanyDatabase + "_";
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\" + sKey))
            {
                Assert.Equal(DG.Environment.Common.CompanyDatabase, rk.GetValue("Database"));
                Assert.Equal("No", rk.GetValue("Trusted_Connection"));
            }
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\OldCo_"));
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\RecentCo_"));
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(LAST_USED))
            {
                Assert.Null(rk.GetValue("OldCo_"));
                Assert.NotNull(rk.GetValue(sKey));
            }
        }

        [Fact]
        public void OpenReport_FindsTheFile_AndPrintsToTheSelectedPrinterAndCopies()
        {
            CoReportRPF rptRPF = new CoReportRPF();
            rptRPF.InitService();
            CoRPReportDirect rpt = rptRPF.OpenReport("SCAuthorizationLetter.rpt");
            Assert.Equal(2, rpt.Parameters.Count);
            // A report file that cannot be found raises an InformationalException instead of
            // returning a report.
            Assert.Throws<DG.Exceptions.InformationalException>(() => rptRPF.OpenReport("NoSuchReport.rpt"));

            // A random suffix gives each run its own printer name, and so its own job folder, so
            // the job count below counts only this test's jobs.
            string sPrinter = "Front Desk " + Guid.NewGuid().ToString("N").Substring(0, 6);
            rptRPF.SelectPrinter(sPrinter);
            rptRPF.Copies = 2;
            string sFile = "";
            // As the document queue prints: no dialog (the seven-argument overload passes that on).
            rptRPF.SC.ServiceInvoice(null, 5002, "", CoRPReportDirect.ReportDestination.Printer, ref sFile, false, false);

            // Copies = 2 yields two job files in the printer's folder.
            string[] aJobs = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "CrystalPrinter", sPrinter));
            Assert.Equal(2, aJobs.Length);
            Assert.Contains("SI-5002", Setup.Text(aJobs[0]));
            // After the print the global printer and copy settings are back to an empty name and
            // one copy, so a later print does not inherit this test's choices.
            Assert.Equal(string.Empty, CoMain.g_strPrinter);
            Assert.Equal(1, CoMain.g_intCopies);
        }

        [Fact]
        public void ReportExists_CustomCopyWinsWhenTheCustomFolderIsChecked_AndAMissingFileNamesTheFolders()
        {
            Directory.CreateDirectory(Setup.CustomPath);
            File.WriteAllText(Path.Combine(Setup.CustomPath, "SCCall.rpt"), "");
            // The cache is cleared after the flag is set so that report paths are looked up again
            // with the custom folder in effect.
            Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.Settings_General, "ChkCustReportsFolder", true);
            CoMain.ClearCache();
            try
            {
                string sFile = "SCCall.rpt";
                Assert.True(new clsReportHelper().ReportExists(ref sFile, false));
                // The custom folder's copy of the file is chosen over the one in the standard
                // reports folder.
                Assert.Equal(Setup.CustomPath + "\\SCCall.rpt", sFile);
                sFile = "SCQAuditReport.rpt";
                Assert.True(new clsReportHelper().ReportExists(ref sFile, false));
                // A report that has no custom copy falls back to the standard reports folder.
                Assert.Equal(Setup.ReportsPath + "\\SCQAuditReport.rpt", sFile);

                string sMsg = "";
                // For a missing report GetPath throws, and the message it returns names both
                // folders it searched.
                Assert.Throws<DG.Exceptions.InformationalException>(() => new clsReportHelper().GetPath("Missing.rpt", false, ref sMsg));
                Assert.Contains(Setup.ReportsPath, sMsg);
                Assert.Contains(Setup.CustomPath, sMsg);
            }
            finally
            {
                // The flag and the cache are restored even when an assertion fails, so other tests
                // see the standard folder only.
                Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.Settings_General, "ChkCustReportsFolder", false);
                CoMain.ClearCache();
            }
        }

        [Fact]
        public void PrintOut_APCheck_UsesTheCheckPrinterAndAtLeastOneCopy()
        {
            string sPrinter = "Checks " + Guid.NewGuid().ToString("N").Substring(0, 6);
            DG.Utils.AuProperties oProps = new DG.Utils.AuProperties();
            oProps.AddString("AP_CheckPrinter", sPrinter);
            // A copy count of 0 is stored on purpose: the single job asserted below shows that
            // printing still makes one copy.
            oProps.AddInt("AP_CheckCopies", 0);
            DG.Utils.UI.MachineSettings.WriteSettings("Printers", oProps);

            CoRPReportDirect rpt = new CoReportRPF().OpenReport("SCAuthorizationLetter.rpt");
            rpt.Parameters.Item("@vi_WorkOrderID").Value = 77;
            // PrintOut_APCheck takes its printer from the machine's Printers settings written
            // above, not from an argument.
            Assert.True(new clsReportHelper().PrintOut_APCheck(rpt));

            string[] aJobs = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "CrystalPrinter", sPrinter));
            Assert.Single(aJobs);
            Assert.Contains("@vi_WorkOrderID = 77", Setup.Text(aJobs[0]));
        }

        [Fact]
        public void ToolbarHelper_HidesTheLabels_AndTheMenuTogglesThemBack()
        {
            using (Form frm = new Form())
            {
                ToolStrip tb = new ToolStrip();
                tb.Items.Add("Print");
                tb.Items.Add("Export");
                frm.Controls.Add(tb);
                ToolbarHelper oHelper = new ToolbarHelper();
                // Passing false starts the toolbar with its item labels hidden, which leaves each
                // item's text empty.
                oHelper.Init(frm, tb, false);
                Assert.Equal(new[] { "", "" }, tb.Items.Cast<ToolStripItem>().Select(i => i.Text));

                // Each menu click flips the labels: the first brings back the original texts, the
                // second hides them again.
                oHelper.MenuClicked();
                Assert.True(oHelper.IsTextShown());
                Assert.Equal(new[] { "Print", "Export" }, tb.Items.Cast<ToolStripItem>().Select(i => i.Text));
                oHelper.MenuClicked();
                Assert.Equal(new[] { "", "" }, tb.Items.Cast<ToolStripItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void ToolbarContextMenu_DisposesOnce()
        {
            frmToolbarContextMenu frm = new frmToolbarContextMenu();
            frm.Init(new ToolbarHelper());
            // The test disposes the context menu once, after Init, and checks it ends up disposed.
            frm.Dispose();
            Assert.True(frm.IsDisposed);
        }

        [Fact]
        public void ReportParamDate_IsKeptMonthFirst_UnderADayFirstCulture()
        {
            System.Globalization.CultureInfo ciOld = System.Threading.Thread.CurrentThread.CurrentCulture;
            // A day-first culture would read "03/04/2026" as the 3rd of April; the parameter must
            // still read and write dates month first.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                CoRPReportParam oParam = new CoRPReportParam();
                oParam.ValueString = "03/04/2026";
                Assert.Equal(new DateTime(2026, 3, 4), oParam.ValueDate);
                oParam.ValueDate = new DateTime(2026, 12, 31);
                Assert.Equal("12/31/2026", oParam.ValueString);
            }
            finally
            {
                // The culture is restored in finally because the thread may run other tests next.
                System.Threading.Thread.CurrentThread.CurrentCulture = ciOld;
            }
        }

        [Fact]
        public void CrystalInstallHelper_FindsTheRuntime_AndRetriesOnlyLoadFailures()
        {
            Assert.True(CrystalInstallHelper.CrystalIsInstalled);
            Assert.True(CrystalInstallHelper.TryCrystalInstall(null));
            // A load failure of the runtime assembly is handled and reported as true; any other
            // exception type is rethrown, as the next assertion shows.
            Assert.True(CrystalInstallHelper.HandleCrystalException(null, new FileNotFoundException("CrystalDecisions.Shared")));
            Assert.Throws<InvalidOperationException>(() => CrystalInstallHelper.HandleCrystalException(null, new InvalidOperationException("x")));
            Assert.Equal(".pdf", new CoReportRPF().GetExportFileExtension());
        }

        [Fact]
        public void Preload_ClosesItself_AndOpensTheBlankReportOnAWorker()
        {
            // The cache is cleared first so the private report list starts null and becomes
            // non-null only when the preload fills it.
            CoMain.ClearCache();
            Setup.RunUI(() => Application.Run(new frmPreload()), () => true);
            // The list is private and static, so reflection reads it directly.
            System.Reflection.FieldInfo fi = typeof(CoMain).GetField("_colReportFiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            DateTime dtEnd = DateTime.Now.AddSeconds(20);
            while (fi.GetValue(null) == null && DateTime.Now < dtEnd) System.Threading.Thread.Sleep(100);
            Assert.Contains("blank.rpt", (List<string>)fi.GetValue(null));
        }

        [Fact]
        public void ContractInvoicePrintDefinitions_PreviewShowsTheInvoice_ThenPrintSendsItToTheChosenPrinter()
        {
            string sPrinter = "Billing " + Guid.NewGuid().ToString("N").Substring(0, 6);
            string sViewed = null;
            int iStep = 0;
            // The polled callback is a three-step state machine kept in iStep: choose the printer
            // and preview, then read and close the viewer, then print. Returning true ends the UI
            // run. Each step waits until its form is open, so the steps run in that order.
            Setup.RunUI(() => new rptSC().ContractInvoicePrintDefinitions(null, new List<int> { 5001 }, 0, true), () =>
            {
                frmPrint frmPrint = Setup.OpenForm<frmPrint>();
                frmReportViewerDefinition frmViewer = Setup.OpenForm<frmReportViewerDefinition>();
                if (iStep == 0 && frmPrint != null)
                {
                    frmPrint.DeviceName = sPrinter;
                    frmPrint.cmdPreview.PerformClick();
                    iStep = 1;
                }
                else if (iStep == 1 && frmViewer != null)
                {
                    // The viewer's text is saved before closing it, since the assertion runs after
                    // the UI loop ends.
                    sViewed = frmViewer.dgReportViewer1.ViewText;
                    frmViewer.Close();
                    iStep = 2;
                }
                else if (iStep == 2 && frmPrint != null)
                {
                    // The print form is still open after the preview closes, and the print goes to
                    // the device name chosen in step 0.
                    frmPrint.cmdPrint.PerformClick();
                    return true;
                }
                return false;
            });

            Assert.Contains("WHERE a.InvoiceID = 5001", sViewed);
            string[] aJobs = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "CrystalPrinter", sPrinter));
            Assert.Single(aJobs);
            Assert.Contains("Report: SCContractInvoice", Setup.Text(aJobs[0]));
        }
    }
}
