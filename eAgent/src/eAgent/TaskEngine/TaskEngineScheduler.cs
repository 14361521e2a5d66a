using System;
using DG.Common.Bases;
using EventLog = DG.Common.Diagnostics.EventLog;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// The engine's scheduler: every cycle (setting TaskEngineSchedulerSeconds, default 30) it runs the
    /// due tasks (CoVWTask.get_ShouldRunNow) of each company the engine serves. A company that can't be
    /// reached is logged and skipped until the next cycle.
    /// </summary>
    internal class TaskEngineScheduler : DGSleeperBase
    {
        private readonly TaskEngine _engine;

        internal TaskEngineScheduler(TaskEngine engine)
        {
            _engine = engine;
        }

        protected override int RunThreadCycle()
        {
            foreach (string sCompany in _engine.Companies)
            {
                try
                {
                    _engine.InCompany("", sCompany, () => _engine.RunDueTasks(DateTime.Now));
                }
                catch (Exception ex)
                {
                    EventLog.Error("Scheduler, company " + sCompany + ": " + ex.Message);
                }
            }
            int iSeconds;
            if (!int.TryParse(_engine.Settings.Get("TaskEngineSchedulerSeconds"), out iSeconds) || iSeconds <= 0) iSeconds = 30;
            return iSeconds * 1000;
        }
    }
}
