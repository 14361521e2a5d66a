#region Web Help

//'
//' Class: <javascript:CO_View('CoGLBudgetDetail')> CoGLBudgetDetail </javascript:CO_View('CoGLBudgetDetail')> 
//'
//'<javascript:CO_ExternalLink('GL-Actuals_and_Budgets.htm#GLBudgetDetail')>   Help Reference   </javascript:CO_ExternalLink('GL-Actuals_and_Budgets.htm#GLBudgetDetail')> 

//'
//'<summary>Budget Detail</summary>
//'
//'<reference types="Core Object Class" specificType="Budget Detail"></reference>
//'

#endregion Web Help

using System;
using System.Collections.Generic;
using System.IO;
using DG.Resources;
using DG.DB;
using DG.DB.Utils;
using DG.Exceptions;
using DG.Environment;


namespace eaAddIns
{
    /// <summary>
    /// Represents one amount of a general-ledger budget for a single period, tied to a budget, a GL
    /// account and an optional department and branch, and stores itself in the GLBudgetDetails
    /// table. Both LoadDetails overloads read every row that shares one budget, account,
    /// department, branch and four-digit year, then call FillInMissingPeriods so the caller gets
    /// periods 01 to 13 in order, with zero-amount placeholder rows where none were stored. A
    /// placeholder keeps BudgetDetailID at Basic.IDNull, so calling Save on it inserts a new row,
    /// while Save on a loaded row updates it. Delete removes a row by its key.
    /// </summary>
    public class CoGLBudgetDetail
    {
        private const string ME_NAME = "CoGLBudgetDetail";


        #region variable declarations and empty constructor

        //*****************key**** database fields..start
        //must set
        public int BudgetDetailID = Basic.IDNull;
        //*****************key**** database fields..end

        //must set to a LOV id.
        public int BudgetID = Basic.IDNull;
        //must set to a valid GL account id.
        public int GLID = Basic.IDNull;
        //optional
        public int DeptID = Basic.IDNull;
        //optional
        public int BranchID = Basic.IDNull;
        //must be a valid amount.
        public int Period;
        public currency Amount = 0;
        #endregion


        #region Public methods



        public int ID
        {
            get
            {
                return BudgetDetailID;
            }
        }


        public void SetToCopyMode()
        {
            // Clearing the key makes the next Save insert a new row under Create rights, leaving
            // the row it was loaded from unchanged.
            this.BudgetDetailID = Basic.IDNull;
        }

        #endregion Public methods

        #region installation / class specific / misc methods
        /// <summary>
        /// Starts from one stored detail row and returns all rows of its budget, account,
        /// department, branch and year.
        /// </summary>
        public static List<CoGLBudgetDetail> LoadDetails(int iBudgetDetailID)
        {
            List<CoGLBudgetDetail> bid = new List<CoGLBudgetDetail>();

            SQLString sqlGetDetailRows = new SQLString();
            Results rsResult = null;

            sqlGetDetailRows.Append("DECLARE @BudgetID int, ");
            sqlGetDetailRows.Append(" @GLID int, ");
            sqlGetDetailRows.Append(" @DeptID int, ");
            sqlGetDetailRows.Append(" @BranchID int, ");
            sqlGetDetailRows.Append(" @PeriodYear nvarchar(4) ");

            // The first batch statement copies the key of the given row into variables; ISNULL
            // maps a missing department or branch to 0 so rows with no department or branch still
            // match each other in the next select.
            sqlGetDetailRows.Append("SELECT @BudgetID = BudgetID, ");
            sqlGetDetailRows.Append(" @GLID = GLID, ");
            sqlGetDetailRows.Append(" @DeptID = ISNULL(DeptID,0), ");
            sqlGetDetailRows.Append(" @BranchID = ISNULL(BranchID,0), ");
            // T-SQL SUBSTRING with start 0 and length 5 returns the first four characters, the
            // year part of the period number.
            sqlGetDetailRows.Append(" @PeriodYear = SUBSTRING(CAST(Period AS NVARCHAR), 0, 5) ");
            sqlGetDetailRows.Append("FROM GLBudgetDetails ");
            sqlGetDetailRows.Append("WHERE BudgetDetailID = [@BudgetDetailID] ");

            sqlGetDetailRows.Append("SELECT * ");
            sqlGetDetailRows.Append("FROM GLBudgetDetails ");
            sqlGetDetailRows.Append("WHERE BudgetID = @BudgetID ");
            sqlGetDetailRows.Append(" AND GLID = @GLID ");
            sqlGetDetailRows.Append(" AND ISNULL(DeptID,0) = @DeptID ");
            sqlGetDetailRows.Append(" AND ISNULL(BranchID,0) = @BranchID ");
            sqlGetDetailRows.Append(" AND SUBSTRING(CAST(Period AS NVARCHAR), 0, 5) = @PeriodYear ");
            sqlGetDetailRows.Append("ORDER BY Period ");

            sqlGetDetailRows.addID("@BudgetDetailID", iBudgetDetailID);

            if (Connection.ExecuteSQLStringWithRs(sqlGetDetailRows, out rsResult))
            {
                while (rsResult.HasMoreRecords())
                {
                    CoGLBudgetDetail newBudgetDetail = new CoGLBudgetDetail();
                    newBudgetDetail.BudgetID = rsResult.FieldValueInt("BudgetID");
                    newBudgetDetail.BudgetDetailID = rsResult.FieldValueInt("BudgetDetailID");
                    newBudgetDetail.Period = rsResult.FieldValueInt("Period");
                    newBudgetDetail.GLID = rsResult.FieldValueInt("GLID");
                    newBudgetDetail.BranchID = rsResult.NZFieldValueInt("BranchID");
                    newBudgetDetail.DeptID = rsResult.NZFieldValueInt("DeptID");
                    newBudgetDetail.Amount = rsResult.FieldValueCurrency("Amount");
                    bid.Add(newBudgetDetail);
                    rsResult.MoveNext();
                }
            }

            //just incase we don't have all 13 periods, fill them in.
            if (bid.Count > 0)
            {
                FillInMissingPeriods(
                    bid[0].Period.ToString().Substring(0, 4),
                    bid[0].BudgetID,
                    bid[0].GLID,
                    bid[0].DeptID,
                    bid[0].BranchID,
                    ref bid
                );
            }

            Connection.CloseResults(rsResult);

            return bid;
        }


        /// <summary>
        /// Resolves account, department and branch numbers to their IDs, checks them, and returns
        /// the rows of the budget for strPeriodYear; iRow is used only in error messages.
        /// </summary>
        public static List<CoGLBudgetDetail> LoadDetails
        (
            int iBudgetID,
            string strGLAccountNumber,
            string strDeptNumber,
            string strBranchNumber,
            string strPeriodYear,
            int iRow
        )
        {
            List<CoGLBudgetDetail> bid = new List<CoGLBudgetDetail>();

            SQLString sqlGetDetailRows = new SQLString();
            Results rsResult = null;

            sqlGetDetailRows.Append("DECLARE @GLID int, ");
            sqlGetDetailRows.Append(" @DeptID int, ");
            sqlGetDetailRows.Append(" @BranchID int ");
            // @DeptID starts at 0 so that, when no department matches, it still compares equal to
            // the ISNULL(DeptID,0) of rows with no department; @GLID and @BranchID stay NULL when
            // their lookups find nothing.
            sqlGetDetailRows.Append(" SELECT @DeptID = 0 ");

            sqlGetDetailRows.Append("SELECT @GLID = Accountid ");
            sqlGetDetailRows.Append("FROM GLAccounts ");
            sqlGetDetailRows.Append("WHERE AccountNumber = [@GLAccountNumber] ");

            sqlGetDetailRows.Append("SELECT @DeptID = DeptID ");
            sqlGetDetailRows.Append("FROM GLDepts ");
            sqlGetDetailRows.Append("WHERE DeptNumber = [@DeptNumber] ");

            sqlGetDetailRows.Append("SELECT @BranchID = BranchID ");
            sqlGetDetailRows.Append("FROM GLBranches ");
            sqlGetDetailRows.Append("WHERE BranchNumber = [@BranchNumber] ");

            // This select returns a single row of the resolved IDs as the first result set; the
            // detail rows follow as the second.
            sqlGetDetailRows.Append("SELECT GLID = @GLID, ");
            sqlGetDetailRows.Append(" DeptID = @DeptID, ");
            sqlGetDetailRows.Append(" BranchID = @BranchID ");

            sqlGetDetailRows.Append("SELECT * ");
            sqlGetDetailRows.Append("FROM GLBudgetDetails ");
            sqlGetDetailRows.Append("WHERE BudgetID = [@BudgetID] ");
            sqlGetDetailRows.Append(" AND GLID = @GLID ");
            sqlGetDetailRows.Append(" AND ISNULL(DeptID,0) = @DeptID ");
            sqlGetDetailRows.Append(" AND BranchID = @BranchID ");
            sqlGetDetailRows.Append(" AND SUBSTRING(CAST(Period AS NVARCHAR), 0, 5) = [@PeriodYear] ");
            sqlGetDetailRows.Append("ORDER BY Period ");

            sqlGetDetailRows.addString("@GLAccountNumber", strGLAccountNumber);
            sqlGetDetailRows.addString("@DeptNumber", strDeptNumber);
            sqlGetDetailRows.addString("@BranchNumber", strBranchNumber);
            sqlGetDetailRows.addID("@BudgetID", iBudgetID);
            sqlGetDetailRows.addString("@PeriodYear", strPeriodYear);

            Int32 iGLAccountID = Basic.IDNull;
            Int32 iDeptID = Basic.IDNull;
            Int32 iBranchID = Basic.IDNull;


            if (Connection.ExecuteSQLStringWithRs(sqlGetDetailRows, out rsResult))
            {
                if (rsResult.HasMoreRecords())
                {
                    // A NULL account ID means the account number was not found; iRow + 1 makes the
                    // row number in the message count from one.
                    iGLAccountID = rsResult.NZFieldValueID("GLID");
                    if (iGLAccountID == Basic.IDNull)
                    {
                        throw new InformationalException(Strings.MessageStringGet(ME_NAME, "TheGLAccountGLAccountInRowRowIsNotValid",
                                                         strGLAccountNumber, (iRow + 1).ToString(), Ops.Default));
                    }

                    iDeptID = rsResult.NZFieldValueID("DeptID");
                    // A missing department is only an error when a department number was given, so
                    // a blank department is accepted.
                    if (iDeptID == Basic.IDNull && !string.IsNullOrEmpty(strDeptNumber))
                    {
                        throw new InformationalException(Strings.MessageStringGet(ME_NAME, "TheDepartmentDepartmentInRowRowIsNotValid",
                                                         strDeptNumber, (iRow + 1).ToString(), Ops.Default));
                    }

                    iBranchID = rsResult.NZFieldValueID("BranchID");
                    // Unlike the department, there is no exception for a blank branch number: an
                    // unresolved branch throws regardless.
                    if (iBranchID == Basic.IDNull)
                    {
                        throw new InformationalException(Strings.MessageStringGet(ME_NAME, "TheBranchBranchInRowRowIsNotValid",
                                                         strBranchNumber, (iRow + 1).ToString(), Ops.Default));
                    }
                }

                // Moves from the result set of resolved IDs to the detail rows.
                rsResult.NextResults();
                while (rsResult.HasMoreRecords())
                {
                    CoGLBudgetDetail newBudgetDetail = new CoGLBudgetDetail();
                    newBudgetDetail.BudgetID = rsResult.FieldValueInt("BudgetID");
                    newBudgetDetail.BudgetDetailID = rsResult.FieldValueInt("BudgetDetailID");
                    newBudgetDetail.Period = rsResult.FieldValueInt("Period");
                    newBudgetDetail.GLID = rsResult.FieldValueInt("GLID");
                    newBudgetDetail.BranchID = rsResult.NZFieldValueInt("BranchID");
                    newBudgetDetail.DeptID = rsResult.NZFieldValueInt("DeptID");
                    newBudgetDetail.Amount = rsResult.FieldValueCurrency("Amount");
                    bid.Add(newBudgetDetail);
                    rsResult.MoveNext();
                }
            }

            // Runs even when no stored rows were found, so a new combination comes back as
            // thirteen zero-amount rows carrying the resolved IDs, ready to be saved as inserts.
            FillInMissingPeriods(
                strPeriodYear,
                iBudgetID,
                iGLAccountID,
                iDeptID,
                iBranchID,
                ref bid
                );

            Connection.CloseResults(rsResult);

            return bid;
        }

        /// <summary>
        /// Adds a placeholder for each of periods 01 to 13 that the list lacks, using the given
        /// keys; details must already be sorted by Period and hold only that year, as both loaders
        /// produce.
        /// </summary>
        private static void FillInMissingPeriods(
            string strPeriodYear,
            Int32 iBudgetID,
            Int32 iGLID,
            Int32 iDeptID,
            Int32 iBranchID,
            ref List<CoGLBudgetDetail> details)
        {
            for (Int32 i = 1; i <= 13; ++i)
            {
                // The two-digit index is appended to the year text before parsing, so index 7 adds
                // "07" after the four year digits.
                Int32 iPeriod = Int32.Parse(strPeriodYear + i.ToString("00"));
                if (!details.Exists(delegate(CoGLBudgetDetail d) { return d.Period == iPeriod; }))
                {
                    //period not present so add in the period and default created row
                    CoGLBudgetDetail newRow = new CoGLBudgetDetail();

                    newRow.Amount = 0;
                    newRow.BranchID = iBranchID;
                    newRow.BudgetDetailID = Basic.IDNull;
                    newRow.BudgetID = iBudgetID;
                    newRow.DeptID = iDeptID;
                    newRow.GLID = iGLID;
                    newRow.Period = iPeriod;

                    // Inserting at i - 1 keeps the order because every earlier period is by now
                    // present: with stored periods 01, 02 and 04, period 03 goes in at index 2,
                    // between 02 and 04.
                    details.Insert(i - 1, newRow);
                }
            }
        }

        #endregion installation / class specific / misc methods

        public void Save()
        {
            Boolean bStartedTrans = false;
            SQLStatement sqlSt = null;

            try
            {
                if (this.BudgetDetailID == Basic.IDNull)
                {
                    // New rows need Create rights and stored rows need Alter rights; the check
                    // runs before any SQL is built or a transaction begins.
                    Core.CheckRights("GLBudgets", Core.CO_RIGHTS_ENUM.Create);
                }
                else
                {
                    Core.CheckRights("GLBudgets", Core.CO_RIGHTS_ENUM.Alter);
                }

                sqlSt = new SQLStatement();
                sqlSt.Reset("GLBudgetDetails");

                sqlSt.addInt("BudgetID", this.BudgetID);
                sqlSt.addInt("Period", this.Period);
                sqlSt.addInt("GLID", this.GLID);
                sqlSt.addZNInt("BranchID", this.BranchID);
                sqlSt.addZNInt("DeptID", this.DeptID);
                sqlSt.addCurrency("Amount", this.Amount);

                // Update stamps are set on both paths; the creator stamps are added only for an
                // insert.
                sqlSt.addString("UpdatorID", Common.AppUserName);
                sqlSt.addPreparedString("LastUpdate", "GETDATE()");

                // BeginTrans records in bStartedTrans whether this call opened the transaction,
                // and the same flag is passed to CommitTrans and RollbackTrans.
                Connection.BeginTrans("CoGLBudgetDetail.Save", ref bStartedTrans);
                if (this.BudgetDetailID == Basic.IDNull)
                {
                    sqlSt.addString("CreatorID", Common.AppUserName);
                    sqlSt.addPreparedString("CreateDate", "GETDATE()");
                    // The value returned by the insert becomes the key, so a later Save on this
                    // object updates the row it just created.
                    BudgetDetailID = Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.Insert, true);
                }
                else
                {
                    sqlSt.Where.Append("BudgetDetailID = [@BudgetDetailID]");
                    sqlSt.Where.addInt("@BudgetDetailID", this.BudgetDetailID);
                    Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.Update);
                }
                sqlSt = null;

                Connection.CommitTrans("CoGLBudgetDetail.Save", ref bStartedTrans);
            }
            catch
            {
                // Any failure, including a rights check, rolls back and is rethrown with its
                // original stack.
                Connection.RollbackTrans("CoGLBudgetDetail.Save", bStartedTrans);

                throw;
            }
        }//end Save()


        public void Delete(int BudgetDetailID)
        {
            try
            {

                // The parameter, not the field, selects the row; an unsaved key returns early,
                // before the rights check.
                if (BudgetDetailID == Basic.IDNull)
                    return;

                Core.CheckRights("GLBudgets", Core.CO_RIGHTS_ENUM.Delete);

                SQLStatement sqlSt = new SQLStatement();
                sqlSt.Reset("GLBudgetDetails");

                sqlSt.Where.Append("BudgetDetailID=[@BudgetDetailID]");
                sqlSt.Where.addInt("@BudgetDetailID", BudgetDetailID);

                Connection.ExecuteStatement(sqlSt, SQLStatement.StatementType.Delete);
            }
            catch (Exception e)
            {
                // Exceptions are handed to ReissueException rather than rethrown here.
                DG.Exceptions.Utils.ReissueException(e);
            }
        }
    }
}
