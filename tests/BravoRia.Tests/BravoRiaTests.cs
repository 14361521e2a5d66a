/*
 * Drives the BravoRia export module against a live database through three routes: its settings
 * dialog, the interactive ExportPO, and ExportPONoUI reached through ExportMod by module name. The
 * static constructor lays down the shared branch, item and vendor part number rows once. Each test
 * then writes its own purchase order with MakePO, points the module's ConfigString at a fresh
 * folder and reads the written file back as CRLF-separated segments. The ST control number kept
 * under KeyID 3 is read before an export so the expected ST and SE values can be built from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BravoRia.Tests
{
    public class BravoRiaTests
    {
        /// <summary>
        /// Looked up by name on each use, so the tests need no fixed ID for the module's row.
        /// </summary>
        private static int ModuleID
        {
            get { return Convert.ToInt32(Host.Value("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = @p0", "BravoRia")); }
        }

        /// <summary>
        /// A new empty folder per call, so any file found after an export can only come from that
        /// test.
        /// </summary>
        private static string NewFolder()
        {
            string s = Path.Combine(Path.GetTempPath(), "bravoria_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>One purchase order with one line (no remarks) for branch 2101; the PO id is iPOID.</summary>
        private static void MakePO(int iPOID, string sPONumber, string sDescription)
        {
            Host.Exec("DELETE FROM POOrderDetails WHERE POID = @p0", iPOID);
            Host.Exec("DELETE FROM POOrders WHERE POID = @p0", iPOID);
            // The Remarks text becomes the NTE segment. Remit branch and vendor are both 2101, the
            // rows set up in the static constructor.
            Host.Exec("INSERT INTO POOrders (POID, PONumber, Date, RemitBranchID, VendorID, ShipMethodID, PurchaserID, ShipToID, ShipToTypeID, Remarks, ReqDate) " +
                      "VALUES (@p0, @p1, @p2, 2101, 2101, NULL, NULL, NULL, 2, @p3, NULL)", iPOID, sPONumber, new DateTime(2026, 3, 5), "Deliver to the back door");
            Host.Exec("INSERT INTO POOrderDetails (DetailID, POID, ItemID, Quantity, Price, Description) VALUES (@p0, @p1, 2101, 3, 12.5, @p2)",
                      iPOID * 10, iPOID, sDescription);
        }

        /// <summary>
        /// Runs once, before the first test uses the class. The branch address holds two lines
        /// separated by CRLF, which the export writes as two N3 segments. The vendor's manufacturer
        /// number 'AB-12 3' comes out as AB123 in the PO1 segment, with the dash and space dropped.
        /// </summary>
        static BravoRiaTests()
        {
            Host.Exec("DELETE FROM GLBranches WHERE BranchID = 2101");
            Host.Exec("INSERT INTO GLBranches (BranchID, BranchNameExternal, Address, City, State, Zip) VALUES (2101, 'Main Office', @p0, 'Springfield', 'IL', '62701')", "1 Main St\r\nSuite 4");
            Host.Exec("DELETE FROM ICItems WHERE ItemID = 2101");
            Host.Exec("INSERT INTO ICItems (ItemID, Item) VALUES (2101, 'TONER-1')");
            Host.Exec("DELETE FROM ICItemVendors WHERE ItemID = 2101");
            Host.Exec("INSERT INTO ICItemVendors (ItemID, VendorID, mfgNumber) VALUES (2101, 2101, 'AB-12 3')");
        }

        private static string[] Segments(string sFile)
        {
            // RemoveEmptyEntries drops the empty piece after the final CRLF, so the array holds
            // only real segments.
            return File.ReadAllText(sFile).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The SE count must equal the segments from ST through SE.</summary>
        private static void AssertSECount(string[] aSeg)
        {
            int iST = Array.FindIndex(aSeg, s => s.StartsWith("ST*"));
            int iSE = Array.FindIndex(aSeg, s => s.StartsWith("SE*"));
            // With ST at index 2 and SE at index 13 the count is 13 - 2 + 1 = 12, the value the
            // ExportPO test expects in SE.
            Assert.Equal((iSE - iST + 1).ToString(), aSeg[iSE].Split('*')[1]);
        }

        [Fact]
        public void ConfigureModule_OK_saves_the_form_values_to_the_ConfigString()
        {
            int iID = ModuleID;
            string sPath = NewFolder();
            // The stored value is path, sender ID and test-mode flag separated by commas, and the
            // dialog must show only the first part as the path.
            Host.Exec("UPDATE SHExportModules SET ConfigString = @p0 WHERE SHExportModuleID = @p1", "/old,OLDSENDER,0", iID);
            List<string> lstBoxes = new List<string>();
            string sShownPath = null;
            Host.RunUI(() =>
            {
                new Config().ConfigureModule(Host.ConnectString, iID);
                Application.Run(Application.OpenForms.OfType<frmConfig>().Single());
            }, () =>
            {
                frmConfig f = Application.OpenForms.OfType<frmConfig>().Single();
                sShownPath = f.Controls["txtPath"].Text;
                f.Controls["txtPath"].Text = sPath;
                f.Controls["txtSenderID"].Text = "EA123";
                ((CheckBox)f.Controls["chkTestMode"]).Checked = true;
                ((Button)f.Controls["cmdOK"]).PerformClick();
                return true;
            }, lstBoxes);

            Assert.Equal("/old", sShownPath);
            Assert.Empty(lstBoxes);
            // A checked chkTestMode is saved as 1 in the third part.
            Assert.Equal(sPath + ",EA123,1", Host.Value("SELECT ConfigString FROM SHExportModules WHERE SHExportModuleID = @p0", iID));
        }

        [Fact]
        public void ExportPO_writes_the_purchase_order_as_an_X12_850_file()
        {
            int iID = ModuleID;
            string sPath = NewFolder();
            // Test mode 0; EA123 is the sender ID that appears in the ISA segment padded to 15
            // characters.
            Host.Exec("UPDATE SHExportModules SET ConfigString = @p0 WHERE SHExportModuleID = @p1", sPath + ",EA123,0", iID);
            MakePO(21001, "PO21001", "Black toner cartridge for the large office copier");
            // The next ST control number, read before the export runs.
            int iST = Convert.ToInt32(Host.Value("SELECT IntValue FROM SHExportModuleDRALARIX WHERE KeyID = 3"));
            List<string> lstBoxes = new List<string>();
            bool bRet = false;

            Host.RunUI(() => bRet = new Export().ExportPO(Host.ConnectString, iID, 21001), () => false, lstBoxes);

            Assert.True(bRet);
            // ExportPO reports its outcome in exactly one message box.
            Assert.Single(lstBoxes);
            string[] aSeg = Segments(Path.Combine(sPath, "PO21001.txt"));
            Assert.StartsWith("ISA*00*          *00*          *ZZ*EA123          *ZZ*PELNENO002     *", aSeg[0]);
            // Skips ISA and the segment after it. The 49-character description is cut into PID
            // segments of at most 30 characters, and the price 12.5 is written with two decimals.
            // CTT counts the one line, and the control number is left-padded with zeros to four
            // digits.
            Assert.Equal(new[]
            {
                "ST*850*" + iST.ToString().PadLeft(4, '0'),
                "BEG*00*SA*PO21001**260305",
                "NTE**Deliver to the back door",
                "N1*BY*Main Office",
                "N3*1 Main St",
                "N3*Suite 4",
                "N4*Springfield*IL*62701",
                "PO1*210010*3*EA*12.50**MF*AB123",
                "PID*F****Black toner cartridge for the ",
                "PID*F****large office copier",
                "CTT*1",
                "SE*12*" + iST.ToString().PadLeft(4, '0'),
            }, aSeg.Skip(2).Take(12).ToArray());
            // Each export uses up one control number.
            Assert.Equal(iST + 1, Convert.ToInt32(Host.Value("SELECT IntValue FROM SHExportModuleDRALARIX WHERE KeyID = 3")));
        }

        [Fact]
        public void ExportPONoUI_counts_the_segments_of_each_order_on_one_instance()
        {
            int iID = ModuleID;
            string sPath = NewFolder();
            Host.Exec("UPDATE SHExportModules SET ConfigString = @p0 WHERE SHExportModuleID = @p1", sPath + ",EA123,0", iID);
            MakePO(21002, "PO21002", "Paper");
            MakePO(21003, "PO21003", "Staples");
            // As eAgent's document queue gets the module: by the ModuleName of its row.
            DG.Utils.LBI.IExportModExport oExport = DG.Utils.LBI.ExportMod.GetExportModExport(
                Convert.ToString(Host.Value("SELECT ModuleName FROM SHExportModules WHERE SHExportModuleID = @p0", iID)));
            string sResult1 = null, sResult2 = null;

            // Init gets the connection string with the encrypted password and the module ID. Both
            // exports then run on this one object, so each file's SE count shows whether segment
            // counting restarts for every order.
            oExport.Init(Host.ConnectString, "EA,admin,,1.0.0", iID);
            Assert.True(oExport.ExportPONoUI(21002, ref sResult1));
            Assert.True(oExport.ExportPONoUI(21003, ref sResult2));

            // Only the second result's text is checked; the first call already returned true.
            Assert.StartsWith("Export Successful.", sResult2);
            AssertSECount(Segments(Path.Combine(sPath, "PO21002.txt")));
            AssertSECount(Segments(Path.Combine(sPath, "PO21003.txt")));
        }

        [Fact]
        public void ExportPONoUI_returns_the_failure_text_when_the_export_folder_is_missing()
        {
            int iID = ModuleID;
            // This folder is never created, so writing the export file must fail.
            string sPath = Path.Combine(Path.GetTempPath(), "bravoria_missing_" + Guid.NewGuid().ToString("N"));
            Host.Exec("UPDATE SHExportModules SET ConfigString = @p0 WHERE SHExportModuleID = @p1", sPath + ",EA123,0", iID);
            MakePO(21004, "PO21004", "Paper");
            Export oExport = new Export();
            string sResult = null;

            oExport.Init(Host.ConnectString, "EA,admin,,1.0.0", iID);

            Assert.False(oExport.ExportPONoUI(21004, ref sResult));
            // The full failure text, including the configured path, comes back through the ref
            // argument while the method returns false.
            Assert.Equal("Failed to write to file.  Error: Export file path '" + sPath + "' does not exist.", sResult);
        }
    }
}
