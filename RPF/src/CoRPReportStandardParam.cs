/*
 * Loads one standard parameter of a report together with its display columns ParamName and
 * DisplayName. Store writes back only StandardParamID, UseMe and UseMeName to
 * RPReportStandardParams: it inserts when the key is Basic.IDNull and updates otherwise. SetAsCopy
 * resets the key so that a copied report gets its own rows. get_SQLInsertStmt emits the same
 * columns as a script insert.
 */
using DG.DB;
using DG.DB.Utils;

namespace RPF
{
	/// <summary>One standard parameter of a report (RPReportStandardParams over RPStandardParams).</summary>
	internal class CoRPReportStandardParam : DG.Utils.ICoCollectable
	{
		private int _lngReportStandardParamID;
		public int StandardParamID;
		public bool UseMe;
		public string ParamName = string.Empty;
		public string UseMeName = string.Empty;
		public string DisplayName = string.Empty;

		public void Load(Results rs)
		{
			_lngReportStandardParamID = rs.FieldValueInt("ReportStandardParamID");
			StandardParamID = rs.FieldValueInt("StandardParamID");
			UseMe = rs.FieldValueBool("UseMe");
			ParamName = rs.NZFieldValueString("ParamName");
			UseMeName = rs.NZFieldValueString("UseMeName");
			DisplayName = rs.NZFieldValueString("DisplayName");
		}

		/// <summary>
		/// ReportID is left to the callers: an int on insert, a prepared string in the script, and
		/// none on update, so an update never moves the link to another report.
		/// </summary>
		private SQLStatement Statement()
		{
			SQLStatement objSQL = new SQLStatement("RPReportStandardParams");
			objSQL.addInt("StandardParamID", StandardParamID);
			objSQL.addBool("UseMe", UseMe);
			objSQL.addString("UseMeName", UseMeName);
			return objSQL;
		}

		internal string get_SQLInsertStmt(string strReportID)
		{
			SQLStatement objSQL = Statement();
			objSQL.addPreparedString("ReportID", strReportID);
			return objSQL.getInsertStatement();
		}

		public void Store(int lReportID)
		{
			SQLStatement objSQL = Statement();
			if (_lngReportStandardParamID == Basic.IDNull)
			{
				objSQL.addInt("ReportID", lReportID);
				// Keeps the new key so that a repeated Store updates this row instead of inserting
				// it again.
				_lngReportStandardParamID = Connection.ExecuteStatement(objSQL, SQLStatement.StatementType.INSERT, true);
			}
			else
			{
				objSQL.Where.Append("ReportStandardParamID = [@ID]");
				objSQL.Where.addInt("@ID", _lngReportStandardParamID);
				Connection.ExecuteStatement(objSQL, SQLStatement.StatementType.UPDATE, false);
			}
		}

		public void SetAsCopy()
		{
			_lngReportStandardParamID = Basic.IDNull;
		}
	}
}
