/*
 * Holds one link between a report and a secured object and writes it to RPReportSecurity. Store
 * only inserts, when the key is Basic.IDNull, so a stored link is never updated. ObjectName is
 * loaded for display and is not written.
 */
using DG.DB;
using DG.DB.Utils;

namespace RPF
{
	/// <summary>One right a report needs (RPReportSecurity over CoSecuredObjects).</summary>
	internal class CoRPReportSecurity : DG.Utils.ICoCollectable
	{
		private int _lngReportSecurityID;
		public int SecuredObjectID;
		public string ObjectName = string.Empty;

		public void Load(Results rs)
		{
			_lngReportSecurityID = rs.FieldValueInt("ReportSecurityID");
			SecuredObjectID = rs.FieldValueInt("SecuredObjectID");
			ObjectName = rs.NZFieldValueString("ObjectName");
		}

		/// <summary>
		/// ReportID goes in as a prepared string so the script can name its parent report by text;
		/// SecuredObjectID is written as an int.
		/// </summary>
		internal string get_SQLInsertStmt(string strReportID)
		{
			SQLStatement objSQL = new SQLStatement("RPReportSecurity");
			objSQL.addInt("SecuredObjectID", SecuredObjectID);
			objSQL.addPreparedString("ReportID", strReportID);
			return objSQL.getInsertStatement();
		}

		public void Store(int lReportID)
		{
			if (_lngReportSecurityID == Basic.IDNull)
			{
				SQLStatement objSQL = new SQLStatement("RPReportSecurity");
				objSQL.addInt("ReportID", lReportID);
				objSQL.addInt("SecuredObjectID", SecuredObjectID);
				// Keeps the new key, so a repeated Store leaves this link alone.
				_lngReportSecurityID = Connection.ExecuteStatement(objSQL, SQLStatement.StatementType.INSERT, true);
			}
		}

		/// <summary>
		/// Clears the key so that the next Store inserts the link under the copy's ReportID.
		/// </summary>
		public void SetAsCopy()
		{
			_lngReportSecurityID = Basic.IDNull;
		}
	}
}
