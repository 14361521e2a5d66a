/*
 * Loads, saves and deletes one row of the GLBudgets table through the DG.DB connection helpers,
 * keeping the row's columns in public fields. Load fills the fields from the row with a given ID.
 * Save checks rights and then, in a transaction, inserts the row while the ID is still
 * Basic.IDNull and updates it otherwise. Delete removes the detail rows and then the header for a
 * given ID. The private ID is the state that decides between insert and update, and only Load and
 * a committed Save change it.
 */
using System;
using System.Windows.Forms;
using eaAddIns;
using DG.DB.Utils;
using DG.DB;

namespace eaAddIns
{
    public class CoGLBudget
    {
        private const string ME_NAME = "CoGLBudget";
        #region Property Variables

        /// <summary>
        /// Basic.IDNull marks an object whose row is not yet in the table, so the first Save takes
        /// the insert path.
        /// </summary>
        private int _iBudgetID = Basic.IDNull;
        public string BudgetNumber = string.Empty;
        public string BudgetName = string.Empty;
        public string Remarks = string.Empty;
        public bool Active = true;

        #endregion

        #region Construction

        public CoGLBudget()
        {
        }

        #endregion

        #region Loading/Saving/Deleting Methods
        public void Load(int iBudgetID)
        {
            SQLString oSQL = new SQLString ();
            Results oRS = null;

            oSQL.Append ("SELECT * FROM GLBudgets ");
            oSQL.Append (" WHERE BudgetID = [@BudgetID] ");
            oSQL.addID ("@BudgetID", iBudgetID);

            // When this call reports false, no field is assigned, so every field keeps the value
            // it had before Load.
            if (DG.DB.Connection.ExecuteSQLStringWithRs (oSQL, out oRS))
            {
				_iBudgetID = oRS.FieldValueInt ("BudgetID");
                BudgetNumber = oRS.FieldValueString ("BudgetNumber");
				BudgetName = oRS.FieldValueString ("BudgetName");
                Remarks = oRS.FieldValueString ("Remarks");
                Active = oRS.FieldValueBool ("Active");
			}

            // The result set is closed whether or not the query succeeded.
            DG.DB.Connection.CloseResults(oRS);

        }

        /// <summary>
        /// Callers set the public fields first; the ID is never set directly, so it comes only from
        /// Load or from an earlier Save.
        /// </summary>
        public void Save()
        {
            bool bStarted = false;
            int iTempID = Basic.IDNull;
            SQLStatement oStmt = null;

            try
            {
                // The rights check comes before any database work, so a refused user fails with
                // nothing opened and nothing to roll back.
                if (_iBudgetID == Basic.IDNull)
                    Core.CheckRights("GLBudgets", Core.CO_RIGHTS_ENUM.NEW);
                else
                    Core.CheckRights("GLBudgets", Core.CO_RIGHTS_ENUM.EDIT);
                
                oStmt = new SQLStatement();
                oStmt.Reset ("GLBudgets");
                oStmt.addString ("BudgetNumber", BudgetNumber);
                oStmt.addString ("BudgetName", BudgetName);
                oStmt.addString ("Remarks", Remarks);
                oStmt.addBool ("Active", Active);
				oStmt.addString("UpdatorID", DG.Environment.Common.AppUserName);
                // A prepared string is passed as written, so the server's own clock stamps the
                // update rather than the client's.
                oStmt.addPreparedString("LastUpdate", "GETDATE()");

                DG.DB.Connection.BeginTrans("CoGLBudget.Save", ref bStarted);

                if (_iBudgetID == Basic.IDNull)		//Insert
                {
                    // The new ID comes from a counter in the policies registry subkey; if that
                    // value does not parse as an integer, the exception reaches the catch block
                    // and the transaction is rolled back.
                    iTempID = Int32.Parse(Core.GetRegCounterEZ(Core.REG_SUBKEY_ENUM.POLICIES, "GLBudgets"));
                    oStmt.addInt("BudgetID", iTempID);
                    oStmt.addString("CreatorID", DG.Environment.Common.AppUserName);
                    oStmt.addPreparedString("CreateDate", "GETDATE()");

                    DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.INSERT, false);
                }
                else		//Update
                {
                    iTempID = _iBudgetID;
                    oStmt.Where.Append("BudgetID = [@BudgetID]"); 
                    oStmt.Where.addInt("@BudgetID", _iBudgetID);

                    DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.UPDATE);
                }
                oStmt = null;

                DG.DB.Connection.CommitTrans("CoGLBudget.Save", ref bStarted);
                // The ID is stored only after the commit, so a failed insert leaves the object
                // still marked as new and a retry inserts again.
                _iBudgetID = iTempID;
            }
            catch
            {
                // bStarted tells the rollback whether this method opened the transaction, and the
                // original exception is rethrown to the caller.
                DG.DB.Connection.RollbackTrans("CoGLBudget.Save", bStarted);
                throw;
            }
        }

        /// <summary>
        /// Takes the ID as a parameter rather than using this object's ID, and leaves the object's
        /// fields unchanged.
        /// </summary>
        public void Delete(int iBudgetID)
        {
            bool bStarted = false;
            try
            {
                // A new, never-saved ID is ignored silently, with no rights check and no
                // transaction.
                if (iBudgetID == Basic.IDNull) return;

                Core.CheckRights("GLBudgets", Core.CO_RIGHTS_ENUM.DELETE);

                //Remove from the Database - delete child records first foreign key constrint
                SQLStatement oStmt = new SQLStatement ();
                oStmt.Reset("GLBudgetDetails");
                oStmt.Where.Append("BudgetID=[@BudgetID]");
                oStmt.Where.addInt("@BudgetID", iBudgetID);
                // The detail lines go first because they reference the header; the two deletes run
                // in one transaction here.
                DG.DB.Connection.BeginTrans("CoGLBudget.Delete", ref bStarted);
                DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.DELETE);

                //delete the record
                oStmt.Reset("GLBudgets");
                oStmt.Where.Append("BudgetID=[@BudgetID]");
                oStmt.Where.addInt("@BudgetID", iBudgetID);
                DG.DB.Connection.ExecuteStatement(oStmt, SQLStatement.StatementType.DELETE);

                DG.DB.Connection.CommitTrans("CoGLBudget.Delete", ref bStarted);
            }
            catch (Exception ex)
            {
                DG.DB.Connection.RollbackTrans("CoGLBudget.Delete", bStarted);
                // The failure is handed on after the rollback, so callers still see the error.
                DG.Exceptions.Utils.ReissueException(ex);
            }
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Read-only; Basic.IDNull until a Load finds a row or a Save commits.
        /// </summary>
        public int ID //ro
        {
			get { return _iBudgetID; }
        }
        
        #endregion

    }
}
