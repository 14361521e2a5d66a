/*
 * Runs the contract, service call and sales order invoice tasks through the shared engine fixture
 * on rows each test inserts. Each test then checks the invoices, totals, queued documents,
 * printouts and mailed summary that result. Two helpers build the data: Customer makes a customer
 * with its billing contact, and DueContract makes a contract due today with one meter last billed
 * at 5000, plus an optional reading from yesterday. Each test uses its own ID range so rows left
 * by other tests do not match its queries, and lookup rows that tests share go in with INSERT
 * IGNORE.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    /// <summary>The auto invoice tasks: contracts (12), service calls (13) and sales orders (14), run through the engine.</summary>
    [Collection("engine")]
    public class AutoInvoiceTests
    {
        private readonly EngineFixture f;
        public AutoInvoiceTests(EngineFixture fixture) { f = fixture; }

        /// <summary>
        /// The contact takes the same ID as the customer and becomes its ARContactID, so the
        /// contact's Email is the address later expected in SHDocumentQueue; bOnHold becomes the
        /// OnHold flag.
        /// </summary>
        private void Customer(int iID, string sName, bool bOnHold)
        {
            f.Exec("INSERT INTO CMContacts (ContactID, CustomerID, Contact, PrefFullName, Email) VALUES (" + iID + ", " + iID + ", 'Pat', 'Pat Payer', 'ap" + iID + "@customer.example')");
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName, OnHold, InvoiceMethod, ARContactID) VALUES (" + iID + ", 'C" + iID + "', '" + sName + "', " + (bOnHold ? 1 : 0) + ", 2, " + iID + ")");
        }

        /// <summary>A contract due today with one meter: base charge 100 plus 500 copies over its 1000 at 0.01.</summary>
        private void DueContract(int iID, int iCustomerID, double dReading)
        {
            // INSERT IGNORE lets several contracts, in one test or across tests, share the
            // one-month billing cycle 7301.
            f.Exec("INSERT IGNORE INTO SCBillingCycles (BillingCycleID, Description, Months) VALUES (7301, 'Monthly', 1)");
            // Every contract made here uses branch 7301 and cycle 7301, whatever its own ID, and
            // is due today.
            f.Exec("INSERT INTO SCContracts (ContractID, ContractNumber, CustomerID, BranchID, Active, ExpDate, BaseBillingCycleID, BaseNextBillingDate, BaseAmount, CopiesAllowed, OverageRate) VALUES " +
                   "(" + iID + ", 'CT-" + iID + "', " + iCustomerID + ", 7301, 1, DATE_ADD(CURDATE(), INTERVAL 1 YEAR), 7301, CURDATE(), 100, 1000, 0.01)");
            f.Exec("INSERT INTO SCEquipments (EquipmentID, EquipmentNumber, CustomerID, ContractID, Active, InitialMeter) VALUES (" + iID + ", 'EQ-" + iID + "', " + iCustomerID + ", " + iID + ", 1, 0)");
            // Copies billed are the reading minus LastBilledMeter: 6500 gives 1500, which is 500
            // over the 1000 allowed.
            f.Exec("INSERT INTO MTMeters (MeterID, EquipmentID, LastBilledMeter, LastBilledDate) VALUES (" + iID + ", " + iID + ", 5000, DATE_SUB(CURDATE(), INTERVAL 30 DAY))");
            // A reading of 0 or less adds no reading, which leaves the meter with nothing current
            // for the tests that cover that case.
            if (dReading > 0)
            {
                f.Exec("INSERT INTO MTMeterReadingGroups (MeterReadingGroupID, ReadingDate) VALUES (" + iID + ", DATE_SUB(CURDATE(), INTERVAL 1 DAY))");
                f.Exec("INSERT INTO MTMeterReadings (MeterID, MeterReadingGroupID, Display, IsValid) VALUES (" + iID + ", " + iID + ", " + dReading + ", 1)");
            }
        }

        [Fact]
        public void AutoInvoiceContracts_BillsDueContractsBasePlusOverageAndQueuesTheInvoices()
        {
            Customer(7301, "Copier Co", false);
            // Branch 7301 is inserted only here, as the default branch with queueing and
            // auto-approve set.
            f.Exec("INSERT INTO GLBranches (BranchID, IsDefault, AllowQueueing, AutoApproveQueue) VALUES (7301, 1, 1, 1)");
            DueContract(7301, 7301, 6500);
            DueContract(7302, 7301, 6000);
            // Not due yet: billed in ten days.
            f.Exec("UPDATE SCContracts SET BaseNextBillingDate = DATE_ADD(CURDATE(), INTERVAL 10 DAY) WHERE ContractID = 7302");
            // Task type 12: results are mailed, invoices are sent to the document queue, and
            // MoveToReady is off.
            CoVWTask task = f.NewTask(12, "InvoiceContracts", "Email", "billing@contoso.example", "SendToDocQueue", "1", "MoveToReady", "0");

            Assert.Equal("", f.Run(task));

            // The contract's billing row leads to its invoice, and that ID is spliced into the
            // queries that follow.
            object oInvoiceID = f.Value("SELECT InvoiceID FROM SCBillingContracts WHERE ContractID = 7301");
            // A base charge of 100 plus 500 overage copies at 0.01 each gives 100 + 5 = 105.
            Assert.Equal(105m, Convert.ToDecimal(f.Value("SELECT Total FROM ARInvoices WHERE InvoiceID = " + oInvoiceID)));
            Assert.Equal(7301, Convert.ToInt32(f.Value("SELECT BillToID FROM ARInvoices WHERE InvoiceID = " + oInvoiceID)));
            Assert.StartsWith(DateTime.Today.ToString("yyyyMMdd") + "-", (string)f.Value("SELECT Batch FROM SCBillings WHERE InvoiceID = " + oInvoiceID));
            Assert.Equal(1500m, Convert.ToDecimal(f.Value("SELECT Copies FROM SCBillingContracts WHERE ContractID = 7301")));
            // Billing moves the next billing date on by the one-month cycle.
            Assert.Equal(DateTime.Today.AddMonths(1), Convert.ToDateTime(f.Value("SELECT BaseNextBillingDate FROM SCContracts WHERE ContractID = 7301")));
            // The billed reading becomes the meter's new LastBilledMeter.
            Assert.Equal(6500m, Convert.ToDecimal(f.Value("SELECT LastBilledMeter FROM MTMeters WHERE MeterID = 7301")));
            Assert.Equal("ap7301@customer.example", f.Value("SELECT Address FROM SHDocumentQueue WHERE TypeID = 5 AND DocSendMethodID = 2 AND DocumentID = " + oInvoiceID));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCBillingContracts WHERE ContractID = 7302")));
            // Once the invoice is made, no row for the contract is left in SCQBillingContracts.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCQBillingContracts WHERE ContractID = 7301")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("CT-7301", mail);
            Assert.Contains((string)f.Value("SELECT InvoiceNumber FROM ARInvoices WHERE InvoiceID = " + oInvoiceID), mail);
            // Contract 7302 is not due yet, so it is neither billed nor named in the mail.
            Assert.DoesNotContain("CT-7302", mail);
        }

        [Fact]
        public void AutoInvoiceContracts_MeterWithoutCurrentReadingIsReportedNotBilled()
        {
            Customer(7311, "Unread Co", false);
            // A reading of 0 adds no meter reading, so the meter has none that is current.
            DueContract(7311, 7311, 0);
            CoVWTask task = f.NewTask(12, "InvoiceUnread", "Email", "billing@contoso.example", "SendToDocQueue", "1");

            Assert.Equal("", f.Run(task));

            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCBillingContracts WHERE ContractID = 7311")));
            // The contract is not billed, so BaseNextBillingDate stays today and the contract
            // remains due.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(f.Value("SELECT BaseNextBillingDate FROM SCContracts WHERE ContractID = 7311")));
            Assert.Contains("Equipment EQ-7311 has no current meter reading.", f.Mail(task.TaskName));
        }
    

        [Fact]
        public void AutoInvoiceServiceCalls_BillsCompletedCallsOfAWorkOrderWithTaxAndQueuesTheInvoice()
        {
            Customer(7401, "Service Co", false);
            // The second customer is on hold, which keeps its work order out of billing.
            Customer(7402, "Held Co", true);
            // Tax flag 1 may already exist from the sales order test, hence INSERT IGNORE; tax
            // code 7401 charges 10% on that flag.
            f.Exec("INSERT IGNORE INTO SHTaxFlags (TaxFlagID, TaxFlag) VALUES (1, 'ST')");
            f.Exec("INSERT INTO SHTaxCodeDetails (TaxCodeID, TaxFlagID, Rate) VALUES (7401, 1, 0.1)");
            f.Exec("INSERT INTO SCBillCodes (BillCodeID, Description) VALUES (7401, 'Time and materials')");
            // Each customer gets its own work order, so the held customer's call stays apart from
            // the billable one.
            f.Exec("INSERT INTO SCWorkOrders (WorkOrderID, WorkOrderNumber, CustomerID, BillToID) VALUES (7401, 'WO-7401', 7401, 7401), (7402, 'WO-7402', 7402, 7402)");
            f.Exec("INSERT INTO SCCalls (CallID, CallNumber, WorkOrderID, CustomerID, BillCodeID, TaxCodeID, CompletionDate) VALUES " +
                   "(7401, 'C-7401', 7401, 7401, 7401, 7401, NOW()), (7402, 'C-7402', 7402, 7402, 7401, 7401, NOW())");
            // Travel 20, materials 50, two hours of taxed labor at 40: 130 taxed at 10%, 163 in all.
            f.Exec("INSERT INTO SCQReports (CallID, TravelAmount, MaterialAmount) VALUES (7401, 20, 50), (7402, 0, 30)");
            // The taxed labor line is 2 hours at 40, which gives the 80 the task writes into
            // SCQReports.LaborAmount.
            f.Exec("INSERT INTO SCQReportLabor (CallID, TaxFlagID, LaborHours, LaborRate) VALUES (7401, 1, 2, 40)");
            f.UseReports();
            // Zero and non-zero invoices are both included and StopOnWarning is set, yet the
            // asserts expect work order 7401 billed alongside the held customer's warning.
            CoVWTask task = f.NewTask(13, "InvoiceCalls", "Email", "service@contoso.example", "IncludeZero", "1", "IncludeNonZero", "1",
                "SendIncludeNonZero", "1", "StopOnWarning", "1");

            Assert.Equal("", f.Run(task));

            // For service calls, the invoice ID is read from the bill group's PostID.
            object oInvoiceID = f.Value("SELECT PostID FROM SCReportBillGroups WHERE WorkOrderID = 7401");
            Assert.Equal(163m, Convert.ToDecimal(f.Value("SELECT Total FROM ARInvoices WHERE InvoiceID = " + oInvoiceID)));
            Assert.Equal(13m, Convert.ToDecimal(f.Value("SELECT Tax FROM ARInvoices WHERE InvoiceID = " + oInvoiceID)));
            Assert.Equal(80m, Convert.ToDecimal(f.Value("SELECT LaborAmount FROM SCQReports WHERE CallID = 7401")));
            // The billed call's Status becomes C, while the held call's Status stays P.
            Assert.Equal("C", f.Value("SELECT Status FROM SCCalls WHERE CallID = 7401"));
            // The queued document has TypeID 4 here, where contract invoices use 5 and sales order
            // invoices use 1.
            Assert.Equal("ap7401@customer.example", f.Value("SELECT Address FROM SHDocumentQueue WHERE TypeID = 4 AND DocSendMethodID = 2 AND DocumentID = " + oInvoiceID));
            // The held customer's work order is reported, not billed.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCReportBillGroups WHERE WorkOrderID = 7402")));
            Assert.Equal("P", f.Value("SELECT Status FROM SCCalls WHERE CallID = 7402"));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("WO-7401", mail);
            Assert.Contains((string)f.Value("SELECT InvoiceNumber FROM ARInvoices WHERE InvoiceID = " + oInvoiceID), mail);
            Assert.Contains("The bill-to customer Held Co is on hold.", mail);
        }
    

        [Fact]
        public void AutoInvoiceSalesOrders_FulfillsOrderIntoInvoiceShipsPrintsPackingListAndQueuesIt()
        {
            Customer(7501, "Order Co", false);
            Customer(7502, "Waiting Co", false);
            f.Exec("INSERT IGNORE INTO SHTaxFlags (TaxFlagID, TaxFlag) VALUES (1, 'ST')");
            f.Exec("INSERT INTO SHTaxCodeDetails (TaxCodeID, TaxFlagID, Rate) VALUES (7501, 1, 0.05)");
            // AllowFulfilling is set on the order type, and held order 7502 uses the same type, so
            // only its OnHold flag keeps it from being fulfilled.
            f.Exec("INSERT INTO SOOrderTypes (OrderTypeID, Description, AllowFulfilling) VALUES (7501, 'Standard', 1)");
            f.Exec("INSERT INTO SOOrders (SOID, SONumber, CustomerID, BillToID, OrderTypeID, BaseTypeID, OnHold, OrderDate, TaxCodeID, Freight) VALUES " +
                   "(7501, 'SO-7501', 7501, 7501, 7501, 1, 0, CURDATE(), 7501, 10), (7502, 'SO-7502', 7502, 7502, 7501, 1, 1, CURDATE(), 7501, 0)");
            // Two taxed toners at 25 (an item line that ships) and an untaxed setup at 15, with freight 10: 50 + 15 + 2.50 tax + 10.
            f.Exec("INSERT INTO SOOrderDetails (SOID, Description, GroupTypeID, Quantity, Price, TaxFlag) VALUES " +
                   "(7501, 'Toner', 1, 2, 25, 1), (7501, 'Setup', 2, 1, 15, 0), (7502, 'Paper', 1, 1, 5, 0)");
            f.UseReports();
            // Random printer names make each print target unique to this run, so Printed returns
            // only what this task sent there.
            string sPrinter = "PackingList" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string sPickPrinter = "PickingList" + Guid.NewGuid().ToString("N").Substring(0, 6);
            CoVWTask task = f.NewTask(14, "InvoiceOrders", "Email", "sales@contoso.example", "SendToDocQueue", "1",
                "PrintPackingList", "1", "PackingPrinter", sPrinter, "PrintPickingList", "1", "PickingPrinter", sPickPrinter);

            Assert.Equal("", f.Run(task));

            object oInvoiceID = f.Value("SELECT InvoiceID FROM SOFulfills WHERE SOID = 7501");
            Assert.Equal(77.5m, Convert.ToDecimal(f.Value("SELECT Total FROM ARInvoices WHERE InvoiceID = " + oInvoiceID)));
            Assert.Equal(2.5m, Convert.ToDecimal(f.Value("SELECT Tax FROM ARInvoices WHERE InvoiceID = " + oInvoiceID)));
            // Every line of order 7501 is fulfilled in full, and one shipment is made for it.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SOOrderDetails WHERE SOID = 7501 AND QtyFulfilled < Quantity")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SOShipments WHERE SOID = 7501")));
            Assert.Equal("C", f.Value("SELECT Status FROM SOOrders WHERE SOID = 7501"));
            Assert.Equal("ap7501@customer.example", f.Value("SELECT Address FROM SHDocumentQueue WHERE TypeID = 1 AND DocSendMethodID = 2 AND DocumentID = " + oInvoiceID));
            // The packing list holds the order's lines shipped; the picking list the shipment's lines.
            string sPacking = Assert.Single(f.Printed(sPrinter));
            Assert.Contains("SO-7501\t", sPacking);
            // Quantities are printed with four decimals, so 2 appears as 2.0000.
            Assert.Contains("\tToner\t2.0000\t2.0000\t0.0000\t0.0000", sPacking);
            string sPicking = Assert.Single(f.Printed(sPickPrinter));
            Assert.Contains("\tToner\t2.0000", sPicking);
            // The order on hold is reported, not fulfilled.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SOFulfills WHERE SOID = 7502")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("SO-7501", mail);
            Assert.Contains((string)f.Value("SELECT InvoiceNumber FROM ARInvoices WHERE InvoiceID = " + oInvoiceID), mail);
            // The held order shows up in the mail as an on-hold message, while Run still returned
            // an empty string.
            Assert.Contains("This order is on hold and cannot be fulfilled.", mail);
        }
    

        [Fact]
        public void AutoInvoiceServiceCalls_RTModeEmailsTheInvoiceWhereTheTechnicianAsked()
        {
            Customer(7411, "Tech Co", false);
            // Bill code 7401 may already exist from the service call test, since the tests run in
            // no fixed order, hence INSERT IGNORE.
            f.Exec("INSERT IGNORE INTO SCBillCodes (BillCodeID, Description) VALUES (7401, 'Time and materials')");
            // The work order carries its own InvoiceTo and InvoiceMethod, separate from the
            // customer's contact address.
            f.Exec("INSERT INTO SCWorkOrders (WorkOrderID, WorkOrderNumber, CustomerID, BillToID, InvoiceTo, InvoiceMethod) VALUES (7411, 'WO-7411', 7411, 7411, 'onsite@tech.example', 2)");
            // The call's SendInvoiceToTech flag starts at 1.
            f.Exec("INSERT INTO SCCalls (CallID, CallNumber, WorkOrderID, CustomerID, BillCodeID, CompletionDate, SendInvoiceToTech) VALUES (7411, 'C-7411', 7411, 7411, 7401, NOW(), 1)");
            f.Exec("INSERT INTO SCQReports (CallID, TravelAmount) VALUES (7411, 30)");
            f.UseReports();
            // Zero and non-zero invoices are both included; the only charge is travel of 30, so
            // this invoice is non-zero.
            CoVWTask task = f.NewTask(13, "InvoiceRT", "Email", "service@contoso.example", "ProcessOnlyRT", "1", "IncludeZero", "1", "IncludeNonZero", "1");

            Assert.Equal("", f.Run(task));

            object oInvoiceID = f.Value("SELECT PostID FROM SCReportBillGroups WHERE WorkOrderID = 7411");
            string sNumber = (string)f.Value("SELECT InvoiceNumber FROM ARInvoices WHERE InvoiceID = " + oInvoiceID);
            // The invoice goes out in a mail of its own, found by a subject made of Service
            // Invoice and the invoice number.
            string sent = Assert.Single(f.Mails("Service Invoice " + sNumber));
            Assert.Contains("To: onsite@tech.example", sent);
            Assert.Contains("attachment", sent);
            // After sending, the call's SendInvoiceToTech holds 3.
            Assert.Equal(3, Convert.ToInt32(f.Value("SELECT SendInvoiceToTech FROM SCCalls WHERE CallID = 7411")));
            // The address used is stored on the invoice's print notes under Method 2.
            Assert.Equal("onsite@tech.example", f.Value("SELECT MethodValue FROM ARInvoicePrintNotes WHERE Method = 2 AND InvoiceID = " + oInvoiceID));
        }
    

        [Fact]
        public void AutoInvoiceContracts_EstimatesAMissingReadingFromTheMetersUseAndBillsIt()
        {
            Customer(7321, "Estimate Co", false);
            // The meter has no current reading, as in the unread test, and the readings below give
            // the history to estimate from.
            DueContract(7321, 7321, 0);
            // Read 2000 ninety days ago and 5000 (billed) thirty days ago: 50 a day, so 6500 by today.
            f.Exec("INSERT INTO MTMeterReadingGroups (MeterReadingGroupID, ReadingDate) VALUES (7321, DATE_SUB(CURDATE(), INTERVAL 90 DAY)), (7322, DATE_SUB(CURDATE(), INTERVAL 30 DAY))");
            // The 5000 reading matches the meter's LastBilledMeter, so the estimate is billed from
            // that point.
            f.Exec("INSERT INTO MTMeterReadings (MeterID, MeterReadingGroupID, Display, IsValid) VALUES (7321, 7321, 2000, 1), (7321, 7322, 5000, 1)");
            // Turns meter estimates on in the registry with the limits below; the history shown
            // spans 90 days and its last reading is 30 days old.
            var eKey = DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES;
            DG.DB.Utils.Core.SetRegValueEZBool(eKey, "MeterEstimatesEnabled", true);
            DG.DB.Utils.Core.SetRegValueEZInt(eKey, "MeterEstimatesNoOfSequentialEstimates", 2);
            DG.DB.Utils.Core.SetRegValueEZString(eKey, "MeterEstimatesMinDaysOfHistory", "10");
            DG.DB.Utils.Core.SetRegValueEZString(eKey, "MeterEstimatesPrefDaysOfHistory", "60");
            DG.DB.Utils.Core.SetRegValueEZString(eKey, "MeterEstimatesMaxDaysOfHistory", "365");
            DG.DB.Utils.Core.SetRegValueEZInt(eKey, "MeterEstimatesMaxDaysBillingDateAndLastReading", 60);
            CoVWTask task = f.NewTask(12, "InvoiceEstimate", "Email", "billing@contoso.example", "EstimateMeters", "1");

            Assert.Equal("", f.Run(task));

            // The estimate is stored as a reading flagged IsEstimate: 50 a day over 30 days on top
            // of 5000 gives 6500.
            Assert.Equal(6500m, Convert.ToDecimal(f.Value("SELECT Display FROM MTMeterReadings WHERE MeterID = 7321 AND IsEstimate = 1")));
            Assert.Equal(1500m, Convert.ToDecimal(f.Value("SELECT Copies FROM SCBillingContracts WHERE ContractID = 7321")));
            // The estimated meter is billed like a read one: 1500 copies, 500 of them over the
            // allowance, so 100 + 5 = 105.
            Assert.Equal(105m, Convert.ToDecimal(f.Value("SELECT i.Total FROM ARInvoices i INNER JOIN SCBillingContracts bc ON bc.InvoiceID = i.InvoiceID WHERE bc.ContractID = 7321")));
            string mail = f.Mail(task.TaskName);
            // The mail carries both a bulk estimate notice and a notice for the individual
            // readings.
            Assert.Contains("Meter readings were estimated in bulk.", mail);
            Assert.Contains("Meter readings were estimated.", mail);
        }
    }
}
