/*
 * Checks that suspending the company stops the scheduler from running a task that is due. A daily
 * task is saved, the company is suspended, and the private scheduler pass is called through
 * reflection before the company is resumed.
 */
using System;
using System.Reflection;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class SuspendTests
    {
        private readonly EngineFixture f;
        public SuspendTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void A_company_suspended_in_the_console_runs_none_of_its_due_tasks()
        {
            CoVWTask daily = f.NewTask(5, "Suspended", "Email", "buyer@contoso.example");
            daily.Days = 1;
            // Starting one day and five minutes back makes the daily task due now.
            daily.StartDate = DateTime.Now.AddDays(-1).AddMinutes(-5);
            daily.Save();
            eAgent.TaskEngine.TaskUtils.CompanySuspend(true);
            try
            {
                // The scheduler's work for the open company.
                object iRun = typeof(TaskEngine.TaskEngine).GetMethod("RunDueTasks", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(TaskEngine.TaskEngine.Instance, new object[] { DateTime.Now });
                Assert.Equal(0, iRun);
                Assert.Equal(0, Convert.ToInt32(f.Value("SELECT ExeCount FROM VWTasks WHERE TaskID = " + daily.TaskID)));
            }
            finally
            {
                // Resuming here keeps later tests in the shared collection from running against a
                // suspended company.
                eAgent.TaskEngine.TaskUtils.CompanySuspend(false);
            }
        }
    }
}
