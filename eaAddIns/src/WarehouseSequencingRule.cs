/*
 * Stores and retrieves warehouse sequencing rules, each a header row with an ordered list of
 * warehouses, and rule assignments that tie a rule to an optional base warehouse and branch with
 * two flag values. Each class has its own Load, Save and Delete, built with the SQLString and
 * SQLStatement helpers and run through Connection. Each class keeps its key in a private field
 * that only Load or a committed Save sets. Basic.IDNull in that field marks an unsaved object and
 * makes Save insert instead of update. SetForCopy puts that sentinel back.
 */
#pragma warning disable 0240

using System;
using DG.Exceptions;
using DG.DB;
using DG.DB.Utils;
using DG.Environment;
using DG.Utils;

namespace eaAddIns
{
    public class CoICWarehouseSequencingRule
    {
        private const string ME_NAME = "CoICWarehouseSequencingRule";
        private int _iWarehouseSequencingRuleID = Basic.IDNull;
        public string WarehouseSequencingRule = "";
        public string Description = string.Empty;
        public int BaseWarehouseID = Basic.IDNull;
        public int BranchID = Basic.IDNull;
        public bool Active = true;
        /// <summary>
        /// The list order is the warehouse sequence. Save writes each entry's position as
        /// SortOrder, and Load reads the rows back ordered by it.
        /// </summary>
        public CoCollection<CoICWarehouseSequencingRuleDetail> Details = 
            new CoCollection<CoICWarehouseSequencingRuleDetail>();

        public CoICWarehouseSequencingRule()
        {
        }

        /// <summary>
        /// Sends one batch with two SELECTs: the header row, then the detail rows joined to
        /// ICWarehouses. Header fields change only when the first result has a row. Detail rows are
        /// appended to Details, which this method does not clear first.
        /// </summary>
        public void Load(int iWarehouseSequencingRuleID)
        {
            SQLString ssqlSQL = new SQLString();
            Results rs = null;

            ssqlSQL.Append(" SELECT * FROM ICWarehouseSequencingRules ");
            ssqlSQL.Append(" WHERE WarehouseSequencingRuleID = [@WarehouseSequencingRuleID] ");
            ssqlSQL.Append(" \r\n\r\n");
            // The display label is the warehouse code and description joined by " - ". Only Load
            // fills it, and Save never writes it back.
            ssqlSQL.Append(" SELECT srd.*, w.Warehouse + ' - ' + w.Description [Warehouse] ");
            ssqlSQL.Append(" FROM ICWarehouseSequencingRuleDetails srd ");
            ssqlSQL.Append("  INNER JOIN ICWarehouses w ON w.WarehouseID = srd.WarehouseID ");
            ssqlSQL.Append(" WHERE WarehouseSequencingRuleID = [@WarehouseSequencingRuleID] ");
            ssqlSQL.Append(" ORDER BY SortOrder ");
            ssqlSQL.addID("@WarehouseSequencingRuleID", iWarehouseSequencingRuleID);

            if (Connection.ExecuteSQLStringWithRs(ssqlSQL, out rs)
                )
            {
                _iWarehouseSequencingRuleID = rs.FieldValueInt("WarehouseSequencingRuleID");
                WarehouseSequencingRule = rs.FieldValueString("WarehouseSequencingRule");
                Description = rs.FieldValueString("Description");
                Active = rs.FieldValueBool("Active");
            }

            // Moves to the detail result set whether or not a header row was found.
            rs.NextResults();

            while (rs.HasMoreRecords())
            {
                CoICWarehouseSequencingRuleDetail ruleDetail = new CoICWarehouseSequencingRuleDetail();
                ruleDetail.WarehouseID = rs.FieldValueInt("WarehouseID");
                ruleDetail.Warehouse = rs.FieldValueString("Warehouse");
                Details.Add(ruleDetail);
                ruleDetail = null;

                rs.MoveNext();
            }

            Connection.CloseResults(rs);
        }

        /// <summary>
        /// Writes the header and replaces all of its detail rows inside one transaction. Every
        /// statement reuses the one SQLStatement, so each block starts with Reset.
        /// </summary>
        public void Save()
        {
            bool bProcessingTrans = false;
            SQLStatement stmt = null;
            try
            {
                // The rights check runs before BeginTrans. If it throws, bProcessingTrans is still
                // false when the catch block calls RollbackTrans.
                if (this._iWarehouseSequencingRuleID == Basic.IDNull)
                    Core.CheckRights("ICWarehouseSequencingRules", Core.CO_RIGHTS_ENUM.coCanInsert);
                else
                    Core.CheckRights("ICWarehouseSequencingRules", Core.CO_RIGHTS_ENUM.coCanUpdate);

                stmt = new SQLStatement();
                stmt.Reset("ICWarehouseSequencingRules");
                stmt.addString("WarehouseSequencingRule", this.WarehouseSequencingRule);
                stmt.addString("Description", this.Description);
                stmt.addBool("Active", this.Active);
                stmt.addString("UpdatorID", Common.AppUserName);
                // GETDATE() is passed as a prepared string, so the timestamp is the database
                // server's time rather than the client's.
                stmt.addPreparedString("LastUpdate", "GETDATE()");

                Connection.BeginTrans("CoICWarehouseSequencingRule.Save", ref bProcessingTrans);

                int intID = Basic.IDNull;
                if (this._iWarehouseSequencingRuleID == Basic.IDNull)
                {
                    stmt.addString("CreatorID", Common.AppUserName);
                    stmt.addPreparedString("CreateDate", "GETDATE()");

                    // On insert the return value is taken as the new header's ID. The detail
                    // inserts below need it as their WarehouseSequencingRuleID.
                    intID = Connection.ExecuteStatement(stmt,
                        SQLStatement.StatementType.coInsert, true);

                }
                else
                {
                    // On update the existing detail rows are deleted and the whole list is
                    // inserted again. This way removed or reordered warehouses are stored without
                    // comparing old rows to new ones.
                    intID = this._iWarehouseSequencingRuleID;
                    
                    stmt.Where.Append("WarehouseSequencingRuleID = [@WarehouseSequencingRuleID]");
                    stmt.Where.addInt("@WarehouseSequencingRuleID", this._iWarehouseSequencingRuleID);
                    Connection.ExecuteStatement(stmt, SQLStatement.StatementType.coUpdate);

                    //Get rid of the details so we can reinsert them
                    stmt.Reset("ICWarehouseSequencingRuleDetails");
                    stmt.Where.Append("WarehouseSequencingRuleID = [@WarehouseSequencingRuleID]");
                    stmt.Where.addInt("@WarehouseSequencingRuleID", this._iWarehouseSequencingRuleID);
                    Connection.ExecuteStatement(stmt, SQLStatement.StatementType.coDelete);
                }

                for (int iDet = 0; iDet < this.Details.Count; iDet++)
                {
                    CoICWarehouseSequencingRuleDetail ruleDetail
                        = this.Details[iDet];

                    stmt.Reset("ICWarehouseSequencingRuleDetails");
                    stmt.addInt("WarehouseSequencingRuleID", intID);
                    // SortOrder is one-based. For example, Details holding warehouses 7 and 3 are
                    // stored as (1, 7) and (2, 3).
                    stmt.addInt("SortOrder", iDet + 1);
                    stmt.addInt("WarehouseID", ruleDetail.WarehouseID);

                    // Detail rows are recreated on every save, so their creator and create date
                    // always show the latest save, even when the header is only updated.
                    stmt.addString("CreatorID", Common.AppUserName);
                    stmt.addPreparedString("CreateDate", "GETDATE()");
                    stmt.addString("UpdatorID", Common.AppUserName);
                    stmt.addPreparedString("LastUpdate", "GETDATE()");
                    Connection.ExecuteStatement(
                        stmt,
                        SQLStatement.StatementType.coInsert, false);

                    ruleDetail = null;
                }

                stmt = null;

                Connection.CommitTrans("CoICWarehouseSequencingRule.Save", ref bProcessingTrans);
                // The ID is assigned only after the commit. If any step fails, the object keeps
                // its old ID, and the next Save takes the same insert or update path.
                this._iWarehouseSequencingRuleID = intID;
            }
            catch
            {
                // Undoes whatever was written and rethrows the original exception to the caller.
                Connection.RollbackTrans("CoICWarehouseSequencingRule.Save", bProcessingTrans);
                throw;
            }
        }

        /// <summary>
        /// Deletes the rule with the given ID, not this object's ID, and leaves this object's
        /// fields unchanged.
        /// </summary>
        public void Delete(int iWarehouseSequencingRuleID)
        {
            bool bProcessingTrans = false;
            try
            {
                // An unsaved ID returns at once without touching the database.
                if (iWarehouseSequencingRuleID == Basic.IDNull)
                    return;

                SQLStatement stmt = new SQLStatement();

                // Details are removed before the header row because they refer to it by
                // WarehouseSequencingRuleID. Like Save, this runs in one transaction, but with no
                // rights check.
                Connection.BeginTrans("CoICWarehouseSequencingRule.Delete", ref bProcessingTrans);
                stmt.Reset("ICWarehouseSequencingRuleDetails");
                stmt.Where.Append("WarehouseSequencingRuleID=[@WarehouseSequencingRuleID]");
                stmt.Where.addInt("@WarehouseSequencingRuleID", iWarehouseSequencingRuleID);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.coDelete);

                stmt.Reset("ICWarehouseSequencingRules");
                stmt.Where.Append("WarehouseSequencingRuleID=[@WarehouseSequencingRuleID]");
                stmt.Where.addInt("@WarehouseSequencingRuleID", iWarehouseSequencingRuleID);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.coDelete);
                Connection.CommitTrans("CoICWarehouseSequencingRule.Delete", ref bProcessingTrans);
            }
            catch (Exception ex)
            {
                Connection.RollbackTrans("CoICWarehouseSequencingRule.Delete", bProcessingTrans);
                // Unlike Save's bare throw, errors pass through Utils.ReissueException after the
                // rollback.
                Utils.ReissueException(ex);
            }
        }

        public int ID
        {
            get { return this._iWarehouseSequencingRuleID; }
        }

        /// <summary>
        /// Builds the IDs in list order. For example, warehouses 7 and 3 give "7,3", and an empty
        /// list gives "".
        /// </summary>
        public string GetCommaDelimitedListOfAllTheWarehouseIDsInTheDetails()
        {
            string sRetVal = "";

            for (int iDet = 0; iDet < this.Details.Count; iDet++)
            {
                CoICWarehouseSequencingRuleDetail ruleDetail
                    = this.Details[iDet];

                sRetVal += ruleDetail.WarehouseID.ToString() + ",";

                ruleDetail = null;
            }

            //remove trailing comma
            if (sRetVal.Length > 0)
                sRetVal = StringUtils.Left(sRetVal, sRetVal.Length - 1);

            return sRetVal;
        }

        /// <summary>
        /// Clears only the key and the name. The next Save then inserts a new header and reinserts
        /// the same Details, Description and Active under the new ID.
        /// </summary>
        public void SetForCopy()
        {
            this._iWarehouseSequencingRuleID = Basic.IDNull;
            this.WarehouseSequencingRule = "";
        }

    }

    /// <summary>
    /// Links one rule to an optional base warehouse and branch, plus two flag values. It has no
    /// child rows, so Save writes a single table.
    /// </summary>
    public class CoICWarehouseSequencingRuleAssignment
    {
        private const string ME_NAME = "CoICWarehouseSequencingRuleAssignment";
        private int _iWarehouseSequencingRuleAssignmentID = Basic.IDNull;
        public int WarehouseSequencingRuleID = Basic.IDNull;
        public int BaseWarehouseID = Basic.IDNull;
        public int BranchID = Basic.IDNull;
        /// <summary>
        /// The constructor copies this default into BaseWarehouseTypesFlag, and
        /// DefaultBaseWarehouseTypesFlag exposes it. SourceTypesFlag starts at 15.
        /// </summary>
        private int _iDefaultBaseWarehouseTypesFlag = 13;
        public int BaseWarehouseTypesFlag;
        public int SourceTypesFlag = 15;

        public string BaseWarehouse = "";
        public string Branch = "";

        public CoICWarehouseSequencingRuleAssignment()
        {
            this.BaseWarehouseTypesFlag = _iDefaultBaseWarehouseTypesFlag;
        }

        public void Load(int iWarehouseSequencingRuleAssignmentID)
        {
            SQLString ssqlSQL = new SQLString();
            Results rs = null;

            // LEFT JOINs keep the assignment row even without a base warehouse or branch. The
            // labels then come back null, which the NZ readers below handle.
            ssqlSQL.Append(" SELECT ra.*, bw.Warehouse + ' - ' + bw.Description [Warehouse], b.BranchNumber + ' - ' + BranchName [Branch] ");
            ssqlSQL.Append(" FROM ICWarehouseSequencingRuleAssignments ra ");
            ssqlSQL.Append(" LEFT JOIN ICWarehouses bw ON bw.WarehouseID = ra.BaseWarehouseID ");
            // The table column is BaseWarehouseBranchID, and Load and Save map it to the BranchID
            // field.
            ssqlSQL.Append(" LEFT JOIN GLBranches b ON b.BranchID = ra.BaseWarehouseBranchID ");
            ssqlSQL.Append(" WHERE ra.WarehouseSequencingRuleAssignmentID = [@WarehouseSequencingRuleAssignmentID] ");
            ssqlSQL.addID("@WarehouseSequencingRuleAssignmentID", iWarehouseSequencingRuleAssignmentID);

            if (Connection.ExecuteSQLStringWithRs(ssqlSQL, out rs)
                )
            {
                _iWarehouseSequencingRuleAssignmentID = rs.FieldValueInt("WarehouseSequencingRuleAssignmentID");
                WarehouseSequencingRuleID = rs.FieldValueInt("WarehouseSequencingRuleID");
                BaseWarehouseID = rs.NZFieldValueInt("BaseWarehouseID");
                BranchID = rs.NZFieldValueInt("BaseWarehouseBranchID");
                // When a row is found, the stored flags replace the constructor defaults.
                BaseWarehouseTypesFlag = rs.NZFieldValueInt("BaseWarehouseTypesFlag");
                SourceTypesFlag = rs.NZFieldValueInt("SourceTypesFlag");
                BaseWarehouse = rs.NZFieldValueString("Warehouse");
                Branch = rs.NZFieldValueString("Branch");
            }

            Connection.CloseResults(rs);
        }

        /// <summary>
        /// Uses the same flow as the rule's Save: a rights check, one insert or update in a
        /// transaction, and the ID assigned only after the commit.
        /// </summary>
        public void Save()
        {
            bool bProcessingTrans = false;
            SQLStatement stmt = null;
            try
            {
                if (this._iWarehouseSequencingRuleAssignmentID == Basic.IDNull)
                    Core.CheckRights("ICWarehouseSeqRuleAssignments", Core.CO_RIGHTS_ENUM.coCanInsert);
                else
                    Core.CheckRights("ICWarehouseSeqRuleAssignments", Core.CO_RIGHTS_ENUM.coCanUpdate);

                stmt = new SQLStatement();
                stmt.Reset("ICWarehouseSequencingRuleAssignments");
                stmt.addInt("WarehouseSequencingRuleID", this.WarehouseSequencingRuleID);
                // The two optional keys are written with addZNInt and read back with the NZ
                // readers. The other integer columns use plain addInt.
                stmt.addZNInt("BaseWarehouseID", this.BaseWarehouseID);
                stmt.addZNInt("BaseWarehouseBranchID", this.BranchID);
                stmt.addInt("BaseWarehouseTypesFlag", this.BaseWarehouseTypesFlag);
                stmt.addInt("SourceTypesFlag", this.SourceTypesFlag);
                stmt.addString("UpdatorID", Common.AppUserName);
                stmt.addPreparedString("LastUpdate", "GETDATE()");

                Connection.BeginTrans("CoICWarehouseSequencingRuleAssignment.Save", ref bProcessingTrans);

                int intID = Basic.IDNull;
                if (this._iWarehouseSequencingRuleAssignmentID == Basic.IDNull)
                {
                    stmt.addString("CreatorID", Common.AppUserName);
                    stmt.addPreparedString("CreateDate", "GETDATE()");

                    intID = Connection.ExecuteStatement(stmt,
                        SQLStatement.StatementType.coInsert, true);

                }
                else
                {
                    intID = this._iWarehouseSequencingRuleAssignmentID;

                    stmt.Where.Append("WarehouseSequencingRuleAssignmentID = [@WarehouseSequencingRuleAssignmentID]");
                    stmt.Where.addInt("@WarehouseSequencingRuleAssignmentID", this._iWarehouseSequencingRuleAssignmentID);
                    Connection.ExecuteStatement(stmt, SQLStatement.StatementType.coUpdate);
                }

                stmt = null;

                Connection.CommitTrans("CoICWarehouseSequencingRuleAssignment.Save", ref bProcessingTrans);
                this._iWarehouseSequencingRuleAssignmentID = intID;
            }
            catch
            {
                Connection.RollbackTrans("CoICWarehouseSequencingRuleAssignment.Save", bProcessingTrans);
                throw;
            }
        }

        /// <summary>
        /// Runs one delete for the given ID, with no transaction and no rights check. Errors go
        /// through Utils.ReissueException.
        /// </summary>
        public void Delete(int iWarehouseSequencingRuleAssignmentID)
        {
            try
            {
                if (iWarehouseSequencingRuleAssignmentID == Basic.IDNull)
                    return;

                SQLStatement stmt = new SQLStatement();

                stmt.Reset("ICWarehouseSequencingRuleAssignments");
                stmt.Where.Append("WarehouseSequencingRuleAssignmentID=[@WarehouseSequencingRuleAssignmentID]");
                stmt.Where.addInt("@WarehouseSequencingRuleAssignmentID", iWarehouseSequencingRuleAssignmentID);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.coDelete);
            }
            catch (Exception ex)
            {
                Utils.ReissueException(ex);
            }
        }

        public int ID
        {
            get { return this._iWarehouseSequencingRuleAssignmentID; }
        }

        public int DefaultBaseWarehouseTypesFlag
        {
            get { return this._iDefaultBaseWarehouseTypesFlag; }
        }

        /// <summary>
        /// Only the key is reset. The rule, base warehouse, branch and flags are kept, so the next
        /// Save inserts a copy.
        /// </summary>
        public void SetForCopy()
        {
            this._iWarehouseSequencingRuleAssignmentID = Basic.IDNull;
        }
    }

    /// <summary>
    /// One warehouse in a rule's sequence. It has no position field, because the owning rule's Save
    /// takes the position from its index in Details. That Save inserts every entry without
    /// consulting Deleted.
    /// </summary>
    public class CoICWarehouseSequencingRuleDetail : ICoCollectable
    {
        // This class is a collectable 
        private const string ME_NAME = "CoICWarehouseSequencingRuleDetail";
        public bool Deleted = false;
        private int _iWarehouseSequencingRuleID = Basic.IDNull;
        public int WarehouseID = Basic.IDNull;
        public string Warehouse = "";
    }
}
