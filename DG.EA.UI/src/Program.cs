using System;
using System.Windows.Forms;

namespace DG.EA.UI
{
    class Program
    {
        private const string _sLevel0 = "Thank you for choosing Northwind Solutions.";

        /// <summary>
        /// The main application entry point.
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // Standard framework components.

                System.Windows.Forms.Application.EnableVisualStyles();


                // Load the client side framework.  Start an instance of the client side asynchronous manager.

                object oAsMgr = Stage1();

                // Show the logon UI.  Also, inside this Stage2 function we ensure that we have the exact client
                // that we need as demanded by the server if required.  This process will result in a client side
                // patch being processed if required and allowed by the server.

                // Continue with Startup.

                if (Stage2() && Stage3(oAsMgr))
                {
                    // This runs only after a successful logon, so _oProfile has already been set
                    // by frmLogin_Login.
                    Stage4();
                }
            }
            catch (Exception X)
            {
                // This catches exceptions thrown on the Main thread. Exceptions on other threads
                // go to CurrentDomain_UnhandledException.
                System.Windows.Forms.MessageBox.Show("Unhandled exception.   Application should close. " + X.ToString());
            }
        }

        ///
        /// Stage 1 creates the client side asynchronous manager, hooks it to the current application domain
        /// and registers the handler for unhandled exceptions.
        ///
        private static object Stage1()
        {
            // The manager is hooked to the current domain before the unhandled-exception handler
            // is added, so it is in place before any logon work starts.
            DG.Utils.AsMgr oAsMgr = new DG.Utils.AsMgr();
            oAsMgr.Hook(AppDomain.CurrentDomain);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            return oAsMgr;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("We're sorry, the application has experienced an error that occurred outside the normal error handling framework of the application.  The application cannot continue.  Please notify your appliation vendor of this problem.\nTo help the vendor resolve the problem press CTRL-C to copy the exception information shown here to your clipboard and send the detail to your vendor.\n" + ((Exception)e.ExceptionObject).ToString());
        }

        private static DG.Utils.UI.Logon.clsLogonProfile _oProfile;

        private static bool Stage2()
        {
            // Show the logon, but first show a splash screen as the logon may take a while.
            DG.Utils.UI.Logon.frmAbout oSplash = new DG.Utils.UI.Logon.frmAbout();
            oSplash.Show();
            oSplash.SetSplashMode();
            oSplash.SetModuleIcons(true, true, true, true, true, true, true);
            oSplash.Refresh();

            // Create the logon form.
            DG.Utils.UI.Logon.frmLogonNew oLogon = new DG.Utils.UI.Logon.frmLogonNew();
            oLogon.Init("Login", 1);
            oLogon.Login += new DG.Utils.UI.Logon.frmLogonNew.DGLoginEventHandler(frmLogin_Login);
            oLogon.LoginCleanup += new DG.Utils.UI.Logon.frmLogonNew.DGLoginCleanupEventHandler(frmLogin_LoginCleanup);

            // Close the splash
            oSplash.Close();
            // The splash is closed before the modal logon is shown, so it only covers the time
            // spent creating and initialising the logon form.
            oSplash.Dispose();

            // Show logon.
            try
            {
                oLogon.ShowDialog();
                // Only OK counts as a completed logon. Any other result stops start-up before
                // Stage3 and Stage4.
                return (oLogon.DialogResult == System.Windows.Forms.DialogResult.OK);
            }
            finally
            {
                // The handlers are removed and the form disposed even if ShowDialog throws, so the
                // static handlers do not keep the form alive.
                oLogon.Login -= new DG.Utils.UI.Logon.frmLogonNew.DGLoginEventHandler(frmLogin_Login);
                oLogon.LoginCleanup -= new DG.Utils.UI.Logon.frmLogonNew.DGLoginCleanupEventHandler(frmLogin_LoginCleanup);
                oLogon.Dispose();
            }
        }

        /// <summary>
        /// The manager comes in as object from Stage1 and must be a DG.Utils.AsMgr, or the cast
        /// throws. This stage always returns true.
        /// </summary>
        private static bool Stage3(object rslv)
        {
            string t1 = @"";
            ((DG.Utils.AsMgr)rslv).Init(t1);
            return true;
        }

        private static void Stage4()
        {            
            CoStartup.Main2(_oProfile);
        }

        private static void frmLogin_LoginCleanup(object sender, DG.Utils.UI.Logon.frmLogonNew.DGLoginCleanupEventArgs e)
        {
            // Disconnect the client
            DG.Utils.Net.DGClient.Instance.KillConnectionInstance(e.Profile.CurrentApplicationID);
        }
        /// <summary>
        /// Login handler raised by the logon form. It returns true only when Hello succeeds, the
        /// client package is current, and either the forced lease is taken or Connect succeeds.
        /// _oProfile is kept so that Stage4 can start the main application with it.
        /// </summary>
        private static bool frmLogin_Login(DG.Utils.UI.Logon.frmLogonNew.DGLoginEventArgs args)
        {
            // This is stored before connecting, so _oProfile holds the last attempted profile even
            // when the logon fails.
            _oProfile = args.profile;
            DG.Utils.Net.DGClient.Instance.CreateConnectionInstance(
                 
                    _oProfile.CurrentApplicationID,
                    DG.Environment.Common.ExecutingAppINITClientRef(),
                    _oProfile.JalviVio,
                    _oProfile.JalviVioPort,
                    _oProfile.SQLServer,
                    _oProfile.CurrentUser,
                    _oProfile.Company
                );

            bool b1 = false;
            bool b2 = false;

            // Connect and noop say Hello.
            if (DG.Utils.Net.DGClient.Instance.Connection.Hello(ref b1))
            {
                // Returns false if the server package differs from the client packages.  This gives the 
                // client an opportunity to upgrade the code base.
                if (DG.Utils.UI.Install.EnsureClientPackageVersion(args.frm, _oProfile.Company))
                {
                    // Control Lease or connect.
                    if (_oProfile.ForcedLeaseID > 0)
                    {
                        // Control the lease.  
                        b2 = DG.Utils.Net.DGClient.Instance.Connection.ControlLease(_oProfile.CurrentApplicationID, _oProfile.ForcedLeaseID);
                        // The forced lease is cleared once it has been tried, whether ControlLease
                        // succeeded or not, so a later logon attempt on the same profile connects
                        // as usual instead of forcing the lease again.
                        _oProfile.ForcedLeaseID = 0;
                    }
                    else
                    {
                        // Connect as usual.
                        b2 = DG.Utils.Net.DGClient.Instance.Connection.Connect(_oProfile.CurrentApplicationID, DG.Environment.Common.ExecutingAppVersion.Major, DG.Environment.Common.ExecutingAppVersion.Minor);
                        // Connect failed, so the error text and code are copied into args before
                        // the connection instance is killed below, because they may no longer be
                        // readable once it is gone.
                        if (!b2)
                        {
                            // Read these operations now because when we subsequently kill the connection instance 
                            // we may lose the ability to read them.
                            args.sLastError = DG.Utils.Net.DGClient.Instance.Connection.GetLastError();
                            args.iLastErrorCode = DG.Utils.Net.DGClient.Instance.Connection.GetLastErrorCode();
                        }
                    }
                }
            }
            
            // Issue a diconnect to prevent any object stickiness.
            if (b2 == false)
            {
                // Any failure (Hello, package version check, lease or connect) leaves b2 false, so
                // the connection instance is always torn down before the logon form lets the user
                // retry.
                DG.Utils.Net.DGClient.Instance.KillConnectionInstance(_oProfile.CurrentApplicationID);
            }

            return b2;
        }
    }
}
