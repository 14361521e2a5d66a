/*
 * Checks that a task of type 2 mails each pending invoice request just once, with the invoice
 * attached, and records the recipient in the invoice's print notes. The test inserts a customer,
 * an invoice and a request row, runs the task twice, and checks the task's own mail for the
 * invoice and customer.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class RequestedDocumentTests
    {
        private readonly EngineFixture f;
        public RequestedDocumentTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void EInfoRequestedInvoices_MailsEachRequestOnceAndNotesTheInvoice()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (8201, 'EINFO-A', 'Portal Co')");
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, Date, DueDate, Total, Due) VALUES (8201, 'SI-8201', 8201, NOW(), NOW(), 10, 10)");
            f.Exec("INSERT INTO SHeInfoRequests (TypeID, DocumentID, Address) VALUES (1, 8201, 'ap@portal.example')");
            f.UseReports();
            CoVWTask task = f.NewTask(2, "EInfo", "Email", "office@contoso.example", "Subject", "Requested invoice 8201", "Message", "As requested.");

            Assert.Equal("", f.Run(task));
            // The second run must also succeed; the single-mail check below shows the handled
            // request is not mailed again.
            Assert.Equal("", f.Run(task));

            Assert.Contains("attachment", Assert.Single(f.Mails("Requested invoice 8201")));
            Assert.Equal("ap@portal.example", f.Value("SELECT MethodValue FROM ARInvoicePrintNotes WHERE InvoiceID = 8201"));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("Sales Invoice SI-8201", mail);
            Assert.Contains("Portal Co", mail);
        }
    }
}
