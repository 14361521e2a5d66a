/*
 * Wraps one row of SCQContractStatuses. Load fills the fields from the row with a given id, the
 * properties read and change them, and Save writes them back as an insert or update inside one
 * transaction. Save also stamps the current app user and GETDATE() into update columns each time,
 * and into creator columns only on insert. Save inserts only while the stored ID equals
 * DG.DB.Utils.Basic.IDNull and keeps the new key after commit. Delete removes a row by the id it
 * is given.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace eaAddIns
{
    public class CoSCQContractStatus
    {
        #region Fields
        
        /// <summary>
        /// Row key; Save compares it with IDNull to choose insert or update.
        /// </summary>
        private int _lngQContractStatusID = 0;
        private string _strQContractStatus = string.Empty;
        private string _strDescription = string.Empty;
        private bool _blnActive = true;
        #endregion

        #region Methods

        private const string ME_NAME = "CoSCQContractStatus";

        /// <summary>
        /// Load 
        /// </summary>
        /// <param name="lQContractStatusID"></param>
        public void Load(int lQContractStatusID)
        {
            string strMethodName = string.Empty;
			DG.DB.Results oResults = null;

			// The int id is appended into the WHERE text. A returned row fills all four fields.
			if (DG.DB.Connection.GetResults(@"SELECT QContractStatusID, QContractStatus, Description, Active FROM SCQContractStatuses WHERE QContractStatusID = " + lQContractStatusID.ToString(), out oResults))
			{
				this._lngQContractStatusID = oResults.FieldValueInt("QContractStatusID");
				this._strQContractStatus = oResults.FieldValueString("QContractStatus");
				this._strDescription = oResults.FieldValueString("Description");
				this._blnActive = oResults.FieldValueBool("Active");
			}
			else
			{
                // On a miss the fields go back to the values a new object starts with.
                this._lngQContractStatusID = 0;
                this._strQContractStatus = "";
                this._strDescription = "";
                this._blnActive = true;
			};
			// Results are closed on both paths.
			DG.DB.Connection.CloseResults(oResults);
        }
        #endregion

        #region Properties

        /// <summary>
        /// ID and QContractStatusID both return the key; TextID returns the status text.
        /// </summary>
        public int ID { get { return this._lngQContractStatusID; } }

        public int QContractStatusID { get { return this._lngQContractStatusID; } }

        public string TextID { get { return this._strQContractStatus;  } }

        /// <summary>
        /// QContractStatus 
        /// </summary>
        public string QContractStatus
        {
            get
            {
                return this._strQContractStatus;
            }
            set
            {
                this._strQContractStatus = value;
            }
        }

        /// <summary>
        /// Description 
        /// </summary>
        public string Description
        {
            get
            {
                return this._strDescription;
            }
            set
            {
                this._strDescription = value;
            }
        }

        /// <summary>
        /// Active 
        /// </summary>
        public bool Active
        {
            get
            {
                return this._blnActive;
            }
            set
            {
                this._blnActive = value;
            }
        }

        #endregion

        #region Save and Delete Methods

        public void Save()
        {
            bool blnStartedTrans = false;
            int iQContractStatusID = 0;
            DG.DB.SQLStatement oSQL = null;

            try
            {
                // Rights are checked before BeginTrans, so a refusal reaches the catch with the
                // flag still false.
                if (this._lngQContractStatusID == DG.DB.Utils.Basic.IDNull)
                {
                    DG.DB.Utils.Core.CheckRights("SCQContractStatuses", DG.DB.Utils.Core.CO_RIGHTS_ENUM.Create);
                }
                else
                {
                    DG.DB.Utils.Core.CheckRights("SCQContractStatuses", DG.DB.Utils.Core.CO_RIGHTS_ENUM.Update);
                }

                oSQL = new DG.DB.SQLStatement();
                oSQL.Reset("SCQContractStatuses");
                oSQL.addString("QContractStatus", this.QContractStatus);
                oSQL.addString("Description", this.Description);
                oSQL.addBool("Active", this.Active);
                // UpdatorID and LastUpdate are set on both insert and update. The time is given as
                // GETDATE() through addPreparedString, unlike the values passed with addString.
                oSQL.addString("UpdatorID", DG.Environment.Common.AppUserName);
                oSQL.addPreparedString("LastUpdate", "GETDATE()");

                DG.DB.Connection.BeginTrans("CoSCQContractStatus.Save", ref blnStartedTrans);

                if (this._lngQContractStatusID == DG.DB.Utils.Basic.IDNull)
                {
                    // INSERT
                    oSQL.addString("CreatorID", DG.Environment.Common.AppUserName);
                    // Creator columns are added only on the insert path, so an update leaves
                    // CreatorID and CreateDate as they were.
                    oSQL.addPreparedString("CreateDate", "GETDATE()");
                    iQContractStatusID = DG.DB.Connection.ExecuteStatement(oSQL, DG.DB.SQLStatement.StatementType.Insert);
                }
                else
                {
                    // An update keeps the current key and limits the statement to that
                    // QContractStatusID.
                    iQContractStatusID = this._lngQContractStatusID;
                    // UPDATE
                    oSQL.Where.Append(@"QContractStatusID = [@QContractStatusID]");
                    oSQL.Where.addInt("@QContractStatusID", this._lngQContractStatusID);
                    DG.DB.Connection.ExecuteStatement(oSQL, DG.DB.SQLStatement.StatementType.Update);
                }
                oSQL = null;

                // The commit comes before the key is stored, so a failed insert leaves the object
                // on the insert path.
                DG.DB.Connection.CommitTrans("CoSCQContractStatus.Save", ref blnStartedTrans);

                this._lngQContractStatusID = iQContractStatusID;
            }
            catch
            {
                // Rolls back according to whether this call started the transaction, then rethrows
                // the original exception.
                DG.DB.Connection.RollbackTrans("CoSCQContractStatus.Save", blnStartedTrans);
                throw;
            }
        }

        public void Delete(int iQContractStatusID)
        {
            try
            {
                // Passing IDNull does nothing; any other id issues the delete whether or not the
                // row exists.
                if (iQContractStatusID != DG.DB.Utils.Basic.IDNull)
                {
                    DG.DB.SQLStatement oSQL = new DG.DB.SQLStatement();
                    oSQL.Reset("SCQContractStatuses");
                    oSQL.Where.Append(@"QContractStatusID = [@QContractStatusID]");
                    oSQL.Where.addInt("@QContractStatusID", iQContractStatusID);
                    DG.DB.Connection.ExecuteStatement(oSQL, DG.DB.SQLStatement.StatementType.Delete, false);
                }
            }
            catch (Exception ex)
            {
                // Failures go through ReissueException rather than a bare throw.
                DG.Exceptions.Utils.ReissueException(ex);
            }
        }

        #endregion
    }
}
