namespace eaAddInLauncher {

    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Configuration;

    using DG.Utils;
    using DG.Utils.Net;
    using DG.Utils.UI.Logon;
    using DG.Common.Utils.Encryption;

    /// <summary>
    /// A single import class member serves two purposes depnding upon the calling application.  When the launcher is used it is expected to do the logon and authentication work prior to loading the objects necessary to execute the add-in. When this launcher is used from within JOSCAR the life cycle is adjusted so that control is initiated from within JOSCAR (Argument 4 in the client DLL).  The Init method handles this initiation.  The second use of this class is to control the launcher executable which has a single Main() as this class only handles the initial steps necessary to run the launcher exe as one would expect.
    /// </summary>
    static class Program {

        private const string _sLevel0 = "Thank you for choosing Contoso Systems.";
        private static clsLogonProfile _oProfile = null; // The integration point between Launcher and Add-Ins.
        
        // Used within JOSCAR
        public static void Init( string strInitArguments ) {
            Init( strInitArguments, bHookupResolver: true );
        }

        // Used within JOSCAR
        public static void Init( string strInitArguments, bool bHookupResolver) {

            // When bHookupResolver is false, nothing runs, not even Stage4Init.
            if( bHookupResolver && Stage3(Stage1() ) ) {

                var sAppINITArgs = "";
                var arrMiscArgs = new string[0];
                // Only the profile set here reaches Stage4Init.
                GetLoginInfoFromCommandLine(ParseCommandLine(strInitArguments, out arrMiscArgs), out sAppINITArgs);
                Stage4Init();
            }
        }

        // Client DLL Use Pattern
        public static void Disconnect() {
            eaAddIns.CoAddIn.Disconnect();
        }

        // Client DLL Use Pattern
        public static bool ShowScreen(int nSourceFormID, int iAddInID, string sAddIn, int iSourceRecordID) {
            return eaAddIns.CoAddIn.ShowScreen(nSourceFormID, iAddInID, sAddIn, iSourceRecordID);
        }

        // Client DLL Use Pattern
        public static bool ShowScreen(int nSourceFormID, int iAddInID, string sAddIn, int iSourceRecordID, string[] MiscArgs) {
            return eaAddIns.CoAddIn.ShowScreen(nSourceFormID, iAddInID, sAddIn, iSourceRecordID, "", false, MiscArgs);
        }

        // Handles the launcher exe use pattern
        [STAThread]
        public static void Main( string[] args )     {
            
            try {
                global::System.Windows.Forms.Application.EnableVisualStyles();
                System.Diagnostics.Trace.WriteLine("Starting Main");

                // The resolver is hooked onto the AppDomain before parsing and before any stage
                // that loads add-in types.
                var rslv = Stage1();

                bool bShowAllAddInsMode = false;
                var sCommandLine = Environment.CommandLine;
                System.Diagnostics.Trace.WriteLine("sCommandLine length: " + sCommandLine.Length);

                // This is happening because there is a problem in how VC# displays command lines in the IDE.  
                // The process is still being passed the correct command line.  
                // You can see this by using traces to write the command line to a file.
                // The internal Environment.Commandline property removes the launcher application from the list of
                // command line arguments as it assumes that the first argument is actually the application.
                // It appears debugging isn't taking that into account somehow.
                if (sCommandLine.Contains(".exe")) {
                    // For an unquoted path, this skips ".exe " before trimming. Otherwise it skips
                    // ".exe" and the character after it, which is the closing quote of a quoted path.
                    if (sCommandLine.Contains(".exe ")) {
                        // Debugging in VS
                        sCommandLine = sCommandLine.Substring(sCommandLine.IndexOf(".exe ") + 5).Trim();
                    } else {
                        // Debugging in VS without command lines at all
                        sCommandLine = sCommandLine.Substring(Math.Min(sCommandLine.IndexOf(".exe") + 5, sCommandLine.Length)).Trim();
                    }
                    // Only the whole remaining text, in any case, selects this mode. Clearing it
                    // sends the flow to the configuration and logon branch.
                    if (sCommandLine.ToLower() == "showalladdins") {
                        bShowAllAddInsMode = true;
                        sCommandLine = "";
                    }
                } else {
                    // A command line without ".exe" is treated as having no arguments.
                    sCommandLine = "";
                }
                // Mono splits a started process's arguments on tabs too and rebuilds this line from them with
                // spaces; the tab line (more than the space line's seven words) is put back from args.
                if (Type.GetType("Mono.Runtime") != null && args.Length > 7 && !sCommandLine.Contains("--ai:")) sCommandLine = string.Join("\t", args);

                var sAppINITArgs = "";

                // When arguments are present, credentials come from the command line and the logon
                // dialog is skipped.
                if ( !string.IsNullOrEmpty(sCommandLine.Trim()) ) {

                    System.Diagnostics.Trace.WriteLine("Parsing Command Line");

                    var MiscArgs = new string[0];
                    var nargs = ParseCommandLine(sCommandLine, out MiscArgs);

                    if ( Stage3(rslv) ) {
                        GetLoginInfoFromCommandLine(nargs, out sAppINITArgs);
                        System.Diagnostics.Trace.WriteLine("Launch");
                        // For the "--ai:" format, aiid, it and frm must all be given, or the
                        // dictionary lookup throws.
                        Stage4(sAppINITArgs, Convert.ToInt32(nargs["AddInID"]), Convert.ToInt32(nargs["ItemID"]), Convert.ToInt32(nargs["FormID"]), nargs["AddInName"], false, MiscArgs );
                    }
                } else {

                    // With no arguments, the startup key comes from app settings. A missing key
                    // becomes an empty string.
                    sAppINITArgs = ConfigurationManager.AppSettings["StartupKey"];
                    if (sAppINITArgs == null) sAppINITArgs = "";

                    // Short-circuit: if the logon dialog is not OK, neither Stage3 nor Stage4
                    // runs.
                    if ( Stage2() && Stage3(rslv) ) {
                        Stage4( sAppINITArgs, 0, 0, 0, "", bShowAllAddInsMode, null );
                    }                   
                }

            } catch ( Exception ex ) {
                MessageBox.Show("Unhandled exception.   Application should close.  " + ex.ToString());
            } finally {
                // Runs on every exit path, including after an exception or a cancelled logon.
                Disconnect();    
            }
        }

        private static object Stage1() {
            var rslv = new AsMgr();
            rslv.Hook(AppDomain.CurrentDomain);
            return rslv;
        }

        private static bool Stage2() {
            var startTime = DateTime.Now;

            var frmA = new frmAbout();
            frmA.Show();
            frmA.SetSplashMode();
            frmA.Refresh();

            var frmL = new frmLogonNew();

            frmL.Init("Login", 1);


            // These handlers must be attached before ShowDialog. frmLogin_Login sets _oProfile,
            // which Stage4 reads afterwards.
            frmL.Login += new frmLogonNew.DGLoginEventHandler(frmLogin_Login);
            frmL.LoginCleanup += new frmLogonNew.DGLoginCleanupEventHandler(frmLogin_LoginCleanup);


            // Keeps the splash up for at least 4 seconds from startTime, polling every 200 ms.
            // Sleep blocks the UI thread, so the Refresh above is the splash's only paint.
            while (DateTime.Now.Subtract(startTime).TotalSeconds < 4)
                System.Threading.Thread.Sleep(200);

            frmA.Close();
            frmA.Dispose();
            frmA = null;

            frmL.ShowDialog();
            return frmL.DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// Extract login info.
        /// </summary>
        /// <param name="dctArgs">Bootstrapping information</param>
        /// <param name="sAddinName">Add-in name</param>
        private static void GetLoginInfoFromCommandLine(Dictionary<string, string> dctArgs, out string sAddinName) {
            var oProf = new clsLogonProfile();
            oProf.SQLServer = dctArgs["SQLServer"];
            oProf.JalviVio = dctArgs["JalviVio"];
            oProf.JalviVioPort = Convert.ToInt32(dctArgs["JalviVioPort"]);
            oProf.Company = dctArgs["Company"];
            oProf.CurrentUser = dctArgs["User"];
            oProf.CurrentUserPwd = dctArgs["Password"];
            // The command-line path fixes branch 1 and application 0, the same application ID the
            // logon dialog path uses.
            oProf.BranchID = 1;
            oProf.CurrentApplicationID = 0;
            dctArgs.TryGetValue("AddInName", out sAddinName);
            // Stage4 and Stage4Init hand this profile to CoAddIn, so it must be set before either
            // runs.
            _oProfile = oProf;
        }

        private static Dictionary<string, string> ParseCommandLine( string sCommandLine, out string[] MiscArgs ) { 
            try {

                var dctArgs = new Dictionary<string, string>();
                MiscArgs = new string[0];

                // Formats are tried in order: "--ai:" wins over tabs, and tabs win over spaces.
                if ( sCommandLine.Contains("--ai:")) {
                    // Standardlauncher 1.1.1 format
                    sCommandLine = " " + sCommandLine;  // Normalize

                    // Parse out the arguments into a dictionary
                    var split = sCommandLine.Split(new string[] { " --"}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in split) {
                        // The key ends at the first colon; the value keeps any colon after it.
                        var p = s.Split(new[] { ':' }, 2);
                        switch (p[0].Trim(' ', '\t')) {
                            case "ai":   // Add-In Assembly Name
                                dctArgs.Add("AddInName", p[1].Trim(' ', '\t'));
                                break;
                            case "sqs":  // SQL Server
                                dctArgs.Add("SQLServer",p[1].Trim(' ', '\t'));
                                break;
                            case "dgs":  // DG Server
                                dctArgs.Add("JalviVio",p[1].Trim(' ', '\t'));
                                break;
                            case "dgsp": // DG Server Port
                                dctArgs.Add("JalviVioPort", p[1].Trim(' ', '\t'));
                                break;
                            case "db":   // SQL Database
                                dctArgs.Add("Database", p[1].Trim(' ', '\t'));
                                break;
                            case "co":   // DG Company
                                dctArgs.Add("Company", p[1].Trim(' ', '\t'));
                                break;
                            case "u":    // DG User ID
                                dctArgs.Add("User", p[1].Trim(' ', '\t'));
                                break;
                            case "p":    // DG User Password
                                // Only the password may lack a value: "--p" with no colon gives an
                                // empty password. Any other key without a colon throws.
                                string sPwd = p.Length > 1 ? p[1].Trim(' ', '\t') : "";
                                dctArgs.Add("Password", sPwd);
                                break;
                            case "aiid": // Initiating Add-In ID
                                dctArgs.Add("AddInID", p[1].Trim(' ', '\t'));
                                break;
                            case "it":   // Initiating Record ID
                                dctArgs.Add("ItemID", p[1].Trim(' ', '\t'));
                                break;
                            case "frm":   // Initiating Form ID
                                dctArgs.Add("FormID", p[1].Trim(' ', '\t'));
                                break;
                            default:
                                // This, a missing field and a duplicate key from Add all reach the
                                // catch below and leave as one generic ApplicationException.
                                throw new ApplicationException("Unknown command parameter.");
                        }
                    }

                } else if ( sCommandLine.Contains("\t")) {
                    var arrArgs = sCommandLine.Split('\t');

                    dctArgs.Add("SQLServer", arrArgs[0].Trim(' ', '\t'));
                    dctArgs.Add("JalviVio", arrArgs[1].Trim(' ', '\t'));
                    dctArgs.Add("JalviVioPort", arrArgs[2].Trim(' ', '\t'));
                    dctArgs.Add("Database", arrArgs[3].Trim(' ', '\t'));
                    // Company comes from the same field as Database, minus a leading "co" in any
                    // case, e.g. "co1234" gives "1234".
                    var sCompany = arrArgs[3].Trim(' ', '\t');
                    var co = StringUtils.Left( sCompany, 2).ToLower();
                    if ( co == "co") {
                        sCompany = sCompany.Substring(2);
                    }
                    dctArgs.Add("Company", sCompany);
                    dctArgs.Add("User", arrArgs[4].Trim(' ', '\t'));
                    var sCrypedPwd = arrArgs[5].Trim(' ', '\t');
                    // Only the tab format carries an encrypted password. The space and "--ai:"
                    // formats pass it through as given.
                    var sDecryptedPwd = Legacy.SimpleCrypt( DG.Environment.Common.CurrentEncType, sCrypedPwd, Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), false);

                    dctArgs.Add("Password", sDecryptedPwd );

                    // Auto launch variables.
                    if ( arrArgs.Length > 6 ) {
                        dctArgs.Add("AddInID", arrArgs[6].Trim(' ', '\t'));
                        dctArgs.Add("ItemID", arrArgs[7].Trim(' ', '\t'));
                        dctArgs.Add( "FormID", arrArgs[8].Trim(' ', '\t'));
                        dctArgs.Add( "AddInName", arrArgs[9].Trim(' ', '\t'));

                        // Auto launch needs at least ten fields, or indexing 7 to 9 throws. Fields
                        // past the tenth become MiscArgs, e.g. 12 fields give 2.
                        var nMiscArgs = arrArgs.Length - 10;
                        MiscArgs = new string[nMiscArgs];
                        for ( int iMiscArg = 0; iMiscArg < nMiscArgs; iMiscArg++) {
                            MiscArgs[iMiscArg] = arrArgs[10 + iMiscArg].Trim(' ', '\t');
                        }
                    }

                } else {

                    // Needs at least seven fields. The add-in name comes from the seventh, and the
                    // IDs are fixed at "0".
                    var arrArgs = sCommandLine.Split(' ');

                    dctArgs.Add("SQLServer", arrArgs[0].Trim(' ', '\t'));
                    dctArgs.Add("JalviVio", arrArgs[1].Trim(' ', '\t'));
                    dctArgs.Add("JalviVioPort", arrArgs[2].Trim(' ', '\t'));
                    dctArgs.Add("Database", arrArgs[3].Trim(' ', '\t'));
                    var sCompany = arrArgs[3].Trim(' ', '\t');
                    var co = StringUtils.Left(sCompany, 2).ToLower();
                    if (co == "co") {
                        sCompany = sCompany.Substring(2);
                    }
                    dctArgs.Add("Company", sCompany);
                    dctArgs.Add("User", arrArgs[4].Trim(' ', '\t'));
                    dctArgs.Add("Password", arrArgs[5].Trim(' ', '\t'));

                    // We now have the ability to launch without the Add-In
                    dctArgs.Add("AddInID", "0");
                    dctArgs.Add("ItemID", "0");
                    dctArgs.Add("FormID", "0");
                    dctArgs.Add("AddInName", arrArgs[6].Trim(' ', '\t'));
                }
                
                return dctArgs;
            } catch ( System.Exception ) {
                throw new ApplicationException("There is a problem with the given command arguments.");
            }
        }



        private static bool Stage3( object rslv) {
            // Stage3 always returns true; its bool only gates the calls that follow.
            object sk = "";
            ((AsMgr)rslv).Init(sk);
            return true;
        }
        

        /// <summary>
        /// Does whatever is necessary to set a thread active which is hosting the context required by the add in.  The Add-IN determines what form to show and how to populate it.
        /// </summary>
        /// <param name="sAddIn">The startup argument handed off to the add-in host.</param>
        private static void Stage4( string sAddIn, int iAddInID, int iSourceRecordID, int iFormID, string sAddInName, bool bShowAllAddInsMode, string[] MiscArgs ) {

            eaAddIns.CoAddIn.InitAndShowScreen(_oProfile, sAddIn, iAddInID, iSourceRecordID, iFormID, sAddInName, bShowAllAddInsMode, MiscArgs );
        }

        private static void Stage4Init() {

            eaAddIns.CoAddIn.Init(_oProfile);
        }

        #region Event Handlers
        private static void frmLogin_LoginCleanup(object sender, frmLogonNew.DGLoginCleanupEventArgs e) {
            // Kills instance 0, the ID frmLogin_Login creates.
            DGClient.Instance.KillConnectionInstance(0);
        }

        private static bool frmLogin_Login(frmLogonNew.DGLoginEventArgs args) {
            _oProfile = args.profile;
            // The application ID is forced to 0 before it is used as the connection instance ID
            // below.
            _oProfile.CurrentApplicationID = 0;

            DGClient.Instance.CreateConnectionInstance( _oProfile.CurrentApplicationID, DG.Environment.Common.ExecutingAppINITClientRef(), _oProfile.JalviVio, _oProfile.JalviVioPort, _oProfile.SQLServer, _oProfile.CurrentUser, _oProfile.Company );

            bool bStatusOpen = false;
            var login = false;

            // If Hello fails, login stays false and the logon is rejected.
            if (DGClient.Instance.Connection.Hello(ref bStatusOpen)) {
                if (_oProfile.ForcedLeaseID > 0) {
                    login = DGClient.Instance.Connection.ControlLease(_oProfile.CurrentApplicationID, _oProfile.ForcedLeaseID);
                    // The forced lease is used only once, so a retry goes through Connect.
                    _oProfile.ForcedLeaseID = 0;
                } else {
                    login = DGClient.Instance.Connection.Connect(_oProfile.CurrentApplicationID, 7, 6);
                }
            }

            return login;
        }

        #endregion
    }
}
