/*
 * Holds one report definition from RPReports with its per-user row from RPUserReports and its
 * child collections, and moves them between the database and memory. A caller either calls
 * InitData with a report ID, user and optional run settings, or calls Load(null) to start a new
 * report. InitData makes sure the user report row exists, loads the joined row and copies
 * run-setting values onto the parameters. Child collections fill on first access from the IDs that
 * loading set, and Store writes the report row and then each loaded collection inside one
 * transaction. CreateScript turns the same data into a SQL script that recreates the report by
 * name.
 */
using System;
using System.Collections.Generic;
using DG.Utils;
using DG.Utils.Obsolete;
using DG.DB.Utils;
using DG;
using DG.DB;
using DG.Exceptions;
using System.Text;

namespace RPF
{
	internal class CoRPReport: ICoCollectable
    {

        private const String ME_NAME = "CoRPReport";

		/// <summary>
		/// A fixed string returned for every instance; it is not read from the database.
		/// </summary>
		public string Version
		{
			get { return "7.5.0"; }
		}

        /// <summary>
        /// Set from the loaded row or, for a new report, read back by name in Store after the
        /// insert; SetAsCopy puts it back to Basic.IDNull. The collection loaders read it to decide
        /// whether to query at all.
        /// </summary>
        int _lngReportID;
        /// <summary>
        /// Key of the RPUserReports row for this report, user and source form. LoadParams filters
        /// on it, so parameter values are the ones saved for that user and form.
        /// </summary>
        int _lngUserReportID;
        public string ReportName = string.Empty;
        public string DisplayName = string.Empty;
        public string Description = string.Empty;
        public string FileName = string.Empty;
        public string Criteria = string.Empty;
        public bool Custom;
        public int TypeID;
        public int GroupID;
        private CoRPReportParams _objParams;
        private CoRpReportObjects _objReportObjects;
        private CoRPReportStandardParams _objStandardParams;
        private CoRPReportSecurities _objSecurities;
        private List<CoRPObject> _objObjects;
        /// <summary>
        /// 0 when InitData gets no run settings, otherwise the settings' SourceFormID. It is part
        /// of the RPUserReports key in InitData and CreateUserReport, and it is passed to the Admin
        /// user report call in Store.
        /// </summary>
        private int _lSourceFormID;
        /// <summary>
        /// Kept from InitData so its details can be applied to the parameters after the report row
        /// is loaded.
        /// </summary>
        private CoRPRunSettings _oRPRunSettings;

        public int ReportID
        {
            get { return this._lngReportID; }
        }

        public int UserReportID
        {
            get { return this._lngUserReportID; }
        }

        /// <summary>
        /// Parameters, report objects, standard params and securities load lazily on first access;
        /// Store saves only collections that were loaded.
        /// </summary>
        public CoRPReportParams Parameters
        {
            get 
            {
                if (_objParams == null)
                {
                    LoadParams();
                }
                return _objParams;
            }
        }

        public CoRpReportObjects ReportObjects
        {
            get
            {
                if (_objReportObjects == null)
                {
                    LoadReportObjects();
                }
                return _objReportObjects;
            }
        }

        public List<CoRPObject> Objects
        {
            get
            {
                // Objects stays null for a report without an ID, so callers must check for null.
                // The query loads every row in RPObjects, not only this report's.
                if (_objObjects == null && this._lngReportID > 0)
                {
                    LoadObjects("SELECT o.ObjectID, o.ObjectName, ot.ObjectType, o.ObjectTypeID FROM RPObjects o INNER JOIN RPObjecttypes ot ON ot.ObjectTypeID = o.ObjectTypeID");
                }
                return _objObjects;
            }
        }

        public CoRPReportStandardParams StandardParams
        {
            get
            {
                if (_objStandardParams == null)
                {
                    LoadStandardParams();
                }
                return _objStandardParams;
            }
        }

        public CoRPReportSecurities Securities
        {
            get
            {
                if (_objSecurities == null)
                {
                    this.LoadSecurities();
                }
                return _objSecurities;
            }
        }

        /// <summary>
        /// Writes every editable column but no ID, so the database assigns the ID. Store runs it
        /// directly and CreateScript embeds its text in the script.
        /// </summary>
        private string SQLInsertStmt
        {
            get
            {
                SQLStatement stmt = new SQLStatement();
                stmt.Reset("RPReports");
                stmt.addString("ReportName", ReportName);
                stmt.addString("DisplayName", DisplayName);
                stmt.addString("Description", Description);
                stmt.addString("ReportFileName", FileName);
                stmt.addBool("Custom", Custom);
                stmt.addInt("TypeID", TypeID);
                stmt.addInt("GroupID", GroupID);
                return stmt.getInsertStatement();
            }
        }

        /// <summary>
        /// Matches on ReportName rather than ReportID because the generated script runs against a
        /// database whose IDs are not known. ReportName, Custom, TypeID and GroupID are left
        /// unchanged by this update.
        /// </summary>
        private string SQLUpdateStmt
        {
            get
            {
                SQLStatement stmt = new SQLStatement();
                stmt.Reset("RPReports");
                stmt.addString("DisplayName", DisplayName);
                stmt.addString("Description", Description);
                stmt.addString("ReportFileName", FileName);
                stmt.Where.Append(" ReportName = [@ReportName]");
                stmt.Where.addString("@ReportName", ReportName);
                return stmt.getUpdateStatement();
            }
        }

        /// <summary>
        /// Clearing the IDs makes the next Store insert the report and every child as new rows.
        /// Reading each collection here loads it first, so it is included in that Store.
        /// </summary>
        public void SetAsCopy()
        {
            // Each access to Parameters loads the collection if it is still null. The later loops
            // do the same, so every collection is in memory before the IDs are cleared.
            for (int i = 0; i < this.Parameters.Count; i++)
            {
                this.Parameters[i].SetAsCopy();
            }
            if (this.Objects != null)
            {
                for (int i = 0; i < this.Objects.Count; i++)
                {
                    this.Objects[i].SetAsCopy();
                }
            }
            for (int i = 0; i < this.ReportObjects.Count; i++)
            {
                this.ReportObjects[i].SetAsCopy();
            }
            for (int i = 0; i < this.Securities.Count; i++)
            {
                this.Securities[i].SetAsCopy();
            }
            for (int i = 0; i < this.StandardParams.Count; i++)
            {
                this.StandardParams[i].SetAsCopy();
            }
            // The report ID is cleared only after the loops. The lazy getters above check
            // _lngReportID before querying, so clearing it first would give empty collections and
            // the copy would lose its children.
            _lngReportID = Basic.IDNull;
        }

        /// <summary>
        /// A non-null result must come from the RPReports and RPUserReports join, because both the
        /// report columns and UserReportID are read from the current row. Only that row is read and
        /// the cursor is not advanced.
        /// </summary>
        public void Load(Results rs)
        {
            Results rsSP = null;
            CoRPReportStandardParam objStandardParam = null;
            // A null result marks a new report: every standard param is listed with UseMe off so
            // the user can choose which to apply.
            if (rs == null)
            {
                // If there is no report id, then it's a new report form and we should
                // populate the report standard params list from the lookup table.
                if (Connection.GetResults("SELECT * FROM RPStandardParams", out rsSP))
                {
                    while (rsSP.HasMoreRecords())
                    {
                        // On a new report _lngReportID has not been set, so this first
                        // StandardParams access builds an empty collection without a query. The
                        // lookup rows added here are then its only entries.
                        objStandardParam = StandardParams.Create();
                        objStandardParam.StandardParamID = rsSP.FieldValueInt("StandardParamID");
                        objStandardParam.UseMe = false;
                        objStandardParam.ParamName = rsSP.FieldValueString("ParamName");
                        // UseMeName takes the same ParamName value as ParamName itself.
                        objStandardParam.UseMeName = rsSP.FieldValueString("ParamName");
                        objStandardParam.DisplayName = rsSP.FieldValueString("DisplayName");
                        StandardParams.Add(objStandardParam);
                        rsSP.MoveNext();
                    }
                }
                // Called whether or not GetResults succeeded, so rsSP may still be null here.
                Connection.CloseResults(rsSP);
            }
            else
            {
                if (rs.HasMoreRecords())
                {
                    _lngUserReportID = rs.FieldValueInt("UserReportID");
                    _lngReportID = rs.FieldValueInt("ReportID");
                    ReportName = rs.FieldValueString("ReportName");
                    DisplayName = rs.FieldValueString("DisplayName");
                    FileName = rs.FieldValueString("ReportFileName");
                    Description = rs.FieldValueString("Description");
                    Custom = rs.FieldValueBool("Custom");
                    TypeID = rs.FieldValueInt("TypeID");
                    GroupID = rs.FieldValueInt("GroupID");
                }
            }
        }

        /// <summary>
        /// Order matters: the source form ID is fixed first, then the user report row is ensured,
        /// then the joined row is loaded, and only then are run-setting values applied to the
        /// parameters.
        /// </summary>
        public void InitData(int lReportID, string strUser, CoRPRunSettings oRPRunSettings)
        {
            CoRPRunSettingDetail oDetail = null;
            this._oRPRunSettings = oRPRunSettings;
            // Without run settings the source form is 0, so the per-user row for form 0 is the one
            // used and created.
            if (this._oRPRunSettings == null)
            {
                _lSourceFormID = 0;
            }
            else
            {
                _lSourceFormID = this._oRPRunSettings.SourceFormID;
            }

            // If the report is run with the given run settings for the first time,
            // it will not be found in this table.  In this case, let's create the foreign
            // record with default settings.
            if (Connection.GetSingleDBValueInt("COUNT(*)", "RPUserReports", 
                "ReportID = " + lReportID.ToString() + " AND ReportUser = " + Basic.SQLQuotedString(strUser) + 
                " AND SourceFormID = " + this._lSourceFormID.ToString()) == 0)
            {
                // CreateUserReport reads _lSourceFormID, so it must run after the assignment
                // above. After it runs, the join below finds a row for this user.
                CreateUserReport(lReportID, strUser);
            }

            Results rs = null;
            // The join is limited to lReportID, this user and this source form. Load reads only
            // the first row returned.
            if (Connection.GetResults("SELECT * FROM RPReports r INNER JOIN RPUserReports ur ON ur.ReportID = r.ReportID AND ur.ReportID = " +
                lReportID.ToString() + " AND ReportUser = " + Basic.SQLQuotedString(strUser) + " AND ur.SourceFormID = " + this._lSourceFormID.ToString(), out rs))
            {
                // Load sets _lngUserReportID, so the first Parameters access in the loop below
                // loads this user's saved values before the overrides replace them.
                Load(rs);
                // Override user selections if there are any from the interface.
                if (this._oRPRunSettings != null)
                {
                    // Details with no matching parameter are skipped without error. For example, a
                    // detail with ReportParamTypeID 3 does not match a parameter of the same name
                    // with TypeID 4.
                    for (int i = 0; i < _oRPRunSettings.Details.Count; i++)
                    {
                        oDetail = _oRPRunSettings.Details[i];
                        // The first parameter matching both name and type takes the value;
                        // ReportParamDetailID is used as the index into Details.
                        for (int j = 0; j < this.Parameters.Count; j++)
                        {
                            if (this.Parameters[j].ParamName == oDetail.ReportParamName &&
                                this.Parameters[j].TypeID == oDetail.ReportParamTypeID)
                            {
                                // Match...update the value.
                                this.Parameters[j].Details[oDetail.ReportParamDetailID].ValueString = oDetail.ReportParamValue;
                                break;
                            }
                        }
                        oDetail = null;
                    }
                }
            }
            // Also reached when GetResults returned false and rs may be null.
            Connection.CloseResults(rs);
        }

        /// <summary>
        /// Loads only parameters that have a value row for _lngUserReportID. They are sorted by the
        /// parameter's display order, then the parameter type's order value, then display name.
        /// This loader tests against Basic.IDNull, while the other loaders test for an ID above 0.
        /// </summary>
        private
			void LoadParams()
        {
            string strSQL = string.Empty;

            _objParams = new CoRPReportParams();
            if (_lngReportID != Basic.IDNull)
            {
                strSQL = "SELECT rp.*, urp.UserReportParamID, urp.Value FROM RPReportParams rp " +
                    "INNER JOIN RPUserReportParams urp ON urp.ReportParamID = rp.ReportParamID " +
                    "INNER JOIN RPReportParamTypesEx pt ON pt.ParamTypeID = rp.TypeID WHERE UserReportID = " + _lngUserReportID +
                    " ORDER BY rp.DisplayOrderValue, pt.OrderValue, rp.DisplayName";
                _objParams.Load(strSQL);
            }
        }

        /// <summary>
        /// Loads this report's object links by report ID, with the object type name joined from
        /// RPObjecttypes.
        /// </summary>
        private void LoadReportObjects()
        {
            string strSQL = string.Empty;
            _objReportObjects = new CoRpReportObjects();
            if (_lngReportID > 0)
            {
                strSQL = "SELECT ro.ReportID, ro.ReportObjectName, ro.ReportObjectID, ot.ObjectType, ro.ObjectTypeID, ro.ObjectID " +
                    "FROM RPReportObjects ro INNER JOIN RPObjecttypes ot ON ot.ObjectTypeID = ro.ObjectTypeID " +
                    "WHERE ReportID = " + _lngReportID;

                _objReportObjects.Load(strSQL);
            }
        }

        /// <summary>
        /// The list is reused and cleared, so a second call replaces its contents rather than
        /// appending to them. An empty query leaves the list empty.
        /// </summary>
        private
			void LoadObjects(string strQuery)
        {
            Results rs = null;
            CoRPObject objObject = null;

            if (_objObjects == null)
            {
                _objObjects = new List<CoRPObject>();
            }
            _objObjects.Clear();
            
            if (strQuery.Length > 0)
            {
                if (Connection.GetResults(strQuery, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        objObject = new CoRPObject();
                        // CoRPObject.Load reads only the current row, so the MoveNext below is
                        // what advances the loop.
                        objObject.Load(rs);
                        _objObjects.Add(objObject);
                        rs.MoveNext();
                    }
                }
                Connection.CloseResults(rs);
            }
        }

        /// <summary>
        /// The report ID filter sits in the join condition. With an inner join this keeps only rows
        /// for this report, the same as a WHERE clause would.
        /// </summary>
        private
			void LoadStandardParams()
        {
            string strSQL = string.Empty;

            _objStandardParams = new CoRPReportStandardParams();
            if (_lngReportID > 0)
            {
                strSQL =
                    "SELECT * FROM RPReportStandardParams rsp" +
                    " INNER JOIN RPStandardParams sp ON rsp.StandardParamID = sp.StandardParamID" +
                    " AND rsp.ReportID = " + _lngReportID;
                _objStandardParams.Load(strSQL);
            }
        }

        /// <summary>
        /// Joined to CoSecuredObjects so each security entry also carries the columns of its
        /// secured object.
        /// </summary>
        private
			void LoadSecurities()
        {
            string strSQL = string.Empty;
            _objSecurities = new CoRPReportSecurities();
            if (_lngReportID > 0)
            {
                strSQL =
                    "SELECT * FROM RPReportSecurity rs INNER JOIN CoSecuredObjects so" +
                    " ON so.SecuredObjectID = rs.SecuredObjectID" +
                    " WHERE ReportID = " + _lngReportID;
                _objSecurities.Load(strSQL);
            }
        }

        public bool Store()
        {
            return this.Store(false);
        }

        /// <summary>
        /// With bUserValuesOnly the RPReports row is not written, and the flag is passed on to the
        /// parameters and report objects. Standard params and securities are stored either way. On
        /// success this returns true; a failure rolls back and is rethrown, so false is never
        /// returned.
        /// </summary>
        public bool Store(bool bUserValuesOnly)
        {
            bool bTransactionOwner = false;
            Results rs = null;
            // bTransactionOwner is true only if this call began the transaction, so nested callers
            // commit or roll back only their own.
            Connection.BeginTrans("CoRPReport_Save", ref bTransactionOwner);
            try
            {
                if (!(bUserValuesOnly))
                {
                    // A new report is rejected if the name exists, because the ID is later read
                    // back by name.
                    if (_lngReportID == Basic.IDNull)
                    {
                        SQLString sqlCheck = new SQLString();

                        sqlCheck.Append("SELECT ReportID FROM RPReports WHERE ReportName = [@ReportName]");
                        sqlCheck.addString("@ReportName", ReportName);

                        // A true result is treated as finding an existing report of that name.
                        if (Connection.ExecuteSQLStringWithRs(sqlCheck, out rs))
                        {
                            Connection.CloseResults(rs);
                            throw new InformationalException("'" + ReportName + "' already exists.");
                        }
                        Connection.CloseResults(rs);
                        Connection.Execute(SQLInsertStmt);
                    }
                    else
                    {
                        SQLStatement Stmt = new SQLStatement("RPReports");
                        Stmt.addString("ReportName", ReportName);
                        Stmt.addString("DisplayName", DisplayName);
                        Stmt.addString("Description", Description);
                        Stmt.addString("ReportFileName", FileName);
                        Stmt.addBool("Custom", Custom);
                        Stmt.addInt("TypeID", TypeID);
                        Stmt.addInt("GroupID", GroupID);
                        Stmt.Where.Append("ReportID = [@ReportID]");
                        Stmt.Where.addInt("@ReportID", _lngReportID);
                        Connection.ExecuteStatement(Stmt, SQLStatement.StatementType.stUpdate);
                    }
                    // Runs after either branch but changes the ID only for a new report. The
                    // duplicate check above keeps this lookup by name on one row.
                    if (_lngReportID == Basic.IDNull)
                    {
                        _lngReportID = Connection.GetSingleDBValueInt("ReportID", "RPReports", "ReportName = " + Basic.SQLQuotedString(ReportName));
                    }
                }

                // Save the parameters.
                if (this._objParams != null)
                {
                    // Each child gets _lngReportID, so children of a new or copied report are
                    // linked to the ID just read back.
                    for (int i = 0; i < this._objParams.Count; i++)
                    {
                        this._objParams[i].Store(_lngReportID, bUserValuesOnly);
                    }
                }

                // Save the report objects.
                if (this._objReportObjects != null)
                {
                    for (int i = 0; i < this._objReportObjects.Count; i++)
                    {
                        this._objReportObjects[i].Store(_lngReportID, bUserValuesOnly);
                    }
                }

                // Save the standard params.
                if (this._objStandardParams != null)
                {
                    for (int i = 0; i < this._objStandardParams.Count; i++)
                    {
                        this._objStandardParams[i].Store(_lngReportID);
                    }
                }

                // Save the securities.
                if (this._objSecurities != null)
                {
                    for (int i = 0; i < this._objSecurities.Count; i++)
                    {
                        this._objSecurities[i].Store(_lngReportID);
                    }
                }
                // The user report row for "Admin" and the current source form is created within
                // the same transaction as the save.
                Connection.Execute("EXEC RP_AddUserReport " + _lngReportID + ", 'Admin'," + _lSourceFormID);
                // Commits only when bTransactionOwner shows this call began the transaction; a
                // caller's outer transaction is left for that caller to commit.
                Connection.CommitTrans("CoRPReport_Save", ref bTransactionOwner);
                return true;
            }
            catch (Exception e)
            {
                // Rollback runs before the rethrow so partial writes to the report and its
                // children are undone.
                Connection.RollbackTrans("CoRPReport_Save", bTransactionOwner);

                // Raise the error.
                throw DG.Exceptions.Utils.ReissuedException(e);
            }
        }

        /// <summary>
        /// The stored procedure gets the report ID, the quoted user and the current _lSourceFormID.
        /// InitData calls this only after setting the source form.
        /// </summary>
        private void CreateUserReport(int lReportID, string strUserID)
        {
            Connection.Execute("EXEC RP_AddUserReport " + lReportID + ", " + Basic.SQLQuotedString(strUserID) + "," + this._lSourceFormID);
        }

        /// <summary>
        /// Builds T-SQL text and runs nothing itself. Reading Securities, StandardParams and
        /// Parameters loads any of them not yet loaded, so the script reflects the database plus
        /// any unsaved changes in memory.
        /// </summary>
        public string CreateScript()
        {
            string strTitle = "rpf_" + ReportName + ".sql";
            StringBuilder objSB = new StringBuilder();

            objSB.AppendLine("---------------------------------------------------------------------------------------");
            objSB.AppendLine("/* BEGIN " + strTitle + " */");
            objSB.AppendLine("---------------------------------------------------------------------------------------");

            // The script first deletes any existing report of the same name, so running it again
            // replaces the report instead of duplicating it.
            objSB.AppendLine("DECLARE  @RID INT, @RPID INT SELECT @RID = ReportID from RPReports where ReportName = " +
                AuSQL.Au_ExpString(ReportName) + " IF LEN(@RID) > 0 " +
                " EXEC rp_DeleteReport @RID, 1");

            objSB.AppendLine("--" + ReportName);
            // The update branch runs only if a row of that name still exists after the delete
            // step. Either way, @RID holds the report's ID for the child inserts that follow.
            objSB.AppendLine("IF NOT EXISTS(SELECT 1 FROM RPReports WHERE ReportName = " + AuSQL.Au_ExpString(ReportName) + ")");
            objSB.AppendLine("BEGIN");
            objSB.AppendLine("    " + this.SQLInsertStmt);
            // @@IDENTITY gives the last identity in the session, so @RID and @RPID must be
            // captured straight after each insert.
            objSB.AppendLine("    SELECT @RID = @@IDENTITY");
            objSB.AppendLine("END");
            objSB.AppendLine("ELSE");
            objSB.AppendLine("BEGIN");
            objSB.AppendLine("    " + this.SQLUpdateStmt);
            objSB.AppendLine("    SELECT @RID = ReportID FROM RPReports WHERE ReportName = " + AuSQL.Au_ExpString(ReportName));
            objSB.AppendLine("END");

            // Children get the text "@RID" instead of a number, so the script links them to
            // whatever ID the target database assigns.
            for (int i = 0; i < Securities.Count; i++)
            {
                objSB.AppendLine(Securities[i].get_SQLInsertStmt("@RID"));
            }
            
            for (int i = 0; i < StandardParams.Count; i++)
            {
                objSB.AppendLine(StandardParams[i].get_SQLInsertStmt("@RID"));
            }
  
            for (int i = 0; i < this.Parameters.Count; i++)
            {
                // Each parameter's details use @RPID, captured straight after that parameter's
                // insert, so the details must be written directly after their parameter.
                objSB.AppendLine("--" + Parameters[i].ParamName);
                objSB.AppendLine(Parameters[i].get_SQLInsertStmt("@RID"));
                objSB.AppendLine("SELECT @RPID = @@IDENTITY");
                for (int j = 0; j < Parameters[i].Details.Count; j++)
                {
                    // The detail index j is passed as text so each detail row keeps its position.
                    objSB.AppendLine(Parameters[i].Details[j].get_SQLInsertStmt("@RPID", j.ToString()));
                }
            }
    

                objSB.AppendLine();
                // GO ends the batch, and T-SQL variables do not outlive their batch, so @RID and
                // @RPID are used only above this line.
                objSB.AppendLine("GO");
                objSB.AppendLine("");
                objSB.AppendLine("---------------------------------------------------------------------------------------");
                objSB.AppendLine("/* END " + strTitle + " */");
                objSB.AppendLine("---------------------------------------------------------------------------------------");

            return objSB.ToString();
        }

        /// <summary>
        /// Inserts a row with only ObjectName set and returns the ID found for that name. It does
        /// not touch this report or its Objects list.
        /// </summary>
        public int CreateReportObject()
        {
            Connection.Execute("INSERT INTO RPObjects (ObjectName) VALUES ('Test')");
            // The ID is read back by the fixed name, so several 'Test' rows would make the result
            // ambiguous.
            return Connection.GetSingleDBValueInt("ObjectID", "RPObjects", "ObjectName = 'Test'");
        }

        /// <summary>
        /// Changes GroupID only for the report whose ID is passed, which need not be this instance.
        /// This instance's GroupID field is not changed, so a later Store writes its own value
        /// back.
        /// </summary>
        public void UpdateReportCategory(int lReportID, int lNewReportCategoryID)
        {
            SQLStatement Stmt = new SQLStatement();
            Stmt.Reset("RPReports");
            Stmt.addInt("GroupID", lNewReportCategoryID);
            Stmt.Where.Append("ReportID = [@ReportID]");
            Stmt.Where.addInt("@ReportID", lReportID);
            Connection.ExecuteStatement(Stmt, SQLStatement.StatementType.stUpdate);
        }
	}
}
