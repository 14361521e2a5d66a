using System;
using System.Data;
using DG.DB.SqlClient;
using DG.Common.Utils.Encryption;

namespace BralaRa
{
    /// <summary>
    /// The Fabrikam purchase order export module's settings: the export folder and the ship-to
    /// code, kept in the module's SHExportModules row as "path,shiptocode".
    /// </summary>
    public class Config : DG.Utils.LBI.IExportModConfig
    {
        // The host encrypts the SQL password of the connection string with this key.
        private const string TOOL = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

        private string m_sConnString;
        private int m_iExportModuleID;

        internal string ExportPath { get; set; }
        internal string ShipToCode { get; set; }

        public void ConfigureModule(string sConnectString, int iExportModuleID)
        {
            m_sConnString = DecryptConnectionString(sConnectString);
            m_iExportModuleID = iExportModuleID;
            LoadConfigString();
            // Modeless, as in the module's sibling exports: this returns while the form is open.
            frmConfig objConfigForm = new frmConfig();
            objConfigForm.Init(this);
            objConfigForm.Show();
        }

        internal void Save()
        {
            using (SqlConnection cnn = new SqlConnection(m_sConnString))
            {
                SqlCommand cmd = new SqlCommand("UPDATE SHExportModules SET ConfigString = @ConfigString WHERE SHExportModuleID = @ExportModuleID", cnn);
                cmd.Parameters.AddWithValue("@ConfigString", ExportPath + "," + ShipToCode);
                cmd.Parameters.AddWithValue("@ExportModuleID", m_iExportModuleID);
                cnn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private void LoadConfigString()
        {
            DataSet ds = new DataSet();
            using (SqlConnection cnn = new SqlConnection(m_sConnString))
            {
                SqlDataAdapter da = new SqlDataAdapter("SELECT ConfigString FROM SHExportModules WHERE SHExportModuleID = @ExportModuleID", cnn);
                da.SelectCommand.Parameters.AddWithValue("@ExportModuleID", m_iExportModuleID);
                da.Fill(ds);
            }
            string[] s = Convert.ToString(ds.Tables[0].Rows[0]["ConfigString"]).Split(',');
            ExportPath = s[0];
            ShipToCode = s.Length > 1 ? s[1] : "";
        }

        /// <summary>Replaces the "password=&lt;&lt;encrypted&gt;&gt;" part of the host's connection string with the password.</summary>
        private static string DecryptConnectionString(string strCS)
        {
            int iOffset = strCS.IndexOf(";password=<<") + ";password=<<".Length;
            string strPassword = strCS.Substring(iOffset, strCS.IndexOf(">>;", iOffset) - iOffset);
            return strCS.Replace("<<" + strPassword + ">>", Legacy.SimpleCrypt(1, strPassword, Legacy.UnMangle(TOOL), false));
        }
    }
}
