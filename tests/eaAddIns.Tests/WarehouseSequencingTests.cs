/*
 * Drives the warehouse sequencing rule editor (form 100013) and the rule assignment editor (form
 * 100014) through GLBudgetTests.WhenShown, filling their controls by name, then reads what they
 * saved back from the database. Each test seeds its own warehouses, rule or branch under a random
 * eight-character key, so rows left by earlier runs don't match its queries. xUnit runs the
 * constructor before each test to open the connection and set the user and rights.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>Warehouse sequencing rules: the rule editor (100013) of the list IC_WAREHOUSE_SEQ_RULES.</summary>
    public class WarehouseSequencingTests
    {
        public WarehouseSequencingTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // 15 sets the bits 1, 2, 4 and 8 together; Grant replaces whatever the tester held, so
            // rows left by an earlier run can't leave the tester with fewer rights.
            Grant("tester", "ICWarehouseSequencingRules", 15);
            Grant("tester", "ICWarehouseSeqRuleAssignments", 15);
            // Creates eaAddIns.ShDialogs by reflection from the assembly holding CoAddIn, passing
            // true so a non-public constructor is accepted, and adds it as an alternate form
            // factory before any form is requested.
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
        }

        [Fact]
        public void A_rule_is_saved_with_its_warehouses_in_the_order_added()
        {
            string sKey = Guid.NewGuid().ToString("N").Substring(0, 8);
            int iMain = Seed("INSERT INTO ICWarehouses (Warehouse, Description) VALUES ('M" + sKey + "', 'Main')");
            int iVan = Seed("INSERT INTO ICWarehouses (Warehouse, Description) VALUES ('V" + sKey + "', 'Van')");
            var frm = (DGFormEntity)FormManager.GetForm(100013);
            GLBudgetTests.WhenShown("frmICWarehouseSequencingRuleEdit", () => frm.Add(null, false), f =>
            {
                Find<Control>(f, "txtWarehouseSequencingRule").Text = "R" + sKey;
                Find<Control>(f, "txtDesc").Text = "Van first";
                // Van is added before Main, so the GROUP_CONCAT ordered by SortOrder must list
                // Van's ID first; the assert checks the order of adding, not the order of seeding.
                foreach (int iWh in new[] { iVan, iMain })
                {
                    // Each pass sets one warehouse in the lookup by its ID and quick-adds it as a
                    // detail row.
                    Find<DG.Controls.DGLookup>(f, "lkupWarehouse").SetIDFireLookupID(iWh);
                    Find<Button>(f, "cmdQuickAdd").PerformClick();
                }
                GLBudgetTests.Click(f, "cmdOK");
            });
            // The rule's ID is found through its keyed name, since the test gets no ID back from
            // the form.
            int iRule = Connection.GetSingleDBValueInt("SELECT WarehouseSequencingRuleID FROM ICWarehouseSequencingRules WHERE WarehouseSequencingRule = 'R" + sKey + "'");
            Assert.Equal(iVan + "," + iMain, Connection.GetSingleDBValueString(
                "SELECT GROUP_CONCAT(WarehouseID ORDER BY SortOrder) FROM ICWarehouseSequencingRuleDetails WHERE WarehouseSequencingRuleID = " + iRule));
        }

        [Fact]
        public void An_assignment_stores_the_checked_warehouse_types_and_sources_for_its_branch()
        {
            string sKey = Guid.NewGuid().ToString("N").Substring(0, 8);
            // INSERT IGNORE leaves an existing type 8801 as it is; the test needs a listed type
            // with flag 16.
            Connection.Execute("INSERT IGNORE INTO ICWarehouseTypes (WarehouseTypeID, WarehouseType, ProtectionFlag) VALUES (8801, 'Truck Stock', 16)");
            int iRule = Seed("INSERT INTO ICWarehouseSequencingRules (WarehouseSequencingRule, Description, Active) VALUES ('A" + sKey + "', 'Trucks', 1)");
            int iBranch = Seed("INSERT INTO GLBranches (BranchNumber, BranchName) VALUES ('B" + sKey + "', 'North')");
            var frm = (DGFormEntity)FormManager.GetForm(100014);
            GLBudgetTests.WhenShown("frmICWarehouseSequencingRuleAssignmentEdit", () => frm.Add(null, false), f =>
            {
                Find<DG.Controls.DGLookup>(f, "lkupWarehouseSequencingRule").SetIDFireLookupID(iRule);
                Find<DG.Controls.DGLookup>(f, "lkupBranch").SetIDFireLookupID(iBranch);
                // Sales orders and inventory requests are checked, service calls and restocking
                // levels cleared; the asserted source flag 5 is what these two checked sources
                // must store together.
                Find<CheckBox>(f, "chkSalesOrders").Checked = true;
                Find<CheckBox>(f, "chkServiceCalls").Checked = false;
                Find<CheckBox>(f, "chkRestockingLevels").Checked = false;
                Find<CheckBox>(f, "chkInventoryRequests").Checked = true;
                var lst = Find<DG.Controls.CustomLists.CustomList>(f, "lstWarehouseTypes");
                // Only rows whose Tag is 16 end up checked and every other row is unchecked, so
                // the stored base type flag asserted below must be 16 alone.
                for (int i = 0; i < lst.Rows.Count; i++) lst.Rows[i].Checked = (int)lst.Rows[i].Tag == 16;
                GLBudgetTests.Click(f, "cmdOK");
            });
            // The three stored values are joined with '|' so one query checks base types, sources
            // and rule together for the seeded branch.
            Assert.Equal("16|5|" + iRule, Connection.GetSingleDBValueString(
                "SELECT CONCAT(BaseWarehouseTypesFlag, '|', SourceTypesFlag, '|', WarehouseSequencingRuleID) FROM ICWarehouseSequencingRuleAssignments WHERE BaseWarehouseBranchID = " + iBranch));
        }
    }
}
