/*
 * Keeps one report filter parameter: its definition, the user's current value, and the list of
 * detail rows that carry its values into Crystal report parameters. Load fills the fields from a
 * result row, and GetTypeID may turn a lookup type into a dropdown type. The Details property
 * loads the detail rows from the database the first time it is read. Setting TypeID to a new value
 * throws away the details and builds a new set for that type through CreateDetails and
 * CreateDetail. Store writes the parameter row and then each detail; the RewriteDetails and
 * DeleteMe flags decide which rows it deletes.
 */
using System;

using DG.DB;
using DG.DB.Utils;
using DG.Utils.Obsolete;

using CrystalDecisions.Shared;

namespace RPF
{
	/// <summary>
	/// One filter parameter of a report. Its value is kept as a single string, and the typed Value
	/// properties below convert that string when read or written.
	/// </summary>
	internal class CoRPReportParam: DG.Utils.ICoCollectable
	{

        #region Class Variables

        private const string ME_NAME = "CoRPReportParam";

        /// <summary>
        /// ParamName is also the stem of every Crystal parameter name that CreateDetails builds.
        /// Store uses it, together with the report ID, to find the ID of a newly inserted row.
        /// </summary>
        public string ParamName = string.Empty;
        public string DisplayName = string.Empty;
        public string Description = string.Empty;
        public string TypeValue = string.Empty;
        public string TypeValue2 = string.Empty; //stores operator for advanced report filters
        public string TypeValue3 = string.Empty; //stores complex options for BIT for advanced filters/master report batch
        public string TypeValue4 = string.Empty; //stores master report id 
        /// <summary>
        /// Backing field for TypeID. Load and GetTypeID set it directly, so loading a saved row
        /// never runs the setter's dialog and never rebuilds the details.
        /// </summary>
        private int _iTypeID;
        /// <summary>
        /// The one store behind ValueString, ValueInt, ValueBool, ValueDate and ValueDouble.
        /// Writing through one typed property and reading through another converts the string, for
        /// example ValueInt = 5 makes ValueBool false, because only "1" counts as true.
        /// </summary>
        private string _strValue = string.Empty;
        public string DisplayValue = string.Empty;

        public bool Hide;
        public bool Required;
        public bool RememberMe = true;
        /// <summary>
        /// CrystalOrder is saved in the OrderValue column and DisplayOrder in DisplayOrderValue.
        /// Load reads them back from those same columns.
        /// </summary>
        public int CrystalOrder;
        public int DisplayOrder;
        public bool DeleteMe; //flag this to be deleted from the user's list of reports if they are a custom report.  This is different from removed as you can't deleted an entire report, only a custom report.
        public bool RewriteDetails; //tells system to overwrite details on next save. Only used for changing TypeID, removes connection to drop down optionsets of old type and sets so new type of optionset is created.
        public int Type2ID; // specific type 2 stored here so we can do the specific types of global sql lookups.
        public bool AddSingleQuotes;
        public bool NoPreview;  //allows user to select multiple, but no preview and no price calcs, simply assumes 100% allocation. 

        /// <summary>
        /// Parameter type codes kept in TypeID. CreateDetails switches on them to decide which
        /// detail rows to build, and GetTypeID can map a saved 10 or 12 to 23 or 24.
        /// </summary>
        private const int RP_PTYPE_BOOLEAN = 1;
        private const int RP_PTYPE_DATE = 2;
        private const int RP_PTYPE_DATE_RANGE = 3;
        private const int RP_PTYPE_PERIOD = 4;
        private const int RP_PTYPE_PERIOD_RANGE = 5;
        private const int RP_PTYPE_STRING = 6;
        private const int RP_PTYPE_NUMBER = 7;
        private const int RP_PTYPE_NUMBER_RANGE = 8;
        private const int RP_PTYPE_NUMBER_OPER = 9;
        private const int RP_PTYPE_SQLLOOKUP = 10;
        private const int RP_PTYPE_REPORT_TOGGLE = 11;
        private const int RP_PTYPE_SQLLOOKUP_RANGE_ADV = 12;
        private const int RP_PTYPE_SQLLIST = 13;
        private const int RP_PTYPE_MULTI_CHECKBOX = 14;
        private const int RP_PTYPE_MUT_EX_OPTIONS = 15;
        private const int RP_PTYPE_MUT_EX_OPTIONS_WITH_RELATIONS = 16;
        private const int RP_PTYPE_DATEPERIOD = 17;
        private const int RP_PTYPE_DATERANGE_PERIODRANGE = 18;
        private const int RP_PTYPE_SQLLOOKUP_CUSTOM = 19;
        private const int RP_PTYPE_SQLLOOKUP_RANGE_CUSTOM = 20;
        private const int RP_PTYPE_SYSTEM_OPTION_NUM = 21;
        private const int RP_PTYPE_SYSTEM_OPTION_STRING = 22;
        private const int RP_PTYPE_DGDROPDOWN = 23;
        private const int RP_PTYPE_DGDROPDOWN_RANGE = 24;

        #endregion

        #region Details

        /// <summary>
        /// Null until Details is first read, or until the TypeID setter replaces it. Store skips
        /// saving details while it is null.
        /// </summary>
        private CoRPReportParamDetails _objDetails;

        /// <summary>
        /// Lazy accessor. The first read runs LoadDetails, so every later caller gets a collection
        /// that is not null, even when that collection is empty for a parameter that was never
        /// saved.
        /// </summary>
        public CoRPReportParamDetails Details
        {
            get
            {
                if(_objDetails == null)
                {
                    LoadDetails();
                }
                return _objDetails;
            }
        }

        #endregion

				#region Property Repository

				/// <summary>
				/// Raw access to the stored value, with no conversion in either direction.
				/// </summary>
				public string ValueString
				{
					get{return this._strValue;}
					set{this._strValue = value;}
				}

				/// <summary>
				/// Reads the value as a whole number. Anything that does not parse gives 0, so
				/// "abc", "12.5" and an empty value all read as 0.
				/// </summary>
				public int ValueInt
				{
					get
					{
						int iValue = 0;
						if(int.TryParse(this._strValue, out iValue)) return iValue;
						return 0;
					}
					set
					{
						this._strValue = value.ToString();
					}
				}

				/// <summary>
				/// The value is stored as "1" or "0".
				/// </summary>
				public bool ValueBool
				{
					get
					{
						// Only the exact string "1" reads as true. "0", "true", "Yes" and an empty
						// value all read as false.
						if(this._strValue == "1") return true; return false;
					}
					set
					{
						this._strValue = (value == true ? "1" : "0");
					}
				}

				/// <summary>
				/// Dates are stored as text in invariant culture, so the stored value does not
				/// depend on the machine's regional settings.
				/// </summary>
				public System.DateTime ValueDate
				{
					get
					{
						// An empty value reads as the library's null date, which matches the
						// setter storing an empty string for that null date.
						if(this._strValue == string.Empty) return Basic.DateNull;
						// A value that is not empty but cannot be read as a date makes
						// Convert.ToDateTime throw a FormatException. Nothing here catches it.
						return Convert.ToDateTime(this._strValue, System.Globalization.CultureInfo.InvariantCulture);
					}
					set
					{
						if(Basic.IsDateNull(value))
						{
							this._strValue = string.Empty;
						}
						else
						{
							// Writes month, day and four-digit year only, so any time of day is
							// dropped when the date is stored.
							this._strValue = value.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}

				/// <summary>
				/// Unlike ValueDate, this converts with the current culture in both directions, so
				/// the decimal separator in the stored text follows the machine's settings.
				/// </summary>
				public double ValueDouble
				{
					get
					{
						double dblValue = 0;
						// A value that does not parse reads as 0, the same way ValueInt behaves.
						if(double.TryParse(this._strValue, out dblValue)) return dblValue;
						return 0;
					}
					set
					{
						this._strValue = value.ToString();
					}
				}

				/// <summary>
				/// Changing the type rebuilds the detail rows to suit the new type. The changed
				/// rows reach the database only on the next Store, where RewriteDetails makes it
				/// delete the old ones first.
				/// </summary>
				public int TypeID
				{
					get{return this._iTypeID;}
					set
					{
						// Setting the same type again does nothing, so the details the user
						// already has are kept.
						if(this._iTypeID == value) return;

						// Reading Details here also loads _objDetails, so the collection is not
						// null when the Count check further down reads the field directly.
						if(this.Details.Count > 0)
						{
							// If the user does not answer Yes, the setter returns and the type and
							// details stay as they were.
							if(DG.Utils.ErrMod.DisplayQuestion("Are you sure you want to change the filter type?") != DG.Utils.ErrMod.DGDialogButton.ddbYes) return; //ask to ensure they want to change if there are options being used
						}

						// The new type has to be stored before CreateDetails runs, because
						// CreateDetails switches on TypeID.
						this._iTypeID = value;

						//Modifies details so user can fire off the create details method

						if(this._objDetails.Count > 0)
						{
							// Marks the old rows for deletion in Store. If the parameter had no
							// details, there is nothing to delete and the flag is not set.
							this.RewriteDetails = true; //force rewrite only if they already had details in it.
						}

						//create new details list w/ new filter type
						this._objDetails = new CoRPReportParamDetails();
						// Fills the new empty collection according to the new TypeID. For types
						// that have no case in the switch, the collection stays empty.
						CreateDetails();

					}
				}

				#endregion

				#region Method Repository
				/// <summary>
				/// Builds the INSERT text for this parameter under the given report ID and returns
				/// it without running it. It writes the same columns as Store, except that ReportID
				/// goes in as a prepared string instead of an int.
				/// </summary>
				internal string get_SQLInsertStmt(string strReportID)
				{
					DG.DB.SQLStatement objSQL = new DG.DB.SQLStatement();

					objSQL.Reset("RPReportParams");
                    objSQL.addString("ParamName", this.ParamName);
					objSQL.addString("DisplayName", this.DisplayName);
					objSQL.addString("Description", this.Description);
                    objSQL.addInt("TypeID", this.TypeID);
                    objSQL.addString("TypeValue", this.TypeValue);
                    objSQL.addString("TypeValue2", this.TypeValue2);
                    objSQL.addString("TypeValue3", this.TypeValue3);
                    objSQL.addString("TypeValue4", this.TypeValue4);
                    objSQL.addBool("Hide", this.Hide);
					objSQL.addBool("Required", this.Required);
                    objSQL.addInt("OrderValue", this.CrystalOrder);
					objSQL.addInt("DisplayOrderValue", this.DisplayOrder);
                    objSQL.addInt("Type2ID", this.Type2ID);
					objSQL.addBool("AddSingleQuotes", this.AddSingleQuotes);
                    objSQL.addBool("NoPreview", this.NoPreview);
                    objSQL.addBool("RememberMe", this.RememberMe);

                    objSQL.addPreparedString("ReportID", strReportID);
					// Only the SQL text is returned. No ID is read back, so _lngReportParamID does
					// not change.
					return objSQL.getInsertStatement();
				}

				#endregion

				#region Method Repository

				/// <summary>
				/// Read-only. It is set only by Load and Store, and SetAsCopy resets it to the null
				/// ID.
				/// </summary>
				public int ReportParamID { get { return this._lngReportParamID; } }
				private int _lngReportParamID;
				/// <summary>
				/// Links this parameter to one user's saved values. LoadDetails uses it to choose
				/// which user's detail values to read.
				/// </summary>
				private int _lngUserReportParamID;

				/// <summary>
				/// Replaces _objDetails with a new collection. It fills that collection from the
				/// database only when this parameter has a saved ID, so a new parameter gets an
				/// empty list.
				/// </summary>
				private void LoadDetails()
				{
					string strSQL = string.Empty;
					this._objDetails = new CoRPReportParamDetails();
					if(this._lngReportParamID != DG.DB.Utils.Basic.IDNull)
					{
						// Inner joins to the user detail table, so only details that have a row
						// for this user's parameter come back. When RememberMe is off, the
						// report's stored value and an empty filter state are returned in place of
						// the user's own.
						strSQL = "SELECT rpd.*, urpd.UserReportParamDetailID, UserValue = CASE WHEN rp.RememberMe = 0 THEN rpd.Value ELSE urpd.Value END, " +
							"UserFilterState = CASE WHEN rp.RememberMe = 0 THEN '' ELSE urpd.FilterState END, " +
							"cpt.ParamType " +
							"FROM RPReportParamDetails rpd " +
							"INNER JOIN RPReportParams rp ON rp.ReportParamID = rpd.ReportParamID " + 
							"INNER JOIN RPUserReportParamDetails urpd ON urpd.ReportParamDetailID = rpd.ReportParamDetailID " +
							"LEFT JOIN RPCrystalParamTypes cpt ON cpt.ParamTypeID = rpd.CrystalParamTypeID " +
							"WHERE UserReportParamID = " + this._lngUserReportParamID.ToString() + 
							" ORDER BY rpd.ReportParamDetailID";
						// The rows are ordered by detail ID. Store saves each detail with its
						// position in the list, so this order has to stay stable between loading
						// and saving.
						this._objDetails.Load(strSQL);
					}
				}

				/// <summary>
				/// Fills the parameter from the current row of an open result set. A null result
				/// set, or one with no rows, leaves every field unchanged.
				/// </summary>
				public void Load(DG.DB.Results rs)
				{
					// Details are not read here. They are loaded later, when Details is first
					// read, using the two IDs set below.
					if(rs != null && rs.HasMoreRecords())
					{
						this._lngUserReportParamID = rs.FieldValueInt("UserReportParamID");
                        this._lngReportParamID = rs.FieldValueInt("ReportParamID");
                        this.ParamName = rs.FieldValueString("ParamName");
						this.DisplayName = rs.FieldValueString("DisplayName");
						this.Description = rs.FieldValueString("Description");
                        // The type is chosen by GetTypeID and written to the backing field. This
                        // skips the setter, so no dialog is shown and the details are not rebuilt.
                        this._iTypeID = GetTypeID(rs);
                        this.TypeValue = rs.NZFieldValueString("TypeValue");
                        this.TypeValue2 = rs.NZFieldValueString("TypeValue2");
                        this.TypeValue3 = rs.NZFieldValueString("TypeValue3");
                        this.TypeValue4 = rs.NZFieldValueString("TypeValue4");
                        // Null columns come back through the NZ readers, which the empty-string
                        // defaults of these fields suggest means an empty string.
                        this._strValue = rs.NZFieldValueString("Value");
                        this.Hide = rs.FieldValueBool("Hide");
						this.Required = rs.FieldValueBool("Required");
						this.CrystalOrder = rs.FieldValueInt("OrderValue");
						this.DisplayOrder = rs.FieldValueInt("DisplayOrderValue");
                        this.Type2ID = rs.FieldValueInt("Type2ID");
 						this.AddSingleQuotes = rs.FieldValueBool("AddSingleQuotes");
                        this.NoPreview = rs.FieldValueBool("NoPreview");
                        this.RememberMe = rs.FieldValueBool("RememberMe");
					}
				}

                //retrieves specific type is applicable - see declares about for what nums are which types
                private int GetTypeID(DG.DB.Results rs)
                {
                    int iTypeID = 0;
                    // Only the two lookup types can be remapped. For example, TypeID 10 with
                    // TypeValue "SO_BATCH" gives 23, and TypeID 12 with TypeValue "CO_GROUP" gives
                    // 24. Any other TypeValue keeps 10 or 12.
                    if (rs.FieldValueInt("TypeID") == RP_PTYPE_SQLLOOKUP)
                    {
                        if (rs.NZFieldValueString("TypeValue") == "CO_USER" || rs.NZFieldValueString("TypeValue") == "CO_GROUP"
                            || rs.NZFieldValueString("TypeValue") == "SC_PROPOSALBATCH" || rs.NZFieldValueString("TypeValue") == "SO_BATCH")
                        {
                            iTypeID = RP_PTYPE_DGDROPDOWN;
                        }
                        else
                        {
                            iTypeID = RP_PTYPE_SQLLOOKUP;
                        }
                    }
                    else if (rs.FieldValueInt("TypeID") == RP_PTYPE_SQLLOOKUP_RANGE_ADV)
                    {                        
                        if (rs.NZFieldValueString("TypeValue") == "CO_USER" || rs.NZFieldValueString("TypeValue") == "CO_GROUP"
                            || rs.NZFieldValueString("TypeValue") == "SC_PROPOSALBATCH" || rs.NZFieldValueString("TypeValue") == "SO_BATCH")
                        {
                            iTypeID = RP_PTYPE_DGDROPDOWN_RANGE;
                        }
                        else
                        {
                            iTypeID = RP_PTYPE_SQLLOOKUP_RANGE_ADV;
                        }
                    }
                    else
                    {
                        // Every other stored type code is returned as it is.
                        iTypeID = rs.FieldValueInt("TypeID");
                    }

                    return iTypeID;
                }

                /// <summary>
                /// Saves the parameter. Unless only user values are being saved, it first inserts
                /// or updates the parameter row. It then deletes the old details if RewriteDetails
                /// is set, then stores every detail with its position, and last deletes the
                /// parameter and its user rows if DeleteMe is set.
                /// </summary>
                public void Store(int lReportID, bool bUserValuesOnly)
				{
					string strSQL = string.Empty;
					SQLStatement objSQL = null;

					// When bUserValuesOnly is true, the parameter row is not written at all. The
					// details are still stored, and that flag is passed on to them.
					if(bUserValuesOnly == false)
					{
						objSQL = new SQLStatement();
						objSQL.Reset("RPReportParams");
						objSQL.addString("ParamName", this.ParamName);
						objSQL.addString("DisplayName", this.DisplayName);
						objSQL.addString("Description", this.Description);
                        objSQL.addInt("TypeID", this.TypeID);
                        objSQL.addString("TypeValue", this.TypeValue);
                        objSQL.addString("TypeValue2", this.TypeValue2);
                        objSQL.addString("TypeValue3", this.TypeValue3);
                        objSQL.addString("TypeValue4", this.TypeValue4);
                        objSQL.addBool("Hide", this.Hide);
						objSQL.addBool("Required", this.Required);
                        objSQL.addInt("OrderValue", this.CrystalOrder);
						objSQL.addInt("DisplayOrderValue", this.DisplayOrder);
						objSQL.addInt("Type2ID", this.Type2ID);
						objSQL.addBool("AddSingleQuotes", this.AddSingleQuotes);
                        objSQL.addBool("NoPreview", this.NoPreview);
                        objSQL.addBool("RememberMe", this.RememberMe);

                        // The null ID means this parameter has no row yet, so it is inserted under
                        // the report. Otherwise its existing row is updated by ID.
                        if (_lngReportParamID == Basic.IDNull)
                        {
                            objSQL.addInt("ReportID", lReportID);
                            strSQL = objSQL.getInsertStatement();
                        }
                        else
                        {
                            objSQL.Where.Append(" ReportParamID = [@ReportParamID]");
                            objSQL.Where.addID("@ReportParamID", _lngReportParamID);
                            strSQL = objSQL.getUpdateStatement();
                        }

						// A parameter marked for deletion is not written. If it was never saved,
						// it keeps the null ID, and the delete at the end needs an ID greater than
						// 0.
						if(this.DeleteMe == false)
						{
							Connection.Execute(strSQL);
							if(_lngReportParamID == Basic.IDNull)
							{
                                // The new ID is found by ParamName within the report. Two
                                // parameters with the same name in one report would make this
                                // lookup unable to tell them apart.
                                _lngReportParamID = Connection.GetSingleDBValueInt("ReportParamID", "RPReportParams", 
                                                                                   "ParamName = " + AuSQL.Au_ExpString(ParamName) + " AND ReportID = " + lReportID.ToString());
							}
						}
					}

					//rewrite details, since the paramater has been radically changed otherwise they would not have been allowed to change it in the first place.
					if(this.RewriteDetails == true)
					{
						//delete connections for user values to these details, but only for this param.....this not a mass Sql Delete statement!
						Connection.Execute("DELETE FROM RPUserReportParamDetails WHERE UserReportParamID IN (SELECT UserReportParamID FROM RPUserReportParams WHERE ReportParamID = " + this._lngReportParamID.ToString() + ")");
						// User detail rows are deleted before the detail rows they point to, by
						// going through the user parameters of this parameter ID. Every user's
						// links to this parameter go, not just the current user's.
						Connection.Execute("DELETE FROM RPReportParamDetails WHERE ReportParamID = " + this._lngReportParamID.ToString());
					}

					//save details
					if(this._objDetails != null)
					{
						// The position i is passed along with the IDs, so each detail is saved
						// with its place in the list. That place matches the order LoadDetails
						// reads the details back in.
						for(int i = 0; i < this._objDetails.Count; i++)
						{
							this._objDetails[i].Store(this._lngReportParamID, i, bUserValuesOnly, this.DeleteMe);
						}
					}

					//force delete on all user values for this param - for EVERYONE!
					if(this.DeleteMe == true && this._lngReportParamID > 0)
					{
						// Both deletes go in one batch, with the user parameter rows first. This
						// runs after the details have been stored with the DeleteMe flag.
						strSQL = "DELETE FROM RPUserReportParams WHERE ReportParamID = " + this._lngReportParamID.ToString();
						strSQL += "\r\nDELETE FROM RPReportParams WHERE ReportParamID = " + this._lngReportParamID.ToString();        
						
						Connection.Execute(strSQL);
					}
				}

				/// <summary>
				/// Saves the definition and its details, not just the user values.
				/// </summary>
				public void Store(int lReportID)
				{
					this.Store(lReportID, false);
				}

				/// <summary>
				/// Builds one detail row. The label becomes both Name and DisplayName, and the
				/// Crystal parameter name goes into UseMeName. UseMe is whatever the caller passes,
				/// and every caller in CreateDetails passes false.
				/// </summary>
				private CoRPReportParamDetail CreateDetail(string strParamName, string strCrystalName, string strValue, bool bUseMe, CrystalDecisions.Shared.ParameterValueKind CrystalParamTypeID, bool bCommonlyUsed)
				{
					CoRPReportParamDetail objDetail = this.Details.Create();
					objDetail.Name = strParamName;
					objDetail.DisplayName = strParamName;
				
					objDetail.DefaultValueString = strValue;
					objDetail.UseMe = bUseMe;
					objDetail.UseMeName = strCrystalName;
					// The type is kept both as the enum member's name, such as "BooleanParameter",
					// and as the enum itself.
					objDetail.CrystalParamType = CrystalParamTypeID.ToString();
					objDetail.CrystalParamTypeID = CrystalParamTypeID;
					objDetail.CodeDependent = true;
					objDetail.CommonlyUsed = bCommonlyUsed;

					return objDetail;
				}
				private void CreateDetails()
				{
					switch(this.TypeID)
					{
						case RP_PTYPE_BOOLEAN: //type 1
							// Boolean parameters get two ways of showing the value. One is a
							// boolean parameter with a default of "1", and the other is a string
							// parameter with no default.
							this.Details.Add(this.CreateDetail("1 or 0", "@vb_" + this.ParamName, "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Yes or No", "@vs_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;
					
						case RP_PTYPE_DATE: //type 2 //date
							this.Details.Add(this.CreateDetail("All Dates", "@vb_" + this.ParamName + "_All", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Lookup ID", "@vi_" + this.ParamName + "_ID", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							// "Lookup Text" and "Lookup Text Return" share the same Crystal name,
							// and differ only in the label and the commonly-used flag. The same
							// pairing appears in the range, period and date-and-period cases.
							this.Details.Add(this.CreateDetail("Lookup Text", "@vdt_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, false));
							this.Details.Add(this.CreateDetail("Lookup Text Return", "@vdt_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, true));
							break;

						case RP_PTYPE_DATE_RANGE: //type 3 //date range
							this.Details.Add(this.CreateDetail("All Dates", "@vb_" + this.ParamName + "_All", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Lookup ID", "@vi_" + this.ParamName + "_ID", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));

							// Each end of the range gets its own From or To suffix, and each has a
							// matching "Return" row with the same Crystal name.
							this.Details.Add(this.CreateDetail("Lookup From", "@vdt_" + this.ParamName + "_From", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, false));
							this.Details.Add(this.CreateDetail("Lookup To", "@vdt_" + this.ParamName + "_To", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, false));
							this.Details.Add(this.CreateDetail("Lookup From Return", "@vdt_" + this.ParamName + "_From", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, true));
							this.Details.Add(this.CreateDetail("Lookup To Return", "@vdt_" + this.ParamName + "_To", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, true));

							break;

						case RP_PTYPE_PERIOD: //type 4 //period
							this.Details.Add(this.CreateDetail("All Periods", "@vb_" + this.ParamName + "_All", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Lookup ID", "@vi_" + this.ParamName + "_ID", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Period (w/o Year)", "@vi_" + this.ParamName + "_Period", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Period (w/ Year Only)", "@vi_" + this.ParamName + "_Year", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Period Return", "@vi_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							break;

						case RP_PTYPE_PERIOD_RANGE: //type 5 //period range
							this.Details.Add(this.CreateDetail("All Periods", "@vb_" + this.ParamName + "_All", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("LookupID", "@vi_" + this.ParamName + "_ID", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("From Period (w/o Year)", "@vi_" + this.ParamName + "_FromPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("From Period (w/ Year Only)", "@vi_" + this.ParamName + "_FromYear", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("From Period Return", "@vi_" + this.ParamName + "_From", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));

							this.Details.Add(this.CreateDetail("To Period (w/o Year)", "@vi_" + this.ParamName + "_ToPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("To Period (w/ Year Only)", "@vi_" + this.ParamName + "_ToYear", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("To Period Return", "@vi_" + this.ParamName + "_To", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							break;

						// Types 6 and 22 build the same single string detail.
						case RP_PTYPE_STRING: //type 6 //string //22
						case RP_PTYPE_SYSTEM_OPTION_STRING:
                            this.Details.Add(this.CreateDetail("String Text", "@vs_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;

						case RP_PTYPE_SYSTEM_OPTION_NUM: //21
							this.Details.Add(this.CreateDetail("Number", "@vd_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							this.Details.Add(this.CreateDetail("1 or 0", "@vb_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							break;

						case RP_PTYPE_NUMBER: //type 7 //number
							this.Details.Add(this.CreateDetail("All", "@vb_" + this.ParamName + "_All", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Number", "@vd_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							break;
						       
						// The operator detail is declared as a number parameter, even though its
						// Crystal name has the same prefix as the string "Where" detail.
						// "Operator" and "Where" end up with identical Crystal names, and so do
						// "Number" and "Number2".
						case RP_PTYPE_NUMBER_OPER: //type 9 //number operator
							this.Details.Add(this.CreateDetail("All", "@vb_" + this.ParamName + "_All", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Operator", "@vs_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Number", "@vd_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Number2", "@vd_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Where", "@vs_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;

						case RP_PTYPE_SQLLOOKUP: //type 10 //sql lookup
							// In this case and the other lookup cases below, "All" defaults to
							// "1". In the date, period and number cases, "All" defaults to "0".
							this.Details.Add(this.CreateDetail("All", "@vi_" + this.ParamName + "_All", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Lookup ID", "@vi_" + this.ParamName + "_ID", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							this.Details.Add(this.CreateDetail("Lookup Text", "@vs_" + this.ParamName + "_Text", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, false));
							this.Details.Add(this.CreateDetail("Text Return Value", "@vs_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;

						case RP_PTYPE_REPORT_TOGGLE ://type 11 //yes no toggle
							// The toggle keeps a single number detail whose default is "-1".
							this.Details.Add(this.CreateDetail("Return Value", "@vi_" + this.ParamName, (-1).ToString(), false , CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							break;

						case RP_PTYPE_SQLLOOKUP_RANGE_ADV: //type 12 //sql lookup range advanced
							this.Details.Add(this.CreateDetail("All", "@vb_" + this.ParamName + "_All", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("From Lookup ID", "@vi_" + this.ParamName + "_From", (-1).ToString(), false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							this.Details.Add(this.CreateDetail("To Lookup ID", "@vi_" + this.ParamName + "_To", (-1).ToString(), false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							this.Details.Add(this.CreateDetail("From Lookup Text", "@vs_" + this.ParamName + "_From", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("To Lookup Text", "@vs_" + this.ParamName + "_To", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("Use Advanced", "@vb_" + this.ParamName + "_UseAdvanced", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Where", "@vs_" + this.ParamName + "_Where", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("Filter Name", "@vs_" + this.ParamName + "_FilterName", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, false));
							break;

						//15 //Case Mutually Exclusive Options - list of options to attached to master report ID - used in advanced filtering
						case RP_PTYPE_MUT_EX_OPTIONS:
							this.Details.Add(this.CreateDetail("Return Value", "@vs_" + this.ParamName, (-1).ToString(), false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;

						// The date part and the period part each have a "Use" switch. Dates start
						// on ("1") and periods start off ("0").
						case RP_PTYPE_DATEPERIOD: //date and period//17
							this.Details.Add(this.CreateDetail("Use Dates", "@vb_" + this.ParamName + "_UseDates", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("All Dates", "@vb_" + this.ParamName + "_AllDates", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Date Lookup ID", "@vi_" + this.ParamName + "_IDDate", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Date Lookup Text", "@vdt_" + this.ParamName + "_Date", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, false));
							this.Details.Add(this.CreateDetail("Date Lookup Return", "@vdt_" + this.ParamName + "_Date", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, true));

							this.Details.Add(this.CreateDetail("Use Periods", "@vb_" + this.ParamName + "_UsePeriods", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("All Periods", "@vb_" + this.ParamName + "_AllPeriods", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Period Lookup ID", "@vi_" + this.ParamName + "_IDPeriod", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Period (w/o Year)", "@vi_" + this.ParamName + "_PeriodPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Period (w/ Year Only)", "@vi_" + this.ParamName + "_YearPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Period Return", "@vi_" + this.ParamName + "_Period", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							break;

						case RP_PTYPE_DATERANGE_PERIODRANGE: //date range and period range - 18
							this.Details.Add(this.CreateDetail("Use Dates", "@vb_" + this.ParamName + "_UseDates", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("All Dates", "@vb_" + this.ParamName + "_AllDates", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Date Lookup ID", "@vi_" + this.ParamName + "_IDDate", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("Date From Lookup Text", "@vdt_" + this.ParamName + "_FromDate", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, false));
							this.Details.Add(this.CreateDetail("Date To Lookup Text", "@vdt_" + this.ParamName + "_ToDate", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, false));
							this.Details.Add(this.CreateDetail("Date From Lookup Return", "@vdt_" + this.ParamName + "_FromDate", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, true));
							this.Details.Add(this.CreateDetail("Date To Lookup Return", "@vdt_" + this.ParamName + "_ToDate", "", false, CrystalDecisions.Shared.ParameterValueKind.DateParameter, true));

							this.Details.Add(this.CreateDetail("Use Periods", "@vb_" + this.ParamName + "_UsePeriods", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("All Periods", "@vb_" + this.ParamName + "_AllPeriods", "0", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Period Lookup ID", "@vi_" + this.ParamName + "_IDPeriod", "3", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("From Period (w/o Year)", "@vi_" + this.ParamName + "_FromPeriodPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("From Period (w/ Year Only)", "@vi_" + this.ParamName + "_FromYearPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("From Period Return", "@vi_" + this.ParamName + "_FromPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));

							this.Details.Add(this.CreateDetail("To Period (w/o Year)", "@vi_" + this.ParamName + "_ToPeriodPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("To Period (w/ Year Only)", "@vi_" + this.ParamName + "_ToYearPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, false));
							this.Details.Add(this.CreateDetail("To Period Return", "@vi_" + this.ParamName + "_ToPeriod", "", false, CrystalDecisions.Shared.ParameterValueKind.NumberParameter, true));
							break;

						// This is the same as type 10 without the "Lookup ID" row.
						case RP_PTYPE_SQLLOOKUP_CUSTOM: //type 19 //sql lookup custom.  For doing things that aren't a normal report filter.  Eg "Show Item Details, Price Items
							this.Details.Add(this.CreateDetail("All", "@vi_" + this.ParamName + "_All", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("Lookup Text", "@vs_" + this.ParamName + "_Text", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, false));
							this.Details.Add(this.CreateDetail("Text Return Value", "@vs_" + this.ParamName, "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;

						
						case RP_PTYPE_SQLLOOKUP_RANGE_CUSTOM: //type 20 //sql lookup range custom
							this.Details.Add(this.CreateDetail("All", "@vb_" + this.ParamName + "_All", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("From Lookup Text", "@vs_" + this.ParamName + "_From", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("To Lookup Text", "@vs_" + this.ParamName + "_To", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("Where", "@vs_" + this.ParamName + "_Where", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;

                        case RP_PTYPE_DGDROPDOWN: //type 23 //dg dropdown (users, groups, filtered and unfiltered)
                            this.Details.Add(this.CreateDetail("All", "@vi_" + this.ParamName + "_All", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
                            this.Details.Add(this.CreateDetail("Lookup Text", "@vs_" + this.ParamName + "_Text", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
                            break;

                        // These four types get no details. Their Details collection stays empty
                        // after a type change.
                        case RP_PTYPE_NUMBER_RANGE:
                        case RP_PTYPE_SQLLIST:
						case RP_PTYPE_MULTI_CHECKBOX:
						case RP_PTYPE_MUT_EX_OPTIONS_WITH_RELATIONS:
							break;

                        // Built the same way as type 20: an "All" switch, From and To text, and a
                        // Where string.
                        case RP_PTYPE_DGDROPDOWN_RANGE: //type 24
							this.Details.Add(this.CreateDetail("All", "@vb_" + this.ParamName + "_All", "1", false, CrystalDecisions.Shared.ParameterValueKind.BooleanParameter, true));
							this.Details.Add(this.CreateDetail("From Lookup Text", "@vs_" + this.ParamName + "_From", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("To Lookup Text", "@vs_" + this.ParamName + "_To", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							this.Details.Add(this.CreateDetail("Where", "@vs_" + this.ParamName + "_Where", "", false, CrystalDecisions.Shared.ParameterValueKind.StringParameter, true));
							break;
					}
				}

				//set created copies of all details so that next time they save it will save as a custom report,
				public void SetAsCopy()
				{
					// The loop condition reads Details, which loads the details if they have not
					// been read yet. The indexer can then use _objDetails directly.
					for(int i = 0; i < this.Details.Count; i++)
					{
						this._objDetails[i].SetAsCopy();
					}
					// With the null ID, the next Store inserts a new parameter row instead of
					// updating the original. The copied details are then saved under that new
					// row's ID.
					this._lngReportParamID = DG.DB.Utils.Basic.IDNull;
				}

				#endregion
                    
    }
}
