/*
 * Starts the singleton engine and calls it through its ITaskEngine contract over a
 * BasicHttpBinding channel. It checks that an unscheduled task runs only when asked, while the
 * scheduler runs a due daily task once and moves it on. Both tasks are of type 5 and mail an item
 * that is below its stock minimum. Stop sits in a finally block, so the engine is stopped even
 * when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class EngineTests
    {
        private readonly EngineFixture f;
        public EngineTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void Engine_ServesItsContractAndRunsDueTasksOnSchedule()
        {
            f.Exec("INSERT INTO ICWarehouses (WarehouseID, Warehouse, Description, Active) VALUES (9151, 'EA-WH9151', 'Engine WH', 1)");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (9151, 'ENGINE-LOW', 'Low stock', 1)");
            // One unit on hand against a minimum of 5 puts ENGINE-LOW in each task's mail.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StandardQty, StockMin, StockMax) VALUES (9151, 9151, 1, 5, 10)");
            CoVWTask daily = f.NewTask(5, "Daily", "Email", "buyer@contoso.example");
            daily.Days = 1;
            // Days = 1 with a start one day and five minutes back makes the task due as soon as
            // the scheduler looks.
            daily.StartDate = DateTime.Now.AddDays(-1).AddMinutes(-5);
            daily.Save();
            CoVWTask manual = f.NewTask(5, "Manual", "Email", "buyer@contoso.example");

            TaskEngine.TaskEngine engine = TaskEngine.TaskEngine.Instance;
            engine.Start();
            try
            {
                ITaskEngine client = new ChannelFactory<ITaskEngine>(new BasicHttpBinding(), new EndpointAddress(engine.ServiceUri)).CreateChannel();
                // The application server is not running: registration failed, the engine serves anyway.
                Assert.StartsWith("READY", client.Status());
                // Each fax software once, whatever aliases its name has.
                Assert.Equal(new[] { FaxSoftwares.VSIFax, FaxSoftwares.GoldFax, FaxSoftwares.WinFax, FaxSoftwares.MSFax }, client.GetSupportedFaxSoftwares());

                Assert.Equal("", client.ExecuteTask("", f.Company, manual.TaskID));
                Assert.Contains("ENGINE-LOW", f.Mail(manual.TaskName));
                // An unknown task ID comes back as a message string rather than an exception.
                Assert.Equal("Task 987654 does not exist.", client.ExecuteTask("", f.Company, 987654));

                // The scheduler runs the due daily task once and moves it to its next day.
                Stopwatch sw = Stopwatch.StartNew();
                // Polls every 200 ms for up to 30 s until the scheduler's run raises ExeCount; on
                // timeout the loop falls through to the asserts, which then fail.
                while (Convert.ToInt32(f.Value("SELECT ExeCount FROM VWTasks WHERE TaskID = " + daily.TaskID)) == 0 && sw.ElapsedMilliseconds < 30000)
                    Thread.Sleep(200);
                // The extra pause before loading gives the run time to finish writing NextDate and
                // TaskStatus as well as ExeCount.
                Thread.Sleep(1500);
                CoVWTask after = new CoVWTask();
                after.Load(daily.TaskID);
                Assert.Equal(1, after.ExeCount);
                // StartDate plus one day is five minutes ago, so the next date has to be one more
                // day on, five minutes short of a day from now, which falls inside this range.
                Assert.True(after.NextDate > DateTime.Now && after.NextDate < DateTime.Now.AddDays(1));
                Assert.Equal("IDLE", after.TaskStatus);
                Assert.Contains("ENGINE-LOW", f.Mail(daily.TaskName));
                // The unscheduled task ran only when asked.
                Assert.Equal(1, Convert.ToInt32(f.Value("SELECT ExeCount FROM VWTasks WHERE TaskID = " + manual.TaskID)));
            }
            finally
            {
                engine.Stop();
            }
        }
    }
}
