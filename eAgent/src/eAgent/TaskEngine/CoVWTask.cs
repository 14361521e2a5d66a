/*
 * Holds one scheduled agent task: its schedule fields, its run counters, and a task object created
 * by reflection from the stored class name. It also keeps a static list of the available task
 * types. Load or LoadNew runs a joined query that returns one row per task parameter; the private
 * Load copies the schedule columns, resolves the class through LoadType, and passes the result set
 * to CoVWTaskDetails for the parameters. Save writes the task row and its parameters in one
 * transaction and calls the task object's hooks when it implements ITaskBase or ICustomSchedule. A
 * runner checks get_ShouldRunNow and then records the outcome with PostSuccessfulRun, which
 * advances NextDate through CalcNextRunTime, or with PostNOTSuccessfulRun.
 */
using System;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;

using DG.DB;
using DG.DB.Utils;
using DG.Environment;
using DG.Exceptions;
using DG.Resources;
using DG.Utils;
using TaskUtils;

namespace eAgent.TaskEngine {
    // This VWTask task object requires 
    // that the database to have been set up 
    // before using this DLL.  To set up the database, 
    // run eAgent_DatabaseCreate.sql
    public class CoVWTask {
        /// <summary>
        /// Used as the prefix of every transaction name in this class and as the string-resource
        /// section in LoadAvailableTasks.
        /// </summary>
        private const string ME_NAME = "CoVWTask";
        private const string UNSCHEDULED = "Unscheduled";
        /// <summary>
        /// Returned by strLastDate when there is no last run, and by strNextDate for tasks whose
        /// frequency label is Unscheduled.
        /// </summary>
        private const string NEVER = "";
        private const string DISABLED = "Disabled";

        public string TaskName = "";
        public string TaskDescription = "";
        public string AssignedEngine = "";
        public string AssignedUser = "";

        /// <summary>
        /// The recurrence units are added together in a single step by CalcNextRunTime, and
        /// RecurrenceNumber sums them to test whether the task repeats at all.
        /// </summary>
        public int Days = 0;
        public int Weeks = 0;
        public int Months = 0;
        public int Seconds = 0;
        public int Minutes = 0;
        public int Hours = 0;
        /// <summary>
        /// get_ShouldRunNow compares ExeCount with ExeMax only when ExeMax is nonzero, while NoEnd
        /// treats any value of zero or less as no limit.
        /// </summary>
        public int ExeMax = 0; //if this is zero, the engine will run infinitely
        /// <summary>
        /// Bit field where bit n is set for the DaysOfWeek member with value n; for example, Monday
        /// plus Friday is 2 + 32 = 34. It is read by isDaySelected.
        /// </summary>
        public int bfDaysOfWeek = 0;
        /// <summary>
        /// Treated as a flag: only the value 1 yields the "Last day of month" frequency in
        /// TaskFrequency.
        /// </summary>
        public int LastDayOfMonth = 0;

        private int _lngTaskID = 0;
        private int _lngTaskTypeID = 0;
        private string _strTaskClass = "";
        private DateTime _dtmStartDate = Basic.DateNull;
        public DateTime EndDate = Basic.DateNull;
        /// <summary>
        /// Stays null when the class named in TaskClass cannot be loaded; TaskObject exposes it as
        /// ITaskBase.
        /// </summary>
        private object _objTask = null;                //Contains the actual assembly control object
        /// <summary>
        /// Start time of the last successful run, written by PostSuccessfulRun.
        /// </summary>
        private DateTime _vntLastDate = Basic.DateNull;
        private DateTime _dtmNextDate = Basic.DateNull;
        /// <summary>
        /// Incremented by PostSuccessfulRun; set back to 0 when StartDate changes on a task that
        /// has an ID.
        /// </summary>
        private int _lngExeCount = 0;
        private bool _blnEnabled = false;
        /// <summary>
        /// When true, Save also writes a fixed LastFailDate, which resets the stored last error
        /// date.
        /// </summary>
        public bool ResetLastFailDateOnSave = false;

        /// <summary>
        /// Parameter collection built by LoadSettings; it stays null until one of the Load methods
        /// has run.
        /// </summary>
        private CoVWTaskDetails _objSettings = null;

        /// <summary>
        /// Set by the StartDate setter so the next UPDATE in Save writes ExeCount 0; cleared after
        /// a Load and after a committed Save.
        /// </summary>
        private bool _blnExeCountReset = false;

        /// <summary>
        /// True only when there is neither an execution cap nor an end date.
        /// </summary>
        public bool NoEnd {
            get {
                return (ExeMax <= 0 && EndDate == Basic.DateNull);
            }
        }

        /// <summary>
        /// Unlike RecurrenceNumber, this ignores Minutes and Seconds, so a task that repeats only
        /// by minutes does not count as recurring here.
        /// </summary>
        public bool NoRecurrence {
            get {
                return (Hours <= 0 && Days <= 0 && Weeks <= 0 && Months <= 0 && !(LastDayOfMonth > 0));
            }
        }

        /// <summary>
        /// The numeric values are the bit positions used by isDaySelected and match
        /// System.DayOfWeek numbering, with Sunday as 0. The short aliases share the same values,
        /// so Enum.Parse of either name gives the same day.
        /// </summary>
        public enum DaysOfWeek {
            Sunday = 0,
            Monday = 1,
            Tuesday = 2,
            Wednesday = 3,
            Thursday = 4,
            Friday = 5,
            Saturday = 6,
            // The e-agent console's names (ConfigureTask).
            Sun = Sunday, Mon = Monday, Tues = Tuesday, Wed = Wednesday, Thurs = Thursday, Fri = Friday, Sat = Saturday
        }

        /// <summary>
        /// Stored as its name through ToString in the TaskStatus column.
        /// </summary>
        public enum TaskExecutionStatus {
            IDLE,
            RUNNING
        }

        public static void UpdateTaskExecutionStatus(int iTaskID, TaskExecutionStatus status) {
            UpdateTaskExecutionStatus(iTaskID, status, null);
        }

        /// <summary>
        /// StatusDetails is written only when the argument is non-null, so passing null keeps the
        /// previous details while an empty string clears them.
        /// </summary>
        public static void UpdateTaskExecutionStatus(int iTaskID, TaskExecutionStatus status, string sStatusDetails) {
            SQLStatement sqlSt = new SQLStatement("VWTasks");
            sqlSt.addString("TaskStatus", status.ToString());
            if (sStatusDetails != null) {
                sqlSt.addString("StatusDetails", sStatusDetails);
            }
            sqlSt.Where.Append("TaskID=[@TaskID]");
            sqlSt.Where.addInt("@TaskID", iTaskID);
            Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.UPDATE);
        }


        /// <summary>
        /// Any nonzero sum means the task repeats; for example, Hours = 1 and Minutes = 30 give 31,
        /// so CalcNextRunTime advances NextDate.
        /// </summary>
        public int RecurrenceNumber {
            get {
                return (LastDayOfMonth + Months + Weeks + Days + Hours + Minutes + Seconds);
            }
        }

        /// <summary>
        /// Picks an assembly key from the text before the first dot, or AutoTask when there is no
        /// dot, and maps AutoTask and DGIEmitIt to coeaTE. It then finds a loaded assembly whose
        /// full name contains the key and instantiates the matching class. For example,
        /// "AutoTask.clsTestFax" searches coeaTE for eAgent.TaskEngine.clsTestFax. If no type
        /// matches, nothing is thrown and _objTask keeps its previous value.
        /// </summary>
        private void LoadType(string sTypeName) {
            // sTypeName must be fully-prepended by namespace(s) and above all 
            // include the project name outside the classname
            //ex.  ProjectName.ClassName
            //ex2. Namespace.ProjectName.ClassName
            
            //Chop off the dll namespace
            string sAssemblyName;
            // Only the first segment is used, so "Namespace.ProjectName.ClassName" searches by
            // "Namespace".
            if (sTypeName.Contains(".")) {
                sAssemblyName = sTypeName.Substring(0, sTypeName.IndexOf("."));                
            } else {
                //eAgent task class
                sAssemblyName = "AutoTask";
            }

            if (sAssemblyName == "AutoTask") {
                sAssemblyName = "coeaTE";
            } else if(sAssemblyName == "DGIEmitIt") {
                sAssemblyName = "coeaTE";
            }
            
            //Get a list of all assemblies in the app domain
            Assembly asmDLL = null;
            Assembly asmJalviVio = null;

            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            string sJalviVioFullName = "coeagAPP";
            // The loop does not stop at the first match, so the last assembly whose full name
            // contains the key wins. Matching is by substring.
            foreach (Assembly asm in asms) {
                if (asm.FullName.Contains(sAssemblyName)) {
                    asmDLL = asm;
                } else if (asm.FullName.Contains(sJalviVioFullName)) {
                    asmJalviVio = asm;
                }
            }

            // Fallback for when the assembly is not yet loaded: load the reference of coeagAPP
            // whose name contains the key, so the referenced version is used.
            if (asmDLL == null && asmJalviVio != null) {
                AssemblyName[] asmRefs = asmJalviVio.GetReferencedAssemblies();
                foreach (AssemblyName asmRef in asmRefs) {
                    //The coeaTE is considered a DG referenced assembly
                    if (asmRef.FullName.Contains(sAssemblyName)) {
                        //This will load and match the right version of the assembly
                        asmDLL = AppDomain.CurrentDomain.Load(asmRef);
                        break;
                    }
                }
            }

            if (asmDLL == null) {
                // The TaskClass setter catches this and disables the task.
                throw new GeneralException("Unable to load assembly containing requested task class.");
            }

            //The class name used for lookup
            sTypeName = sTypeName.Replace("AutoTask", "eAgent.TaskEngine");

            //Get list of tasks
            Type[] types = asmDLL.GetTypes();
            // The type name has been rewritten from the AutoTask prefix to eAgent.TaskEngine, so
            // it must equal the full type name exactly.
            for (int i = 0; (i < types.Length); i++) {
                Type typ = types[i];
                if (typ.IsClass && typ.FullName.Equals(sTypeName)) {
                    // Requires a public parameterless constructor; a failure here also ends in the
                    // TaskClass setter's catch.
                    _objTask = Activator.CreateInstance(typ);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns one row per parameter of the task's type, ordered by tab group, group and
        /// ordinal. COALESCE falls back to the type name for a missing task name and to the default
        /// for a missing parameter value.
        /// </summary>
        public void Load(int iTaskID) {
            Results rs = null;
            SQLString sqlStr = new SQLString();

            sqlStr.Append(@"
SELECT t.TaskID,
	tp.Name, tp.DisplayKey, 
	COALESCE(t.TaskName, tt.TaskType) AS TaskName, t.AssignedEngine, t.AssignedUser, COALESCE(td.ParamValue, tp.DefaultValue) AS ParamValue, --different in this case
	tt.ClassName, tt.TaskTypeID, tc.Category, tt.Description, t.StartDate, t.EndDate, t.LastDate, t.NextDate, t.Months, t.Weeks, t.Days, t.Hours, t.Minutes, t.Seconds, t.LastDayOfMonth, t.DaysOfWeek, t.ExeCount, t.ExeMax, t.Enabled, tp.ParamID, pt.ParamType, tp.TabGroup, tp.[Group], tp.Ordinal, tp.Indentation, tp.DependsOnParamID, tp.DependencyType, tp.Tag, tp.Required
FROM VWTasks t	
	INNER JOIN VWTaskTypes tt ON t.TaskTypeID = tt.TaskTypeID
	INNER JOIN VWTaskCategories tc ON tt.TaskCategoryID = tc.TaskCategoryID
	INNER JOIN VWTaskTypeParams tp ON tp.TaskTypeID = tt.TaskTypeID
	INNER JOIN VWTaskParamTypes pt ON pt.ParamTypeID = tp.ParamTypeID
	LEFT JOIN VWTaskDetailsEx td ON t.TaskID = td.TaskID AND td.ParamID = tp.ParamID
WHERE t.TaskID = [@TaskID]
ORDER BY tp.TabGroup, tp.[Group], tp.Ordinal
");
            sqlStr.addInt("@TaskID", iTaskID);

            // The private Load runs only when the query helper reports success; otherwise the
            // fields keep their previous values.
            if (Connection.ExecuteSQLStringWithRs(sqlStr, out rs)) {
                Load(rs, false);
            }
            // Results are closed whether or not the load ran.
            Connection.CloseResults(rs);
        }

        /// <summary>
        /// Builds an unsaved task of the given type. The join on t.TaskID = 0 supplies the VWTasks
        /// columns, which come back null unless a row with TaskID 0 exists, and the NZ readers in
        /// the private Load turn them into defaults.
        /// </summary>
        public void LoadNew(int iTaskTypeID) {
            Results rs = null;
            SQLString sqlStr = new SQLString();

            Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.READ);

            sqlStr.Append(@"
SELECT t.TaskID, 
	tt.TaskType AS TaskName, '' AS AssignedEngine, '' AS AssignedUser, tp.DefaultValue AS ParamValue, --different in this case
	tt.ClassName, tt.TaskTypeID, tc.Category, tt.Description, t.StartDate, t.EndDate, t.LastDate, t.NextDate, t.Months, t.Weeks, t.Days, t.Hours, t.Minutes, t.Seconds, t.DaysOfWeek, t.LastDayOfMonth, t.ExeCount, t.ExeMax, t.Enabled, tp.ParamID, tp.Name, tp.DisplayKey, pt.ParamType, tp.TabGroup, tp.[Group], tp.Ordinal, tp.Indentation, tp.DependsOnParamID, tp.DependencyType, tp.Tag, tp.Required
FROM VWTaskTypes tt
	INNER JOIN VWTaskCategories tc ON tt.TaskCategoryID = tc.TaskCategoryID
	INNER JOIN VWTaskTypeParams tp ON tp.TaskTypeID = tt.TaskTypeID
	INNER JOIN VWTaskParamTypes pt ON pt.ParamTypeID = tp.ParamTypeID
	LEFT JOIN VWTasks t ON t.TaskID = 0 --join to get column results with null values
WHERE tt.TaskTypeID = [@TaskTypeID]
ORDER BY tp.TabGroup, tp.[Group], tp.Ordinal
");
            sqlStr.addInt("@TaskTypeID", iTaskTypeID);

            if (Connection.ExecuteSQLStringWithRs(sqlStr, out rs)) {
                Load(rs, true);
            }
            Connection.CloseResults(rs);
        }

        public void Delete() {
            Delete(_lngTaskID);
        }

        /// <summary>
        /// Drops each table listed for the task in VWTaskTables, then deletes rows from
        /// VWTaskTables, VWTaskDetails, VWTaskDetailsEx and finally VWTasks. On any error the
        /// transaction is rolled back and the exception is rethrown.
        /// </summary>
        public void Delete(int lTaskID) {
            bool blnBegunHere = false;
            SQLString sqlStr = new SQLString();
            Results rs = null;
            try {
                // blnBegunHere records whether this call opened the transaction, and it is passed
                // to both commit and rollback.
                Connection.BeginTrans(CoVWTask.ME_NAME + ".Delete", ref blnBegunHere);

                //Get any task tables & delete
                sqlStr.Append(@"
SELECT TableName FROM VWTaskTables WHERE ");
                sqlStr.Append("TaskID");
                sqlStr.Append(" = [@TaskID]");
                sqlStr.addInt("@TaskID", lTaskID);

                if (Connection.ExecuteSQLStringWithRs(sqlStr, out rs)) {
                    //Drop the task table
                    sqlStr.Reset();
                    sqlStr.Append(@"
DROP TABLE [@Database].dbo.[@TableName]");

                    while (rs.HasMoreRecords()) {
                        // The DROP text stays the same; only the parameter values are replaced for
                        // each listed table.
                        sqlStr.ResetParams();
                        // Object names cannot be bound as values in DROP TABLE, so they are
                        // inserted as prepared text inside brackets with any ] doubled.
                        sqlStr.addPreparedString("@Database", Basic.PrepareStringSQL(Common.CompanyDatabase).Replace("]", "]]"));
                        sqlStr.addPreparedString("@TableName", Basic.PrepareStringSQL(rs.FieldValueString("TableName")).Replace("]", "]]"));
                        Connection.ExecuteSQLString(sqlStr);

                        rs.MoveNext();
                    }
                }
                Connection.CloseResults(rs);

                SQLStatement sqlSt = new SQLStatement("VWTaskTables");
                sqlSt.Where.Append("TaskID = [@TaskID]");
                sqlSt.Where.addInt("@TaskID", lTaskID);
                Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.DELETE);

                //Delete task details rows...
                //Removed this DB table from DG11_DB_SQLBuilds.sql... The second instance of the delete statement will be used eventually.
                //Therefore adding a try to ignore any errors for the time being.
                try {
                    SQLStatement sqlSt2 = new SQLStatement("VWTaskDetails");
                    sqlSt2.Where.Append("TaskID = [@TaskID]");
                    sqlSt2.Where.addInt("@TaskID", lTaskID);
                    Connection.ExecuteStatement(sqlSt2, SQLStatement.StatementType.DELETE);
                } catch (Exception) { }

                //Delete task details rows...
                SQLStatement sqlSt3 = new SQLStatement("VWTaskDetailsEx");
                sqlSt3.Where.Append("TaskID = [@TaskID]");
                sqlSt3.Where.addInt("@TaskID", lTaskID);
                Connection.ExecuteStatement(sqlSt3, SQLStatement.StatementType.DELETE);

                //Delete task row...
                SQLStatement sqlSt4 = new SQLStatement("VWTasks");
                sqlSt4.Where.Append("TaskID = [@TaskID]");
                sqlSt4.Where.addInt("@TaskID", lTaskID);
                Connection.ExecuteStatement(sqlSt4, SQLStatement.StatementType.DELETE);

                Connection.CommitTrans(CoVWTask.ME_NAME + ".Delete", ref blnBegunHere);
            } catch (Exception e) {
                // Any failure, including one from a DROP, undoes every delete made under this
                // transaction.
                Connection.RollbackTrans(CoVWTask.ME_NAME + ".Delete", blnBegunHere);
                throw Utils.ReissuedException(e);
            }
        }

        private void Load(Results rs, bool bIsNewTask) {
            // NZ readers turn nulls into defaults, which matters for LoadNew, whose task columns
            // are null.
            _lngTaskID = rs.NZFieldValueInt("TaskID");
            _lngTaskTypeID = rs.FieldValueInt("TaskTypeID");            
            _dtmNextDate = rs.NZFieldValueDateTime("NextDate");
            _vntLastDate = rs.NZFieldValueDateTime("LastDate");
            _lngExeCount = rs.NZFieldValueInt("ExeCount");
            TaskDescription = rs.FieldValueString("Description");
            AssignedUser = rs.NZFieldValueString("AssignedUser");

            //AssignedEngine, if missing, is BUILTIN or if AssignedEngine is BUILTIN and JalviVio then machine name
            AssignedEngine = rs.NZFieldValueString("AssignedEngine");
            if (String.IsNullOrEmpty(AssignedEngine)) {
                //In case value is missing or NULL (for legacy purposes... ie 11.0 upgrades)
                AssignedEngine = "BUILTIN";
            }
            // Under JalviVio, BUILTIN becomes this machine's name, so a later Save stores the
            // machine name instead of BUILTIN.
            if (AssignedEngine == "BUILTIN" && Common.ExecutingAppName == "JalviVio") {
                //Turn the BUILTIN allocation into the value of the current machine name when it is being housed in JalviVio rather than external non JalviVio
                AssignedEngine = System.Environment.MachineName;
            }
            
            // _lngTaskID is already set, so a failed class load runs the Enabled setter, which
            // checks update rights and writes Enabled = 0 to the database for a saved task.
            TaskClass = rs.FieldValueString("ClassName");
            _dtmStartDate = rs.NZFieldValueDateTime("StartDate");
            Days = rs.NZFieldValueForceInt("Days");
            Weeks = rs.NZFieldValueForceInt("Weeks");
            Months = rs.NZFieldValueForceInt("Months");
            LastDayOfMonth = rs.NZFieldValueForceInt("LastDayOfMonth");
            EndDate = rs.NZFieldValueDateTime("EndDate");
            Seconds = rs.NZFieldValueForceInt("Seconds");
            Minutes = rs.NZFieldValueForceInt("Minutes");
            Hours = rs.NZFieldValueForceInt("Hours");
            ExeMax = rs.NZFieldValueForceInt("ExeMax");
            bfDaysOfWeek = rs.NZFieldValueForceInt("DaysOfWeek");
            // Must follow the TaskClass assignment: a task is enabled only when the stored flag is
            // set and the task object was created.
            _blnEnabled = rs.NZFieldValueBool("Enabled") && TaskObject != null;

            if (bIsNewTask) {
                //Auto generate the task name for a new task, running it through validation until a name is free to use                
                try {
                    // Tries the localized base name, then base2, base3 and so on up to base99; the
                    // first valid name stops the loop. Any exception, such as a missing task
                    // object, leaves the name empty.
                    string sBaseTaskName = this.TaskObject.Localize(rs.FieldValueString("TaskName"), Ops.NONE);
                    string sProposedTaskName = sBaseTaskName;
                    int curNumber = 2;
                    while (curNumber < 100 && !FieldValidation.TaskNameIsValid(sProposedTaskName)) {
                        sProposedTaskName = sBaseTaskName + (curNumber++);
                    }
                    if (curNumber == 100) {
                        //Give up if it still isn't available even after 100 attempts
                        sProposedTaskName = "";
                    }
                    TaskName = sProposedTaskName;
                } catch {
                    TaskName = "";
                }
            } else {
                TaskName = rs.FieldValueString("TaskName"); 
            }

            // Settings are loaded after the schedule fields, and PostLoadParams runs after them so
            // the task object can adjust the loaded parameters.
            LoadSettings(rs);           
            if (_objTask is ITaskBase) {
                ((ITaskBase)_objTask).PostLoadParams(this);
            }
            // The start date was assigned directly rather than through StartDate, so no counter
            // reset is pending after a load.
            _blnExeCountReset = false;
        }

        private void LoadSettings(Results rs) {
            _objSettings = new CoVWTaskDetails(this);
            _objSettings.Load(_lngTaskID, rs);                    
        }

        /// <summary>
        /// False when there is no task object; otherwise true only when every setting reports
        /// configured, which includes the case of zero settings.
        /// </summary>
        public bool IsConfigured() {
            bool bReturn = false;
            if (TaskObject != null) {
                for (int i = 0; (i < Settings.Count); i++) {
                    if (!Settings[i].IsConfigured())
                        return false;
                }
                return true;
            }

            return bReturn;
        }

        public int TaskID {
            get {
                return _lngTaskID;
            }
        }

        public int TaskTypeID {
            get {
                return _lngTaskTypeID;
            }
        }

        public ITaskBase TaskObject {
            get {                
                return _objTask as ITaskBase;
            }
        }

        public string TaskClass {
            get {
                return _strTaskClass;
            }
            // On any load failure the class name is cleared, the object is dropped and the task is
            // disabled through the Enabled setter.
            set {                
                //Try to load the type specified by the string value
                try {
                    LoadType(value);
                    _strTaskClass = value;
                } catch (Exception) {
                    _objTask = null;
                    Enabled = false;
                    _strTaskClass = "";
                }
            }
        }

        public DateTime StartDate {
            get {
                return _dtmStartDate;
            }
            // A new start date also becomes the next run time. For a task with an ID other than
            // Basic.IDNull, the run counter is zeroed and Save is flagged to store that.
            set {
                _dtmStartDate = value;
                _dtmNextDate = value;
                if (_lngTaskID != Basic.IDNull) {
                    _blnExeCountReset = true;
                    _lngExeCount = 0;
                }
            }
        }

        public DateTime NextDate {
            get {
                return _dtmNextDate;
            }
            set {
                _dtmNextDate = value;
            }
        }

        public DateTime LastDate {
            get {
                return _vntLastDate;
            }
        }


        public string TaskStatus {
            get {
                // Read from the database on every access rather than cached; TaskStatus and
                // StatusDetails each run their own query.
                return Connection.GetSingleDBValueNZString("SELECT TaskStatus FROM VWTasks WHERE TaskID=" + _lngTaskID.ToString());
            }
        }

        public string StatusDetails {
            get {
                return Connection.GetSingleDBValueNZString("SELECT StatusDetails FROM VWTasks  WHERE TaskID=" + _lngTaskID.ToString());
            }
        }

        public int ExeCount {
            get {
                return _lngExeCount;
            }
        }

        public bool Enabled {
            get {
                return _blnEnabled;
            }
            // Update rights are checked even when disabling. Enabling needs a loaded task object,
            // and for a saved task the change is written at once through EnableTask, outside Save.
            set {
                Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.UPDATE);
                if (TaskObject != null || value == false) {
                    _blnEnabled = value;
                    if (_lngTaskID > 0) {
                        EnableTask();
                    }
                } else {
                    throw new ApplicationException("Task cannot be enabled.  Verify that the task DLL has been installed properly.");
                }
            }
        }

        public CoVWTaskDetails Settings {
            get {
                return _objSettings;
            }
        }

        /// <summary>
        /// Returns the first unit that equals exactly 1, checked in the order Hours, Days, Weeks,
        /// Months, LastDayOfMonth. Any other value, such as Days = 2, gives Unscheduled even though
        /// RecurrenceNumber is 2.
        /// </summary>
        public string TaskFrequency {
            get {
                if (Hours == 1) {
                    return "Hourly";
                } else if (Days == 1) {
                    return "Daily";
                } else if (Weeks == 1) {
                    return "Weekly";
                } else if (Months == 1) {
                    return "Monthly";                
                } else if (LastDayOfMonth == 1) {
                    return "Last day of month";
                }

                return UNSCHEDULED;
            }
        }

        public string strLastDate {
            get {
                if (Basic.IsDateNull(_vntLastDate)) {
                    return NEVER;
                } else {
                    return LastDate.ToString("MM/dd/yyyy hh:mm tt");
                }
            }
        }

        public string strNextDate {
            get {
                // A disabled task shows DISABLED whatever its schedule.
                if (!Enabled)
                    return DISABLED;

                // A task that repeats with unit values other than 1 is labeled Unscheduled by
                // TaskFrequency and so shows NEVER here.
                if (TaskFrequency != UNSCHEDULED) {   
                    return NextDate.ToString("MM/dd/yyyy hh:mm tt");
                } else {
                    return NEVER;
                }
            }
        }

        /// <summary>
        /// Override any recurring task schedule
        /// </summary>
        public bool get_ShouldRunNow(DateTime dtmClientDate) {
            // The listed classes run whenever they are enabled, regardless of dates or counts. The
            // auto-invoice class does so only when its ProcessOnlyRT parameter is true, and that
            // lookup happens only when the class matches because && short-circuits.
            bool bReturn = false;

            //Special case override for Agent tasks that must always be scheduled (for shrink wrap out-of-the-box tasks)
            if (Enabled && _strTaskClass == "AutoTask.clsSendeInfoRequestedInvoices") {
                bReturn = true;
            }
            if (Enabled && _strTaskClass == "AutoTask.clsEmailNotifications") {
                bReturn = true;
            }
            if (Enabled && _strTaskClass == "AutoTask.clsTestFax") {
                bReturn = true;
            }
            if (Enabled && _strTaskClass == "AutoTask.clsAutoInvoiceServiceCalls" && Settings["ProcessOnlyRT"].ParamValueBool) {
                //Only override for the recurring service call fee invoicing run, not other parameter combinations in this agent task
                bReturn = true;
            }

            //Typical behavior (no schedule override)
            if (Enabled && (TaskFrequency != UNSCHEDULED || RecurrenceNumber > 0)) {
                // Example: with ExeMax 5 and ExeCount 5 the task does not run, and with ExeMax 0
                // the count is not checked.
                if ((ExeMax == 0) || ExeCount < ExeMax) {
                    if (NextDate <= dtmClientDate) {
                        // The end date is exclusive: a client date equal to EndDate does not run.
                        if (Basic.IsDateNull(EndDate) || dtmClientDate < Convert.ToDateTime(EndDate)) {
                            bReturn = true;
                        }
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Checks rights, trims and validates the name, and lets PreSaveParams adjust parameters.
        /// It then gathers the column values, applies any custom schedule, and inside one
        /// transaction inserts or updates the row, rewrites the parameters and calls PostSaveTask.
        /// </summary>
        public void Save() {
            bool blnBegunHere = false;
            int iCounter = 0;

            try {
                if (_lngTaskID == 0) {
                    Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.INSERT);
                } else {
                    Core.CheckRights("VWTasks", Core.CO_RIGHTS_ENUM.UPDATE);
                }

                //Validate the task name
                TaskName = TaskName.Trim();
                FieldValidation.TaskNameValidate(TaskName, this);
                
                //Task-specific control over params.  Some tasks override params...
                if (_objTask is ITaskBase) {
                    ((ITaskBase)_objTask).PreSaveParams(this);
                }

                //Create task, or update if _lngTaskID exists
                SQLStatement sqlSt = new SQLStatement();
                sqlSt.Reset("VWTasks");
                sqlSt.addString("TaskName", TaskName);
                sqlSt.addString("TaskClass", TaskClass);
                sqlSt.addString("AssignedEngine", AssignedEngine);
                sqlSt.addString("AssignedUser", AssignedUser);                
                sqlSt.addBool("Enabled", Enabled);
                sqlSt.addString("UpdatorID", Common.AppUserName);

                if (_objTask is ICustomSchedule) {
                    //Some tasks do not use the default calendar based schedule, or redefine it.
                    ICustomSchedule sch = (ICustomSchedule)_objTask;

                    // For a new task, a schedule override starts now with no cap and no end date.
                    // If the override leaves NextDate before the start, NextDate is moved to the
                    // start and advanced by CalcNextRunTime, which calls OverrideSchedule again.
                    if (sch.WillOverrideSchedule(this)) {
                        if ((_lngTaskID == 0)) {
                            _dtmStartDate = System.DateTime.Now;
                            ExeMax = 0;
                            EndDate = Basic.DateNull;
                        }
                        sch.OverrideSchedule(this);

                        if (_dtmNextDate < _dtmStartDate) {
                            _dtmNextDate = _dtmStartDate;
                            CalcNextRunTime();
                        }
                    }
                }                
                
                if (ResetLastFailDateOnSave) {
                    sqlSt.addDateTime("LastFailDate", new DateTime(1900,1,1)); //Reset last error date
                }

                // The schedule columns are added after the override so they capture the values it
                // changed.
                sqlSt.addInt("Seconds", Seconds);
                sqlSt.addInt("Minutes", Minutes);
                sqlSt.addInt("Hours", Hours);
                sqlSt.addInt("Days", Days);
                sqlSt.addInt("Weeks", Weeks);
                sqlSt.addInt("Months", Months);
                sqlSt.addInt("LastDayOfMonth", LastDayOfMonth);
                sqlSt.addInt("DaysOfWeek", bfDaysOfWeek); //BitField
                sqlSt.addDateTime("StartDate", StartDate);
                sqlSt.addDateTime("NextDate", NextDate);
                sqlSt.addZNDateTime("EndDate", EndDate);
                sqlSt.addInt("ExeMax", ExeMax);

                Connection.BeginTrans(CoVWTask.ME_NAME + ".Save", ref blnBegunHere);
                if (_lngTaskID == 0) {
                    // A new ID is taken from the counter table inside the transaction.
                    iCounter = Core.GetCounter("VWTasks", "TaskID");
                    sqlSt.addInt("TaskID", iCounter);
                    sqlSt.addInt("TaskTypeID", _lngTaskTypeID);
                    sqlSt.addString("CreatorID", Common.AppUserName);
                    Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.INSERT, false);
                } else {
                    iCounter = _lngTaskID;
                    if (_blnExeCountReset) {
                        sqlSt.addInt("ExeCount", 0); //Reset counter if a startdate has changed                            
                    }
                    // Added as prepared text so the database's getdate() supplies the update time
                    // instead of a quoted value.
                    sqlSt.addPreparedString("LastUpdate", "getdate()");
                    sqlSt.Where.Append("TaskID = " + iCounter.ToString());
                    Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.UPDATE);
                }

                //Store task-specific settings (params)
                if (_objSettings != null) {
                    // All stored parameters are deleted and then written again for this ID, inside
                    // the same transaction.
                    Connection.Execute("DELETE FROM VWTaskDetailsEx WHERE TaskID = " + iCounter.ToString());
                    _objSettings.Store(iCounter);
                }

                // Computed before _lngTaskID is overwritten, so PostSaveTask can tell an insert
                // from an update.
                bool blnNew = _lngTaskID == Basic.IDNull;
                _lngTaskID = iCounter;

                //Task-specific control over params.  Some tasks override params...
                if (_objTask is ITaskBase) {
                    ((ITaskBase)_objTask).PostSaveTask(this, blnNew);
                }

                Connection.CommitTrans(CoVWTask.ME_NAME + ".Save", ref blnBegunHere);                
                // Cleared only after the commit, so a failed save keeps the pending counter reset
                // for the next attempt.
                _blnExeCountReset = false;
            } catch (Exception ee) {
                Connection.RollbackTrans(CoVWTask.ME_NAME + ".Save", blnBegunHere);
                throw Utils.ReissuedException(ee);
            }
        }

        /// <summary>
        /// Advances NextDate in memory, then stores the run start as LastDate together with the new
        /// NextDate, ExeCount + 1 and cleared StatusDetails. The in-memory count and last date
        /// change only after the update succeeds.
        /// </summary>
        public void PostSuccessfulRun(DateTime dtmRunStartDate) {            
            bool blnBegunHere = false;
            
            try {
                if (_lngTaskID > 0) {
                    Connection.BeginTrans(CoVWTask.ME_NAME + ".PostSuccessfulRun", ref blnBegunHere);

                    CalcNextRunTime();

                    SQLString sqlStr = new SQLString();
                    sqlStr.Append(@"UPDATE VWTasks SET 
                                    LastDate = [@dtmRunStartDate],
                                    NextDate = [@NextDate],
                                    ExeCount = [@ExeCount],
                                    StatusDetails = ''
                                WHERE TaskID = [@TaskID]");
                    int iExeCount = ExeCount + 1;
                    sqlStr.addDateTime("@dtmRunStartDate", dtmRunStartDate);
                    sqlStr.addDateTime("@NextDate", NextDate);
                    sqlStr.addInt("@ExeCount", iExeCount);
                    sqlStr.addInt("@TaskID", _lngTaskID);

                    Connection.ExecuteSQLString(sqlStr);           
                    _lngExeCount = iExeCount;
                    _vntLastDate = dtmRunStartDate;

                    Connection.CommitTrans(CoVWTask.ME_NAME + ".PostSuccessfulRun", ref blnBegunHere);
                } else {
                    // Thrown inside the try, so it passes through the rollback, which has nothing
                    // to undo, and is reissued.
                    throw new InformationalException("Tasks must be saved before runs can be recorded.");
                }
            } catch (Exception ee) {
                Connection.RollbackTrans(CoVWTask.ME_NAME + ".PostSuccessfulRun", blnBegunHere);
                throw Utils.ReissuedException(ee);
            }
        }

        /// <summary>
        /// Stores the database's current time as LastFailDate and the exception message as
        /// StatusDetails. An unsaved task is skipped without error, and errors while recording go
        /// to Trace and are not rethrown.
        /// </summary>
        public void PostNOTSuccessfulRun(Exception ex) {
            //Note: cannot connect or report errors via Task.ExceptionLog as the connection could potentially be lost when needed here.
            bool blnBegunHere = false;
            try {
                if (_lngTaskID > 0) {
                    Connection.BeginTrans(CoVWTask.ME_NAME + ".PostNOTSuccessfulRun", ref blnBegunHere);

                    SQLString sqlStr = new SQLString();
                    sqlStr.Append(@"UPDATE VWTasks SET 
                                    LastFailDate = GETDATE(),
                                    StatusDetails = [@Details]
                                WHERE TaskID = [@TaskID]");
                    sqlStr.addString("@Details", ex.Message);
                    sqlStr.addInt("@TaskID", _lngTaskID);

                    Connection.ExecuteSQLString(sqlStr);           

                    Connection.CommitTrans(CoVWTask.ME_NAME + ".PostNOTSuccessfulRun", ref blnBegunHere);
                }
            } catch (Exception e) {
                Connection.RollbackTrans(CoVWTask.ME_NAME + ".PostNOTSuccessfulRun", blnBegunHere);
                Trace.WriteLine("Error occurred while recording prior error to agent task table.  The recording error is: " + e.ToString());
            }
        }
        
        /// <summary>
        /// First lets a custom schedule adjust the fields. If the task repeats, it then moves
        /// NextDate forward until it is no longer in the past, keeping its time of day.
        /// </summary>
        private void CalcNextRunTime() {
            if (TaskObject is ICustomSchedule) {
                //Some tasks do not use the default calendar based schedule, or redefine it.
                ((ICustomSchedule)TaskObject).OverrideSchedule(this);
            }

            if (RecurrenceNumber > 0) {
                if (TaskFrequency == "Weekly") {
                    if (bfDaysOfWeek > 0) {
                        // Steps one day at a time until the date is not past and falls on a
                        // selected day. For example, from last Monday 9:00 with Monday and
                        // Wednesday selected (bits 2 + 8 = 10), at Tuesday 10:00 it stops at
                        // Wednesday 9:00 this week.
                        while (NextDate < System.DateTime.Now || !(isDaySelected((DaysOfWeek)Enum.Parse(typeof(DaysOfWeek), NextDate.DayOfWeek.ToString(), true)))) {
                            _dtmNextDate = NextDate.AddDays(1);
                        }
                    } else {
                        _dtmNextDate = DateTime.Parse("1-1-1900"); //This indicates there are no days of the week specified for a weekly frequency
                    }
                } else if (TaskFrequency == "Last day of month" || TaskFrequency == "LastDayOfMonth") {
                    // Each pass hands the day after NextDate to DateUtils.CalculateLastDayOfMonth,
                    // so the date keeps moving past the current date.
                    while (NextDate < System.DateTime.Now) {
                        _dtmNextDate = DateUtils.CalculateLastDayOfMonth(NextDate.AddDays(1));
                    }
                    return;
                } else {
                    //Everything else added together...
                    while (NextDate < System.DateTime.Now) {
                        // One pass adds all units together. For example, Days = 1 and Hours = 6
                        // advance 30 hours per pass, repeated until NextDate is not past, so
                        // missed runs are skipped rather than replayed.
                        _dtmNextDate = NextDate.AddMonths(Months);
                        _dtmNextDate = NextDate.AddDays((Weeks * 7));
                        _dtmNextDate = NextDate.AddDays(Days);
                        _dtmNextDate = NextDate.AddHours(Hours);
                        _dtmNextDate = NextDate.AddMinutes(Minutes);
                        _dtmNextDate = NextDate.AddSeconds(Seconds);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the Enabled column, immediately and outside any Save transaction.
        /// </summary>
        private void EnableTask() {
            Connection.Execute(@"UPDATE VWTasks SET
                " + "Enabled" + @" = " + ((Enabled == true) ? 1 : 0).ToString() + @"
                WHERE TaskID = " + _lngTaskID.ToString());
        }

        public bool isDaySelected(DaysOfWeek theDay) {
            return isDaySelected(theDay, bfDaysOfWeek);
        }

        /// <summary>
        /// Tests bit 2 to the power of the day. For example, Wednesday (3) gives 8, and 10 &amp; 8
        /// = 8, so it is selected. The parameter shadows the field, so the value passed in is the
        /// one used.
        /// </summary>
        public bool isDaySelected(DaysOfWeek theDay, int bfDaysOfWeek) {
            int lngVal = (int)Math.Pow(2, (int)theDay);
            return ((lngVal & bfDaysOfWeek) == lngVal);
        }
        
        #region AvailableTask programmatic classes, classes defining all available Agent tasks
        /// <summary>
        /// One row of VWTaskTypes with its category, as exposed by AvailableTasks.
        /// </summary>
        public class AvailableTaskInfo {
            public int TaskTypeID;
            public string TaskCategory;
            public string TaskType;
            public string TaskDescription;
            public string TaskClass;
        }

        /// <summary>
        /// Shared by all instances; filled on the first read of AvailableTasks and reused
        /// afterward.
        /// </summary>
        private static List<AvailableTaskInfo> _colAvailableTasks;
        public static List<AvailableTaskInfo> AvailableTasks {
            get {
                LoadAvailableTasks(false);
                return _colAvailableTasks;
            }
        }

        /// <summary>
        /// The first call creates and fills the list. Later calls return at once unless bReload is
        /// true, which clears and queries again.
        /// </summary>
        public static void LoadAvailableTasks(bool bReload) {
            if (_colAvailableTasks == null) {
                _colAvailableTasks = new List<AvailableTaskInfo>();
            } else if (bReload) {
                _colAvailableTasks.Clear();
            } else {
                //List previously loaded
                return;
            }

            Results rs;
            if (Connection.ExecuteSQLStringWithRs(new SQLString(@"
                SELECT tt.*, tc.Category
                FROM VWTaskTypes tt
	            INNER JOIN VWTaskCategories tc ON tc.TaskCategoryID = tt.TaskCategoryID
                ORDER BY tt.TaskType"), out rs)) {

                while (rs.HasMoreRecords()) {                    
                    AvailableTaskInfo availableTask = new AvailableTaskInfo();

                    availableTask.TaskTypeID = rs.FieldValueInt("TaskTypeID");                
                    // Category, type and description are looked up as string resources under
                    // ME_NAME; the class name is stored as is.
                    availableTask.TaskCategory = Strings.StringGet(ME_NAME, rs.FieldValueString("Category"));
                    availableTask.TaskClass = rs.FieldValueString("ClassName");
                    availableTask.TaskType = Strings.StringGet(ME_NAME, rs.FieldValueString("TaskType"));
                    availableTask.TaskDescription = Strings.StringGet(ME_NAME, rs.FieldValueString("Description"));

                    _colAvailableTasks.Add(availableTask);
                    rs.MoveNext();
                }
            }
        }
        #endregion AvailableTask programmatic classes, classes defining all available Agent tasks
    }
}
