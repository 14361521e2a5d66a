using System;
using System.Threading;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>Runs the server's background jobs; NudgeTask runs a job of the given type now, on a worker thread.</summary>
    public class CScheduler
    {
        /// <summary>A background job of the application server.</summary>
        public interface ITask
        {
            void Run();
        }

        public static readonly CScheduler Instance = new CScheduler();

        public void NudgeTask(Type tTask)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                try { ((ITask)Activator.CreateInstance(tTask)).Run(); }
                catch (Exception ex) { DG.Common.Diagnostics.EventLog.Error(tTask.Name + ": " + ex.Message); }
            });
        }
    }
}
