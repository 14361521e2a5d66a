/*
 * Loads and saves this export module's settings, which are kept as one comma-separated
 * ConfigString in the SHExportModules row for the module ID. ConfigureModule decrypts the
 * connection string, loads that row into the properties and opens frmConfig bound to this object.
 * LoadConfiguration must run first, because it stores the connection string and module ID that
 * Save and both mapping dialogs rely on.
 */
using System;
using System.Data;
using System.Data.OleDb;
using DG.DB.SqlClient;
using System.Windows.Forms;
using DG.Utils.LBI;

namespace POProcessorPOExport
{
	public class Config : DG.Utils.LBI.IExportModConfig
	{
		/// <summary>
		/// Set by LoadConfigString and reused by Save, ShowVendorMapping and ShowShipMethodMapping.
		/// </summary>
		private string m_sConnString;
		private int m_lExportModuleID;

		// User-configurable settings
		private string m_sPIPServiceURL;
		private string m_sVendorConnectorURL;
		private string m_sDealerAuthToken;
		private string m_sDealerPassKey;
		private bool m_bLogData;

		internal string PIPServiceURL
		{
			get { return m_sPIPServiceURL; }
			set { m_sPIPServiceURL = value; }
		}

		internal string VendorConnectorURL
		{
			get { return m_sVendorConnectorURL; }
			set { m_sVendorConnectorURL = value; }
		}

		internal string DealerAuthToken
		{
			get { return m_sDealerAuthToken; }
			set { m_sDealerAuthToken = value; }
		}

		internal string DealerPassKey
		{
			get { return m_sDealerPassKey; }
			set { m_sDealerPassKey = value; }
		}

		internal bool LogData
		{
			get { return m_bLogData; }
			set { m_bLogData = value; }
		}

		// COM interface method for Pattern Editor
		public void ConfigureModule(string sConnectString, int lExportModuleID)
		{
            sConnectString = Decrypter.DecryptConnectionString(sConnectString);
			// The load result is ignored, so if loading fails the form still opens with whatever
			// the properties hold.
			LoadConfiguration(sConnectString, lExportModuleID);
			ShowConfigForm();
		}

		internal bool LoadConfiguration(string sConnectString, int lExportModuleID)
		{
			return LoadConfigString(sConnectString, lExportModuleID);
		}

		private void ShowConfigForm()
		{
			frmConfig oConfigForm = new frmConfig();

			oConfigForm.Init(this);
			// Show is non-modal, so ConfigureModule returns while the form stays open.
			oConfigForm.Show();

		}

		internal void ShowVendorMapping(frmConfig frmParent)
		{
			var frmVendorMapping = new frmVendorMapping();
			frmVendorMapping.Init(m_sConnString, frmParent);
			// ShowDialog blocks here until the mapping dialog closes.
			frmVendorMapping.ShowDialog();
		}

		internal void ShowShipMethodMapping(frmConfig frmParent)
		{
			var frmShippingMapping = new frmShippingMapping();
            frmShippingMapping.Init(m_sConnString, frmParent);
			frmShippingMapping.ShowDialog();
		}
		
		/// <summary>
		/// Writes only ConfigString. The mapping tables are saved by their own dialogs. An
		/// exception from the update is passed on to the caller.
		/// </summary>
		internal void Save()
		{
			SqlConnection conn = null;
			var ds = new DataSet();
			SqlCommand cmd = null;

			conn = new SqlConnection(m_sConnString);
			// Keyed by the module ID stored at load; if no row matches, nothing is written and no
			// error is raised.
			cmd = new SqlCommand("UPDATE SHExportModules SET ConfigString = @ConfigString WHERE SHExportModuleID = @ExportModuleID", conn);
			cmd.Parameters.AddWithValue("@ConfigString", GetConfigString());
			cmd.Parameters.AddWithValue("@ExportModuleID", m_lExportModuleID);
			conn.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception)
			{
				// Closes the connection before rethrowing so a failed update does not leave it
				// open.
				conn.Close();
				throw;
			}

			conn.Close();
		}
		
		private bool LoadConfigString(string sConnectString, int lExportModuleID)
		{
			SqlConnection conn = null;
            SqlDataAdapter da = null;
			DataSet ds = new DataSet();

			try
			{
				// Stored before the query runs, so even a failed load leaves these set for later
				// calls.
				m_sConnString = sConnectString;
				m_lExportModuleID = lExportModuleID;
				conn = new SqlConnection(m_sConnString);
                da = new SqlDataAdapter("SELECT * FROM SHExportModules WHERE SHExportModuleID = " + m_lExportModuleID, conn);
				conn.Open();
				da.Fill(ds, "Table1");
				conn.Close();
			}
			catch (Exception)
			{
				// Any failure while connecting or querying returns false and leaves the properties
				// unchanged.
				return false;
			}

			// Outside the try, so if no row matches the ID, Rows[0] throws to the caller instead
			// of returning false.
			ParseConfigString(ds.Tables[0].Rows[0]["ConfigString"].ToString());

			return true;

		}

		private void ParseConfigString(string sConfigString)
		{
			string[] tokens = null;

			try
			{
				// Example: "u1,u2,T,K,0" sets the four strings and LogData false; any fifth token
				// other than "0" sets it true. With fewer than five tokens, the fields before the
				// missing index are kept and the catch forces LogData to true.
				tokens = sConfigString.Split(',');

				PIPServiceURL = tokens[0];
				VendorConnectorURL = tokens[1];
				DealerAuthToken = tokens[2];
				DealerPassKey = tokens[3];
				LogData = tokens[4] == "0" ? false : true;
			}
			catch (Exception)
			{
				// Old format. Just log it.
				LogData = true;
				return;
			}
		}

		private string GetConfigString()
		{
			// Inverse of ParseConfigString; the round trip holds only while no value contains a
			// comma.
			return PIPServiceURL + "," + VendorConnectorURL + "," + DealerAuthToken + "," + DealerPassKey + "," + (LogData ? "1" : "0");
		}
	}
}
