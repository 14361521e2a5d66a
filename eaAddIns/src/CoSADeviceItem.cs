/*
 * Wraps one row of SADeviceItems. Load fills the fields from the row with a given DeviceItemID,
 * the properties read and change them, and Save writes them back as an insert or update inside one
 * transaction. Save inserts only while the stored ID equals DG.DB.Utils.Basic.IDNull, and after a
 * committed insert it keeps the new key so later saves update. The linked item's name is read
 * lazily from ICItems and cached until ItemID changes. Delete works from the ID it is given, not
 * from the loaded fields.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace eaAddIns
{
    public class CoSADeviceItem
    {
        #region Fields
        
        /// <summary>
        /// Row key. Save compares it with IDNull to choose insert or update, and replaces it with
        /// the new key once an insert commits.
        /// </summary>
        private int _lngDeviceItemID = 0;
        private string _strDeviceItem = string.Empty;
        private string _strMake = string.Empty;
        private bool _blnActive = true;
        /// <summary>
        /// IDNull here means no item is linked, and the Item getter then skips its lookup.
        /// </summary>
        private int _iItemID = DG.DB.Utils.Basic.IDNull;
        /// <summary>
        /// Cache of the linked item's name; empty means not looked up yet, and the ItemID setter
        /// clears it.
        /// </summary>
        private string _strItem = "";
        #endregion

        #region Methods

        private const string ME_NAME = "CoSADeviceItem";

        /// <summary>
        /// Load 
        /// </summary>
        /// <param name="lDeviceItemID"></param>
        public void Load(int lDeviceItemID)
        {
            string strMethodName = string.Empty;
            DG.DB.Results oResults = null;

            // The int id is appended straight into the WHERE text. When a row comes back, its
            // columns fill the fields, with the Model column going to the DeviceItem text.
            if (DG.DB.Connection.GetResults(@"SELECT DeviceItemID, Model, Make, Active, ItemID FROM SADeviceItems WHERE DeviceItemID = " + lDeviceItemID.ToString(), out oResults))
            {
                this._lngDeviceItemID = oResults.FieldValueInt("DeviceItemID");
                this._strDeviceItem = oResults.FieldValueString("Model");
                this._strMake = oResults.FieldValueString("Make");
                this._blnActive = oResults.FieldValueBool("Active");
                // ItemID is the only column read through the NZ variant, matching the addZNInt
                // used for it in Save.
                this._iItemID = oResults.NZFieldValueInt("ItemID");
            }
            else
            {
                // On a miss the fields return to the same values a new object starts with.
                this._lngDeviceItemID = 0;
                this._strDeviceItem = "";
                this._strMake = "";
                this._blnActive = true;
                this._iItemID = DG.DB.Utils.Basic.IDNull;
            };
            // Results are closed on both the found and the not-found paths.
            DG.DB.Connection.CloseResults(oResults);
        }

        #endregion

        #region Properties

        /// <summary>
        /// ID and DeviceItemID both return the row key; TextID returns the model text.
        /// </summary>
        public int ID { get { return this._lngDeviceItemID; } }

        public int DeviceItemID { get { return this._lngDeviceItemID; } }

        public string TextID { get { return this._strDeviceItem; } }

        /// <summary>
        /// DeviceItem 
        /// </summary>
        public string DeviceItem
        {
            get
            {
                return this._strDeviceItem;
            }
            set
            {
                this._strDeviceItem = value;
            }
        }

        /// <summary>
        /// Make 
        /// </summary>
        public string Make
        {
            get
            {
                return this._strMake;
            }
            set
            {
                this._strMake = value;
            }
        }

        /// <summary>
        /// ItemID 
        /// </summary>
        public int ItemID
        {
            get
            {
                return this._iItemID;
            }
            set
            {
                // Only a real change clears the cached name. Example: moving ItemID from 5 to 7
                // empties _strItem, and the next Item read queries ICItems with ItemID = 7;
                // setting 7 again keeps the cache.
                if (this._iItemID != value)
                {
                    this._iItemID = value;
                    this._strItem = "";
                }
            }
        }

        public string Item
        {
            get
            {
                // Queries only when nothing is cached and an item is linked. An item whose name is
                // an empty string is queried again on every read.
                if (this._strItem.Length == 0 && this._iItemID != DG.DB.Utils.Basic.IDNull)
                {
                    this._strItem = DG.DB.Connection.GetSingleDBValueString("Item", @"ICItems", "ItemID = " + this._iItemID.ToString());
                }
                return this._strItem;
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
            int iDeviceItemID = 0;
            DG.DB.SQLStatement oSQL = null;

            try
            {
                // Rights are checked before the transaction starts. A refusal reaches the catch
                // with blnStartedTrans still false.
                if (this._lngDeviceItemID == DG.DB.Utils.Basic.IDNull)
                {
                    DG.DB.Utils.Core.CheckRights("SADeviceItems", DG.DB.Utils.Core.CO_RIGHTS_ENUM.Create);
                }
                else
                {
                    DG.DB.Utils.Core.CheckRights("SADeviceItems", DG.DB.Utils.Core.CO_RIGHTS_ENUM.Update);
                }

                // One column list serves both the insert and the update; ItemID goes through
                // addZNInt.
                oSQL = new DG.DB.SQLStatement();
                oSQL.Reset("SADeviceItems");
                oSQL.addString("Model", this.DeviceItem);
                oSQL.addString("Make", this.Make);
                oSQL.addBool("Active", this.Active);
                oSQL.addZNInt("ItemID", this.ItemID);

                // BeginTrans sets blnStartedTrans by reference, and the catch later hands that
                // flag to RollbackTrans.
                DG.DB.Connection.BeginTrans("CoSADeviceItem.Save", ref blnStartedTrans);

                if (this._lngDeviceItemID == DG.DB.Utils.Basic.IDNull)
                {
                    // INSERT
                    iDeviceItemID = DG.DB.Connection.ExecuteStatement(oSQL, DG.DB.SQLStatement.StatementType.Insert);
                }
                else
                {
                    // An update keeps the existing key and limits the statement with the
                    // parameterised DeviceItemID condition.
                    iDeviceItemID = this._lngDeviceItemID;
                    // UPDATE
                    oSQL.Where.Append(@"DeviceItemID = [@DeviceItemID]");
                    oSQL.Where.addInt("@DeviceItemID", this._lngDeviceItemID);
                    DG.DB.Connection.ExecuteStatement(oSQL, DG.DB.SQLStatement.StatementType.Update);
                }
                oSQL = null;

                DG.DB.Connection.CommitTrans("CoSADeviceItem.Save", ref blnStartedTrans);

                // The new key is stored only after the commit, so a failed insert leaves the
                // object on the insert path for a retry.
                this._lngDeviceItemID = iDeviceItemID;
            }
            catch
            {
                // The flag tells RollbackTrans whether this call began the transaction; the bare
                // throw then passes on the original exception.
                DG.DB.Connection.RollbackTrans("CoSADeviceItem.Save", blnStartedTrans);
                throw;
            }
        }

        /// <summary>
        /// The ID argument is used instead of this object's fields, and none of the fields change.
        /// </summary>
        public void Delete(int iDeviceItemID)
        {
            try
            {
                // Passing IDNull does nothing. Any other ID needs Delete rights and issues a delete
                // whether or not the row exists.
                if (iDeviceItemID != DG.DB.Utils.Basic.IDNull)
                {
                    DG.DB.Utils.Core.CheckRights("SADeviceItems", DG.DB.Utils.Core.CO_RIGHTS_ENUM.Delete);
                    DG.DB.SQLStatement oSQL = new DG.DB.SQLStatement();
                    oSQL.Reset("SADeviceItems");
                    oSQL.Where.Append(@"DeviceItemID = [@DeviceItemID]");
                    oSQL.Where.addInt("@DeviceItemID", iDeviceItemID);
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
