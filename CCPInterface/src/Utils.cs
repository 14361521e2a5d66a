using System;
using System.Text;
using System.Windows.Forms;

using DG.DB;


namespace CCPInterface
{
	class Utils
    {
        #region Constants

        internal const string Keyencrypt = "ENCRYPTION_KEY_PLACEHOLDER";

        #endregion Constants

        #region Resources

        private static string _sTempSID;

        private static string _sServer;

        #endregion Resources

        #region Methods

        /// <summary>
        /// Simple Cryptography function
        /// </summary>
        /// <param name="iEncType"></param>
        /// <param name="sTextValue"></param>
        /// <param name="sKeyValue"></param>
        /// <param name="bEncrypting"></param>
        /// <returns></returns>
        internal static string SimpleCrypt(int iEncType, string sTextValue, string sKeyValue, bool bEncrypting)
        {
            int pointer;
            float index;
            short a; // holds current text byte to process
            short k; // holds current key byte to process
            short l; // temp byte
            short iKeyLength; // keep track of the key length
            byte[] RtnByteArray;
            byte[] SeedValue;            // the transformation character
            byte[] TempByteArray;
            short keyPointer; // keeps track of how we have traversed the key

            byte[] bKeyValue = System.Text.Encoding.UTF8.GetBytes(sKeyValue);
            byte[] bTextValue = null;

            // create new byte array of same length as the text to process
            TempByteArray = new byte[System.Text.Encoding.UTF8.GetByteCount(sTextValue)];

            // if we need to decrypt, change the type to byte array.
            // -----------------------------------------------------
            if ((iEncType != 0) && (!bEncrypting))
            {
                bTextValue = System.Convert.FromBase64String(sTextValue);
            }
            else
            {
                bTextValue = System.Text.Encoding.UTF8.GetBytes(sTextValue);
            }

            // initial seedvalue
            SeedValue = (byte[])System.BitConverter.GetBytes(42);
            keyPointer = 0;
            iKeyLength = (short)sKeyValue.Length;

            // loop through each character of the text
            // ---------------------------------------------------------------------------
            for (pointer = 0; pointer <= bTextValue.Length - 1; pointer++)
            {
                // get binary representation of that character
                a = (short)bTextValue[pointer];

                // get byte padded with 0's (short) representation of the current key character at the 
                // current key pointer
                // ---------------------------------------------------------------------------------
                k = (short)bKeyValue[keyPointer];

                // create offset float increment 
                // for the roundmod formula 
                index = (float)(pointer + 1);

                // create encrypted character with exclusive or operators
                l = (short)(a ^ (short)check(k, (SeedValue[0])) ^ (short)SeedValue[0] ^ (short)r(index));

                // set TempByteArray to hold the current encrypted byte
                // do this way to avoid unicode encoding issues
                TempByteArray[pointer] = (byte)l;

                // increment the seedvalue binary character and convert to short with padding
                // we use a(the unencrypted value) when encrypting and 
                // l(the encrypted value) when decrypting
                if (bEncrypting == true)
                {
                    SeedValue = (byte[])System.BitConverter.GetBytes(a);
                }
                else
                {
                    SeedValue = (byte[])System.BitConverter.GetBytes(l);
                }

                // increment the keypointer - if it is at the end of the keyvalue, start 
                // at the beginning once again
                // ---------------------------------------------------------------------------
                keyPointer = (short)(keyPointer + 1);
                if (keyPointer == iKeyLength)
                {
                    keyPointer = 0;
                }
            }

            // option to return as text/not text
            // since the two-way, base64 encoded option generates an EOF char
            // we must strip them before we return.
            // -----------------------------------------------------
            if ((iEncType != 0) & (bEncrypting == true))
            {
                RtnByteArray = TempByteArray;
                return System.Convert.ToBase64String(RtnByteArray);
            }
            else
            {
                RtnByteArray = TempByteArray;
                string sTemp = System.Text.Encoding.UTF8.GetString(RtnByteArray);
                sTemp = sTemp.Replace("\0", "");
                return sTemp;
            }
        }

        /// <summary>
        /// Return the SID based on Master and CoSystem's sysdatabases tables
        /// </summary>
        /// <returns></returns>
        internal static string GetSID()
		{
			try
			{
				if (_sTempSID == null)
				{
					SQLString sqlGuid1 = new SQLString();

					sqlGuid1.Append("SELECT SUM(CONVERT(INTEGER,m.crdate)) + \r\n\t\t                               (SELECT SUM(CONVERT(INTEGER, d.crdate)) FROM Master.dbo.SysDatabases AS d WHERE d.name = 'CoSystem') as GUID \r\n" +
						"                                       FROM Master.dbo.SysObjects AS m \r\n" +
						"                                       WHERE m.name='sysobjects'");

					int i = Connection.GetSingleDBValueNZInt(sqlGuid1.getSQLString());
					if (i != 0)
					{
						_sTempSID = "<%GETSERVERNAME%>-000" + ((i * 42) + i).ToString();
					}
					else
					{
						_sTempSID = "ERR_NO_SERVER";
					}

					_sTempSID = _sTempSID.Replace("<%GETSERVERNAME%>", GetServerName());
                    
				}

				return _sTempSID;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error getting SID.  Error: " + ex.Message);
			}

			return "";
		}

		/// <summary>
		/// Get the server name from the database
		/// </summary>
		/// <returns></returns>
		private static string GetServerName()
		{
			try
			{
				if (_sServer == null)
				{
					SQLString sqlm = new SQLString();

					sqlm.Append("SELECT svr=@@SERVERNAME");

					_sServer = Connection.GetSingleDBValueNZString(sqlm.getSQLString());
				}

				return _sServer;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error getting server name.  Error: " + ex.Message);
			}

			return "";
		}


        /// <summary>
        /// Return the value rounded modulus 255 for encryption calculation
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        static double r(float index)
        {
            double o;

            o = index / 3;
            o = Math.Round(o) % 255;

            return o;
        }

        /// <summary>
        /// Check the value and return a new value - used for debugging
        /// </summary>
        /// <param name="o"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        static short check(short o, byte i)
        {
            return o;
        }

		/// <summary>
		/// Return a SQL value set when the server does not have a registry value for Company
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sValue"></param>
		/// <param name="sCompanyID"></param>
		/// <returns></returns>
		internal static string SetRegValue(string sName, string sValue, string sCompanyID)
		{
			return "EXEC CoSystem.dbo.Co_SetCompanyRegValue '" + SqlQuote(sName) + "','" + SqlQuote(sCompanyID) + "', '" + SqlQuote(sValue) + "'";
		}

		/// <summary>
		/// Escape single quotes for use inside a SQL string literal
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static string SqlQuote(string s)
		{
			return s == null ? null : s.Replace("'", "''");
		}

        /// <summary>
        /// Writes the error to the Event Viewer
        /// </summary>
        /// <param name="sMessage">The error message</param>
        internal static void WriteToEventLog(string sMessage)
        {
            try
            {
                string eventLog = "Application";
                string eventLogSource = "CCPInterface";

                if (!System.Diagnostics.EventLog.SourceExists(eventLogSource))
                {
                    System.Diagnostics.EventLog.CreateEventSource(eventLogSource, eventLog);
                }

                System.Diagnostics.EventLog.WriteEntry(eventLogSource, sMessage, System.Diagnostics.EventLogEntryType.Information);
            }
            catch
            {
            }
        }

        #endregion Methods
    }
}
