/*
 * Logs a user in for an add-in host and then opens the add-in's screen. InitAndShowScreen is the
 * entry point: it wires up error reporting, calls Init, then either shows a screen through
 * MainForm or, in probe mode, only reports to the console, and it ends with EAShutDown whether or
 * not that work succeeds. Init runs a fixed sequence: get SQL passwords and a lease from JalviVio,
 * open the system database, resolve and switch to the company database, check version
 * compatibility, validate the user's password and branch rights, then load shared state such as
 * tax flags and the report module. Most results are stored in the static DG.Environment.Common
 * settings, and later steps read them back, so the order of calls matters. Disconnect, reached
 * directly or through Dispose and the finalizer, removes the JalviVio connection instance and
 * closes any open database connections.
 */
#pragma warning disable IDE0060 //Remove Unused Parameters

using System;
using System.Runtime.InteropServices;

namespace eaAddIns;

/// <summary>
/// The fixed GUID gives COM clients a stable class ID, and ClassInterfaceType.None means no class
/// interface is generated for this type.
/// </summary>
[Guid("118362ED-2C2B-47ce-AF94-02185DB2C6DA")]
[ClassInterface(ClassInterfaceType.None), ComVisible(true)]
// ReSharper disable once InconsistentNaming
public class CoAddIn {

    #region [ Declarations ]

    //Const

    private const string ME_NAME = "CoAddIn";

    #endregion

    #region [ IDisposable ]

    /// <summary>
    /// Standard dispose pattern: Disconnect runs once here, and SuppressFinalize stops the
    /// finalizer from running it a second time.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs only if Dispose was never called, so the connections are still released when the object
    /// is collected.
    /// </summary>
    ~CoAddIn() { Dispose(false); }

    /// <summary>
    /// The disposing flag is ignored, so explicit disposal and finalization both perform the same
    /// static Disconnect.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        Disconnect();
    }

    #endregion

    #region [ Core ]

    /// <summary>
    /// Runs the whole login sequence and fills DG.Environment.Common for the rest of the
    /// application. Any failure, including the typed company, version, user and branch exceptions
    /// raised below, reaches the caller as an ApplicationException with the original as its inner
    /// exception.
    /// </summary>
    public static bool Init(DG.Utils.UI.Logon.clsLogonProfile oProfile)
    {
        try
        {
            // Filled by ValidateUserLogin with the user's display name, which is later stored as
            // AppFullUserName.
            var sReturn = "";
            var sDatabaseVersion = "";
            var isBranchMode = false;

            //Force Mainframe
            DG.Environment.Common.ApplicationID = 0;

            //Setup DGClientInstance. This makes it possible to communication with the JalviVio COM+ (Microsoft Transaction Server)
            DG.Utils.Net.DGClient.Instance.CreateConnectionInstance(DG.Environment.Common.ApplicationID
                , DG.Environment.Common.ExecutingAppClientRef(DG.DB.Utils.Core.SyncUpdateRevision)
                , oProfile.JalviVio
                , oProfile.JalviVioPort
                , oProfile.SQLServer
                , oProfile.CurrentUser
                , oProfile.Company);

            //Get Execution and Read Only Passwords on the JalviVio
            var sCoSystemSqlExecutePassword = string.Empty;
            var sCoSystemSqlReadPassword = string.Empty;
            var lLeaseID = 0;
            // A forced lease ID of 0 makes ConnectToJalviVio take its normal Connect path. It
            // fills both passwords and the lease ID, or throws if the server does not answer Hello
            // or refuses the connection.
            ConnectToJalviVio(DG.Environment.Common.ApplicationID, 0, ref sCoSystemSqlExecutePassword, ref sCoSystemSqlReadPassword, ref lLeaseID);

            //Open Database
            if (!DG.DB.Connection.IsOpen())
            {
                // These credentials and server details are stored only when no connection is open
                // yet, so an existing connection keeps its earlier settings.
                DG.Environment.Common.SqlUserName = DG.Environment.Common.DEFAULTSQLEXECUSERNAME;
                DG.Environment.Common.SqlPassword = sCoSystemSqlExecutePassword;
                DG.Environment.Common.SqlReadUserName = DG.Environment.Common.DEFAULTSQLREADUSERNAME;
                DG.Environment.Common.SqlReadPassword = sCoSystemSqlReadPassword;
                DG.Environment.Common.SqlServerName = oProfile.SQLServer;

                //Store JalviVio info
                DG.Environment.Common.JalviVio = oProfile.JalviVio;
                DG.Environment.Common.JalviVioPort = oProfile.JalviVioPort;
                // The lease ID from JalviVio is kept with the server and port so that later code
                // can reach the same lease.
                DG.Environment.Common.LeaseID = lLeaseID;

                // Connects to the system database first. The company database is not known until
                // GetCompanyInformation has run against this connection.
                DG.DB.Connection.OpenConnection(oProfile.SQLServer
                    , DG.Environment.Common.SystemDatabaseName
                    , DG.Environment.Common.SqlUserName
                    , DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType
                        , sCoSystemSqlExecutePassword, DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), false)
                    , DG.Environment.Common.ExecutingAppName);
            }

            //Store UserInformation
            DG.Environment.Common.AppUserName = oProfile.CurrentUser;
            // AppUserName, set just above, must be in place before ValidateUserLogin runs, because
            // that method looks up the protected password value by AppUserName rather than by its
            // own user ID argument.
            DG.Environment.Common.AppPassword = oProfile.CurrentUserPwd;
            DG.Environment.Common.Company = oProfile.Company;

            //Switch Database
            try
            {
                // Runs while the connection is still on the system database, which is why its
                // queries use fully qualified names. A failure in either the lookup or the switch
                // becomes an InvalidCompanyException.
                GetCompanyInformation();
                DG.DB.Connection.ChangeDatabase(DG.Environment.Common.CompanyDatabase, true);
            }
            catch (Exception compKeyException)
            {
                throw new DG.Exceptions.InvalidCompanyException(DG.Resources.Strings.StringGet(ME_NAME, "InvalidCompany"), compKeyException);
            }

            // Read after the switch to the company database. It is used later, together with
            // FilterBranchData, to decide whether branch rights are checked.
            isBranchMode = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cGL, "UseBranches");

            //Update vars from db
            sDatabaseVersion = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cCORE, "Version").Trim();
            // The trimmed version string is the value that the exemption test below compares.
            DG.Environment.Common.DBVersionString = sDatabaseVersion;
            // The NZ variant is used for the minor script version, presumably so that a missing
            // value does not fail the read.
            DG.Environment.Common.DBVersionScriptMinor = DG.DB.Utils.Core.NZGetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cCORE, "VersionScriptMinor");

            DG.Environment.Common.ExecutingAppVersionString(3);
            var clientVersion = DG.Environment.Common.ExecutingAppVersion;

            // Compares the running software version with the database through the
            // ApplicationVersionCheck component.
            var isCompatable = CheckCompatibility();

            // An incompatible result is tolerated only when the trimmed database version is
            // exactly "7.6.0" or "7.6.5". For example, an incompatible result with "7.6.5"
            // continues, but the same result with "7.6.4" throws.
            if (!isCompatable && sDatabaseVersion != "7.6.0" && sDatabaseVersion != "7.6.5")
            {
                throw new DG.Exceptions.InvalidVersionException("Software version does not match database version! \r\n" +
                                                                "The current software version is " + DG.Environment.Common.ExecutingAppVersionString(3) + " the database version is " + DG.Environment.Common.DBVersionString + ".");
            }

            // A false result covers a wrong password, an unknown or inactive user, and any
            // unexpected error inside the check. A required password change arrives as its own
            // exception instead.
            if (!ValidateUserLogin(oProfile.CurrentUser, oProfile.CurrentUserPwd, ref sReturn))
            {
                throw new DG.Exceptions.InvalidUserException(DG.Resources.Strings.StringGet(ME_NAME, "InvalidUserOrPassword"));
            }

            //Check User Rights for selected branch...
            try
            {
                var strBranchName = string.Empty;

                // Branch rights are checked only when both UseBranches and FilterBranchData are
                // enabled, so single-branch setups skip this step.
                if (isBranchMode && DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cGL, "FilterBranchData"))
                {
                    // The plain exception only serves to reach the catch below, which turns it and
                    // any lookup error into an InvalidBranchException.
                    if (!ValidateUserBranch(oProfile.CurrentUser, oProfile.BranchID, ref strBranchName))
                    { throw new Exception("InValidBranch"); }
                }
            }
            catch (Exception corightException)
            {
                throw new DG.Exceptions.InvalidBranchException(DG.Resources.Strings.StringGet(ME_NAME, "InvalidBranch"), corightException);
            }

            DG.Environment.Common.AppFullUserName = sReturn;
            // Runs only after the login and branch checks have passed, so the add-in connection
            // never opens for a rejected user.
            DG.EA.BL.CoConnection.Instance.InitOpen();

            //Enter HKLM in registry
            DG.DB.Utils.Core.InsertRegKey(DG.DB.Utils.Core.REG_KEY.HKLM, "Users\\" + oProfile.CurrentUser);

            //Init ErrMod
            DG.Utils.ErrMod.Init(DG.Utils.ErrMod.GetClientInfo(true), DG.DB.Utils.General.GetServerDate());

            // Clearing before adding keeps repeated Init calls from stacking several ShDialogs
            // factories.
            DG.Utils.UI.FormManager.ClearAlternateFormFactories();
            DG.Utils.UI.FormManager.AddAlternateFormFactory(new ShDialogs());

            // Tax flags are loaded once here into the shared CoMain field for later use.
            CoMain.g_oTaxFlags = new DG.EA.BL.CoSHTaxFlags();
            CoMain.g_oTaxFlags.Load();

            InitConnections();
            return true;
        }
        catch (Exception err)
        {
            // Wraps the exception a second time. The message includes the full text of the inner
            // exception, including its stack trace.
            throw new ApplicationException("Failed to Init: " + err, err);
        }
    }

    /// <summary>
    /// Initiate connection to RPF
    /// </summary>
    public static void InitConnections()
    {
        //Create and Initialize Datamodule
        CoMain.g_rptrpf = new RPF.CoReportRPF();
        // Both the add-in's CoMain and the RPF module's CoMain point at the same report instance,
        // so they share one report module.
        RPF.CoMain.g_rptrpf = CoMain.g_rptrpf;
    }
    //END InitConnections ----------------------------------------------------------------

    /// <summary>
    /// This function will issue Hello and Connect calls to jalvivio.tlb
    /// </summary>
    /// <param name="iApplicationID">The Application id</param>
    /// <param name="lForcedUserLeaseID">+ If you wish to force the userleaseid you should pass in that id, set this to 0 to obtain a lease id normally</param>
    /// <param name="sExecPwd">Returns the execute password</param>
    /// <param name="sReadOnlyPwd">Returns the query/read only password</param>
    /// <param name="lLeaseID">Returns the lease id of the user lease</param>
    private static bool ConnectToJalviVio(int iApplicationID, int lForcedUserLeaseID, ref string sExecPwd, ref string sReadOnlyPwd, ref int lLeaseID)
    {
        // Returns true or throws a GeneralException carrying the server's last error. Init
        // discards the return value and depends on the exception instead.
        var bInit = false;
        var ret = false;
        _ = string.Empty;

        if (DG.Utils.Net.DGClient.Instance.Connection.Hello(ref ret))
        {
            var iMajorVersion = DG.Environment.Common.ExecutingAppVersion.Major;
            var iMinorVersion = DG.Environment.Common.ExecutingAppVersion.Minor;

            // A positive forced lease ID takes control of that existing lease. Zero or a negative
            // value requests a new lease, reporting the client's major and minor version.
            if (lForcedUserLeaseID > 0)
            { bInit = DG.Utils.Net.DGClient.Instance.Connection.ControlLease(iApplicationID, lForcedUserLeaseID); }
            else
            { bInit = DG.Utils.Net.DGClient.Instance.Connection.Connect(iApplicationID, iMajorVersion, iMinorVersion); }

            // The passwords and lease ID are read only after a successful Connect or ControlLease,
            // and they come back through the ref parameters.
            if (bInit)
            {
                DG.Utils.Net.DGClient.Instance.Connection.GetInfo(ref sExecPwd, ref sReadOnlyPwd);
                lLeaseID = DG.Utils.Net.DGClient.Instance.Connection.GetLeaseID();
            }
            else
            { throw new DG.Exceptions.GeneralException(DG.Utils.Net.DGClient.Instance.Connection.GetLastError()); }
        }
        else { throw new DG.Exceptions.GeneralException(DG.Utils.Net.DGClient.Instance.Connection.GetLastError()); }

        return bInit;
    }

    /// <summary>
    /// Resolves the company set in DG.Environment.Common.Company to its database name and type,
    /// then reads the external name of that company's main branch. Both queries use
    /// database-qualified names because they run before the switch to the company database.
    /// </summary>
    private static void GetCompanyInformation()
    {
        var sSQL = string.Empty;
        DG.DB.Results rs = null;

        //Get DB Name and Info
        var sSQLCompany = new DG.DB.SQLString();
        sSQLCompany.Append("SELECT c.DBName, c.DBTypeID, t.DBType "
             + "FROM CoSystem..CoCompanies c "
             + "INNER JOIN CoSystem..CoDBTypes t ON t.DBTypeID = c.DBTypeID "
             + "WHERE c.CompanyID = [@CompanyID]");
        sSQLCompany.addString("@CompanyID", DG.Environment.Common.Company);

        // If no row matches, CompanyDatabase and the related fields keep their previous values,
        // and the branch query below then runs against that database name.
        if (DG.DB.Connection.ExecuteSQLStringWithRs(sSQLCompany, out rs))
        {
            DG.Environment.Common.CompanyDatabase = rs.FieldValueString("DBName");
            DG.Environment.Common.CompanyDatabaseTypeID = rs.FieldValueInt("DBTypeID");
            DG.Environment.Common.CompanyDatabaseType = rs.FieldValueString("DBType");
        }
        DG.DB.Connection.CloseResults(rs);

        //Get Company/HQ Name
        sSQL = "SELECT BranchNameExternal FROM " + DG.Environment.Common.CompanyDatabase.Replace("'", "''") + "..GLBranches WHERE MainBranch = 1";

        // Reads the branch flagged MainBranch = 1. With no such branch, CompanyName is left
        // unchanged.
        if (DG.DB.Connection.GetResults(sSQL, out rs))
        {
            DG.Environment.Common.CompanyName = rs.FieldValueString("BranchNameExternal");
        }
        DG.DB.Connection.CloseResults(rs);
    }

    /// <summary>
    /// Returns true only when an active user with this ID exists and the password matches the
    /// stored protected value. On success it writes the display name into sUserName.
    /// </summary>
    private static bool ValidateUserLogin(string sUserID, string sPassword, ref string sUserName)
    {
        var bReturn = false;
        DG.DB.Results rs = null;

        // A required password change is re-raised through ReissuedException so the caller can
        // prompt for a change. Every other exception is swallowed and reported as false.
        try
        {
            var sSQLString = new DG.DB.SQLString();
            sSQLString.Append("\r\nSELECT \r\n"
                            + "    UserID, \r\n"
                            + "    UserName, \r\n"
                            + "    RequireStrongPassword,     \r\n"
                            + "    RequireLoginPasswordChange, \r\n"
                            + "    PasswordExpirationDate,\r\n"
                            + "    GETDATE() AS Now,\r\n"
                            + "    Active \r\n"
                            + "FROM CoUsers \r\n"
                            + "WHERE Active=1 AND UserID = [@UserID]");

            // The ID is trimmed here, but the later "admin" comparison uses the untrimmed value.
            sSQLString.addString("@UserID", sUserID.Trim());

            if (DG.DB.Connection.ExecuteSQLStringWithRs(sSQLString, out rs))
            {
                // The stored value and the context are looked up by AppUserName and the executing
                // application name, and TestValue checks the supplied password against them.
                var luv = DG.DB.Utils.DGProtectedData.Instance.Get(DG.DB.Utils.DGProtectedDataValue.enmCategory.UserPass, DG.Environment.Common.AppUserName);
                var ctx = DG.DB.Utils.DGProtectedData.ParseContext(DG.Environment.Common.ExecutingAppName);

                if (DG.DB.Utils.DGProtectedData.Instance.TestValue(ctx, DG.Environment.Common.AppUserName, luv, sPassword))
                {
                    sUserName = rs.FieldValueString("UserName").Trim();
                    bReturn = true;

                    var requireChange = rs.NZFieldValueBool("RequireLoginPasswordChange");
                    var passwordExpirationDate = rs.NZFieldValueDateTime("PasswordExpirationDate");
                    // Now is the database server's clock, so expiry is judged by server time and
                    // not by the client's time.
                    var now = rs.NZFieldValueDateTime("Now");

                    var requireStrongPassword = rs.NZFieldValueBool("RequireStrongPassword") || DG.DB.Utils.Core.SystemRequiresStrongPassword;
                    
                    // A change is required when the row flags it, when a non-null expiry date has
                    // been reached, or when a strong password is required and the password fails
                    // ValidatePwd. The "admin" user with an empty password is exempt from the
                    // strength test only. For example, "Admin" with an empty password under a
                    // strong-password rule passes, while "admin" with "abc" is tested.
                    if (requireChange || (!DG.DB.Utils.Basic.IsDateNull(passwordExpirationDate) && (passwordExpirationDate <= now))
                        || (requireStrongPassword && (sUserID.ToLower() != "admin" || sPassword.Length != 0) && (!DG.Utils.PasswordUtils.ValidatePwd(sPassword))))
                    { throw new DG.Exceptions.UserPasswordChangeRequiredException(DG.Resources.Strings.MessageStringGet(ME_NAME, "PasswordChangeRequired")); }
                }
            }

            // Reached on the normal path whether or not a row or match was found, so the result
            // set is closed before returning.
            DG.DB.Connection.CloseResults(rs);

            return bReturn;
        }
        catch (DG.Exceptions.UserPasswordChangeRequiredException pwdex)
        { throw DG.Exceptions.Utils.ReissuedException(pwdex); }
        catch
        { return false; }
    }

    /// <summary>
    /// Re-Encrypt password with new encryption type
    /// </summary>
    /// <param name="sUserID"></param>
    /// <param name="sPassword"></param>
    private static void UpdateUserPassEncType(string sUserID, string sPassword)
    {
        // The password is encrypted with the current encryption type, using the upper-cased user
        // ID as the key. The same type is written to EncType so the two stay consistent.
        sPassword = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, sPassword, sUserID.ToUpper(), true);

        var s = new DG.DB.SQLStatement();
        s.Reset("CoUsers");
        s.addString("Password", sPassword);
        s.addInt("EncType", DG.Environment.Common.CurrentEncType);
        // Only the active row for this user ID is updated, and an inactive user is left unchanged.
        s.Where.Append("Active = 1 AND UserID = [@UserID]");
        s.Where.addString("@UserID", sUserID);

        DG.DB.Connection.ExecuteStatement(s, DG.DB.SQLStatement.StatementType.cUpdate);
    }

    /// <summary>
    /// Validate user branch access, if any branch rights exist for user.
    /// </summary>
    /// <param name="sAppUserID"></param>
    /// <param name="lBranchID"></param>
    /// <param name="sBranchName"></param>
    private static bool ValidateUserBranch(string sAppUserID, int lBranchID, ref string sBranchName)
    {
        // Returns true when the user may work in the branch, and also returns the branch's name
        // when the branch exists. A negative branch ID means all branches, and "ADMIN" in any case
        // bypasses the check.
        var bResult = false;

        try
        {
            bResult = false;
            DG.DB.Results rs = null;

            //If all branches, skip validation
            if (lBranchID < 0 || sAppUserID.ToUpper() == "ADMIN")
            { bResult = true; }
            else
            {

                var sSrc = new DG.DB.SQLString();
                // The left join yields one row per matching branch, with HasRights 1 only when
                // CoUserBranches links this user to it. An unknown branch ID yields no row, so the
                // result stays false.
                sSrc.Append("SELECT CAST((CASE WHEN u.BranchID IS NULL THEN 0 ELSE 1 END) AS BIT) [HasRights], b.BranchName " +
                                               "FROM GLBranches b " +
                                               "LEFT JOIN ( " +
                                               "    SELECT BranchID " +
                                               "    FROM CoUserBranches " +
                                               "    WHERE UserID = [@UserID] AND BranchID = [@BranchID] " +
                                               ") u ON b.BranchID = u.BranchID " +
                                               "WHERE b.BranchID = [@BranchID] ");

                sSrc.addString("@UserID", sAppUserID);
                sSrc.addInt("@BranchID", lBranchID);

                if (DG.DB.Connection.ExecuteSQLStringWithRs(sSrc, out rs))
                {
                    // A branch that exists but is not assigned to the user returns false, but the
                    // branch name is still filled in.
                    bResult = rs.FieldValueBool("HasRights");
                    sBranchName = rs.FieldValueString("BranchName");
                }
                DG.DB.Connection.CloseResults(rs);
                rs = null;
            }
        }

        catch
        { bResult = false; }

        return bResult;
    }

    /// <summary>
    /// Convenience overload that uses normal mode with no extra arguments.
    /// </summary>
    public static void InitAndShowScreen(DG.Utils.UI.Logon.clsLogonProfile oProfile, string sAddin, int iAddInID, int iSourceRecordID, int iFormID, string sAddInName) => InitAndShowScreen(oProfile, sAddin, iAddInID, iSourceRecordID, iFormID, sAddInName, false, null);

    /// <param name="oProfile"></param>
    /// <param name="sAddin"></param>
    /// <param name="iAddInID"></param>
    /// <param name="iSourceRecordID"></param>
    /// <param name="iFormID"></param>
    /// <param name="sAddInName"></param>
    /// <param name="bShowAllAddInsMode"></param>
    public static void InitAndShowScreen(DG.Utils.UI.Logon.clsLogonProfile oProfile, string sAddin, int iAddInID, int iSourceRecordID, int iFormID, string sAddInName,
     bool bShowAllAddInsMode, string[] MiscArgs)
    {
        //Error Handling
        DG.Utils.ErrMod.Init(false, null);
        // Error handlers are attached before Init, so errors raised during login reach
        // ErrMod_Error and the error form.
        DG.Utils.ErrMod.Error += ErrMod_Error;
        DG.Utils.ErrMod.MessageRelay += DG.Utils.UI.ErrForm.ErrMod_MessageRelay;
        DG.Utils.ErrMod.QuestionRelay += DG.Utils.UI.ErrForm.ErrMod_QuestionRelay;
        DG.Controls.DGControlErrors.Errors += DG.Utils.UI.ErrForm.DGControlErrors_Errors;

        // Registers the dialog factory before any screen is created.
        DG.Utils.UI.FormManager.Init(new ShDialogs());

        try
        {
            // In normal mode a failed login reaches the caller as an ApplicationException from the
            // catch below.
            if (!CoAddIn.Init(oProfile))
            {
                // "JalviVioProbe" as sAddin means probe mode. It reports to the console and never
                // shows a screen, and failures go to stderr instead of being thrown.
                if (sAddin == "JalviVioProbe")
                { Console.Error.WriteLine("Failed to init login to JalviVio."); }
                return;
            }

            if (sAddin == "JalviVioProbe")
            { Console.Out.WriteLine("Successfully logged in to JalviVio."); }
            else
            { CoAddIn.ShowScreen(iFormID, iAddInID, sAddin, iSourceRecordID, sAddInName, bShowAllAddInsMode, MiscArgs); }
        }
        catch (Exception exIniting)
        {
            // Probe mode writes the failure to stderr; every other mode rethrows it as an
            // ApplicationException.
            var errMessage = "Failed to Init: " + exIniting.ToString();
            if (sAddin == "JalviVioProbe")
            { Console.Error.WriteLine(errMessage); }
            else
            { throw new ApplicationException(errMessage, exIniting); }
        }
        finally
        { DG.DB.Utils.Core.EAShutDown(); }
    }


    /// <summary>
    /// Shorthand with no add-in name, not all-add-ins mode, and no extra arguments.
    /// </summary>
    public static bool ShowScreen(int iFormID, int iAddInID, string sAddin, int iSourceRecordID) =>
            CoAddIn.ShowScreen(iFormID, iAddInID, sAddin, iSourceRecordID, "", false, null);

    /// <param name="iFormID"></param>
    /// <param name="iAddInID"></param>
    /// <param name="sAddin"></param>
    /// <param name="iSourceRecordID"></param>
    /// <param name="sAddInName"></param>
    /// <param name="bShowAllAddIns"></param>
    public static bool ShowScreen(int iFormID, int iAddInID, string sAddin, int iSourceRecordID, string sAddInName, bool bShowAllAddIns, string[] MiscArgs)
    {
       // Stays false on the empty-add-in path, so that path always returns false, even when the
       // main form opens normally.
       var bSuccess = false;

        var oFrm = new MainForm();

        // Only the empty string opens the main add-in list. Any other value, including null, goes
        // to MainForm.ShowScreen.
        if (sAddin == "")
        { oFrm.InitAndShow(bShowAllAddIns); }
        else
        { bSuccess = oFrm.ShowScreen(sAddin, iAddInID, iSourceRecordID, iFormID, sAddInName, MiscArgs); }

        oFrm = null;

        return bSuccess;
    }

    /// <summary>
    /// Removes the JalviVio connection instance for the current ApplicationID first, then closes
    /// database connections only if one is open.
    /// </summary>
    public static void Disconnect()
    {
        DG.Utils.Net.DGClient.Instance.KillConnectionInstance(DG.Environment.Common.ApplicationID);

        if (DG.DB.Connection.IsOpen())
        { DG.DB.Connection.CloseConnections(); }
    }

    /// <param name="args"></param>
    private static void ErrMod_Error(DG.Utils.ErrMod.DGErrorEventArgs args)
    {
        try
        {
            // Adds the session keys to ErrMod.ExtraInfo the first time an error occurs.
            // SessionTransactions is always left empty here.
            if (!DG.Utils.ErrMod.ExtraInfo.ContainsKey("SessionActivity"))
            { DG.Utils.ErrMod.ExtraInfo.Add("SessionActivity", ""); }

            if (!DG.Utils.ErrMod.ExtraInfo.ContainsKey("SessionTransactions"))
            { DG.Utils.ErrMod.ExtraInfo.Add("SessionTransactions", ""); }

            // Records the number of rights checks from the cache as the measure of session
            // activity.
            DG.Utils.ErrMod.ExtraInfo["SessionActivity"] = DG.DB.Utils.Core.Cache.RightsCheckCount.ToString();
        }
        catch { /*Just trying to terminate us safely*/ }

        // Outside the try block, so the error form is still shown when collecting the extra
        // information fails.
        DG.Utils.UI.ErrForm.ErrMod_Error(args);
    }

    /// <summary>
    /// Determines validity of current landscape in terms of software and db integrity
    /// </summary>
    private static bool CheckCompatibility()
    {
        // Checks the running version against the application name cCONNEXCE, using a connection
        // string taken from the current database connection, and returns only the IsCompatible
        // flag.
        var compatibility = new ApplicationCompliance.ApplicationVersionCheck();
        var sConnection = DG.DB.Connection.GetInstance().GetConnectionString(null, null, null, null, null);
        return compatibility.CheckCompatibility(ApplicationCompliance.ApplicationVersionCheck.AppNames.cCONNEXCE, DG.Environment.Common.ExecutingAppVersion, sConnection).IsCompatible;
    }

    #endregion
}
