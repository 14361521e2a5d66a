/*
 * Routes the e-agent console's requests to task engines over WCF and reads the company's task list
 * from the database. Engines live in a shared dictionary that is locked through
 * QueuedResourceManager and that the controller job keeps up to date with each engine's link
 * status. Call finds an engine by key name, or the built-in one for "BUILTIN", and opens a fresh
 * channel factory to that engine's Uri for each call. Files for task parameters take two calls: an
 * upload that returns a temporary name, then a move into the task's folder. GetTaskList turns each
 * database row into a dictionary of strings, and GetTaskListSummary counts over those rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Web;
using DG.DB;
using DG.Environment;
using DG.Utils.Net.JalviVio;
using DG.Utils.Threading;
using eAgent.TaskEngine;

namespace eAgent.Controller
{
    /// <summary>The e-agent console's and controller's calls to the task engines that registered with this server (WCF, ITaskEngine at the engine's Uri), and its task lists.</summary>
    public static class EngineUtils
    {
        /// <summary>Calls one registered engine.</summary>
        internal static T Call<T>(string sEngine, Func<ITaskEngine, T> call)
        {
            // "BUILTIN" (a task's default) is the engine that registered as the built-in one.
            TaskEngineInfo tei = GetEngineList(false).FirstOrDefault(e => string.Equals(e.KeyName, sEngine, StringComparison.OrdinalIgnoreCase) || (sEngine == "BUILTIN" && e.BuiltIn));
            // The search runs over GetEngineList(false), so an engine marked Unregistered is still
            // tried; only a key that never announced itself ends up here.
            if (tei == null)
                throw new DG.Exceptions.InformationalException("Task engine '" + sEngine + "' is not registered with this server.");
            // A streamed binding with no practical size cap lets large payloads such as cover
            // pages and task files pass in a single message.
            var factory = new ChannelFactory<ITaskEngine>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, TransferMode = TransferMode.Streamed }, new EndpointAddress(tei.Uri));
            try
            {
                // The channel is created and used inside the try, so an exception from the engine
                // call itself reaches the Abort below.
                T result = call(factory.CreateChannel());
                // If Close throws, the catch below aborts the factory and rethrows the exception.
                factory.Close();
                return result;
            }
            catch
            {
                // Abort releases a factory that may be faulted, where Close could throw a second
                // exception and hide the first.
                factory.Abort();
                // The bare throw keeps the original stack trace; the controller job catches it and
                // marks the engine Unregistered.
                throw;
            }
        }

        /// <summary>Engines that answered the controller (bActiveOnly), or every engine that announced itself.</summary>
        public static TaskEngineInfo[] GetEngineList(bool bActiveOnly = true)
        {
            // Disposing the manager releases the shared list. ToArray builds a new array, but its
            // elements are the same TaskEngineInfo objects that the controller updates.
            using (var mgr = QueuedResourceManager<Dictionary<string, TaskEngineInfo>>.Create(SharedResources.TaskEngineList))
                return mgr.Object.Values.Where(e => !bActiveOnly || e.LinkStatus == LinkStatus.Registered).ToArray();
        }

        /// <summary>
        /// Lists every announced engine as a row of named values, unregistered ones included, with
        /// the link status as text.
        /// </summary>
        public static List<Dictionary<string, object>> GetDetailedEngineList()
        {
            return GetEngineList(false).Select(e => new Dictionary<string, object> {
                { "KeyName", e.KeyName }, { "Description", e.Description }, { "Uri", e.Uri },
                { "Version", Convert.ToString(e.EngineVersion) }, { "LinkStatus", e.LinkStatus.ToString() }, { "Status", e.Status } }).ToList();
        }

        /// <summary>
        /// Removes the record stored under this dictionary key; a key that is not present leaves
        /// the list unchanged.
        /// </summary>
        public static void RemoveEngineRecord(string sEngine)
        {
            using (var mgr = QueuedResourceManager<Dictionary<string, TaskEngineInfo>>.Create(SharedResources.TaskEngineList))
                mgr.Object.Remove(sEngine);
        }

        /// <summary>The company's tasks for the dashboard.</summary>
        public static List<Dictionary<string, object>> GetTaskList()
        {
            var lst = new List<Dictionary<string, object>>();
            Results rs;
            // When the query returns false, no rows are read and the method returns an empty list.
            if (Connection.ExecuteSQLStringWithRs(new SQLString(
                "SELECT t.TaskID, t.TaskName, tt.TaskType, t.Enabled, t.AssignedEngine, t.AssignedUser, t.NextDate, t.LastDate, t.TaskStatus, t.StatusDetails " +
                "FROM VWTasks t LEFT JOIN VWTaskTypes tt ON tt.TaskTypeID = t.TaskTypeID ORDER BY t.TaskName"), out rs))
            {
                while (rs.HasMoreRecords())
                {
                    var row = new Dictionary<string, object>();
                    // Each column is stored under its field name, and a NULL becomes "", so the
                    // summary's ToString calls never see a null.
                    for (int i = 0; i < rs.ColumnCount(); i++)
                        row[rs.FieldName(i)] = rs.FieldValueIsNull(i) ? "" : rs.FieldValueString(i);
                    lst.Add(row);
                    // Without this step HasMoreRecords would keep seeing the same record.
                    rs.MoveNext();
                }
            }
            return lst;
        }

        /// <summary>Counts of the company's tasks: all, enabled, failed.</summary>
        public static Dictionary<string, int> GetTaskListSummary()
        {
            // Counts are taken over one fresh read of the task list.
            var tasks = GetTaskList();
            // A task counts as enabled when its text is "1" or "True"; "" from a NULL counts as
            // disabled. For the values "1", "False" and "", Enabled is 1. "Failed" is matched
            // ignoring case.
            return new Dictionary<string, int> {
                { "Total", tasks.Count },
                { "Enabled", tasks.Count(t => t["Enabled"].ToString() == "1" || t["Enabled"].ToString() == "True") },
                { "Failed", tasks.Count(t => string.Equals(t["TaskStatus"].ToString(), "Failed", StringComparison.OrdinalIgnoreCase)) } };
        }

        public static string ExecuteTask(string sEngine, string sSQLServer, string sCompany, int iTaskID)
        {
            // The server, company and task ID pass straight to the chosen engine, and the engine's
            // string comes back unchanged.
            return Call(sEngine, e => e.ExecuteTask(sSQLServer, sCompany, iTaskID));
        }

        /// <summary>
        /// Each of these lookups opens its own channel factory through Call.
        /// </summary>
        public static PrinterData[] GetPrinterList(string sEngine) { return Call(sEngine, e => e.GetPrinterList()); }
        public static string[] GetMSFaxCoverPages(string sEngine) { return Call(sEngine, e => e.GetMSFaxCoverPages()); }
        public static string[] GetWinFaxCoverPages(string sEngine) { return Call(sEngine, e => e.GetWinFaxCoverPages()); }

        /// <summary>Hands an uploaded MS Fax cover page to every active engine.</summary>
        public static void ImportMSFaxCoverPage(HttpPostedFile file)
        {
            // The upload is read into memory once, so each engine gets its own MemoryStream over
            // the same bytes.
            byte[] arData = new byte[file.ContentLength];
            file.InputStream.Read(arData, 0, arData.Length);
            // Only engines with the Registered status receive the cover page.
            foreach (TaskEngineInfo tei in GetEngineList())
            {
                // The import returns a temporary name, and a second channel then moves that file
                // under the uploaded file's own name.
                string sTemp = Call(tei.KeyName, e => e.ImportMSFaxCoverPage(new MemoryStream(arData)));
                Call(tei.KeyName, e => e.MoveMSFaxCoverPage(sTemp, System.IO.Path.GetFileName(file.FileName)));
            }
        }

        public static void SendTestEmail(string sEngine, string sTo, string sSQLServer, string sCompany)
        {
            // The engine's result is not used; the block returns true only so that the lambda
            // matches Call's Func<ITaskEngine, T>.
            Call(sEngine, e => { e.SendTestEmail(sSQLServer, sCompany, sTo); return true; });
        }

        private static string FileSubPath(CoVWTask task, string sTaskName, CoVWTaskDetail setting, string sFileName)
        {
            // For example, parameter "Logo" with file "a.png" gives "Logo - a.png", run through
            // GetSafeFilename, inside the folder that TaskSubPath builds from the task's ID and
            // name.
            return System.IO.Path.Combine(TaskBase.TaskSubPath(task.TaskID, sTaskName), eAgent.TaskEngine.TaskUtils.GetSafeFilename(setting.ParamName + " - " + sFileName));
        }

        /// <summary>Sends a file posted for a File parameter to the task's engine and keeps its name as the value; false when none was posted.</summary>
        public static bool TaskFileSave(CoVWTask task, CoVWTaskDetail setting)
        {
            var file = setting.UploadedFileHolder as HttpPostedFile;
            // With no posted file, or an empty one, the stored value stays as it was.
            if (file == null || file.ContentLength == 0)
                return false;
            // GetFileName drops any client-side directory that the browser sent with the name.
            string sName = System.IO.Path.GetFileName(file.FileName);
            string sTemp = Call(task.AssignedEngine, e => e.FileSave(file.InputStream));
            // The temporary file moves into the task folder on the current session's SQL server
            // and company.
            Call(task.AssignedEngine, e => e.FileMoveToTaskDir(Common.SqlServerName, Common.Company, sTemp, FileSubPath(task, task.TaskName, setting, sName)));
            // Only the bare name is stored; FileSubPath rebuilds the full path from it together
            // with the parameter name.
            setting.ParamValueString = sName;
            // After the holder is cleared, a second call returns false until a new file is posted.
            setting.UploadedFileHolder = null;
            return true;
        }

        public static bool TaskFileRemove(CoVWTask task, CoVWTaskDetail setting)
        {
            // With no stored file name there is nothing to remove, so the engine is not contacted.
            if (string.IsNullOrEmpty(setting.ParamValueString))
                return false;
            // The path uses task.TaskName, so it points into the folder for the name the task has
            // when this runs.
            return Call(task.AssignedEngine, e => e.FileRemoveFromTaskDir(Common.SqlServerName, Common.Company, FileSubPath(task, task.TaskName, setting, setting.ParamValueString)));
        }

        /// <summary>Moves a File parameter's file into the folder of the task's new name.</summary>
        public static bool TaskFileMoveWithTask(CoVWTask task, string sNewTaskName, CoVWTaskDetail setting)
        {
            // Moves the whole task folder from the path built with the old name to the one built
            // with the new name; the task ID is part of both paths.
            return Call(task.AssignedEngine, e => e.FileRelocateTaskSubDir(Common.SqlServerName, Common.Company,
                TaskBase.TaskSubPath(task.TaskID, task.TaskName), TaskBase.TaskSubPath(task.TaskID, sNewTaskName)));
        }
    }
}
