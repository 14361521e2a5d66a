/*
 * Runs the document-queue tasks against rows inserted into SHDocumentQueue and checks each way of
 * sending: mail with an attachment, printing, export through a vendor's module, and fax. The
 * customer-document tests use task type 21 and the vendor-document tests use type 22. Each test
 * seeds a document and its queue row, and most point report lookup at the test reports. It then
 * runs the task through EngineFixture.Run, which returns "" on success, and reads the mail folder,
 * printer folder, export directory or fax outbox. Expected report text is tab-separated, with
 * amounts shown to four decimal places.
 */
using System;
using System.IO;
using System.Linq;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class DocumentQueueTests
    {
        private readonly EngineFixture f;
        public DocumentQueueTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void CustomerDocuments_EmailsApprovedInvoiceNotesItAndMovesItToHistory()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (8601, 'DOCQ-A', 'Queue Co')");
            f.Exec("INSERT INTO CMContacts (ContactID, CustomerID, Contact, Email) VALUES (8601, 8601, 'Pat Payer', 'pat@queue.example')");
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, Date, DueDate, Total, Due) VALUES (8601, 'SI-8601', 8601, NOW(), NOW(), 80, 80)");
            f.Exec("INSERT INTO ARInvoiceDetails (InvoiceID, Description, Quantity, Price, Amount) VALUES (8601, 'Toner cartridge', 2, 40, 80)");
            // Row 8601 is approved and has TypeID 1, and 8602 is the same but unapproved. Row 8603
            // is approved with TypeID 6, so the task has to filter on both approval and type.
            f.Exec("INSERT INTO SHDocumentQueue (DocumentQueueID, Approved, TypeID, Reference, DocumentID, ContactID, DocSendMethodID, Address, CustomerID) VALUES " +
                   "(8601, 1, 1, 'SI-8601', 8601, 8601, 2, 'pat@queue.example', 8601), " +
                   "(8602, 0, 1, 'SI-8602', 8601, 8601, 2, 'pat@queue.example', 8601), " +
                   "(8603, 1, 6, 'MC-8603', 8601, 8601, 2, 'pat@queue.example', 8601)");
            // Only sales invoices are ticked: the unapproved row and the misc. charge invoice stay queued.
            f.UseReports();
            CoVWTask task = f.NewTask(21, "DocQ", "Email", "office@contoso.example", "SendMethod", "Email", "SalesInvoice", "1",
                "Subject", "Your invoice", "Message", "Thank you.");

            Assert.Equal("", f.Run(task));

            // Each sent document gets its own mail, whose subject is the task's Subject followed
            // by the row's Reference.
            string sent = Assert.Single(f.Mails("Your invoice SI-8601"));
            Assert.Contains("To: pat@queue.example", sent);
            Assert.Contains("attachment", sent);
            Assert.Contains("SI-8601\t", f.Attachment("Your invoice SI-8601"));
            // Quantity 2 at a price of 40 gives the amount of 80.
            Assert.Contains("\tToner cartridge\t2.0000\t40.0000\t80.0000", f.Attachment("Your invoice SI-8601"));
            Assert.Contains("1 document has been emailed from the document queue:", f.Mail(task.TaskName));
            // A sent row leaves the queue and reappears in SHDocumentQueueHistory with its send
            // method kept. The invoice also gets a print note of method 2 that holds the address
            // it went to.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SHDocumentQueue WHERE DocumentQueueID = 8601")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SHDocumentQueueHistory WHERE DocumentQueueID = 8601 AND DocSendMethodID = 2")));
            Assert.Equal("pat@queue.example", f.Value("SELECT MethodValue FROM ARInvoicePrintNotes WHERE InvoiceID = 8601 AND Method = 2"));
            Assert.Equal(2, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SHDocumentQueue WHERE DocumentQueueID IN (8602, 8603)")));
        }

        [Fact]
        public void CustomerDocuments_PrintsContractInvoiceWithItsLines()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (8621, 'DOCQ-C', 'Contract Co')");
            f.Exec("INSERT INTO SCContracts (ContractID, ContractNumber, CustomerID, ReportDefinitionGroupID) VALUES (8621, 'CT-8621', 8621, 1)");
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, ContractID, Date, Total, Due) VALUES (8621, 'CI-8621', 8621, 8621, NOW(), 105, 105)");
            // The lines contract billing writes: the base charge and the copies over the allowance.
            f.Exec("INSERT INTO ARInvoiceDetails (InvoiceID, Description, Quantity, Price, Amount) VALUES (8621, 'Base charge', 1, 100, 100), (8621, 'Copies over the allowance', 500, 0, 5)");
            // Queued with send method 1 and no address, the row goes to the printer named in the
            // task's Printer setting.
            f.Exec("INSERT INTO SHDocumentQueue (DocumentQueueID, Approved, TypeID, Reference, DocumentID, DocSendMethodID, CustomerID) VALUES (8621, 1, 5, 'CI-8621', 8621, 1, 8621)");
            f.UseReports();
            // The printer name is new to this run, because Printed returns every file in that
            // printer's folder and the test expects exactly one.
            string sPrinter = "Contracts" + Guid.NewGuid().ToString("N").Substring(0, 6);
            CoVWTask task = f.NewTask(21, "ContractDocQ", "Email", "office@contoso.example", "SendMethod", "Print", "Printer", sPrinter, "ContractInvoice", "1");

            Assert.Equal("", f.Run(task));

            string sPrinted = Assert.Single(f.Printed(sPrinter));
            Assert.Contains("CI-8621\t", sPrinted);
            Assert.Contains("\tBase charge\t1.0000\t100.0000\t100.0000", sPrinted);
            // The line has 500 copies at price 0 with an amount of 5, so the expected text keeps
            // the stored amount instead of quantity times price.
            Assert.Contains("\tCopies over the allowance\t500.0000\t0.0000\t5.0000", sPrinted);
        }

        [Fact]
        public void CustomerDocuments_EmailsStatementListingTheCustomersOpenInvoices()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (8631, 'DOCQ-S', 'Statement Co')");
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, Date, DueDate, Total, Due) VALUES " +
                   "(8631, 'SI-8631', 8631, NOW(), NOW(), 80, 30), (8632, 'SI-8632', 8631, NOW(), NOW(), 50, 0)");
            f.Exec("INSERT INTO SHDocumentQueue (DocumentQueueID, Approved, TypeID, Reference, DocumentID, DocSendMethodID, Address, CustomerID) VALUES (8631, 1, 7, 'Statement DOCQ-S', 8631, 2, 'ar@statement.example', 8631)");
            f.UseReports();
            // The mail subject becomes "Your statement" followed by the row's Reference, which is
            // the subject the attachment lookup below uses.
            CoVWTask task = f.NewTask(21, "StatementDocQ", "Email", "office@contoso.example", "SendMethod", "Email", "CustomerStatement", "1", "PeriodLength", "30",
                "Subject", "Your statement");

            Assert.Equal("", f.Run(task));

            // Only the open invoice: the paid one is left out.
            string sStatement = f.Attachment("Your statement Statement DOCQ-S");
            Assert.Contains("\tSI-8631\t", sStatement);
            // SI-8631 has a total of 80, of which 30 is still due.
            Assert.Contains("\t80.0000\t30.0000", sStatement);
            Assert.DoesNotContain("SI-8632", sStatement);
        }

        [Fact]
        public void VendorDocuments_ExportsQueuedPurchaseOrderThroughTheVendorsModule()
        {
            // This directory is unique to the run and is handed to the export module, so the
            // exported file can be found and no file from another run is read.
            string sPath = Path.Combine(Path.GetTempPath(), "docq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sPath);
            f.Exec("INSERT INTO SHExportModules (ModuleName, Name, ConfigString) VALUES ('BravoRia', 'PO export 8701', '" + sPath + ",EA8701,0')");
            // The insert does not give back the ID, so the new module's ID is read as the largest
            // one in the table.
            int iModuleID = Convert.ToInt32(f.Value("SELECT MAX(SHExportModuleID) FROM SHExportModules"));
            // The vendor's ExportModuleID is what links the purchase order to this module.
            f.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, ExportModuleID) VALUES (8701, 'V-8701', 'Toner Supply', " + iModuleID + ")");
            f.Exec("INSERT INTO GLBranches (BranchID, BranchNameExternal, Address, City, State, Zip) VALUES (8701, 'Main Office', '1 Main St', 'Springfield', 'IL', '62701')");
            f.Exec("INSERT INTO ICItems (ItemID, Item) VALUES (8701, 'TONER-8701')");
            f.Exec("INSERT INTO POOrders (POID, PONumber, Date, RemitBranchID, VendorID, ShipToTypeID, Remarks) VALUES (8701, 'PO8701', NOW(), 8701, 8701, 2, '')");
            f.Exec("INSERT INTO POOrderDetails (POID, ItemID, Quantity, Price, Description, Remarks) VALUES (8701, 8701, 2, 10, 'Toner', '')");
            // The queue row has TypeID 9 and send method 4, and is picked up by the task's
            // PurchaseOrder and Export settings.
            f.Exec("INSERT INTO SHDocumentQueue (DocumentQueueID, Approved, TypeID, Reference, DocumentID, DocSendMethodID) VALUES (8701, 1, 9, 'PO8701', 8701, 4)");
            CoVWTask task = f.NewTask(22, "VendDocQ", "Email", "buyer@contoso.example", "SendMethod", "Export", "PurchaseOrder", "1");

            Assert.Equal("", f.Run(task));

            // The module writes PO8701.txt, named after the PO number, into the configured
            // directory, and its BEG segment carries the PO number.
            Assert.Contains("BEG*00*SA*PO8701", File.ReadAllText(Path.Combine(sPath, "PO8701.txt")));
            // After the export, the order records the module that exported it, and the queue row
            // moves to history as in the invoice test.
            Assert.Equal(iModuleID, Convert.ToInt32(f.Value("SELECT ExportModuleID FROM POOrders WHERE POID = 8701")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SHDocumentQueueHistory WHERE DocumentQueueID = 8701")));
            Assert.Contains("1 document has been exported from the document queue:", f.Mail(task.TaskName));
        }

        [Fact]
        public void VendorDocuments_FaxesQueuedPurchaseOrderWithItsLines()
        {
            f.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (8711, 'V-8711', 'Paper Supply')");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description) VALUES (8711, 'PAPER-8711', 'Copy paper')");
            f.Exec("INSERT INTO POOrders (POID, PONumber, Date, VendorID) VALUES (8711, 'PO8711', NOW(), 8711)");
            f.Exec("INSERT INTO POOrderDetails (POID, ItemID, Quantity, Price, Description) VALUES (8711, 8711, 12, 4.5, 'Copy paper, case')");
            // The fax number sits in Address with a dash; the job file found below carries it as
            // 5550187.
            f.Exec("INSERT INTO SHDocumentQueue (DocumentQueueID, Approved, TypeID, Reference, DocumentID, DocSendMethodID, Address) VALUES (8711, 1, 9, 'PO8711', 8711, 3, '555-0187')");
            f.UseReports();
            CoVWTask task = f.NewTask(22, "VendFax", "Email", "buyer@contoso.example", "SendMethod", "Fax", "PurchaseOrder", "1");
            // FaxApplication is set inside the FaxSettings group after NewTask has already saved,
            // so the task is saved again for the run to read it.
            task.Settings["FaxSettings"].ParamValueMultipleSet("FaxApplication", "MSFax");
            task.Save();

            Assert.Equal("", f.Run(task));

            // The outbox is the FaxServerOutbox app setting, or FaxServer\Outbox under the temp
            // folder when that setting is absent.
            string sOutbox = System.Configuration.ConfigurationManager.AppSettings["FaxServerOutbox"] ?? Path.Combine(Path.GetTempPath(), "FaxServer", "Outbox");
            // Jobs are ordered by last write time and the newest one naming this number is taken,
            // so an older job for the same number left in the outbox is skipped.
            string sJob = Directory.GetFiles(sOutbox, "*.fax.txt").OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllText).Last(j => j.Contains("FaxNumber=5550187"));
            // The job's Body= line names the file of the faxed document, relative to the outbox.
            string sFaxed = File.ReadAllText(Path.Combine(sOutbox, System.Text.RegularExpressions.Regex.Match(sJob, "Body=(.*)").Groups[1].Value.Trim()));
            Assert.Contains("PO8711\t", sFaxed);
            // 12 at 4.5 gives 54.0; the line also carries the vendor's name and the item number,
            // which come from their own tables.
            Assert.Contains("\tPaper Supply\tPAPER-8711\tCopy paper, case\t12.0000\t4.5000\t54.0", sFaxed);
        }
    }
}
