/*
 * Holds an export module's settings (output folder, sender ID and test flag) and stores them as
 * one comma-joined string in the module's SHExportModules row. It also draws three control numbers
 * from SHExportModuleDRALARIX. ConfigureModule decrypts the connection string, loads the settings
 * and opens frmConfig on this object. LoadConfiguration must run before Save or SetSeqNumbers,
 * because it records the connection string and module ID that both of them use. Failures in
 * loading, parsing and numbering are reported in message boxes rather than thrown, so callers see
 * only the boolean from LoadConfiguration or nothing at all.
 */
using System;
using System.Data;
using DG.DB.SqlClient;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BravoRia
{
    public class Config : DG.Utils.LBI.IExportModConfig
    {
        // Member variables
        private string m_sConnString;
        /// <summary>
        /// Key of the SHExportModules row that is read and updated; set only by LoadConfigString.
        /// </summary>
        private long m_lExportModuleID;
        private string m_sPath;
        private string m_sSenderID;
        private bool m_bTestMode;
        /// <summary>
        /// The three control numbers are filled only by SetSeqNumbers and stay at zero on a fresh
        /// instance until it succeeds.
        /// </summary>
        private int m_iISASeqNum;
        private int m_iGSSeqNum;
        private int m_iSTSeqNum;

        internal string ExportPath
        {
            get { return m_sPath; }
            set { m_sPath = value; }
        }
        internal string SenderID
        {
            get { return m_sSenderID; }
            set { m_sSenderID = value; }
        }
        internal bool TestMode
        {
            get { return m_bTestMode; }
            set { m_bTestMode = value; }
        }
        internal int ISASeqNum
        {
            get { return m_iISASeqNum; }
            set { m_iISASeqNum = value; }
        }
        internal int GSSeqNum
        {
            get { return m_iGSSeqNum; }
            set { m_iGSSeqNum = value; }
        }
        internal int STSeqNum
        {
            get { return m_iSTSeqNum; }
            set { m_iSTSeqNum = value; }
        }

        /// <summary>
        /// The incoming connection string is encrypted, so it is decrypted before anything touches
        /// the database.
        /// </summary>
        public void ConfigureModule(string sConnectString, int lExportModuleID)
        {
            sConnectString = Decrypter.DecryptConnectionString(sConnectString);
            this.LoadConfiguration(sConnectString, lExportModuleID);
            this.ShowConfigForm();
        }
        internal void SetSeqNumbers()
        {
            SqlCommand cmd;
            SqlDataAdapter objDA;
            DataSet dsData = new DataSet();
            SqlConnection sqlConn = null;

            try
            {
                sqlConn = new SqlConnection(this.m_sConnString);
                // Rows come back ordered by KeyID, and the first three feed the ISA, GS and ST
                // numbers in that order. If there are fewer than three rows, the missing index
                // throws into the catch, and any numbers already assigned keep their new values.
                objDA = new SqlDataAdapter("SELECT IntValue FROM SHExportModuleDRALARIX ORDER BY KeyID", sqlConn); // Not need where clause as we only care about the first 3 records
                sqlConn.Open();
                objDA.Fill(dsData, "Table1");
                this.ISASeqNum = Conversions.ToInteger(dsData.Tables[0].Rows[0]["IntValue"]);
                this.GSSeqNum = Conversions.ToInteger(dsData.Tables[0].Rows[1]["IntValue"]);
                this.STSeqNum = Conversions.ToInteger(dsData.Tables[0].Rows[2]["IntValue"]);
                // The increment runs after the read, so this call uses the stored values and
                // leaves them one higher for the next export. For example, a stored 41 goes into
                // the file and the table then holds 42.
                cmd = new SqlCommand("UPDATE SHExportModuleDRALARIX SET IntValue = IntValue + 1", sqlConn);
                cmd.ExecuteNonQuery(); // Increment each number
            }
            catch (Exception e)
            {
                Interaction.MsgBox("Failed to get sequential control ID numbers. Error: " + e.Message, MsgBoxStyle.OkCancel, "DRALARIX Purchase Order Export");
            }
            finally
            {
                // Close only when Open succeeded, since the exception may have come from creating
                // or opening the connection.
                if (sqlConn != null && sqlConn.State == ConnectionState.Open) sqlConn.Close();
            }
        }
        /// <summary>
        /// Returns false when the row could not be read; a parse failure still returns true, with
        /// blank defaults.
        /// </summary>
        internal bool LoadConfiguration(string sConnectString, long lExportModuleID)
        {
            // Load configuration from database, returns True if sucessful, False otherwise.
            return LoadConfigString(sConnectString, lExportModuleID);
        }
        private void ShowConfigForm()
        {
            // Show the configuration dialog form.
            frmConfig objConfigForm = new frmConfig();
            objConfigForm.Init(this);
            objConfigForm.Show();
        }
        internal void Save()
        {
            // Save the configuration to the database.
            SqlCommand cmd;
            DataSet ds = new DataSet();
            SqlConnection cnn = new SqlConnection(m_sConnString);
            // Writes the string from GetConfigString back into the row of the module loaded
            // earlier.
            cmd = new SqlCommand("UPDATE SHExportModules SET ConfigString = @ConfigString WHERE SHExportModuleID = @ExportModuleID", cnn);
            cmd.Parameters.AddWithValue("@ConfigString", GetConfigString());
            cmd.Parameters.AddWithValue("@ExportModuleID", m_lExportModuleID);
            cnn.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // A failed update is shown and the method returns at once.
                Interaction.MsgBox(e.Message);
                return;
            }
            cnn.Close();
        }
        private bool LoadConfigString(string sConnectString, long lExportModuleID)
        {
            // Load the configuration string from the database.
            SqlDataAdapter objDA;
            DataSet dsData = new DataSet();
            try
            {
                // Stored before the query runs, so Save and SetSeqNumbers use these values even if
                // the read below fails.
                m_sConnString = sConnectString;
                m_lExportModuleID = lExportModuleID;
                SqlConnection sqlConn = new SqlConnection(m_sConnString);
                objDA = new SqlDataAdapter(
                    "SELECT * FROM SHExportModules WHERE SHExportModuleID = @ExportModuleID", sqlConn);
                objDA.SelectCommand.Parameters.AddWithValue("@ExportModuleID", m_lExportModuleID);
                sqlConn.Open();
                objDA.Fill(dsData, "Table1");
                sqlConn.Close();
            }
            catch (Exception e)
            {
                Interaction.MsgBox("Failed to load configuration information. Error: " + e.Message, MsgBoxStyle.OkCancel, "DRALARIX Purchase Order Export");
                return false;
            }
            // Reads the first row's ConfigString outside the try, so a module ID with no row
            // throws to the caller instead of showing a box.
            this.ParseConfigString(Conversions.ToString(dsData.Tables[0].Rows[0]["ConfigString"]));
            return true;
        }
        private void ParseConfigString(string sConfigString)
        {
            // Parse the comma-delimited configuration string into its respective components.
            string[] sSeparators = { "," };
            string[] s;
            try
            {
                // Split keeps empty fields. A string with fewer than three fields throws on the
                // missing index, and the catch then resets all three settings, including any
                // already assigned.
                s = sConfigString.Split(sSeparators, StringSplitOptions.None);
                this.ExportPath = s[0];
                this.SenderID = s[1];
                // Conversions.ToBoolean accepts the "1"/"0" written by GetConfigString as well as
                // "True"/"False".
                this.TestMode = Conversions.ToBoolean(s[2]);
            }
            catch (Exception e)
            {
                this.ExportPath = "";
                this.SenderID = "";
                this.TestMode = false;
                Interaction.MsgBox("Failed to parse configuration information. " + Constants.vbCrLf + "ConfigString=" + sConfigString + Constants.vbCrLf + "Error: " + e.Message, MsgBoxStyle.OkCancel, "DRALARIX Purchase Order Export");
            }
        }
        /// <summary>
        /// Produces path, sender and flag, with the flag as 1 or 0, for example
        /// "C:\Exports,SENDER,1". A comma inside the path or sender would shift the fields when
        /// ParseConfigString reads them back.
        /// </summary>
        private string GetConfigString()
        {
            // Build the comma-delimited configuration string from its respective components.
            return ExportPath + "," + SenderID + "," + (TestMode ? "1" : "0");
        }
    }
}
