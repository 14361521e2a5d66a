/*
 * Keeps a task's parameter settings in a collection keyed by parameter name, filled from a result
 * set and written back row by row with a 1-based counter. The typed AddOrUpdate methods update an
 * existing setting or append a new one, and the string indexer appends an empty setting for an
 * unknown name instead of returning null. Per-task ID tables are also handled here: CreateIDTable
 * makes a randomly named table and records it in VWTaskTables, and SaveIDs, ClearIDTable and
 * FindID look that name up through a one-entry cache. Load has to run first, since it creates the
 * collection and sets the task ID.
 */
using System;

using DG.Exceptions;
using DG.Utils;
using DG.DB;
using DG.DB.Utils;

using DG.Environment;

namespace eAgent.TaskEngine
{
	/// <summary>

	/// Summary description for CoVWTaskDetails.

	/// </summary>
	public class CoVWTaskDetails
	{
        #region PUBLIC_METHODS

        #endregion PUBLIC_METHODS

		#region PRIVATE_MEMBERS
		private const string ME_NAME = "CoVWTaskDetails";
		/// <summary>
		/// Created by Load; the other collection members use it and expect Load to have run.
		/// </summary>
		private CoCollection<CoVWTaskDetail> m_colVWTaskDetails;
		private CoVWTask m_oTaskParent;
		#endregion
        #region PUBLIC_MEMBERS
        #endregion
        #region CONSTRUCTORS / DESCTRUCTOR / DISPOSE
        internal CoVWTaskDetails(CoVWTask parent)
		{

			this.m_oTaskParent = parent;
		}
		#endregion //CONSTRUCTOR_DESTRUCTOR_DISPOSE
		#region PUBLIC_PROPERTIES
		#endregion
		#region PRIVATE_METHODS
        /// <summary>
        /// Stays IDNull until Load or Store sets it, and CreateIDTable refuses to run while it is
        /// IDNull.
        /// </summary>
        private int m_lngTaskID = Basic.IDNull;

		#endregion //PRIVATE_METHODS
		#region FRIEND_METHODS
        public bool ParamExists(string ParamName)
        {
            return m_colVWTaskDetails.ContainsKey(ParamName);
        }

		/// <summary>
		/// The _Add helpers build a setting owned by the same task, set it through the matching
		/// typed property, append it under its name, and return Count - 1 as its index, which the
		/// string indexer uses to fetch it back.
		/// </summary>
		private int _AddString(string strParamName, string strValue)          
		{
            CoVWTaskDetail objVWTask = new CoVWTaskDetail(this.m_oTaskParent);
			objVWTask.ParamName = strParamName;
            objVWTask.ParamValueString = strValue;
            this.m_colVWTaskDetails.Add(objVWTask, strParamName);
            return this.m_colVWTaskDetails.Count - 1;
		}
        
        private int _AddBool(string strParamName, bool bValue)
        {
            CoVWTaskDetail objVWTask = new CoVWTaskDetail(this.m_oTaskParent);
            objVWTask.ParamName = strParamName;
            objVWTask.ParamValueBool = bValue;
            this.m_colVWTaskDetails.Add(objVWTask, strParamName);
            return this.m_colVWTaskDetails.Count - 1;
        }

        private int _AddInt(string strParamName, int iValue)          
		{
            CoVWTaskDetail objVWTask = new CoVWTaskDetail(this.m_oTaskParent);
			objVWTask.ParamName = strParamName;
            objVWTask.ParamValueInt = iValue;
            this.m_colVWTaskDetails.Add(objVWTask, strParamName);
            return this.m_colVWTaskDetails.Count - 1;
		}

        private int _AddDouble(string strParamName, double dValue)
        {
            CoVWTaskDetail objVWTask = new CoVWTaskDetail(this.m_oTaskParent);
            objVWTask.ParamName = strParamName;
            objVWTask.ParamValueDouble = dValue;
            this.m_colVWTaskDetails.Add(objVWTask, strParamName);
            return this.m_colVWTaskDetails.Count - 1;
        }

        private int _AddCurrency(string strParamName, currency curValue)
        {
            CoVWTaskDetail objVWTask = new CoVWTaskDetail(this.m_oTaskParent);
            objVWTask.ParamName = strParamName;
            objVWTask.ParamValueCurrency = curValue;
            this.m_colVWTaskDetails.Add(objVWTask, strParamName);
            return this.m_colVWTaskDetails.Count - 1;
        }

        private int _AddDateTime(string strParamName, DateTime dtValue)
        {
            CoVWTaskDetail objVWTask = new CoVWTaskDetail(this.m_oTaskParent);
            objVWTask.ParamName = strParamName;
            objVWTask.ParamValueDateTime = dtValue;
            this.m_colVWTaskDetails.Add(objVWTask, strParamName);
            return this.m_colVWTaskDetails.Count - 1;
        }

        /// <summary>
        /// Checking ParamExists first means a name is only ever added once through these methods;
        /// an existing setting keeps its other fields and only its value changes.
        /// </summary>
        public void AddOrUpdateString(string parameterName, string sValue)
        {
            if (ParamExists(parameterName))
            {
                this[parameterName].ParamValueString = sValue;
            }
            else
            {
                this._AddString(parameterName, sValue);
            }
        }

        public void AddOrUpdateBool(string parameterName, bool bValue)
        {
            if (ParamExists(parameterName))
            {
                this[parameterName].ParamValueBool = bValue;
            }
            else
            {
                this._AddBool(parameterName, bValue);
            }
        }

        public void AddOrUpdateInt(string parameterName, int iValue)
        {
            if (ParamExists(parameterName))
            {
                this[parameterName].ParamValueInt = iValue;
            }
            else
            {
                this._AddInt(parameterName, iValue);
            }
        }

        public void AddOrUpdateDouble(string parameterName, double dValue)
        {
            if (ParamExists(parameterName))
            {
                this[parameterName].ParamValueDouble = dValue;
            }
            else
            {
                this._AddDouble(parameterName, dValue);
            }
        }

        public void AddOrUpdateCurrency(string parameterName, currency curValue)
        {
            if (ParamExists(parameterName))
            {
                this[parameterName].ParamValueCurrency = curValue;
            }
            else
            {
                this._AddCurrency(parameterName, curValue);
            }
        }
        
        public void AddOrUpdateDateTime(string parameterName, DateTime dtValue)
        {
            if (ParamExists(parameterName))
            {
                this[parameterName].ParamValueDateTime = dtValue;
            }
            else
            {
                this._AddDateTime(parameterName, dtValue);
            }
        }

		/// <summary>
		/// Runs inside a transaction; the ref flag from BeginTrans is passed back to commit or
		/// rollback. Up to 100 random names are tried, and a failed CREATE TABLE is taken as a name
		/// clash and retried with a new name.
		/// </summary>
		public void CreateIDTable (string strTableID)
		{
			bool blnAlreadyInTrans = false;
			try
			{
				Connection.BeginTrans("CoVWTaskDetails.CreateIDTable", ref blnAlreadyInTrans);
				if ((m_lngTaskID != Basic.IDNull)) 
				{
					int intMax = 100;
					int intCounter = 0;
					string strTableName = String.Empty;
					// Seeded from the current millisecond, so the seed has only 1000 possible
					// values.
					Random oRandom = new Random(DateTime.Now.Millisecond);
					string strStatement = String.Empty;

					//find an table name not already used
					while ((intCounter < intMax))
					{
						// The name is AT followed by four random numbers from 0 to 65535 written
						// in decimal and run together; draws 12, 5, 40000 and 7 give AT125400007.
						strTableName = "AT" + oRandom.Next(65536).ToString() + oRandom.Next(65536).ToString() + oRandom.Next(65536).ToString() + oRandom.Next(65536).ToString();
						strStatement = "CREATE TABLE " + Common.CompanyDatabase + ".dbo." + strTableName + "(ID INTEGER NOT NULL, CONSTRAINT " + strTableName + "_PKC PRIMARY KEY CLUSTERED(ID),CreateDate DATETIME DEFAULT GETDATE() )";
						try 
						{
							Connection.Execute(strStatement);
						} 
						catch (Exception) 
						{
							intCounter = intCounter + 1;
							continue;
						}
						// Records the new table under the caller's internal ID so get_TableName
						// can find it later.
						strStatement = "INSERT VWTaskTables " +
							"(TaskID, InternalID, TableName) " +
							"VALUES (" + this.m_lngTaskID.ToString() + ", " + Basic.SQLQuotedString(strTableID) + ", " + Basic.SQLQuotedString(strTableName) + ")";
						Connection.Execute(strStatement);
						break;
					}
					// Reached only when all 100 attempts failed, because a successful attempt
					// breaks out with the counter still below the limit.
					if ((intCounter >= intMax))
					{
						throw new ApplicationException("CreateIDTable cannot find unique random table name after " + intMax.ToString() + " tries.");
					}
				}
				else
				{
					throw new ApplicationException("ID tables can only be created on saved tasks.");
				}
				Connection.CommitTrans("CoVWTaskDetails.CreateIDTable", ref blnAlreadyInTrans);
			} 
			catch (Exception exc)
			{
				DG.DB.Connection.RollbackTrans("CoVWTaskDetails.CreateIDTable", blnAlreadyInTrans);
				DG.Exceptions.Utils.ReissueException(exc);
			}
		}

        /// <summary>
        /// Rebuilds the collection from scratch, adding one setting per remaining record keyed by
        /// its ParamName. The settings are then sorted by comparing their ToString() text.
        /// </summary>
        public void Load(int iTaskID, Results rs)
		{
			this.m_lngTaskID = iTaskID;
			CoVWTaskDetail objVWTaskDetail = null;

            m_colVWTaskDetails = new CoCollection<CoVWTaskDetail>();
            m_colVWTaskDetails.EnableKeyedAccess();

			while (rs.HasMoreRecords())
			{
                objVWTaskDetail = new CoVWTaskDetail(this.m_oTaskParent);
				objVWTaskDetail.Load(rs);
				m_colVWTaskDetails.Add(objVWTaskDetail, objVWTaskDetail.ParamName);
				objVWTaskDetail = null;
				rs.MoveNext();
			}

            this.m_colVWTaskDetails.Sort(delegate(CoVWTaskDetail l, CoVWTaskDetail r)
            {
                return (l.ToString().CompareTo(r.ToString()));
            });

		}

		public int Count
		{
			get
			{
				return m_colVWTaskDetails.Count;
			}
		}
        /// <summary>
        /// These three fields form the one-entry cache used by get_TableName: the last internal ID,
        /// task ID and table name.
        /// </summary>
        private int lTaskID_get_TableName = 0;
        private string sInternalID_get_TableName = string.Empty;
        private string sTableName_get_TableName = string.Empty;
        /// <summary>
        /// Cached.  
        /// </summary>
        /// <param name="strInternalID"></param>
        /// <returns></returns>
        private string get_TableName(string strInternalID)
        {
            // Caches one lookup keyed on internal ID and task ID; an empty result is looked up
            // again, so a table created later under the same ID is seen.
            if ((sInternalID_get_TableName != strInternalID) || (lTaskID_get_TableName != this.m_lngTaskID) || (sTableName_get_TableName.Length == 0))
            {
                sInternalID_get_TableName = strInternalID;
                lTaskID_get_TableName = this.m_lngTaskID;
                // Reads TableName from VWTaskTables for the current task ID and the given internal
                // ID; the NZ read leaves an empty string when no row matches.
                sTableName_get_TableName = Connection.GetSingleDBValueNZString("TableName", "VWTaskTables", "TaskID = " + this.m_lngTaskID.ToString()
                                        + " AND InternalID = " + Basic.SQLQuotedString(strInternalID));
            }
            return sTableName_get_TableName;
        }

		/// <summary>
		/// Get the value of the specified data index
		/// </summary>

		public CoVWTaskDetail this[int i]
		{
			get
			{
				return this.m_colVWTaskDetails.get_Item(i);
			}
		}
        /// <summary>
        /// Never returns null: an unknown name, or any exception during the lookup, appends a new
        /// setting with an empty value under that name and returns it.
        /// </summary>
        public CoVWTaskDetail this[string k]
        {
            get
            {
                CoVWTaskDetail vwTaskD;
                try
                {
                    if (m_colVWTaskDetails.ContainsKey(k))
                    {
                        vwTaskD = m_colVWTaskDetails.get_ItemByKey(k);
                    }
                    else
                    {
                        int iResult = this._AddString(k, "");
                        vwTaskD = this[iResult];
                    }
                }
                catch (Exception)
                {
                    int iResult = this._AddString(k, "");
                    vwTaskD = this[iResult];
                }
                return vwTaskD;
            }
        }
		/// <summary>
		/// Linear scan returning the first setting whose ParamID matches, or null.
		/// </summary>
		public CoVWTaskDetail GetByParamID(int iParamID)
		{
			for (int index = 0; index < Count; index++)
			{
                CoVWTaskDetail oDet = this[index];
				if (oDet.ParamID == iParamID) 
				{
					return oDet;
				}
			}
			return null;
		}

		public void Remove(int vntKey)
		{
			this.m_colVWTaskDetails.Remove(vntKey);
		}

		public void Clear()
		{
			this.m_colVWTaskDetails.Clear();
		}

		/// <summary>
		/// DetailID is the 1-based position, so the third setting is stored with 3. The task ID is
		/// recorded afterwards, so later ID-table calls use the saved task.
		/// </summary>
		internal void Store(int lngTaskID)
		{

			for(int z=0; z<this.m_colVWTaskDetails.Count; z++)
			{
				//just store the duplicate dataset stuff
				this.m_colVWTaskDetails.get_Item(z).Store(lngTaskID, (z+1));
			} 
			this.m_lngTaskID = lngTaskID;
		}

		/// <summary>
		/// Looks up the task's ID table and inserts each ID only when it is not already present, so
		/// repeated IDs do not collide with the primary key. A null list inserts nothing, and a
		/// missing table raises an error that rolls back the transaction and is rethrown.
		/// </summary>
		public void SaveIDs (string strInternalID, CoLongs objLongs)
		{
            bool bAlreadyInTransaction = false;
			try
			{
                Connection.BeginTrans("CoVWTaskDetails.SaveIDs", ref bAlreadyInTransaction);
				if (get_TableName(strInternalID).Length > 0) 
				{
					if ((objLongs != null)) 
					{
						for (int i = 0; i < objLongs.Count; i++)
						{
							Connection.Execute("INSERT " + Common.CompanyDatabase + ".dbo." + get_TableName(strInternalID) 
                                + "(ID)" 
                                + "( SELECT ID =  " + objLongs[i] + " WHERE " + objLongs[i] + " NOT IN "
                                + "(SELECT [ID] FROM " + Common.CompanyDatabase + ".dbo." + get_TableName(strInternalID) 
                                + " WHERE [ID] = " + objLongs[i] + ") )");
						}
					}
				}
				else
				{
					throw new ApplicationException("ID table '" + strInternalID + "' does not exist.");
				}
                Connection.CommitTrans("CoVWTaskDetails.SaveIDs", ref bAlreadyInTransaction);
			}
			catch (Exception ex)
			{
                DG.DB.Connection.RollbackTrans("CoVWTaskDetails.SaveIDs", bAlreadyInTransaction);
				throw DG.Exceptions.Utils.ReissuedException(ex);
			}
		}

		/// <summary>
		/// With a positive day count, CreateDate is added if missing and rows more than that many
		/// days from now are deleted; with 7, a row 10 days old goes and one 7 days old stays. Zero
		/// or less empties the table.
		/// </summary>
		public void ClearIDTable (string strInternalID, int intDeleteDaysOld)
        {
            bool bAlreadyInTransaction = false;
			try
			{
                Connection.BeginTrans("CoVWTaskDetails.ClearIDTable", ref bAlreadyInTransaction);

				if (get_TableName(strInternalID).Length > 0) 
				{
					if (intDeleteDaysOld > 0)
					{	
						//The following statement will retrofit the table with a CreateDate column if it does not exist.
						Connection.Execute("IF NOT EXISTS (SELECT * FROM syscolumns WHERE Name = 'CreateDate' AND object_id('" 
                            + Common.CompanyDatabase + ".dbo." + get_TableName(strInternalID) 
                            + "') = id) ALTER TABLE " 
                            + Common.CompanyDatabase + ".dbo." + get_TableName(strInternalID) 
                            + " ADD CreateDate DATETIME NOT NULL DEFAULT GETDATE() ");

						Connection.Execute("DELETE FROM " + Common.CompanyDatabase + ".dbo." + get_TableName(strInternalID)
                            + " WHERE ABS(DATEDIFF(Day,CreateDate,GETDATE())) > " + intDeleteDaysOld.ToString());
					}
					else
					{
						Connection.Execute("DELETE " + Common.CompanyDatabase + ".dbo." + get_TableName(strInternalID));
					}
				}
				else
				{
					throw new ApplicationException("ID table '" + strInternalID + "' does not exist.");
				}
				
                Connection.CommitTrans("CoVWTaskDetails.ClearIDTable", ref bAlreadyInTransaction);
            }
			catch (Exception exc)
			{
                DG.DB.Connection.RollbackTrans("CoVWTaskDetails.ClearIDTable", bAlreadyInTransaction);
				throw DG.Exceptions.Utils.ReissuedException(exc);
			}
		}
		public void ClearIDTable (string strInternalID)
		{
			this.ClearIDTable(strInternalID, 0);
		}

		/// <summary>
		/// True when a row with that ID exists in the task's ID table; false when no table is
		/// recorded. No transaction is opened here.
		/// </summary>
		public bool FindID (string strInternalID, int lngid)
		{
			string strTableName = this.get_TableName(strInternalID);
			if ((strTableName.Length > 0))
			{
				return !Connection.GetSingleDBValueIsNull("ID", Common.CompanyDatabase + ".dbo." + strTableName, "ID = " + lngid.ToString());
			} 
			else 
			{
				return false;
			}
		}
		#endregion //FRIEND_METHODS		
	}
}
