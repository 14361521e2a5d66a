/*
 * Base class for tasks. It supplies default hooks that accept everything, resource lookups under
 * the ConfigureTask_aspx group, and helpers that derive a task's working folder. Subclasses must
 * supply the type name, the category name and OnExecute.
 */
using System.IO;
using System.Net.Mail;

namespace eAgent.TaskEngine
{
    public abstract class TaskBase : 
        ITaskBase,
        ITaskHidable
    {
        #region Constructors
        protected TaskBase()
        {
        }
        #endregion
        #region Utility methods
        /// <summary>
        /// Puts the task's folder under the engine's working path. For example, TaskID 12 named
        /// "Hold" gives the sub-path "12 - Hold", passed through GetSafePathname.
        /// </summary>
        public static string TaskPath(CoVWTask task)
        {
            return Path.Combine(TaskEngine.Instance.EngineWorkingContextPath, TaskSubPath(task));
        }
        public static string TaskSubPath(CoVWTask task)
        {
            return TaskSubPath(task.TaskID, task.TaskName);
        }
        public static string TaskSubPath(int iTaskID, string sTaskName)
        {
            return TaskUtils.GetSafePathname(iTaskID.ToString() + " - " + sTaskName);
        }
        #endregion

        #region ITaskBase

        /// <summary>
        /// Tasks are visible unless a subclass overrides this.
        /// </summary>
        public virtual bool IsHidden()
        {
            return false;
        }

        public virtual string Localize(string DisplayKey)
        {
            return Localize(DisplayKey, DG.Resources.Ops.Default);
        }

        public virtual string Localize(string DisplayKey, DG.Resources.Ops ops)
        {
            return DG.Resources.Strings.StringGet("ConfigureTask_aspx", DisplayKey, ops);
        }

        public virtual string LocalizeMessage(string DisplayKey, params string[] args)
        {
            return DG.Resources.Strings.MessageStringGet("ConfigureTask_aspx", DisplayKey, args);
        }

        /// <summary>
        /// The save and load hooks all return true by default. Subclasses can reject settings here,
        /// as the hold-status task does by throwing.
        /// </summary>
        public virtual bool PreSaveParams(CoVWTask task)
        {
            return true;
        }

        public virtual bool PostSaveTask(CoVWTask task, bool bWasInsert)
        {
            return true;
        }

        public virtual bool PostLoadParams(CoVWTask task)
        {
            return true;
        }
        #endregion

        #region ITask
        public abstract string TaskTypeName
        {
            get;
        }
        public abstract string TaskCategoryName
        {
            get;
        }
        #endregion

        #region ITaskBase
        public abstract void OnExecute(CoVWTask task);        
        #endregion
    }
}
