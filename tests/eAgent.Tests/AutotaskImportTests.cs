/*
 * Imports invoices from a web service into work orders and calls. Once per process, the
 * constructor writes an XML store and starts an AutotaskServer on the port of the configured
 * service URL. It also points the engine's own setting at that URL and inserts the customers,
 * agent and codes the import maps to. The tests run task type 28 with credentials that match the
 * store's user and a LastRequestDate a week back. They check the work orders, calls and labor
 * rows, the mail and the saved date, and the last test reads one time entry directly through the
 * ATWS client.
 */
using System;
using System.Globalization;
using System.IO;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    /// <summary>The Autotask invoice import against the Autotask stand-in (stubs/Autotask) at the address of tests/App.config.</summary>
    [Collection("engine")]
    public class AutotaskImportTests
    {
        private const string USER = "api13@contoso.example", PASSWORD = "At-Secret-13";
        /// <summary>
        /// The lock and the static server make the constructor's setup happen once, although xUnit
        /// builds a new instance for each test.
        /// </summary>
        private static readonly object s_lock = new object();
        private static AutotaskService.AutotaskServer s_server;
        private readonly EngineFixture f;

        public AutotaskImportTests(EngineFixture fixture)
        {
            f = fixture;
            lock (s_lock)
            {
                // Returning here also skips the inserts below, which would collide on their fixed
                // IDs if they ran a second time.
                if (s_server != null) return;
                // Set five minutes back, in the store's date format: after the week-old
                // LastRequestDate, so invoices 7001, 7003 and 7004 count as new, and before the
                // run starts.
                string sNow = DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                string sStore = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "autotask-store.xml");
                // Account 501 is linked through ARCustomers.ATAccountID, 502 matches only a
                // CustomerNumber, and 503 matches neither; time entries 91 and 93 are billed by
                // items, and entry 95 has no start time.
                File.WriteAllText(sStore, "<autotask><user name='" + USER + "' password='" + PASSWORD + "' />" +
                    "<Account id='501'><AccountNumber>AT-501</AccountNumber></Account>" +
                    "<Account id='502'><AccountNumber>AT-CUST-13102</AccountNumber></Account>" +
                    "<Account id='503'><AccountNumber>NOT-LINKED</AccountNumber></Account>" +
                    // 7000 is older than the task's last request; 7004's account has no customer.
                    "<Invoice id='7000'><AccountID>501</AccountID><CreateDateTime>2020-01-01T10:00:00</CreateDateTime></Invoice>" +
                    "<Invoice id='7001'><AccountID>501</AccountID><CreateDateTime>" + sNow + "</CreateDateTime><FromDate>2026-12-10T00:00:00</FromDate></Invoice>" +
                    "<Invoice id='7003'><AccountID>502</AccountID><CreateDateTime>" + sNow + "</CreateDateTime></Invoice>" +
                    "<Invoice id='7004'><AccountID>503</AccountID><CreateDateTime>" + sNow + "</CreateDateTime></Invoice>" +
                    "<InternalLocation id='21'><Name>East office</Name><TimeHourAdjustment>-1</TimeHourAdjustment></InternalLocation>" +
                    "<Resource id='31'><Email>tech13@contoso.example</Email><Initials>TK</Initials><InternalCost>25</InternalCost><LocationID>21</LocationID></Resource>" +
                    "<Role id='41'><Name>Technician</Name></Role>" +
                    "<AllocationCode id='61'><Name>Labor</Name><UseType>1</UseType></AllocationCode>" +
                    "<AllocationCode id='62'><Name>Toner</Name><UseType>4</UseType></AllocationCode>" +
                    "<Ticket id='81'><TicketNumber>T20261210.0001</TicketNumber><Title>Printer jam</Title><Description>Jams on tray 2</Description></Ticket>" +
                    "<TimeEntry id='91'><TicketID>81</TicketID><ResourceID>31</ResourceID><RoleID>41</RoleID><DateWorked>2026-12-10T00:00:00</DateWorked>" +
                    "<StartDateTime>2026-12-10T09:00:00</StartDateTime><EndDateTime>2026-12-10T11:30:00</EndDateTime><HoursWorked>2.5</HoursWorked>" +
                    "<HoursToBill>2.5</HoursToBill><SummaryNotes>Cleared jam</SummaryNotes><InternalNotes>Replaced roller</InternalNotes><LastModifiedDateTime>2026-12-10T12:00:00</LastModifiedDateTime></TimeEntry>" +
                    "<TimeEntry id='93'><TicketID>81</TicketID><ResourceID>31</ResourceID><StartDateTime>2026-12-11T09:00:00</StartDateTime>" +
                    "<EndDateTime>2026-12-11T10:00:00</EndDateTime><HoursToBill>1</HoursToBill><SummaryNotes>Checked</SummaryNotes><LastModifiedDateTime>2026-12-11T12:00:00</LastModifiedDateTime></TimeEntry>" +
                    "<TimeEntry id='95'><TicketID>81</TicketID><ResourceID>31</ResourceID><EndDateTime>2026-12-12T10:00:00</EndDateTime><HoursToBill>1</HoursToBill></TimeEntry>" +
                    "<BillingItem id='1001'><InvoiceID>7001</InvoiceID><AllocationCodeID>61</AllocationCodeID><TicketID>81</TicketID><TimeEntryID>91</TimeEntryID>" +
                    "<RoleID>41</RoleID><Description>Labor</Description><Quantity>2.5</Quantity><Rate>80</Rate><TotalAmount>200</TotalAmount></BillingItem>" +
                    "<BillingItem id='1003'><InvoiceID>7003</InvoiceID><AllocationCodeID>61</AllocationCodeID><TicketID>81</TicketID><TimeEntryID>93</TimeEntryID>" +
                    "<Description>Labor</Description><Quantity>1</Quantity><Rate>80</Rate><TotalAmount>80</TotalAmount></BillingItem>" +
                    "<BillingItem id='1004'><InvoiceID>7003</InvoiceID><AllocationCodeID>62</AllocationCodeID><Description>Toner</Description>" +
                    "<Quantity>1</Quantity><Rate>45</Rate><TotalAmount>45</TotalAmount></BillingItem>" +
                    "<BillingItem id='1005'><InvoiceID>7004</InvoiceID><AllocationCodeID>61</AllocationCodeID><TimeEntryID>93</TimeEntryID><TotalAmount>80</TotalAmount></BillingItem>" +
                    "</autotask>");
                // The service URL is read from the test domain's own config section.
                var settings = (System.Configuration.ClientSettingsSection)System.Configuration.ConfigurationManager.GetSection("applicationSettings/eAgent.TaskEngine.Properties.Settings");
                string sUrl = settings.Settings.Get("coeaTE_net_autotask_webservices5_ATWS").Value.ValueXml.InnerText;
                // Mono's settings provider reads the entry program's config (here the test runner's), not the test
                // domain's: the engine's setting takes the value of tests/App.config as coeaTE.exe.config would give it.
                var engineSettings = (System.Configuration.ApplicationSettingsBase)typeof(TaskEngine.TaskEngine).Assembly
                    .GetType("eAgent.TaskEngine.Properties.Settings").GetProperty("Default").GetValue(null);
                // Setting the value through the indexer makes the engine's generated
                // Settings.Default use the same URL as the server started below.
                engineSettings["coeaTE_net_autotask_webservices5_ATWS"] = sUrl;
                // The server listens on the port of that URL.
                int iPort = new Uri(sUrl).Port;
                s_server = new AutotaskService.AutotaskServer(iPort, sStore);
                // The agent shares its Email with resource 31, and the tests expect 13101 as the
                // technician on both the call and the labor row.
                f.Exec("INSERT INTO SHAgents (AgentID, AgentNumber, Email) VALUES (13101, 'T13', 'tech13@contoso.example')");
                // Customer 13101 is linked to account 501, while 13102 has no ATAccountID but
                // shares its CustomerNumber with account 502's AccountNumber.
                f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName, Address, City, State, Zip, Active, ATAccountID, BranchID) VALUES " +
                       "(13101, 'AT-CUST-13101', 'Linked Co', '1 Main St', 'Springfield', 'IL', '62701', 1, 501, 1), " +
                       "(13102, 'AT-CUST-13102', 'Numbered Co', '2 Main St', 'Springfield', 'IL', '62701', 1, NULL, 1)");
                f.Exec("INSERT INTO SCCustomers (CustomerID, TaxCodeID) VALUES (13101, NULL)");
                // Activity code, call type and bill code 13101 are the ones named by CallTypeID
                // and BillCodeID in the task settings.
                f.Exec("INSERT INTO PRActivityCodes (ActivityCodeID, ActivityCode, Description, TaxFlag, Active) VALUES (13101, 'LAB13', 'Field labor', 0, 1)");
                f.Exec("INSERT INTO SCCallTypes (CallTypeID, Description, ActivityCodeID, PriorityID) VALUES (13101, 'Autotask', 13101, 2)");
                f.Exec("INSERT INTO SCBillCodes (BillCodeID, Description, LaborRate) VALUES (13101, 'Time and materials', 70)");
            }
        }

        /// <summary>
        /// A week back, in US format; the test-mode test expects this date kept, while the import
        /// test expects it replaced.
        /// </summary>
        private static readonly string s_sSince = DateTime.Today.AddDays(-7).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US"));

        /// <summary>
        /// sTestMode fills the TestMode setting, and OnHoldCodeID 7 is the code the held call is
        /// expected to carry.
        /// </summary>
        private CoVWTask NewTask(string sTestMode)
        {
            return f.NewTask(28, "Autotask", "Email", "service@contoso.example", "TestMode", sTestMode, "AutotaskUserName", USER,
                "AutotaskPassword", PASSWORD, "LastRequestDate", s_sSince, "CallTypeID", "13101", "BillCodeID", "13101", "OnHoldCodeID", "7");
        }

        [Fact]
        public void ImportAutotaskInvoices_MakesWorkOrdersFromTheInvoicesSinceTheLastRun()
        {
            CoVWTask task = NewTask("0");
            // Taken one second early, so a date saved within the same second still passes the >=
            // check.
            DateTime dtStart = DateTime.Now.AddSeconds(-1);

            Assert.Equal("", f.Run(task));

            // Invoice 7001 (account 501, linked customer): one call ready to bill with the time entry's labor.
            int iWO = Convert.ToInt32(f.Value("SELECT WorkOrderID FROM SCWorkOrders WHERE WorkOrderNumber = 'AT7001'"));
            Assert.Equal(13101, Convert.ToInt32(f.Value("SELECT CustomerID FROM SCWorkOrders WHERE WorkOrderID = " + iWO)));
            Assert.Equal("Springfield", f.Value("SELECT ShipToCity FROM SCWorkOrders WHERE WorkOrderID = " + iWO));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCCalls WHERE WorkOrderID = " + iWO)));
            // Description joins the ticket number and the ticket description with ' - ', and Notes
            // takes the ticket title.
            Assert.Equal("AT7001|OKB|13101|13101|13101|T20261210.0001 - Jams on tray 2|Printer jam", f.Value(
                "SELECT CONCAT_WS('|', CallNumber, TempStatus, TechnicianID, CallTypeID, BillCodeID, Description, Notes) FROM SCCalls WHERE WorkOrderID = " + iWO));
            int iCall = Convert.ToInt32(f.Value("SELECT CallID FROM SCCalls WHERE WorkOrderID = " + iWO));
            // 2.5 hours at the item's rate 80; the resource's office is an hour behind: 09:00 becomes 08:00.
            Assert.Equal("13101|2.5000|80.0000|200.0000|25.0000|2026-12-10 08:00:00|2026-12-10 10:30:00|Cleared jam|Replaced roller", f.Value(
                "SELECT CONCAT_WS('|', TechnicianID, LaborHours, LaborRate, Amount, Cost, DispatchDate, DepartureDate, Remarks, Notes) FROM SCQReportLabor WHERE CallID = " + iCall));
            Assert.Equal(200m, Convert.ToDecimal(f.Value("SELECT LaborAmount FROM SCQReports WHERE CallID = " + iCall)));

            // Invoice 7003 (account number = customer number): its toner item is not labor, so the call waits on hold.
            Assert.Equal("H|7|13102", f.Value("SELECT CONCAT_WS('|', c.TempStatus, c.OnHoldCodeID, w.CustomerID) FROM SCWorkOrders w " +
                "INNER JOIN SCCalls c ON c.WorkOrderID = w.WorkOrderID WHERE w.WorkOrderNumber = 'AT7003'"));
            // The non-labor item is named in the work order's Remarks with its UseType,
            // description and amount.
            Assert.Contains("Billing Item #1004 was not processed: UseType 4: Material - Description: 'Toner' in the amount of 45.",
                Convert.ToString(f.Value("SELECT Remarks FROM SCWorkOrders WHERE WorkOrderNumber = 'AT7003'")));
            // Older than the last run, or of an account without a customer: not imported.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCWorkOrders WHERE WorkOrderNumber IN ('AT7000', 'AT7004')")));

            string mail = f.Mail(task.TaskName);
            Assert.Contains("Invoice 7001 imported to Work Order AT7001, was processed successfully.", mail);
            Assert.Contains("Invoice 7003 imported to Work Order AT7003, was processed, but needs attention", mail);
            // A fresh CoVWTask loaded by ID shows what the run saved, not the task object held in
            // memory.
            CoVWTask saved = new CoVWTask();
            saved.Load(task.TaskID);
            Assert.True(saved.Settings["LastRequestDate"].ParamValueDateTime >= dtStart);
        }

        [Fact]
        public void ImportAutotaskInvoices_InTestModeWritesNothingAndKeepsTheLastRequestDate()
        {
            // The count is taken first, since other tests may already have imported work orders
            // into this database.
            int iWorkOrders = Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCWorkOrders"));
            CoVWTask task = NewTask("1");

            Assert.Equal("", f.Run(task));

            Assert.Equal(iWorkOrders, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCWorkOrders")));
            // The test-mode mail goes out under the task name with (IN TEST MODE) added.
            Assert.Single(f.Mails(task.TaskName + " (IN TEST MODE)"));
            CoVWTask saved = new CoVWTask();
            saved.Load(task.TaskID);
            // LastRequestDate keeps the week-old value that NewTask set.
            Assert.Equal(DateTime.Today.AddDays(-7), saved.Settings["LastRequestDate"].ParamValueDateTime);
        }

        [Fact]
        public void TimeEntryWithoutStartTime_KeepsTheStartMissingAndShiftsTheEnd()
        {
            // Calls the service directly rather than through a task, using the store's user.
            var atws = new eAgent.TaskEngine.net.autotask.webservices5.ATWS();
            atws.Credentials = new System.Net.NetworkCredential(USER, PASSWORD);

            AutotaskDataSet.CoSCAutoTaskTimeEntry entry = AutotaskDataSet.CoSCAutoTaskTimeEntry.GetAutoTaskTimeEntry(atws, 95);

            // Entry 95 has only an end time, and its start stays DateNull rather than being filled
            // in.
            Assert.Equal(DG.DB.Utils.Basic.DateNull, entry.StartDateTime);
            // Its end of 10:00 moves back one hour, by the location adjustment of resource 31.
            Assert.Equal(new DateTime(2026, 12, 12, 9, 0, 0), entry.EndDateTime);
        }
    }
}
