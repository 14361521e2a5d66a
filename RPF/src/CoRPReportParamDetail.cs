/*
 * Maps one row of a parameter-detail query onto public fields and writes it back to two tables.
 * Load reads the definition columns and the user's columns from the same result row. Store then
 * deletes, inserts or updates the definition row in RPReportParamDetails, and after that updates
 * the user's row in RPUserReportParamDetails. get_SQLInsertStmt builds a script insert for the
 * definition. SetAsCopy resets both keys to Basic.IDNull, so a later Store inserts a new
 * definition row. The two keys are the state that Load, Store and SetAsCopy share.
 */
using System;
using DG.DB;
using DG.DB.Utils;
using CrystalDecisions.Shared;

namespace RPF
{
	/// <summary>
	/// One Crystal parameter fed by a filter (RPReportParamDetails), with the user's value
	/// (RPUserReportParamDetails).
	/// </summary>
	internal class CoRPReportParamDetail : DG.Utils.ICoCollectable
	{
		/// <summary>
		/// Key of the definition row. At Basic.IDNull there is no row yet, so Store inserts one and
		/// keeps the key the insert returns.
		/// </summary>
		private int _lngReportParamDetailID;
		/// <summary>
		/// Key of the user's value row, read with the NZ reader because the user row may be absent.
		/// Store updates the user value only when this key is above zero.
		/// </summary>
		private int _lngUserReportParamDetailID;
		public string Name = string.Empty;
		public string DisplayName = string.Empty;
		public string DefaultValueString = string.Empty;
		public string ValueString = string.Empty;
		public string FilterState = string.Empty;
		public bool UseMe;
		public string UseMeName = string.Empty;
		public string CrystalParamType = string.Empty;
		/// <summary>
		/// Read from an int column and cast to the Crystal ParameterValueKind enum;
		/// CrystalParamType holds the ParamType text of the same row.
		/// </summary>
		public ParameterValueKind CrystalParamTypeID;
		public bool CodeDependent;
		public bool CommonlyUsed;

		public int ReportParamDetailID
		{
			get { return _lngReportParamDetailID; }
		}

		/// <summary>
		/// The user columns (UserReportParamDetailID, UserValue, UserFilterState) come from the
		/// same row as the definition, so the query given to the collection must return both. Value
		/// loads into DefaultValueString and UserValue into ValueString.
		/// </summary>
		public void Load(Results rs)
		{
			_lngReportParamDetailID = rs.FieldValueInt("ReportParamDetailID");
			_lngUserReportParamDetailID = rs.NZFieldValueInt("UserReportParamDetailID");
			Name = rs.NZFieldValueString("Name");
			DisplayName = rs.NZFieldValueString("DisplayName");
			DefaultValueString = rs.NZFieldValueString("Value");
			ValueString = rs.NZFieldValueString("UserValue");
			FilterState = rs.NZFieldValueString("UserFilterState");
			UseMe = rs.FieldValueBool("UseMe");
			UseMeName = rs.NZFieldValueString("UseMeName");
			CrystalParamTypeID = (ParameterValueKind)rs.NZFieldValueInt("CrystalParamTypeID");
			CrystalParamType = rs.NZFieldValueString("ParamType");
			CodeDependent = rs.FieldValueBool("CodeDependent");
			CommonlyUsed = rs.FieldValueBool("CommonlyUsed");
		}

		/// <summary>
		/// Holds the columns shared by insert, update and script. The parent key is left to each
		/// caller: an int on insert, a prepared string in the script, and none on update.
		/// </summary>
		private SQLStatement Statement(int iOrder)
		{
			SQLStatement objSQL = new SQLStatement("RPReportParamDetails");
			objSQL.addString("Name", Name);
			objSQL.addString("DisplayName", DisplayName);
			objSQL.addString("Value", DefaultValueString);
			objSQL.addBool("UseMe", UseMe);
			objSQL.addString("UseMeName", UseMeName);
			objSQL.addInt("CrystalParamTypeID", (int)CrystalParamTypeID);
			objSQL.addBool("CodeDependent", CodeDependent);
			objSQL.addBool("CommonlyUsed", CommonlyUsed);
			objSQL.addInt("OrderValue", iOrder);
			return objSQL;
		}

		/// <summary>
		/// strOrder must parse as an int or int.Parse throws; for example "3" writes OrderValue 3.
		/// </summary>
		internal string get_SQLInsertStmt(string strReportParamID, string strOrder)
		{
			SQLStatement objSQL = Statement(int.Parse(strOrder));
			objSQL.addPreparedString("ReportParamID", strReportParamID);
			return objSQL.getInsertStatement();
		}

		/// <summary>
		/// A deleted filter takes its details and their user values with it. Otherwise the definition row is
		/// written (unless only user values are saved), then the user's value.
		/// </summary>
		public void Store(int lReportParamID, int iOrder, bool bUserValuesOnly, bool bDeleteMe)
		{
			if (bDeleteMe)
			{
				// A detail that was never stored has no rows to delete. Either way Store returns
				// here without writing anything.
				if (_lngReportParamDetailID > 0)
				{
					// User rows go first because they match the detail by ReportParamDetailID;
					// deleting in this order leaves no user row for a removed detail.
					SQLString sql = new SQLString("DELETE FROM RPUserReportParamDetails WHERE ReportParamDetailID = [@ID]");
					sql.addInt("@ID", _lngReportParamDetailID);
					Connection.ExecuteSQLString(sql);
					sql = new SQLString("DELETE FROM RPReportParamDetails WHERE ReportParamDetailID = [@ID]");
					sql.addInt("@ID", _lngReportParamDetailID);
					Connection.ExecuteSQLString(sql);
				}
				return;
			}
			if (!bUserValuesOnly)
			{
				SQLStatement objSQL = Statement(iOrder);
				// Inserts with the parent key and keeps the returned key, so a second Store
				// updates this row instead of inserting it again.
				if (_lngReportParamDetailID == Basic.IDNull)
				{
					objSQL.addInt("ReportParamID", lReportParamID);
					_lngReportParamDetailID = Connection.ExecuteStatement(objSQL, SQLStatement.StatementType.INSERT, true);
				}
				else
				{
					objSQL.Where.Append("ReportParamDetailID = [@ID]");
					objSQL.Where.addInt("@ID", _lngReportParamDetailID);
					Connection.ExecuteStatement(objSQL, SQLStatement.StatementType.UPDATE, false);
				}
			}
			// Runs whether or not the definition was written. Only Value and FilterState change,
			// and the user row is never inserted here.
			if (_lngUserReportParamDetailID > 0)
			{
				SQLStatement objSQL = new SQLStatement("RPUserReportParamDetails");
				objSQL.addString("Value", ValueString);
				objSQL.addString("FilterState", FilterState);
				objSQL.Where.Append("UserReportParamDetailID = [@ID]");
				objSQL.Where.addInt("@ID", _lngUserReportParamDetailID);
				Connection.ExecuteStatement(objSQL, SQLStatement.StatementType.UPDATE, false);
			}
		}

		/// <summary>
		/// Used on a copied report so that Store writes new rows and leaves the source report's
		/// rows unchanged.
		/// </summary>
		public void SetAsCopy()
		{
			_lngReportParamDetailID = Basic.IDNull;
			_lngUserReportParamDetailID = Basic.IDNull;
		}
	}
}
