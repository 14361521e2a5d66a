using DG.DB;
using DG.Exceptions;
using eAgent.TaskEngine;

namespace TaskUtils
{
    /// <summary>Checks of the fields of a task before it is saved.</summary>
    public class FieldValidation
    {
        /// <summary>Longest task name VWTasks.TaskName holds.</summary>
        public const int TASKNAME_MAXLENGTH = 100;

        /// <summary>True when the name is not empty, fits, and no saved task carries it.</summary>
        public static bool TaskNameIsValid(string sTaskName)
        {
            return TaskNameProblem(sTaskName, 0) == null;
        }

        /// <summary>Throws when the name is empty, too long, or taken by another task than this one.</summary>
        public static void TaskNameValidate(string sTaskName, CoVWTask task)
        {
            string sProblem = TaskNameProblem(sTaskName, task.TaskID);
            if (sProblem == null) return;
            if (sProblem.Length == 0) throw new ValidationFieldEmptyException("Task name");
            throw new ValidationFieldValueException(sProblem);
        }

        private static string TaskNameProblem(string sTaskName, int iTaskID)
        {
            string sName = (sTaskName ?? "").Trim();
            if (sName.Length == 0) return "";
            if (sName.Length > TASKNAME_MAXLENGTH) return "The task name is longer than " + TASKNAME_MAXLENGTH + " characters.";
            SQLString sql = new SQLString("SELECT COUNT(*) FROM VWTasks WHERE TaskName = [@TaskName] AND TaskID <> [@TaskID]");
            sql.addString("TaskName", sName);
            sql.addInt("TaskID", iTaskID);
            if (Connection.GetSingleDBValueInt(sql) > 0) return "A task named '" + sName + "' already exists.";
            return null;
        }

        /// <summary>Throws when the text is not an e-mail address (or a ';'/','-separated list of them).</summary>
        public static void EmailValidate(string sEmail)
        {
            foreach (string s in sEmail.Split(new[] { ';', ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                if (!System.Text.RegularExpressions.Regex.IsMatch(s.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    throw new ValidationFieldValueException("'" + s.Trim() + "' is not a valid e-mail address.");
        }

        /// <summary>A GoldFax keyword file extension without its dot; throws unless it is 1-3 letters or digits.</summary>
        public static string GoldFaxExtensionValidate(string sExtension)
        {
            string s = (sExtension ?? "").Trim().TrimStart('.');
            if (!System.Text.RegularExpressions.Regex.IsMatch(s, "^[A-Za-z0-9]{1,3}$"))
                throw new ValidationFieldValueException("'" + sExtension + "' is not a valid GoldFax keyword file extension.");
            return s;
        }
    }
}
