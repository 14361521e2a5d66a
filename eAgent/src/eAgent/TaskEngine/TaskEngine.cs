using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using DG.DB;
using EventLog = DG.Common.Diagnostics.EventLog;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// The task engine: a WCF service (ITaskEngine) on loopback, the scheduler that runs the due tasks of
    /// its companies, and the registration with the application server. Settings (app.config):
    /// TaskEnginePort (the service's port), TaskEngineWorkingPath (task files), TaskEngineCompanies
    /// (company IDs the scheduler serves; default the company of DBCompanyDatabase), TaskEngineSchedulerSeconds,
    /// TaskEngineJalviVio/TaskEngineJalviVioPort (the application server), TaskEngineAvailableUri, MSFaxCoverPageDir.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TaskEngine : ITaskEngine
    {
        private static TaskEngine s_instance;
        public static TaskEngine Instance
        {
            get
            {
                if (s_instance == null) s_instance = new TaskEngine(new TaskEngineSettings());
                return s_instance;
            }
        }

        private readonly ISettingsProvider _settings;
        private readonly TaskControllerProxy _controller = new TaskControllerProxy();
        private readonly TaskEngineScheduler _scheduler;
        private ServiceHost _host;
        private readonly object _lockRun = new object();
        private readonly HashSet<string> _running = new HashSet<string>();

        [ThreadStatic]
        private static string t_sCompanyDatabase;

        public TaskEngine(ISettingsProvider settings)
        {
            _settings = settings;
            _scheduler = new TaskEngineScheduler(this);
            s_instance = this;
        }

        public ISettingsProvider Settings { get { return _settings; } }

        #region Start and stop
        public static int Main(string[] args)
        {
            // The engine's log (registration, task failures) on the console.
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
            TaskEngine engine = Instance;
            engine.Start();
            Console.WriteLine("Task engine listening on " + engine.ServiceUri + " (Enter or end of input stops it).");
            // Runs until a line (or the end) of standard input, or a termination signal, arrives.
            ManualResetEvent evtStop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; evtStop.Set(); };
            new Thread(() => { try { Console.ReadLine(); } catch { } evtStop.Set(); }) { IsBackground = true }.Start();
            evtStop.WaitOne();
            engine.Stop();
            return 0;
        }

        public string ServiceUri
        {
            get { return "http://127.0.0.1:" + Setting("TaskEnginePort", "8731") + "/TaskEngine"; }
        }

        /// <summary>Opens the service, registers with the application server and starts the scheduler.</summary>
        public void Start()
        {
            _host = new ServiceHost(this, new Uri(ServiceUri));
            _host.AddServiceEndpoint(typeof(ITaskEngine), new BasicHttpBinding(), "");
            // Mono's ServiceHost leaves a completed ambient TransactionScope on the thread that opens or closes
            // it, which breaks that thread's later database connections: both happen on a thread of their own.
            OnOwnThread(() => _host.Open());
            if (string.IsNullOrEmpty(_settings.Get("TaskEngineAvailableUri")))
                _settings.Set("TaskEngineAvailableUri", ServiceUri);
            _controller.Init(this, _settings);
            _scheduler.Start();
        }

        public void Stop()
        {
            _scheduler.Stop();
            _controller.ShutDown();
            if (_host != null) { ServiceHost host = _host; OnOwnThread(() => { try { host.Close(); } catch { host.Abort(); } }); _host = null; }
        }

        private static void OnOwnThread(Action work)
        {
            Exception error = null;
            Thread t = new Thread(() => { try { work(); } catch (Exception ex) { error = ex; } });
            t.Start();
            t.Join();
            if (error != null) throw error;
        }
        #endregion

        #region Companies and working paths
        /// <summary>The company's own folder under the engine's working path, for the company the calling thread serves.</summary>
        public string EngineWorkingContextPath
        {
            get { return Path.Combine(WorkingPath, TaskUtils.GetSafePathname(t_sCompanyDatabase ?? Connection.DatabaseName ?? "")); }
        }

        private string WorkingPath
        {
            get
            {
                string s = Setting("TaskEngineWorkingPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TaskEngine"));
                return Path.GetFullPath(s);
            }
        }

        /// <summary>A column of a company ID's row in CoSystem's CoCompanies (DBName, CompanyName); the ID itself when none is listed.</summary>
        private static string CompanyValue(string sCompany, string sColumn)
        {
            SQLString sql = new SQLString("SELECT " + sColumn + " FROM " + Connection.DefaultSystemDatabase + "..CoCompanies WHERE CompanyID = [@CompanyID]");
            sql.addString("CompanyID", sCompany);
            string s = Connection.GetSingleDBValueString(sql);
            return string.IsNullOrEmpty(s) ? sCompany : s;
        }

        /// <summary>Runs work against one company's database on this thread's own connection.</summary>
        internal T InCompany<T>(string sSQLServer, string sCompany, Func<T> work)
        {
            string sServer = string.IsNullOrEmpty(sSQLServer) ? Connection.DefaultServer : sSQLServer;
            string sDatabase, sCompanyName;
            using (new ConnectionContext(sServer, Connection.DefaultSystemDatabase, Connection.DefaultUser, Connection.DefaultPassword, "TaskEngine"))
            {
                sDatabase = CompanyValue(sCompany, "DBName");
                sCompanyName = CompanyValue(sCompany, "CompanyName");
            }
            string sPrevious = t_sCompanyDatabase;
            using (new ConnectionContext(sServer, sDatabase, Connection.DefaultUser, Connection.DefaultPassword, "TaskEngine"))
            {
                t_sCompanyDatabase = sDatabase;
                DG.Environment.Common.SqlServerName = sServer;
                // The export modules get the login with the password encrypted as the other hosts hand it over.
                DG.Environment.Common.SqlUserName = Connection.DefaultUser;
                DG.Environment.Common.SqlPassword = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(1, Connection.DefaultPassword, DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), true);
                DG.Environment.Common.Company = sCompany;
                DG.Environment.Common.CompanyDatabase = sDatabase;
                DG.Environment.Common.CompanyName = sCompanyName;
                try { return work(); }
                finally { t_sCompanyDatabase = sPrevious; }
            }
        }

        internal List<string> Companies
        {
            get
            {
                string s = Setting("TaskEngineCompanies", Connection.DefaultCompanyDatabase);
                return s.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
            }
        }

        private string Setting(string sName, string sDefault)
        {
            string s = _settings.Get(sName);
            return string.IsNullOrEmpty(s) ? sDefault : s;
        }
        #endregion

        #region Running tasks
        /// <summary>
        /// Runs one task of the open company: marks it running, calls the task's OnExecute, then records
        /// the run (next date, count) or the failure. Returns "" or the failure's message. A task that is
        /// already running in this engine is not started twice.
        /// </summary>
        internal string RunTask(CoVWTask task)
        {
            string sKey = t_sCompanyDatabase + "/" + task.TaskID;
            lock (_lockRun)
            {
                if (!_running.Add(sKey)) return "The task is already running.";
            }
            DateTime dtStart = DateTime.Now;
            try
            {
                if (task.TaskObject == null)
                    throw new DG.Exceptions.GeneralException("The task's class '" + task.TaskClass + "' could not be loaded.");
                CoVWTask.UpdateTaskExecutionStatus(task.TaskID, CoVWTask.TaskExecutionStatus.RUNNING);
                try
                {
                    DG.Environment.Common.AppUserName = task.AssignedUser;
                    task.TaskObject.OnExecute(task);
                    task.PostSuccessfulRun(dtStart);
                    return "";
                }
                catch (Exception ex)
                {
                    EventLog.Error("Task " + task.TaskID + " (" + task.TaskName + ") failed: " + ex);
                    task.PostNOTSuccessfulRun(ex);
                    return ex.Message;
                }
                finally
                {
                    CoVWTask.UpdateTaskExecutionStatus(task.TaskID, CoVWTask.TaskExecutionStatus.IDLE);
                }
            }
            finally
            {
                lock (_lockRun) _running.Remove(sKey);
            }
        }

        /// <summary>
        /// The due tasks of the open company assigned to this engine (its machine name or remote key) or to the
        /// built-in engine (BUILTIN, or no engine), each run once; none while the company is suspended (console).
        /// </summary>
        internal int RunDueTasks(DateTime dtNow)
        {
            if (TaskUtils.CompanySuspended) return 0;
            List<int> ids = new List<int>();
            SQLString sql = new SQLString("SELECT TaskID FROM VWTasks WHERE Enabled = 1 AND (AssignedEngine IS NULL OR AssignedEngine IN ('', 'BUILTIN', [@Engine], [@EngineRemote])) ORDER BY TaskID");
            sql.addString("Engine", System.Environment.MachineName);
            sql.addString("EngineRemote", System.Environment.MachineName + "_r");
            Results rs;
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                while (rs.HasMoreRecords()) { ids.Add(rs.FieldValueInt("TaskID")); rs.MoveNext(); }
            Connection.CloseResults(rs);
            int iRun = 0;
            foreach (int id in ids)
            {
                CoVWTask task = new CoVWTask();
                task.Load(id);
                if (task.get_ShouldRunNow(dtNow))
                {
                    RunTask(task);
                    iRun++;
                }
            }
            return iRun;
        }
        #endregion

        #region ITaskEngine
        public string ExecuteTask(string sSQLServer, string sCompany, int iTaskID)
        {
            try
            {
                return InCompany(sSQLServer, sCompany, () =>
                {
                    CoVWTask task = new CoVWTask();
                    task.Load(iTaskID);
                    if (task.TaskID != iTaskID) return "Task " + iTaskID + " does not exist.";
                    return RunTask(task);
                });
            }
            catch (Exception ex)
            {
                EventLog.Error(ex.ToString());
                return ex.Message;
            }
        }

        public string Status()
        {
            int iRunning;
            lock (_lockRun) iRunning = _running.Count;
            return _controller.Status + (iRunning > 0 ? ", " + iRunning + " task(s) running" : "");
        }

        public PrinterData[] GetPrinterList()
        {
            List<PrinterData> list = new List<PrinterData>();
            try
            {
                foreach (string s in PrinterSettings.InstalledPrinters) list.Add(new PrinterData { Name = s });
            }
            catch (Exception ex)
            {
                EventLog.Warning("No printers: " + ex.Message);
            }
            return list.ToArray();
        }

        private string MSFaxCoverPageDir
        {
            get
            {
                string s = Path.GetFullPath(Setting("MSFaxCoverPageDir", Path.Combine(Path.GetTempPath(), "FaxServer", "CoverPages")));
                Directory.CreateDirectory(s);
                return s;
            }
        }

        /// <summary>The fax server's cover pages (*.cov), as paths below the cover page folder.</summary>
        public string[] GetMSFaxCoverPages()
        {
            string sDir = MSFaxCoverPageDir;
            return Directory.GetFiles(sDir, "*.cov", SearchOption.AllDirectories)
                .Select(f => f.Substring(sDir.Length).TrimStart(Path.DirectorySeparatorChar)).OrderBy(f => f).ToArray();
        }

        /// <summary>Keeps an uploaded cover page in the cover page folder under a new name, which it returns.</summary>
        public string ImportMSFaxCoverPage(Stream fileStream)
        {
            string sName = Guid.NewGuid().ToString("N") + ".cov";
            using (FileStream fs = File.Create(Path.Combine(MSFaxCoverPageDir, sName))) fileStream.CopyTo(fs);
            return sName;
        }

        public bool MoveMSFaxCoverPage(string sSourceSubPath, string sDestSubPath)
        {
            string sSource = SubPath(MSFaxCoverPageDir, sSourceSubPath), sDest = SubPath(MSFaxCoverPageDir, sDestSubPath);
            if (!File.Exists(sSource)) return false;
            Directory.CreateDirectory(Path.GetDirectoryName(sDest));
            if (File.Exists(sDest)) File.Delete(sDest);
            File.Move(sSource, sDest);
            return true;
        }

        public string[] GetWinFaxCoverPages()
        {
            return new FaxUtils.WinFax().GetCoverPages().ToArray();
        }

        public FaxSoftwares[] GetSupportedFaxSoftwares()
        {
            return ((FaxSoftwares[])Enum.GetValues(typeof(FaxSoftwares))).Distinct().ToArray();
        }

        public void SendTestEmail(string sSQLServer, string sCompanyID, string sToEmailAddr)
        {
            InCompany(sSQLServer, sCompanyID, () =>
            {
                TaskUtils.SendEMail(sToEmailAddr, "e-Agent test message", "This test message was sent by the e-Agent task engine on " + System.Environment.MachineName + ".", false);
                return true;
            });
        }

        private string UploadPath
        {
            get { string s = Path.Combine(WorkingPath, "Uploads"); Directory.CreateDirectory(s); return s; }
        }

        /// <summary>Keeps an uploaded file under a temporary name (returned) until FileMoveToTaskDir.</summary>
        public string FileSave(Stream fileStream)
        {
            string sName = Guid.NewGuid().ToString("N");
            using (FileStream fs = File.Create(Path.Combine(UploadPath, sName))) fileStream.CopyTo(fs);
            return sName;
        }

        /// <summary>Moves an uploaded file into a task's folder; sTaskSubPath is the task folder and the file's name in it.</summary>
        public bool FileMoveToTaskDir(string sSQLServer, string sCompanyID, string sTempName, string sTaskSubPath)
        {
            return InCompany(sSQLServer, sCompanyID, () =>
            {
                string sSource = SubPath(UploadPath, sTempName);
                if (!File.Exists(sSource)) return false;
                string sDest = SubPath(EngineWorkingContextPath, sTaskSubPath);
                Directory.CreateDirectory(Path.GetDirectoryName(sDest));
                if (File.Exists(sDest)) File.Delete(sDest);
                File.Move(sSource, sDest);
                return true;
            });
        }

        /// <summary>Removes a task's folder (or one file of it).</summary>
        public bool FileRemoveFromTaskDir(string sSQLServer, string sCompanyID, string sTaskSubPath)
        {
            return InCompany(sSQLServer, sCompanyID, () =>
            {
                string sPath = SubPath(EngineWorkingContextPath, sTaskSubPath);
                if (Directory.Exists(sPath)) { Directory.Delete(sPath, true); return true; }
                if (File.Exists(sPath)) { File.Delete(sPath); return true; }
                return false;
            });
        }

        /// <summary>Renames a task's folder (the task was renamed).</summary>
        public bool FileRelocateTaskSubDir(string sSQLServer, string sCompanyID, string sTaskSubPathOld, string sTaskSubPathNew)
        {
            return InCompany(sSQLServer, sCompanyID, () =>
            {
                string sOld = SubPath(EngineWorkingContextPath, sTaskSubPathOld), sNew = SubPath(EngineWorkingContextPath, sTaskSubPathNew);
                if (!Directory.Exists(sOld)) return false;
                if (Directory.Exists(sNew)) return false;
                Directory.CreateDirectory(Path.GetDirectoryName(sNew));
                Directory.Move(sOld, sNew);
                return true;
            });
        }

        /// <summary>Of the given file names, those that are missing from the task's folder.</summary>
        public string[] FilesCompare(string sSQLServer, string sCompanyID, string sTaskSubPath, string[] arFiles)
        {
            return InCompany(sSQLServer, sCompanyID, () =>
            {
                string sDir = SubPath(EngineWorkingContextPath, sTaskSubPath);
                return (arFiles ?? new string[0]).Where(f => !File.Exists(SubPath(sDir, f))).ToArray();
            });
        }

        /// <summary>sSub below sRoot; a path that would leave sRoot is refused.</summary>
        private static string SubPath(string sRoot, string sSub)
        {
            string sFull = Path.GetFullPath(Path.Combine(sRoot, (sSub ?? "").Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar)));
            if (!sFull.StartsWith(Path.GetFullPath(sRoot), StringComparison.Ordinal))
                throw new DG.Exceptions.ValidationFieldValueException("The path '" + sSub + "' is outside the task folder.");
            return sFull;
        }
        #endregion
    }
}
