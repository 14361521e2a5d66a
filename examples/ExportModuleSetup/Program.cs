using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG.Common.Utils.Encryption;
using DG.DB.SqlClient;
using DG.Utils.LBI;

namespace ExportModuleSetup
{
    /// <summary>
    /// Does the module setup screen's part for one export module (argument: its ModuleName, default
    /// BravoRia): finds the module's SHExportModules row, hands the module the company connection
    /// string with the SQL password encrypted as the hosts do, and runs until the module's settings
    /// form closes.
    /// </summary>
    static class Program
    {
        // The key the hosts encrypt the SQL password with.
        private const string KEY = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

        [STAThread]
        static int Main(string[] args)
        {
            string sModule = args.Length > 0 ? args[0] : "BravoRia";
            string sServer = DG.DB.Connection.DefaultServer, sDatabase = DG.DB.Connection.DefaultCompanyDatabase;
            string sUser = DG.DB.Connection.DefaultUser, sPassword = DG.DB.Connection.DefaultPassword;
            int iID;
            using (SqlConnection cn = new SqlConnection("Data Source=" + sServer + ";Initial Catalog=" + sDatabase + ";User ID=" + sUser + ";Password=" + sPassword))
            {
                SqlCommand cmd = new SqlCommand("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = @ModuleName", cn);
                cmd.Parameters.AddWithValue("@ModuleName", sModule);
                cn.Open();
                iID = Convert.ToInt32(cmd.ExecuteScalar() ?? 0);
            }
            if (iID == 0)
            {
                Console.Error.WriteLine("There is no export module '" + sModule + "' in SHExportModules.");
                return 1;
            }
            Type t = Assembly.Load(sModule).GetExportedTypes().First(x => x.IsClass && typeof(IExportModConfig).IsAssignableFrom(x));
            string sConnect = "user id=" + sUser + ";password=<<" + Legacy.SimpleCrypt(1, sPassword, Legacy.UnMangle(KEY), true) +
                ">>;data source=" + sServer + ";persist security info=False;initial catalog=" + sDatabase;
            ((IExportModConfig)Activator.CreateInstance(t)).ConfigureModule(sConnect, iID);
            Form f = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (f != null) Application.Run(f);
            return 0;
        }
    }
}
