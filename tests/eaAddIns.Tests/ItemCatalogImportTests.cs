using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DG.DB;
using eaAddIns.ItemCatalogImport;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// The S.P. Richards item catalog import (MainForm "ItemCatalogImport"): options set through Configure, fixed-width
    /// catalog files made here, the import on its worker thread, the items, units, vendors and prices it wrote, and the
    /// statistics file.
    /// </summary>
    public class ItemCatalogImportTests
    {
        public ItemCatalogImportTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // MainForm looks for add-ins beside the program that started it: AddInTests sets one up.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
        }

        static object Value(string sSQL) { return Connection.GetSingleDBValue(sSQL); }

        #region Catalog records
        /// <summary>A record of the catalog file: 256 blanks with the fields put at their offsets.</summary>
        static string Record(char cType, params object[] fields)
        {
            var sb = new StringBuilder(new string(' ', 256));
            sb[0] = cType;
            for (int i = 0; i < fields.Length; i += 2)
            {
                int iAt = (int)fields[i];
                string s = (string)fields[i + 1];
                for (int j = 0; j < s.Length; j++) sb[iAt + j] = s[j];
            }
            return sb.ToString();
        }

        /// <summary>An item record: stock number (STCKNO = STRPNO), description, status, selling unit, three package levels, weight, retail.</summary>
        static string Item(string sStock, string sDesc, string sStatus, string sSUOM, string sPkg1, string sPkg2, string sWeight, string sRetail)
        {
            return Record('I', 1, sStock, 16, sStock, 31, sDesc, 61, sStatus, 77, sSUOM, 99, sPkg1, 108, sPkg2, 126, sWeight, 157, sRetail);
        }

        static string XRef(string sStock, string sUPC) { return Record('X', 1, sStock, 16, sStock, 31, sUPC); }

        /// <summary>A price plan record: name, code, costs CSTP1/3/4 and the street price CATLIST2 (all with 3 implied decimals).</summary>
        static string Plan(string sStock, string sName, string sCode, string sCost1, string sCost3, string sCost4, string sStreet)
        {
            return Record('P', 1, sStock, 16, sStock, 31, sName, 61, sCode, 66, "01012026", 74, "12312026", 91, sCost1, 98, sCost3, 105, sCost4, 241, sStreet);
        }
        #endregion

        /// <summary>
        /// Opens the import through MainForm and runs the steps on it. Dialogs that come up meanwhile are answered: the
        /// options dialog by fill, message boxes are noted and closed, the loaded catalog is noted and closed.
        /// </summary>
        static List<string> RunScreen(Action<Form> fill, List<DataSetInfo> lstShown, params Action<Form>[] steps)
        {
            return TestUtils.RunScreen("ItemCatalogImport", "frmItemCatalogImport", top =>
            {
                if (top.GetType().Name == "frmItemCategoryImportOptions")
                {
                    fill(top);
                    Find<Button>(top, "btnOK").PerformClick();
                }
                else if (top.GetType().Name == "frmItems")
                {
                    var grid = Find<DataGridView>(top, "dgvRows");
                    lstShown.Add(new DataSetInfo { Tables = Find<ComboBox>(top, "cbTable").Items.Cast<string>().ToList(), Rows = grid.Rows.Count });
                    top.Close();
                }
                else return false;
                return true;
            }, steps);
        }

        public class DataSetInfo { public List<string> Tables; public int Rows; }

        /// <summary>The lookups the options dialog picks from, and the catalog's vendor.</summary>
        static void SeedLookups(string sVendorNumber, out int iVendorID, out int iCategoryID)
        {
            iVendorID = Connection.GetSingleDBValueInt("SELECT IFNULL(MAX(VendorID), 0) + 1 FROM APVendors");
            Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, Active) VALUES (" + iVendorID + ", '" + sVendorNumber + "', 'S.P. Richards', 1)");
            Seed("INSERT INTO ICOutCostGroups (OutCostGroup, Description, Active) VALUES ('OCG', 'Out cost group', 1)");
            iCategoryID = Seed("INSERT INTO ICCategories (Category, Active) VALUES ('Office supplies', 1)");
            Seed("INSERT INTO ICInventoryCodes (InventoryCode, Active) VALUES ('Stocked', 1)");
            Seed("INSERT INTO ICSalesCodes (SalesCode, Active) VALUES ('Supplies', 1)");
        }

        /// <summary>Fills the options dialog: report folder, all plans, CCP4 costs, street prices, the vendor and the last lookups.</summary>
        static Action<Form> FillOptions(string sFolder, string sVendorNumber, string sPlans)
        {
            return dlg =>
            {
                Find<TextBox>(dlg, "txtStatisticsFolder").Text = sFolder;
                Find<TextBox>(dlg, "txtPricePlans").Text = sPlans;
                Find<ComboBox>(dlg, "cbDealerProgram").SelectedItem = SPR_ProgramType.CCP4;
                Find<ComboBox>(dlg, "cbSalesPromo").SelectedItem = SPR_SalesPromoLevel.None;
                Find<CheckBox>(dlg, "chkUseStreetPrice").Checked = true;
                Find<CheckBox>(dlg, "chkUseBestCost").Checked = false;
                Find<RadioButton>(dlg, "rdoItemNumberButted").Checked = true;
                Find<RadioButton>(dlg, "rdoVendorNumberButted").Checked = true;
                var cbVendor = Find<ComboBox>(dlg, "cbSPRVendorNumber");
                cbVendor.SelectedIndex = cbVendor.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == sVendorNumber);
                foreach (string sName in new[] { "cbOutcostGroup", "cbItemCategory", "cbInventoryCode", "cbSalesCode" })
                {
                    var cb = Find<ComboBox>(dlg, sName);
                    cb.SelectedIndex = cb.Items.Count - 1;
                }
            };
        }

        [Fact]
        public void Import_CreatesUpdatesAndDeactivatesItems_AndWritesStatistics()
        {
            string sTag = new Random().Next(10000, 99999).ToString();
            string sVendorNumber = "SPR" + sTag;
            string sDir = Path.Combine(Path.GetTempPath(), "spr_" + sTag);
            Directory.CreateDirectory(sDir);
            string sOptions = Application.StartupPath + "\\ItemCatalogImportOptions.xls";
            int iVendorID, iCategoryID;
            SeedLookups(sVendorNumber, out iVendorID, out iCategoryID);
            Connection.Execute("INSERT INTO ARPriceLevels (PriceLevel, Description, DefPrice) SELECT 'ST', 'Standard', 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM ARPriceLevels WHERE PriceLevel = 'ST')");
            int iST = Connection.GetSingleDBValueInt("SELECT PriceLevelID FROM ARPriceLevels WHERE PriceLevel = 'ST'");

            // UNV<tag>3 exists with an old description, cost and standard price; UNV<tag>4 is in the catalog as
            // deleted; UNV<tag>5 is not in the catalog at all.
            int iOld = Seed("INSERT INTO ICItems (Item, Description, Cost, Weight, Active) VALUES ('UNV" + sTag + "3', 'Old description', 1, 0, 1)");
            Connection.Execute("INSERT INTO ICItemPrices (ItemID, PriceLevel, PriceLevelID, Method, Price) VALUES (" + iOld + ", 'ST', " + iST + ", 'A', 1)");
            int iGone = Seed("INSERT INTO ICItems (Item, Description, Active) VALUES ('UNV" + sTag + "4', 'Discontinued pen', 1)");
            int iOther = Seed("INSERT INTO ICItems (Item, Description, Active) VALUES ('UNV" + sTag + "5', 'Not in the catalog', 1)");

            // COMPLETE: a box of 12 pens sold also by the box (with a UPC and two plans), a stapler without any
            // cross-reference record, the changed item and the deleted one.
            string s1 = "UNV" + sTag + "1", s2 = "UNV" + sTag + "2", s3 = "UNV" + sTag + "3", s4 = "UNV" + sTag + "4";
            string sComplete = Path.Combine(sDir, "complete.txt");
            File.WriteAllLines(sComplete, new[]
            {
                Item(s1, "Ballpoint pens, blue", "A", "BX", "   12EABX", "   10BXCT", "00500", "0012990"),
                XRef(s1, "012345678905"),
                Plan(s1, "STANDARD", "ST", "0005000", "0004800", "0004500", "0000000"),
                Plan(s1, "Contract AB", "AB", "0005000", "0004800", "0004400", "0009500"),
                Item(s2, "Stapler", "A", "EA", "    1EAEA", "         ", "01250", "0024500"),
                Plan(s2, "STANDARD", "ST", "0011000", "0010500", "0010000", "0000000"),
                Item(s3, "Copy paper, letter", "C", "CT", "   10EACT", "         ", "22000", "0049990"),
                XRef(s3, "098765432109"),
                Plan(s3, "STANDARD", "ST", "0030000", "0029000", "0028000", "0000000"),
                Item(s4, "Discontinued pen", "D", "EA", "    1EAEA", "         ", "00100", "0001000"),
                Plan(s4, "STANDARD", "ST", "0000500", "0000500", "0000500", "0000000"),
            });
            // STANDARD names the pens again with one more plan: it joins the item loaded from COMPLETE.
            string sStandard = Path.Combine(sDir, "standard.txt");
            File.WriteAllLines(sStandard, new[]
            {
                Item(s1, "Ballpoint pens, blue", "A", "BX", "   12EABX", "   10BXCT", "00500", "0012990"),
                Plan(s1, "Government", "GV", "0005000", "0004800", "0004600", "0008250"),
            });

            var lstShown = new List<DataSetInfo>();
            List<string> lstMessages;
            try
            {
                lstMessages = RunScreen(FillOptions(sDir, sVendorNumber, "*"), lstShown,
                    frm => Find<Button>(frm, "btnConfigure").PerformClick(),
                    frm =>
                    {
                        Find<TextBox>(frm, "txtCompleteFile").Text = sComplete;
                        Find<TextBox>(frm, "txtStandardFile").Text = sStandard;
                        Find<Button>(frm, "btnImport").PerformClick();
                    });
            }
            finally
            {
                File.Delete(sOptions);
            }

            Assert.Contains(lstMessages, m => m.Contains("Options were saved."));
            Assert.Contains(lstMessages, m => m.Contains("Statistics report written to:"));
            Assert.DoesNotContain(lstMessages, m => m.Contains("Error") || m.Contains("Exception"));
            // The loaded catalog is shown: items, cross references, plans and the lists.
            Assert.Single(lstShown);
            Assert.Equal(new[] { "I", "X", "P", "PricePlans", "UnitsOfMeasure", "ProductClassCode" }, lstShown[0].Tables);
            Assert.Equal(4, lstShown[0].Rows);

            // The new item: base unit EA, sold also by the box of 12, bought from the vendor by the box, CCP4 cost of
            // the standard plan, standard price = retail, AB price = street price.
            int iEA = Connection.GetSingleDBValueInt("SELECT ID FROM ICUnits WHERE TextID = 'EA'");
            int iBX = Connection.GetSingleDBValueInt("SELECT ID FROM ICUnits WHERE TextID = 'BX'");
            Assert.NotEqual(0, iEA);
            Assert.NotEqual(0, iBX);
            var item = DG.EA.BL.CoConnection.Instance.IC.Items[DG.EA.BL.CoICItem.GetIDForNumber(s1)];
            Assert.NotNull(item);
            Assert.Equal("Ballpoint pens, blue", item.Description);
            Assert.True(item.Active);
            Assert.Equal(iEA, item.UMID);
            Assert.Equal(4.5m, (decimal)item.Cost);
            Assert.Equal(0.5, item.Weight);
            Assert.Equal("012345678905", item.BarCode);
            Assert.Equal(iCategoryID, item.CategoryID);
            Assert.Equal(s1, item.OEMNumber);
            Assert.Single(item.Units);
            Assert.Equal(iBX, item.Units[0].UMID);
            Assert.Equal(12.0, item.Units[0].ConvFactor);
            Assert.Single(item.Vendors);
            Assert.Equal(iVendorID, item.Vendors[0].VendorID);
            Assert.Equal(s1, item.Vendors[0].VendorItemNumber);
            Assert.Equal("BX", item.Vendors[0].PurchaseUM);
            Assert.Equal(12.0, item.Vendors[0].ConvFactor);
            Assert.Equal(4.5m, (decimal)item.Vendors[0].Cost);
            Assert.Equal(new[] { "ST:12.9900", "AB:9.5000", "GV:8.2500" }, item.Prices.Select(p => p.PriceLevel + ":" + ((decimal)p.Price).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ARPriceLevels WHERE PriceLevel = 'AB'"));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ARPriceLevels WHERE PriceLevel = 'GV'"));

            // The stapler has no cross-reference record: it is imported all the same, without a bar code.
            var stapler = DG.EA.BL.CoConnection.Instance.IC.Items[DG.EA.BL.CoICItem.GetIDForNumber(s2)];
            Assert.NotNull(stapler);
            Assert.Equal("", stapler.BarCode);
            Assert.Equal(10m, (decimal)stapler.Cost);

            // The changed item is updated in place, its standard price replaced by the catalog's.
            Assert.Equal(iOld, DG.EA.BL.CoICItem.GetIDForNumber(s3));
            var paper = DG.EA.BL.CoConnection.Instance.IC.Items[iOld];
            Assert.Equal("Copy paper, letter", paper.Description);
            Assert.Equal(28m, (decimal)paper.Cost);
            Assert.Equal("098765432109", paper.BarCode);
            Assert.Equal(new[] { "ST:49.9900" }, paper.Prices.Select(p => p.PriceLevel + ":" + ((decimal)p.Price).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture)).ToArray());

            // The deleted item is deactivated; the item the catalog does not name is left alone.
            Assert.False(Convert.ToBoolean(Value("SELECT Active FROM ICItems WHERE ItemID = " + iGone)));
            Assert.True(Convert.ToBoolean(Value("SELECT Active FROM ICItems WHERE ItemID = " + iOther)));

            // The statistics report: 4 items, 2 cross references and 6 plans read; 3 active items, 2 added, 1 updated;
            // 1 deactivated.
            string sReport = File.ReadAllText(Directory.GetFiles(sDir, "ItemImportStatistics_*.txt").Single());
            Assert.Contains("Records read:                     Total  Items   XRef Pricing" + Environment.NewLine + "                                     12      4      2      6", sReport);
            Assert.Contains("Active item record stats:         Total  Added  Updated" + Environment.NewLine + "                                      3      2      1", sReport);
            Assert.Contains("Deactivation item record stats:   Total  Deactivated" + Environment.NewLine + "                                      1      1", sReport);
            Directory.Delete(sDir, true);
        }

        /// <summary>
        /// A stock number twice in one catalog file stops the import while the files are read: the error is shown,
        /// nothing is written (not even the item before it) and no statistics report is made.
        /// </summary>
        [Fact]
        public void Import_StockNumberTwiceInOneFile_StopsBeforeWriting()
        {
            string sTag = new Random().Next(10000, 99999).ToString();
            string sVendorNumber = "SPR" + sTag;
            string sDir = Path.Combine(Path.GetTempPath(), "sprdup_" + sTag);
            Directory.CreateDirectory(sDir);
            string sOptions = Application.StartupPath + "\\ItemCatalogImportOptions.xls";
            int iVendorID, iCategoryID;
            SeedLookups(sVendorNumber, out iVendorID, out iCategoryID);
            string s1 = "ACM" + sTag + "1", s2 = "ACM" + sTag + "2";
            string sComplete = Path.Combine(sDir, "complete.txt");
            File.WriteAllLines(sComplete, new[]
            {
                Item(s1, "Scissors", "A", "EA", "    1EAEA", "         ", "00200", "0009990"),
                Plan(s1, "STANDARD", "ST", "0004000", "0003900", "0003800", "0000000"),
                Item(s2, "Ruler", "A", "EA", "    1EAEA", "         ", "00100", "0002990"),
                Plan(s2, "STANDARD", "ST", "0001000", "0000900", "0000800", "0000000"),
                Item(s2, "Ruler", "A", "EA", "    1EAEA", "         ", "00100", "0002990"),
            });

            var lstShown = new List<DataSetInfo>();
            List<string> lstMessages;
            try
            {
                lstMessages = RunScreen(FillOptions(sDir, sVendorNumber, "*"), lstShown,
                    frm => Find<Button>(frm, "btnConfigure").PerformClick(),
                    frm =>
                    {
                        Find<TextBox>(frm, "txtCompleteFile").Text = sComplete;
                        Find<Button>(frm, "btnImport").PerformClick();
                    });
            }
            finally
            {
                File.Delete(sOptions);
            }

            Assert.Contains(lstMessages, m => m.Contains("same prefixed and butted stock number [" + s2 + "] seen more than once"));
            Assert.Empty(lstShown);
            Assert.Equal(0, DG.EA.BL.CoICItem.GetIDForNumber(s1));
            Assert.Empty(Directory.GetFiles(sDir, "ItemImportStatistics_*.txt"));
            Directory.Delete(sDir, true);
        }

        /// <summary>
        /// Options entered in the dialog are saved to the options workbook (spreadsheet XML) and read back from it by
        /// a new options object; here the workbook is read through the XML path, the OLE DB provider being absent.
        /// </summary>
        [Fact]
        public void Options_SavedThroughTheDialog_LoadBack()
        {
            string sTag = new Random().Next(10000, 99999).ToString();
            string sVendorNumber = "SPR" + sTag;
            string sDir = Path.Combine(Path.GetTempPath(), "spropt_" + sTag);
            Directory.CreateDirectory(sDir);
            int iVendorID, iCategoryID;
            SeedLookups(sVendorNumber, out iVendorID, out iCategoryID);

            var options = new ItemCatalogImportOptions(sDir);
            var lstMessages = new List<string>();
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null) return;
                if (top.GetType().Name.Contains("MessageBox"))
                {
                    lstMessages.Add(string.Join(" ", top.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(top))));
                    top.Close();
                }
                else if (top is frmItemCategoryImportOptions)
                {
                    FillOptions(sDir, sVendorNumber, "ST,AB")(top);
                    Find<RadioButton>(top, "rdoItemNumberUnbutted").Checked = true;
                    Find<ComboBox>(top, "cbSalesPromo").SelectedItem = SPR_SalesPromoLevel.P2;
                    Find<CheckBox>(top, "chkUseStreetPrice").Checked = false;
                    Find<Button>(top, "btnOK").PerformClick();
                }
            };
            t.Start();
            try { options.Edit(); } finally { t.Stop(); t.Dispose(); }
            Assert.Contains(lstMessages, m => m.Contains("Options were saved."));
            Assert.True(File.Exists(sDir + "\\ItemCatalogImportOptions.xls") || File.Exists(Path.Combine(sDir, "ItemCatalogImportOptions.xls")));

            var loaded = new ItemCatalogImportOptions(sDir);
            loaded.LoadUserOptions();
            Assert.Equal(sDir, loaded.StatisticsReportFolder);
            Assert.Equal("ST,AB", loaded.PricePlansToInclude);
            Assert.Equal(SPR_ProgramType.CCP4, loaded.ProgramType);
            Assert.Equal(SPR_SalesPromoLevel.P2, loaded.SalesPromoLevel);
            Assert.False(loaded.UseStreetPrice);
            Assert.False(loaded.UseButtedStockNumberForItemNumber);
            Assert.True(loaded.UseButtedStockNumberForVendorNumber);
            Assert.Equal(sVendorNumber, loaded.SPRVendorNumber);
            Assert.Equal(iCategoryID, loaded.ItemCategoryID);
            Assert.Equal(options.SalesCodeID, loaded.SalesCodeID);
            Directory.Delete(sDir, true);
        }
    }
}
