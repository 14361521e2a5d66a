/*
 * Checks task rules that hold apart from any one task type. Saving refuses a blank name or a name
 * another task already uses, a failing run is recorded without stopping the task from being
 * scheduled, and a task repeating every two hours is due once its start has passed.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    /// <summary>The rules the tasks rest on: task names, filter settings, and failed runs.</summary>
    [Collection("engine")]
    public class TaskModelTests
    {
        private readonly EngineFixture f;
        public TaskModelTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void Save_RefusesANameAnotherTaskHas()
        {
            CoVWTask first = f.NewTask(7, "Named", "Email", "ar@contoso.example");
            CoVWTask second = new CoVWTask();
            second.LoadNew(7);
            // The padded copy of the other task's name still counts as the same name.
            second.TaskName = " " + first.TaskName + " ";

            Assert.Throws<DG.Exceptions.ValidationFieldValueException>(() => second.Save());
            second.TaskName = "";
            Assert.Throws<DG.Exceptions.ValidationFieldEmptyException>(() => second.Save());
            first.Save();   // its own name is no clash
        }

        [Fact]
        public void FailedRun_IsRecordedAndTheTaskStaysSchedulable()
        {
            // A contract type filter on a column the contract types lack: the procedure's query fails.
            CoVWTask task = f.NewTask(9, "BadFilter", "Email", "sales@contoso.example", "ContractTypeFilterState",
                "<filter><row><field value=\"NoSuchColumn\"/><relation value=\"EQUINT\" datatype=\"TEXT\"/><values from=\"x\"/></row></filter>");

            string sError = f.Run(task);

            Assert.NotEqual("", sError);
            CoVWTask after = new CoVWTask();
            // Reloading from the database shows what the run stored, not what the in-memory task
            // holds.
            after.Load(task.TaskID);
            Assert.Equal(sError, after.StatusDetails);
            Assert.Equal("IDLE", after.TaskStatus);
            // ExeCount stays 0 and the status returns to IDLE, so a failure does not count as a
            // run and the task stays eligible.
            Assert.Equal(0, after.ExeCount);
            Assert.False(f.Value("SELECT LastFailDate FROM VWTasks WHERE TaskID = " + task.TaskID) is DBNull);
            Assert.Empty(f.Mails(task.TaskName));
        }

        [Fact]
        public void TaskEveryTwoHours_IsDueOnceItsNextDateHasPassed()
        {
            CoVWTask task = f.NewTask(7, "TwoHourly", "Email", "ar@contoso.example");
            task.Hours = 2;
            task.StartDate = DateTime.Now.AddMinutes(-5);

            Assert.True(task.get_ShouldRunNow(DateTime.Now));
        }
    }
}
