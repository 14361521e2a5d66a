/*
 * Runs one end-to-end check per task type. Each test writes the rows a task reads, creates the
 * task with a numeric type and its settings, and runs it. It then checks the database changes, the
 * files written and the mails sent. The Contract helper builds a customer, contract, equipment,
 * meter and one valid reading under a single id, so several tests reuse it with their own ids.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    /// <summary>
    /// Tests in the "engine" collection share one EngineFixture instance, and xUnit runs them one
    /// at a time rather than in parallel.
    /// </summary>
    [Collection("engine")]
    public class TaskTests
    {
        private readonly EngineFixture f;
        public TaskTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void ItemReorderAlert_MailsItemsBelowMinimum()
        {
            f.Exec("INSERT INTO ICWarehouses (WarehouseID, Warehouse, Description, Active) VALUES (9101, 'EA-WH9101', 'Reorder WH', 1)");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (9101, 'TONER-LOW', 'Low toner', 1), (9102, 'TONER-OK', 'Enough toner', 1)");
            // Item 9102 has 50 on hand against the same minimum of 4, so only 9101 is expected in
            // the mail.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StandardQty, Allocated, Ordered, StockMin, StockMax) VALUES (9101, 9101, 5, 2, 0, 4, 20), (9102, 9101, 50, 0, 0, 4, 20)");
            // Method 1: on hand less allocated (5 - 2 = 3) is below the minimum of 4.
            CoVWTask task = f.NewTask(5, "Reorder", "Email", "buyer@contoso.example", "CalculationMethod", "1");

            Assert.Equal("", f.Run(task));

            string mail = f.Mail(task.TaskName);
            Assert.Contains("TONER-LOW", mail);
            Assert.DoesNotContain("TONER-OK", mail);
            // 17.00 is the maximum of 20 less the 3 available.
            Assert.Contains("<td>17.00</td>", mail);
        }
    

        [Fact]
        public void CustomerHoldStatus_PutsOverLimitOnHoldAndReleases()
        {
            // 9201 starts off hold with a limit of 100; 9202 starts on hold and has no invoice in
            // this test.
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName, CreditLimit, OnHold) VALUES (9201, 'HOLD-A', 'Over Limit Co', 100, 0), (9202, 'HOLD-B', 'Paid Up Co', 100, 1)");
            f.Exec("INSERT INTO ARInvoices (InvoiceNumber, BillToID, Date, DueDate, Total, Due) VALUES ('H-1', 9201, NOW(), NOW(), 500, 500)");
            // The 500 due on H-1 is above both the 100 limit and the ExcludeAmountBelow of 400, so
            // 9201 is expected to go on hold.
            CoVWTask task = f.NewTask(6, "Hold", "SelectCredit", "1", "LimitPercent", "1", "SelectOffHold", "1", "ExcludeAmountBelow", "400",
                "SelectEMail", "1", "Recipient", "credit@contoso.example");

            Assert.Equal("", f.Run(task));

            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT OnHold FROM ARCustomers WHERE CustomerID = 9201")));
            // 9202 owes nothing here, and with SelectOffHold set it is released.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT OnHold FROM ARCustomers WHERE CustomerID = 9202")));
            string mail = f.Mail(task.TaskName);
            // The mail lists releases before new holds.
            Assert.True(mail.IndexOf("taken off hold") < mail.IndexOf("put on hold"));
            // The adjusted limit shown equals the 100 credit limit with LimitPercent set to 1.
            Assert.Contains("the balance $500.00 exceeded the adjusted credit limit of $100.00", mail);
        }

        [Fact]
        public void CollectionsReminder_MailsLargeInvoicesComingDueOnce()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (9301, 'COLL-A', 'Big Invoice Co')");
            // The transaction type row exists for the invoices' TransactionTypeID 9301.
            f.Exec("INSERT INTO SHTransactionTypes (TransactionTypeID, TransactionType) VALUES (9301, 'Service')");
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, Type, TransactionTypeID, BillToID, Date, DueDate, Total, Due) VALUES " +
                   "(9301, 'BIG-1', 'I', 9301, 9301, CURDATE(), DATE_ADD(CURDATE(), INTERVAL 3 DAY), 5000, 5000), " +
                   "(9302, 'SMALL-1', 'I', 9301, 9301, CURDATE(), DATE_ADD(CURDATE(), INTERVAL 3 DAY), 50, 50)");
            // Amount 1000 keeps BIG-1 at 5000 and drops SMALL-1 at 50; both fall due in 3 days,
            // inside the 7-day offset.
            CoVWTask task = f.NewTask(7, "Collections", "Email", "ar@contoso.example", "Amount", "1000", "TimeOffsetDays", "7");

            Assert.Equal("", f.Run(task));
            Assert.Equal("", f.Run(task));

            // The second run finds the invoice in the task's history table and sends nothing.
            string mail = f.Mail(task.TaskName);
            Assert.Contains("BIG-1", mail);
            Assert.DoesNotContain("SMALL-1", mail);
            Assert.Contains("$5000.00", mail);
        }

        [Fact]
        public void WarrantyExpiration_MailsEquipmentNearWarrantyEnd()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (9401, 'WAR-A', 'Warranty Co')");
            f.Exec("INSERT INTO ICModels (ModelID, Model) VALUES (9401, 'MX-9401')");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, ModelID) VALUES (9401, 'COPIER', 'Copier', 9401)");
            f.Exec("INSERT INTO SCEquipments (EquipmentID, EquipmentNumber, CustomerID, ItemID, SerialNumber, WarrantyDate, DecisionMaker, Active) VALUES " +
                   "(9401, 'EQ-SOON', 9401, 9401, 'SN-SOON', DATE_ADD(CURDATE(), INTERVAL 10 DAY), 'Pat', 1), " +
                   "(9402, 'EQ-LATER', 9401, 9401, 'SN-LATER', DATE_ADD(CURDATE(), INTERVAL 90 DAY), 'Pat', 1)");
            // With a 30-day window, EQ-SOON's warranty ending in 10 days is included and
            // EQ-LATER's ending in 90 days is not.
            CoVWTask task = f.NewTask(8, "Warranty", "Email", "sales@contoso.example", "CalculationMethod", "0", "DaysTillExpiration", "30");

            Assert.Equal("", f.Run(task));

            string mail = f.Mail(task.TaskName);
            Assert.Contains("EQ-SOON", mail);
            Assert.DoesNotContain("EQ-LATER", mail);
        }
    

        /// <summary>A customer with a contract and one piece of equipment whose meter read the given copies.</summary>
        private void Contract(int id, string sExpDate, string sExpCopies, int iCopies)
        {
            // sExpDate and sExpCopies are pasted into the SQL unquoted, so callers pass NULL or a
            // SQL expression; every row uses the same id as its key and as the keys it points to.
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (" + id + ", 'C" + id + "', 'Customer " + id + "')");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description) VALUES (" + id + ", 'I" + id + "', 'Copier " + id + "')");
            f.Exec("INSERT INTO SCContracts (ContractID, ContractNumber, CustomerID, ExpDate, ExpCopies, Active) VALUES (" + id + ", 'K" + id + "', " + id + ", " + sExpDate + ", " + sExpCopies + ", 1)");
            f.Exec("INSERT INTO SCEquipments (EquipmentID, EquipmentNumber, CustomerID, ItemID, ContractID, SerialNumber, Active) VALUES (" + id + ", 'E" + id + "', " + id + ", " + id + ", " + id + ", 'S" + id + "', 1)");
            f.Exec("INSERT INTO MTMeters (MeterID, EquipmentID) VALUES (" + id + ", " + id + ")");
            f.Exec("INSERT INTO MTMeterReadingGroups (MeterReadingGroupID, ReadingDate) VALUES (" + id + ", CURDATE())");
            // The reading is dated today and marked valid; its Display value is the copy count the
            // contract tests compare against.
            f.Exec("INSERT INTO MTMeterReadings (MeterID, MeterReadingGroupID, Display, IsValid) VALUES (" + id + ", " + id + ", " + iCopies + ", 1)");
        }

        [Fact]
        public void ContractExpirationNotice_MailsContractsNearEndByCopies()
        {
            Contract(9501, "NULL", "1000", 950);
            Contract(9502, "NULL", "1000", 100);
            // 9501's 950 copies are 95% of its 1000 limit, at or above 0.9; 9502's 100 copies are
            // 10%.
            CoVWTask task = f.NewTask(9, "ContractExp", "Email", "sales@contoso.example", "CalculationMethod", "1", "PercentOfExpiration", "0.9");

            Assert.Equal("", f.Run(task));

            string mail = f.Mail(task.TaskName);
            Assert.Contains("<td>K9501</td>", mail);
            Assert.DoesNotContain("K9502", mail);
            Assert.Contains("<td>95%</td>", mail);
        }

        [Fact]
        public void AutoTerminateContracts_TerminatesExpiredContracts()
        {
            // Neither contract limits copies, so only the dates decide.
            Contract(9601, "DATE_SUB(CURDATE(), INTERVAL 1 DAY)", "NULL", 10);
            Contract(9602, "DATE_ADD(CURDATE(), INTERVAL 60 DAY)", "NULL", 10);
            // 9601 expired yesterday and 9602 expires in 60 days; WithInDays 0 selects only the
            // first.
            CoVWTask task = f.NewTask(16, "Terminate", "Email", "sc@contoso.example", "WithInDays", "0", "TerminationCodeID", "3");

            Assert.Equal("", f.Run(task));

            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT Active FROM SCContracts WHERE ContractID = 9601")));
            // The TerminationCodeID setting is written to the terminated contract.
            Assert.Equal(3, Convert.ToInt32(f.Value("SELECT TerminationCodeID FROM SCContracts WHERE ContractID = 9601")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT Active FROM SCContracts WHERE ContractID = 9602")));
            string mail = f.Mail(task.TaskName);
            // This report's cells use upper-case TD tags, and Contains is case-sensitive.
            Assert.Contains("<TD>K9601</TD>", mail);
            Assert.DoesNotContain("K9602", mail);
        }

        [Fact]
        public void AutoCreatePMCalls_CreatesCallsForDueEquipment()
        {
            // Neither contract has an expiry or copy limit, so only the PM dates set below decide.
            Contract(9701, "NULL", "NULL", 0);
            Contract(9702, "NULL", "NULL", 0);
            f.Exec("UPDATE SCEquipments SET PMDate = DATE_ADD(CURDATE(), INTERVAL 2 DAY), TechnicianID = 77 WHERE EquipmentID = 9701");
            f.Exec("UPDATE SCEquipments SET PMDate = DATE_ADD(CURDATE(), INTERVAL 40 DAY) WHERE EquipmentID = 9702");
            // Only the due-date method is on: 9701's PM date in 2 days is within 7, while 9702's
            // in 40 days is not.
            CoVWTask task = f.NewTask(15, "PMCalls", "Email", "dispatch@contoso.example", "CreatePMByMeter", "0", "CreatePMByDueDate", "1", "WithInDays", "7");

            Assert.Equal("", f.Run(task));
            Assert.Equal("", f.Run(task));

            // The second run finds the open PM call and creates no other.
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCCalls WHERE EquipmentID = 9701 AND IsPM = 1 AND TechnicianID = 77")));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCCalls WHERE EquipmentID = 9702")));
            string sCall = Convert.ToString(f.Value("SELECT CallNumber FROM SCCalls WHERE EquipmentID = 9701"));
            // The first two mails are joined, so the call number may appear in either.
            Assert.Contains("<TD>" + sCall + "</TD>", f.Mails(task.TaskName)[0] + f.Mails(task.TaskName)[1]);
        }

        [Fact]
        public void ContractItemUsageAlert_MailsItemsUsedBeyondTheirYield()
        {
            // Contract 9801's meter reads 1000 copies, the count the usage is compared with.
            Contract(9801, "NULL", "NULL", 1000);
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description) VALUES (9802, 'TONER-9801', 'Toner')");
            f.Exec("INSERT INTO SCContractItems (ContractID, ItemID, QtyUsed, YieldCopies) VALUES (9801, 9802, 4, 5000)");
            // 4 toners should yield 20000 copies; 1000 were made, below 100 % of expected.
            CoVWTask task = f.NewTask(17, "Usage", "Email", "sc@contoso.example", "Quantity", "2", "Percent", "100", "Direction", "1");

            Assert.Equal("", f.Run(task));

            string mail = f.Mail(task.TaskName);
            // The report shows the item and the 20000 copies expected from it.
            Assert.Contains("<td>TONER-9801</td>", mail);
            Assert.Contains("<td>20000</td>", mail);
        }

        [Fact]
        public void CustomerStatements_QueuesStatementsOfDebitBalances()
        {
            f.Exec("INSERT INTO CMContacts (ContactID, CustomerID, Contact, Email) VALUES (9901, 9901, 'Ann Payable', 'ap@owes.example')");
            // 9901 sends invoices by method 2 to AR contact 9901; 9902 has no invoice and so no
            // balance.
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName, InvoiceMethod, ARContactID) VALUES (9901, 'ST-DEBIT', 'Owes Co', 2, 9901), (9902, 'ST-ZERO', 'Even Co', 1, NULL)");
            // The 250 due is above the MinBalance of 200 set in the task.
            f.Exec("INSERT INTO ARInvoices (InvoiceNumber, BillToID, Date, DueDate, Total, Due) VALUES ('ST-1', 9901, CURDATE(), CURDATE(), 250, 250)");
            CoVWTask task = f.NewTask(18, "Statements", "Email", "ar@contoso.example", "IncDebitBalances", "1", "UseMinBalance", "1", "MinBalance", "200", "AutoApprove", "1");

            Assert.Equal("", f.Run(task));

            // Queued by the user the task runs as.
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SHDocumentQueue WHERE TypeID = 7 AND CustomerID = 9901 AND Approved = 1 AND CreatorID = 'Admin'")));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SHDocumentQueue WHERE CustomerID = 9902")));
            // Sent as the customer's invoices are: its invoice method, to its AR contact.
            Assert.Equal("2|9901|ap@owes.example", f.Value("SELECT CONCAT_WS('|', DocSendMethodID, ContactID, Address) FROM SHDocumentQueue WHERE CustomerID = 9901"));
            // Any positive count, singular or plural, is accepted because other tests in the
            // collection leave customers with balances due.
            Assert.Matches("e-Agent has sent [1-9][0-9]* customer statements? to the document queue.", f.Mail(task.TaskName));
        }

        [Fact]
        public void EmailNotifications_SendsQueuedNotificationsAndMarksThem()
        {
            // A fresh subject per run lets the mail lookup and the SQL below find only this test's
            // rows.
            string sSubject = "Notice " + Guid.NewGuid().ToString("N");
            f.Exec("INSERT INTO SHNotifications (SendTo, SendCC, Subject, Message, IsHTML) VALUES ('tech@contoso.example', 'boss@contoso.example', '" + sSubject + "', 'Call 12 was assigned to you.', 0)");
            // 'not an address' cannot be sent, yet the run still returns no error; the failure is
            // counted on the row.
            f.Exec("INSERT INTO SHNotifications (SendTo, Subject, Message, IsHTML) VALUES ('not an address', 'Broken " + sSubject + "', 'x', 0)");
            CoVWTask task = f.NewTask(23, "Notifications", "EmailFromAddress", "agent@contoso.example");

            Assert.Equal("", f.Run(task));

            string mail = f.Mails(sSubject)[0];
            // The sender comes from the task's EmailFromAddress setting and the Cc from SendCC.
            Assert.Contains("From: agent@contoso.example", mail);
            Assert.Contains("Cc: boss@contoso.example", mail);
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT Sent FROM SHNotifications WHERE Subject = '" + sSubject + "'")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT SendFailedCount FROM SHNotifications WHERE Subject = 'Broken " + sSubject + "'")));
        }
    

        [Fact]
        public void EmitItUpload_PostsBillingAndWritesInvoiceAndMeterFiles()
        {
            // The meter reading of 12345 is what the meter file is expected to carry.
            Contract(9951, "NULL", "NULL", 12345);
            // BillGroupID 95 in the task matches this contract, and the account schedule ends both
            // file lines.
            f.Exec("UPDATE SCContracts SET BillingGroupID = 95, AccountSchedule = 'SCHED-1' WHERE ContractID = 9951");
            // The invoice is dated tomorrow, after the StartDate of today.
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, ContractID, Date, DueDate, Total, Due) VALUES (9951, 'EMIT-1', 9951, 9951, DATE_ADD(CURDATE(), INTERVAL 1 DAY), DATE_ADD(CURDATE(), INTERVAL 30 DAY), 120, 120)");
            CoVWTask task = f.NewTask(29, "EmitIt", "Email", "billing@contoso.example", "Brand", "GALC", "BillGroupID", "95",
                "StartDate", DateTime.Today.ToString("yyyy-MM-dd"), "SuccessMsg", "1");

            Assert.Equal("", f.Run(task));

            // Files for the GALC brand go in a Queue subfolder named after it, and each file name
            // ends with the company and the transmission id recorded for it.
            string sQueue = System.IO.Path.Combine(DG.Environment.Common.ExecutingAppPath, "Queue", "GALC");
            int iInv = Convert.ToInt32(f.Value("SELECT TransmissionID FROM DGIEmitItInvoice WHERE InvoiceID = 9951"));
            int iMtr = Convert.ToInt32(f.Value("SELECT TransmissionID FROM DGIEmitItMeter WHERE InvoiceID = 9951"));
            string sInv = System.IO.File.ReadAllText(System.IO.Path.Combine(sQueue, "galc_eau_inv_" + DG.Environment.Common.Company + "_" + iInv));
            string sMtr = System.IO.File.ReadAllText(System.IO.Path.Combine(sQueue, "galc_eau_mtr_" + DG.Environment.Common.Company + "_" + iMtr));
            // The invoice line begins with S9951, the equipment serial number from Contract, then
            // EMIT-1.
            Assert.StartsWith("S9951,,,EMIT-1,", sInv);
            Assert.Contains(",120.00,SCHED-1", sInv);
            Assert.Contains(",12345,0,,SCHED-1", sMtr);
            // RecordCount on the invoice transmission counts the one invoice sent.
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT RecordCount FROM DGIEmitItTransfer WHERE TransmissionID = " + iInv)));
            // With SuccessMsg set, the mail names the invoice file and then the meter file.
            Assert.Contains("galc_eau_inv_" + DG.Environment.Common.Company + "_" + iInv + " and galc_eau_mtr_", f.Mail(task.TaskName));
        }
    

        [Fact]
        public void BEIExport_WritesCallFilesAndMailsTheirNames()
        {
            Contract(9961, "NULL", "NULL", 500);
            f.Exec("INSERT INTO ICModels (ModelID, Model) VALUES (9961, 'BEI-MODEL')");
            f.Exec("UPDATE ICItems SET ModelID = 9961 WHERE ItemID = 9961");
            // A second item serves as the part used on the call.
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description) VALUES (9962, 'BEI-PART', 'Fuser')");
            f.Exec("INSERT INTO SHAgents (AgentID, AgentNumber) VALUES (9961, 'T-9961')");
            // The call is completed: it arrived 48 hours ago and finished 47 hours ago, with 500
            // on the meter.
            f.Exec("INSERT INTO SCCalls (CallID, CallNumber, CustomerID, EquipmentID, TechnicianID, Status, ReqDate, ArrivalDate, CompletionDate, MeterReading) VALUES " +
                   "(9961, 'BEI-CALL', 9961, 9961, 9961, 'C', DATE_SUB(NOW(), INTERVAL 50 HOUR), DATE_SUB(NOW(), INTERVAL 48 HOUR), DATE_SUB(NOW(), INTERVAL 47 HOUR), 500)");
            // Two of the part at 12.5 each are booked on the call.
            f.Exec("INSERT INTO SCCallParts (CallID, ItemID, Quantity, Cost) VALUES (9961, 9962, 2, 12.5)");
            CoVWTask task = f.NewTask(25, "BEI", "Email", "service@contoso.example", "Month", "1", "PreviousMonth", "0", "FixShip", "1");

            Assert.Equal("", f.Run(task));

            string sDir = System.IO.Path.Combine(DG.Environment.Common.ExecutingAppPath, "BEI");
            // The BEI folder keeps files from earlier runs, so each export is read from the most
            // recently written file whose name ends in a space and the export kind.
            Func<string, string> newest = s => System.Linq.Enumerable.Last(System.Linq.Enumerable.OrderBy(System.IO.Directory.GetFiles(sDir, "* " + s), System.IO.File.GetLastWriteTime));
            Assert.Contains("|BEI-CALL|BEI-MODEL|S9961|", System.IO.File.ReadAllText(newest("FIXSERV")));
            // The parts line carries part, description, the letter A, quantity 2, call, model and
            // serial.
            Assert.Contains("BEI-PART|Fuser|A|2|BEI-CALL|BEI-MODEL|S9961|", System.IO.File.ReadAllText(newest("FIXPARLA")));
            Assert.Contains("|BEI-PART|", System.IO.File.ReadAllText(newest("FIXSHIP")));
            // The mail names the FIXSERV file, also when the FIXSHIP export ran after it.
            Assert.Contains("'" + System.IO.Path.GetFileName(newest("FIXSERV")) + "'", f.Mail(task.TaskName));
        }
    

        [Fact]
        public void PastDueCallAlert_MailsOpenCallsPastTheirOffset()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (9971, 'PD-A', 'Waiting Co')");
            f.Exec("INSERT INTO SHAgents (AgentID, PrefFullName) VALUES (9971, 'Tess Tech')");
            f.Exec("INSERT INTO SCCallTypes (CallTypeID, Description) VALUES (9971, 'Repair')");
            f.Exec("INSERT INTO SCPriorities (PriorityID, Description) VALUES (9971, 'High')");
            // Status D shows as Dispatched; PD-DONE's status C is expected to keep it out, like
            // PD-FRESH's short wait.
            f.Exec("INSERT INTO SCCalls (CallNumber, CustomerID, TechnicianID, CallTypeID, PriorityID, Status, ReqDate, Description) VALUES " +
                   "('PD-LATE', 9971, 9971, 9971, 9971, 'D', DATE_SUB(NOW(), INTERVAL 3 HOUR), 'Jammed'), " +
                   "('PD-FRESH', 9971, 9971, 9971, 9971, 'P', DATE_SUB(NOW(), INTERVAL 30 MINUTE), 'Noisy'), " +
                   "('PD-DONE', 9971, 9971, 9971, 9971, 'C', DATE_SUB(NOW(), INTERVAL 5 HOUR), 'Fixed')");
            // 2 hours and 15 minutes are saved as the one offset of 135 minutes.
            CoVWTask task = f.NewTask(1, "PastDue", "Email", "dispatch@contoso.example", "TimeOffsetHours", "2", "TimeOffsetMins", "15");

            Assert.Equal("", f.Run(task));

            Assert.Equal(135, task.Settings["TimeOffsetMinutes"].ParamValueInt);
            string mail = f.Mail(task.TaskName);
            // Call number, status text and customer appear in adjacent cells of one row.
            Assert.Contains("<td>PD-LATE</td><td>Dispatched</td><td>Waiting Co</td>", mail);
            Assert.DoesNotContain("PD-FRESH", mail);
            Assert.DoesNotContain("PD-DONE", mail);
        }

        [Fact]
        public void TestFax_FaxesQueuedRequestsThroughTheFaxServer()
        {
            // TestFaxFile names the text file the test writes below, before the run.
            CoVWTask task = f.NewTask(4, "TestFax", "Email", "admin@contoso.example", "TestFaxFile", "short.txt");
            // MSFax is chosen as the fax application, and the setting is saved again before the
            // run.
            task.Settings["FaxSettings"].ParamValueMultipleSet("FaxApplication", "MSFax");
            task.Save();
            // The setting resolves the file name to a full path; its folder is created because it
            // may not exist yet.
            string sFile = task.Settings["TestFaxFile"].ParamValueFilePath;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(sFile));
            System.IO.File.WriteAllText(sFile, "e-Agent test fax");
            f.Exec("INSERT INTO VWTestFaxQueue (FaxNumber, FaxType, CreatorID) VALUES ('555-0197', 1, 'Admin')");
            // One request is new and one was created two hours ago; the mail reports one faxed and
            // one failed.
            f.Exec("INSERT INTO VWTestFaxQueue (FaxNumber, FaxType, CreatorID, CreateDate) VALUES ('555-0198', 1, 'Admin', DATE_SUB(NOW(), INTERVAL 2 HOUR))");

            Assert.Equal("", f.Run(task));

            // The outbox comes from the FaxServerOutbox app setting, or from a FaxServer/Outbox
            // folder under the temp path when that setting is unset.
            string sOutbox = System.Configuration.ConfigurationManager.AppSettings["FaxServerOutbox"] ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FaxServer", "Outbox");
            // The fax number is written to the job file without its dash.
            Assert.Contains(System.IO.Directory.GetFiles(sOutbox, "*.fax.txt"), j => System.IO.File.ReadAllText(j).Contains("FaxNumber=5550197"));
            // Both requests leave the queue, the failed one as well.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM VWTestFaxQueue WHERE FaxNumber IN ('555-0197', '555-0198')")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("1 test fax has been faxed", mail);
            Assert.Contains("1 test fax failed", mail);
        }
    

        [Fact]
        public void MeterReadingRequest_AsksContactsForDueReadings()
        {
            // Both contracts read 4000 copies; the meters differ only in how often a reading is
            // due.
            Contract(9981, "NULL", "NULL", 4000);
            Contract(9982, "NULL", "NULL", 4000);
            f.Exec("INSERT INTO CMContacts (ContactID, CustomerID, Contact, Email) VALUES (9981, 9981, 'Mia Meter', 'meters@contoso.example')");
            // Both machines have the same meter contact, but only 9981's serial is expected in the
            // request.
            f.Exec("UPDATE SCEquipments SET MeterContactID = 9981 WHERE EquipmentID IN (9981, 9982)");
            // 9981's meter is read every day, so its reading is due; 9982's is not due for 30 days.
            f.Exec("UPDATE MTMeters SET ReadingDays = 0 WHERE MeterID = 9981");
            CoVWTask task = f.NewTask(24, "Meters", "Email", "admin@contoso.example", "MeterRequestMethod", "1", "CompanyName", "Contoso Copiers");
            task.Settings["TestMode"].ParamValueMultipleSet("TestMode", true);
            task.Save();

            // Test mode: the request goes to the task's own address and nothing is marked as asked.
            Assert.Equal("", f.Run(task));
            // The subject names the task type, then the contact and the customer.
            Assert.Contains("To: admin@contoso.example", f.Mails("Meter reading request - Mia Meter, Customer 9981")[0]);
            Assert.True(f.Value("SELECT LastMeterRequest FROM SCEquipments WHERE EquipmentID = 9981") is DBNull);

            // With test mode off, the real request is sent and recorded on the equipment and the
            // contact.
            task.Settings["TestMode"].ParamValueMultipleSet("TestMode", false);
            task.Save();
            Assert.Equal("", f.Run(task));

            // Both runs produce a mail with the same subject, so the one addressed to the contact
            // is picked.
            string request = f.Mails("Meter reading request - Mia Meter, Customer 9981").Find(m => m.Contains("To: meters@contoso.example"));
            Assert.Contains("S9981", request);
            Assert.DoesNotContain("S9982", request);
            Assert.False(f.Value("SELECT LastMeterRequest FROM SCEquipments WHERE EquipmentID = 9981") is DBNull);
            // A successful row is expected for the contact in MTReadingRequestContacts.
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM MTReadingRequestContacts WHERE ContactID = 9981 AND Successful = 1")));
        }
    }
}
