/*
 * Exercises the quoted-contract object end to end against the company database. The constructor
 * opens the connection and grants the test user rights on the secured object. Helpers seed a
 * copier model with two meter types, a customer and a detail. Each test builds a draft, then
 * saves, imports into or converts it, and checks both the reloaded object and the rows through
 * direct queries. DraftForConversion is the shared starting point for the conversion tests: one
 * detail on existing equipment with start readings, one detail for new equipment, and all meters
 * in one group.
 */
using System;
using System.Text;
using DG.DB;
using DG.EA.BL;
using eaAddIns;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// The quoted-contract business object: CoSCQContract saved and loaded through SC_QContract_Load, imported
    /// from a sales order, and converted into a live contract (DG.EA.BL.CoSCContract). Past the lease: the database
    /// and the environment are opened directly.
    /// </summary>
    public class QContractObjectTests
    {
        public QContractObjectTests()
        {
            // xUnit creates the class anew for each test, so this connection and user setup run
            // before every test.
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // The NOT EXISTS guard makes the insert idempotent, so repeated runs against the same
            // database add the secured object only once before the grant refers to it.
            Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT 'SCQContracts' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = 'SCQContracts')");
            Grant("tester", "SCQContracts", 15);
        }

        /// <summary>A copier item with its model (two meters: black and color), make and category.</summary>
        class Copier { public int ItemID, ModelID, Black, Color; public string Item; }

        /// <summary>
        /// Seeds a make, a category, a model, a serialized item and two meter types, then links
        /// both meter types to the model with target volumes of 1000 and 200. A detail for this
        /// item therefore gets two meters, which the tests count on.
        /// </summary>
        static Copier SeedCopier(string sKey)
        {
            var c = new Copier { Item = "CP" + sKey };
            int iMake = Seed("INSERT INTO ICMakes (Make, Description) VALUES ('Acme', 'Acme')");
            int iCategory = Seed("INSERT INTO ICModelCategories (ModelCategory) VALUES ('Copiers')");
            c.ModelID = Seed("INSERT INTO ICModels (Model, Description, MakeID, ModelCategoryID) VALUES ('M" + sKey + "', 'Model " + sKey + "', " + iMake + ", " + iCategory + ")");
            c.ItemID = Seed("INSERT INTO ICItems (Item, Description, ModelID, Serialized, Active) VALUES ('" + c.Item + "', 'Copier " + sKey + "', " + c.ModelID + ", 1, 1)");
            c.Black = Seed("INSERT INTO MTMeterTypes (MeterType, Active) VALUES ('BW" + sKey + "', 1)");
            c.Color = Seed("INSERT INTO MTMeterTypes (MeterType, Active) VALUES ('CL" + sKey + "', 1)");
            Connection.Execute("INSERT INTO MTModelMeters (ModelID, MeterTypeID, TargetMonthlyVolume) VALUES (" + c.ModelID + ", " + c.Black + ", 1000), (" + c.ModelID + ", " + c.Color + ", 200)");
            return c;
        }

        /// <summary>
        /// A zero tax code ID is written as SQL NULL, so the customer has no tax code; any other
        /// value is written as its number.
        /// </summary>
        static int SeedCustomer(string sKey, int iTaxCodeID)
        {
            return Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Address, City, State, Zip, Active, TaxCodeID, Taxable) VALUES ('C" + sKey + "', 'Customer " + sKey + "', '1 Main St', 'Springfield', 'IL', '62701', 1, " + (iTaxCodeID == 0 ? "NULL" : iTaxCodeID.ToString()) + ", 1)");
        }

        /// <summary>A detail of the copier at the customer, as the equipment editor fills it in.</summary>
        static CoSCQContractDetail NewDetail(Copier c, int iLocationID, string sSerial)
        {
            // Every detail gets its own branch, named from its serial number, so two details in
            // one test don't clash on the branch name.
            int iBranch = Seed("INSERT INTO GLBranches (Branch, BranchName) VALUES ('B" + sSerial + "', 'Branch')");
            // When several balance sheet groups are shown, the new branch with division 1 is
            // mapped into the main group, the same mapping the header's branch needs in
            // DraftForConversion.
            if (CoConnection.Instance.GL.BalanceSheetGroups.ShowMultipleBalanceSheetGroups)
                Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) VALUES (" + CoConnection.Instance.GL.BalanceSheetGroups.MainBalanceSheetGroupID + ", " + iBranch + ", 1)");
            var d = new CoSCQContractDetail
            {
                ItemID = c.ItemID, Item = c.Item, ModelID = c.ModelID, Model = "M", Make = "Acme", ItemSerialized = true, SerialNumber = sSerial,
                LocationID = iLocationID, BranchID = iBranch, DivisionID = 1, Quantity = 1, BaseRate = 25m,
                EquipmentNumber = "(Next)"
            };
            d.StartDate = DateTime.Today;
            return d;
        }

        [Fact]
        public void A_quoted_contract_is_saved_and_loaded_with_its_details_meter_groups_and_meters()
        {
            string sKey = Key();
            Copier c = SeedCopier(sKey);
            int iCustomer = SeedCustomer(sKey, 0);

            var q = new CoSCQContract { CustomerID = iCustomer, ContractNumber = "Q" + sKey, Description = "Quote " + sKey, BaseRate = 99.5m };
            q.MiscChargeTaxFlagID = 3;
            q.MiscChargeTaxFlag = 0;
            q.MiscChargeGLID = 41;
            q.MiscChargeDeptID = 7;
            q.MiscChargeDescription = "Toner";
            int iMetersBefore = q.Details.AllMeters.Count;   // the meter list is made before details are added, as the editor's lists do
            q.Details.Add(NewDetail(c, iCustomer, "SN" + sKey));
            // Adding one detail grows the shared meter list by two, one for each meter type linked
            // to the model in SeedCopier.
            Assert.Equal(iMetersBefore + 2, q.Details.AllMeters.Count);
            var g = new CoSCQContractMeterGroup { ContractMeterGroup = "A", Description = "Black", OverageMethodID = 1, OverageTypeID = 1, OverageRate = 0.012, CoveredCopies = 1000 };
            q.ContractMeterGroups.Add(g);
            // Only the first meter joins group A and the second stays ungrouped, which is what
            // produces the warning status checked at the end.
            g.MeterAdd(0, q.Details.AllMeters[0], 0);

            // Save returns the new ID and also stores it on the object, as the next assertion
            // checks.
            int iID = q.Save();
            Assert.True(iID > 0);
            Assert.Equal(iID, q.QContractID);

            // A fresh object is loaded so the checks below see only what was stored, not what the
            // saved object still holds.
            var l = new CoSCQContract();
            l.Load(iID);
            Assert.Equal("Q" + sKey, l.ContractNumber);
            Assert.Equal(99.5m, (decimal)l.BaseRate);
            Assert.Equal(3, l.MiscChargeTaxFlagID);
            Assert.Equal(0, l.MiscChargeTaxFlag);
            Assert.Equal(41, l.MiscChargeGLID);
            Assert.Equal(7, l.MiscChargeDeptID);
            Assert.Equal(1, l.Details.Count);
            Assert.Equal("SN" + sKey, l.Details[0].SerialNumber);
            Assert.Equal(c.ItemID, l.Details[0].ItemID);
            Assert.Equal(1, l.ContractMeterGroups.Count);
            Assert.Equal(0.012, l.ContractMeterGroups[0].OverageRate);
            Assert.Equal(2, l.Details.AllMeters.Count);
            Assert.Single(l.ContractMeterGroups[0].Meters);
            // A group's Meters holds indexes into Details.AllMeters, and the loaded meter must
            // point back to the very group object loaded with it, not to an equal copy.
            Assert.Same(l.ContractMeterGroups[0], l.Details.AllMeters[l.ContractMeterGroups[0].Meters[0]].QContractMeterGroup);
            // Both meters of the detail are saved, the ungrouped one included.
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetailMeters m INNER JOIN SCQContractDetails d ON d.QContractDetailID = m.QContractDetailID WHERE d.QContractID = " + iID));
            // The sub-status procedure ran: one meter is in no group, so the draft carries a warning.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT QContractWarningStatusID FROM SCQContracts WHERE QContractID = " + iID));
        }

        [Fact]
        public void A_draft_without_equipment_loads_again()
        {
            string sKey = Key();
            var q = new CoSCQContract { CustomerID = SeedCustomer(sKey, 0), ContractNumber = "Q" + sKey };
            int iID = q.Save();

            var l = new CoSCQContract();
            l.Load(iID);   // the empty detail set is not read as a row
            Assert.Equal("Q" + sKey, l.ContractNumber);
            Assert.Equal(0, l.Details.Count);
            Assert.Equal(0, l.Details.AllMeters.Count);
        }

        [Fact]
        public void A_sales_order_is_imported_once_per_serial_number_and_not_twice()
        {
            string sKey = Key();
            Copier c = SeedCopier(sKey);
            int iCustomer = SeedCustomer(sKey, 0);
            // The order line is for quantity 2 at price 40, and its one bin holds a single serial
            // number, so one unit is left without a serial and the import is expected to give two
            // details.
            int iSO = Seed("INSERT INTO SOOrders (SONumber, CustomerID) VALUES ('SO" + sKey + "', " + iCustomer + ")");
            int iLine = Seed("INSERT INTO SOOrderDetails (SOID, ItemID, Quantity, Price) VALUES (" + iSO + ", " + c.ItemID + ", 2, 40)");
            int iBin = Seed("INSERT INTO SOOrderDetailBins (SODetailID, SerialNumber, Quantity) VALUES (" + iLine + ", 'S1" + sKey + "', 1)");

            var q = new CoSCQContract();
            q.Load(DG.DB.Utils.Basic.IDNull);
            // The return value is the number of details added: the serialized unit from the bin
            // and the remaining unit without a serial number.
            Assert.Equal(2, q.ImportFromSalesOrder(iSO));
            Assert.Equal(iCustomer, q.CustomerID);
            Assert.Equal("Sales order SO" + sKey, q.Description);
            Assert.Equal("S1" + sKey, q.Details[0].SerialNumber);
            Assert.Equal(iBin, q.Details[0].SODetailBinID);
            // The unit not covered by a bin gets an empty serial number rather than a null one.
            Assert.Equal("", q.Details[1].SerialNumber);
            for (int i = 0; i < 2; i++)
            {
                // The item, its model and the location were looked up from their numbers, and the model's meters added.
                Assert.Equal(c.ItemID, q.Details[i].ItemID);
                Assert.Equal(c.ModelID, q.Details[i].ModelID);
                Assert.Equal("Acme", q.Details[i].Make);
                Assert.Equal(iCustomer, q.Details[i].LocationID);
                Assert.Equal(2, q.Details[i].Meters.Count);
                // Each imported detail takes the order line's price of 40 as its base rate.
                Assert.Equal(40m, (decimal)q.Details[i].BaseRate);
            }

            // Importing the order again adds only the line without serial number: the serialized one is already there.
            Assert.Equal(1, q.ImportFromSalesOrder(iSO));
            // After the second import, four details are held in memory: the third is marked
            // deleted and the fourth is live, so Save writes three rows.
            Assert.True(q.Details[2].Deleted);
            Assert.False(q.Details[3].Deleted);

            int iID = q.Save();
            Assert.Equal(3, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetails WHERE QContractID = " + iID));
            // Only one saved row refers to the bin, so the serialized unit was not duplicated by
            // the second import.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetails WHERE SODetailBinID = " + iBin + " AND QContractID = " + iID));
        }

        /// <summary>A draft with one detail on existing equipment (with start readings) and one for new equipment.</summary>
        CoSCQContract DraftForConversion(string sKey, Copier c, int iCustomer, out int iEquipment, out int[] aMeters)
        {
            // The existing equipment carries the same serial as the first detail and gets one
            // meter per meter type of the model. The meter IDs are passed out so tests can read or
            // seed readings on them.
            iEquipment = Seed("INSERT INTO SCEquipments (EquipmentNumber, CustomerID, ItemID, ModelID, SerialNumber, Active) VALUES ('E" + sKey + "', " + iCustomer + ", " + c.ItemID + ", " + c.ModelID + ", 'OLD" + sKey + "', 1)");
            aMeters = new[]
            {
                Seed("INSERT INTO MTMeters (EquipmentID, MeterTypeID) VALUES (" + iEquipment + ", " + c.Black + ")"),
                Seed("INSERT INTO MTMeters (EquipmentID, MeterTypeID) VALUES (" + iEquipment + ", " + c.Color + ")")
            };
            var q = new CoSCQContract { CustomerID = iCustomer, ContractNumber = "Q" + sKey + "-07", Description = "Convert " + sKey };
            // The header's branch (the default one) and division need a balance sheet group once there are several.
            Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) SELECT MIN(BalanceSheetGroupID), " + q.BranchID + ", " + q.DivisionID +
                " FROM GLBalanceSheetGroups HAVING COUNT(*) > 1 AND NOT EXISTS (SELECT 1 FROM GLBalanceSheetGroupDetails WHERE BranchID = " + q.BranchID + " AND DivisionID = " + q.DivisionID + ")");
            int iNoMeters = q.Details.AllMeters.Count;   // the editor's meter list exists before details are added
            CoSCQContractDetail dOld = NewDetail(c, iCustomer, "OLD" + sKey);
            // Setting EquipmentID and its number ties this detail to the seeded equipment. The
            // second detail keeps none, so the conversion has to create equipment for it.
            dOld.EquipmentID = iEquipment;
            dOld.EquipmentNumber = "E" + sKey;
            q.Details.Add(dOld);
            q.Details.Add(NewDetail(c, iCustomer, "NEW" + sKey));
            for (int i = 0; i < 2; i++)
            {
                // The first detail's Meters are indexes into AllMeters; its two meters get start
                // readings of 1500 and 1501 dated today. The conversion test finds 1501 on the
                // color meter, so this order follows the model's meter order.
                CoSCQContractDetailMeter m = q.Details.AllMeters[q.Details[0].Meters[i]];
                m.ReadingDate = DateTime.Today;
                m.MeterDisplay = 1500 + i;
            }
            var g = new CoSCQContractMeterGroup { ContractMeterGroup = "A", OverageMethodID = 1, OverageTypeID = 1, OverageRate = 0.01, CoveredCopies = 500 };
            q.ContractMeterGroups.Add(g);
            // All four meters, two per detail, join group A, with each one's list index passed as
            // the last argument. The live contract is then expected to carry four grouped meters.
            for (int i = 0; i < q.Details.AllMeters.Count; i++)
                g.MeterAdd(0, q.Details.AllMeters[i], i);
            return q;
        }

        [Fact]
        public void A_ready_draft_becomes_a_live_contract_with_its_equipment_meters_and_readings()
        {
            string sKey = Key();
            Copier c = SeedCopier(sKey);
            int iTax = Seed("INSERT INTO SHTaxCodes (Description) VALUES ('Tax " + sKey + "')");
            int iCustomer = SeedCustomer(sKey, iTax);
            int iEquipment; int[] aMeters;
            CoSCQContract q = DraftForConversion(sKey, c, iCustomer, out iEquipment, out aMeters);
            q.UseIndividualTaxCodes = true;
            // BillingCycleID is not generated, so the next free ID is taken as the current maximum
            // plus one, or 1 on an empty table.
            int iCycle = Connection.GetSingleDBValueInt("SELECT COALESCE(MAX(BillingCycleID), 0) + 1 FROM SCBillingCycles");
            // The cycle spans three months, so the next billing date asserted below is three
            // months past the start billing date, moved back to the last day of the shorter month.
            Connection.Execute("INSERT INTO SCBillingCycles (BillingCycleID, Description, Years, Months, Days) VALUES (" + iCycle + ", 'Quarterly', 0, 3, 0)");
            q.BaseBillingCycleID = iCycle;
            q.BaseStartBillingDate = new DateTime(2026, 1, 31);
            q.Details[0].TaxCodeID = 999999;   // stale: the conversion takes the location's tax code
            q.Details[1].TaxCodeID = 999999;
            q.Details[1].Remarks = "Install " + sKey;   // becomes the note of the new equipment
            q.Save();

            var errors = new StringBuilder();
            var warnings = new StringBuilder();
            // The readiness check does more than validate. Afterwards both details carry the
            // location's tax code, and the second detail has new equipment with two meters, the
            // customer as its location and its remarks as a note. The errors text is the failure
            // message.
            Assert.True(q.IsReadyForConversionToContract(false, false, errors, warnings), errors.ToString());
            Assert.Equal(iTax, q.Details[0].TaxCodeID);
            Assert.Equal(iTax, q.Details[1].TaxCodeID);
            int iNewEquipment = q.Details[1].EquipmentID;
            Assert.True(iNewEquipment > 0);
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM MTMeters WHERE EquipmentID = " + iNewEquipment));
            Assert.Equal(iCustomer, Connection.GetSingleDBValueInt("SELECT LocationID FROM SCEquipments WHERE EquipmentID = " + iNewEquipment));
            Assert.Equal("Install " + sKey, Connection.GetSingleDBValueString("SELECT n.Note FROM SCEquipments e INNER JOIN SCContractDetailNotes n ON n.NoteID = e.NoteID WHERE e.EquipmentID = " + iNewEquipment));

            string sError = "";
            // ConvertToContract reports problems through the ref string, which stays empty on
            // success. The returned contract still has to be saved, and its new ID is then written
            // back to the draft.
            CoSCContract k = q.ConvertToContract(ref sError);
            Assert.Equal("", sError);
            int iContract = k.Save();
            q.SaveConvertedContractID(iContract);

            Assert.Equal("Q" + sKey + "-07", Connection.GetSingleDBValueString("SELECT ContractNumber FROM SCContracts WHERE ContractID = " + iContract));
            Assert.Equal(iCustomer, Connection.GetSingleDBValueInt("SELECT CustomerID FROM SCContracts WHERE ContractID = " + iContract));
            // The base billing starts from the draft's start billing date; the next billing is one cycle later.
            Assert.Equal(new DateTime(2026, 4, 30), Connection.GetSingleDBValueDateTime("SELECT BaseNextBillingDate FROM SCContracts WHERE ContractID = " + iContract));
            // Both contract details carry the location's tax code, not the stale one set before
            // the check.
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCContractDetails WHERE TaxCodeID = " + iTax + " AND ContractID = " + iContract));
            // Both the existing equipment and the equipment made by the check are moved onto the
            // new contract.
            Assert.Equal(iContract, Connection.GetSingleDBValueInt("SELECT ContractID FROM SCEquipments WHERE EquipmentID = " + iEquipment));
            Assert.Equal(iContract, Connection.GetSingleDBValueInt("SELECT ContractID FROM SCEquipments WHERE EquipmentID = " + iNewEquipment));
            Assert.Equal(4, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCContractDetailMeters m INNER JOIN SCContractMeterGroups g ON g.ContractMeterGroupID = m.ContractMeterGroupID WHERE g.ContractID = " + iContract));
            // The detail's start reading group holds the 1501 entered for the second meter of the
            // existing equipment.
            Assert.Equal(1501, Connection.GetSingleDBValueInt("SELECT r.Display FROM MTMeterReadings r INNER JOIN SCContractDetails d ON d.StartMeterReadingGroupID = r.MeterReadingGroupID WHERE d.ContractID = " + iContract + " AND r.MeterID = " + aMeters[1]));
            Assert.Equal(iContract, Connection.GetSingleDBValueInt("SELECT ContractID FROM SCQContracts WHERE QContractID = " + q.QContractID));
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT QContractStatusID FROM SCQContracts WHERE QContractID = " + q.QContractID));
        }

        [Fact]
        public void A_draft_with_an_unknown_location_is_not_ready_and_creates_no_equipment()
        {
            string sKey = Key();
            Copier c = SeedCopier(sKey);
            int iCustomer = SeedCustomer(sKey, 0);
            int iOther = SeedCustomer("X" + sKey, 0);
            int iEquipment; int[] aMeters;
            CoSCQContract q = DraftForConversion(sKey, c, iCustomer, out iEquipment, out aMeters);
            q.Details[1].LocationID = iOther;   // another customer's site, not one of the contract customer's locations

            var errors = new StringBuilder();
            // A detail at a site outside the contract customer's locations fails validation, and
            // the general message is added to errors.
            Assert.False(q.IsReadyForConversionToContract(false, false, errors, new StringBuilder()));
            Assert.Contains("All equipment must pass validation before you can go on.", errors.ToString());
            // The failed check leaves the new-equipment detail without an ID and writes no
            // equipment row with its serial, so nothing is created before validation passes.
            Assert.Equal(DG.DB.Utils.Basic.IDNull, q.Details[1].EquipmentID);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCEquipments WHERE SerialNumber = 'NEW" + sKey + "'"));
        }

        [Fact]
        public void Readings_below_the_meters_last_reading_stop_the_conversion()
        {
            string sKey = Key();
            Copier c = SeedCopier(sKey);
            int iCustomer = SeedCustomer(sKey, 0);
            int iEquipment; int[] aMeters;
            CoSCQContract q = DraftForConversion(sKey, c, iCustomer, out iEquipment, out aMeters);
            // A valid reading of 9000 dated thirty days back on the black meter is above the
            // draft's start reading of 1500, so the check must reject the draft.
            int iGroup = Seed("INSERT INTO MTMeterReadingGroups (ReadingDate, EquipmentID) VALUES (DATE_SUB(CURDATE(), INTERVAL 30 DAY), " + iEquipment + ")");
            Connection.Execute("INSERT INTO MTMeterReadings (MeterID, MeterReadingGroupID, Display, IsValid) VALUES (" + aMeters[0] + ", " + iGroup + ", 9000, 1)");

            var errors = new StringBuilder();
            Assert.False(q.IsReadyForConversionToContract(false, false, errors, new StringBuilder()));
            Assert.Contains("below the last reading", errors.ToString());
        }
    }
}
