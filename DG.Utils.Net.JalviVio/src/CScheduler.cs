using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>Runs the server's background jobs: each job it was given runs again every minute; NudgeTask runs a job of the given type now, on a worker thread.</summary>
    public class CScheduler
    {
        /// <summary>A background job of the application server.</summary>
        public interface ITask
        {
            void Run();
        }

        public static readonly CScheduler Instance = new CScheduler();

        private const int INTERVAL_MS = 60000;
        private readonly HashSet<Type> _tasks = new HashSet<Type>();
        private readonly Timer _timer;

        private CScheduler()
        {
            _timer = new Timer(o => { Type[] arTasks; lock (_tasks) arTasks = _tasks.ToArray(); foreach (Type t in arTasks) NudgeTask(t); }, null, INTERVAL_MS, INTERVAL_MS);
        }

        public void NudgeTask(Type tTask)
        {
            lock (_tasks) _tasks.Add(tTask);
            ThreadPool.QueueUserWorkItem(o =>
            {
                try { ((ITask)Activator.CreateInstance(tTask)).Run(); }
                catch (Exception ex) { DG.Common.Diagnostics.EventLog.Error(tTask.Name + ": " + ex.Message); }
            });
        }
    }
}
