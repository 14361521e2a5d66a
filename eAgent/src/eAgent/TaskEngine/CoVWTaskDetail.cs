/*
 * Holds one task parameter whose value is stored as a single string. The value is converted to and
 * from bool, int, double, currency and DateTime through paired private parse and format helpers. A
 * value can instead carry several named sub-values as a small XML document rooted at <values>,
 * which the ParamValueMultiple members read and write. The filter-state members load a filter set
 * chosen by tag and turn the stored XML filter state into SQL WHERE text. IsConfigured walks the
 * dependency chain through the parent task's settings, and Load and Store move the parameter
 * between a database row and the details table.
 */
using System;
using System.Xml;

using DG.Exceptions;

using DG.DB;
using DG.DB.Utils;
using DG.DB.Utils.ControlBL;

using DG.Environment;
using DG.Utils.Conversion;

namespace eAgent.TaskEngine
{
	/// <summary>

	/// Summary description for CoVWTaskDetail.

	/// </summary>

	public class CoVWTaskDetail : TaskUIParameterDefinition, DG.Utils.ICoCollectable
	{
		#region PRIVATE_MEMBERS
		/// <summary>
		/// Owning task, used for localization, the task folder path, sibling setting lookups and
		/// the optional ITaskCustomize checks; Display, FileParamPath and the dependency members
		/// need it to be set.
		/// </summary>
		private CoVWTask _oTaskParent = null;
		private const string ME_NAME = "CoVWTaskDetail";
		/// <summary>
		/// Cached localized text; null means not yet computed, and once filled it is not recomputed
		/// if DisplayKey changes later.
		/// </summary>
		private string _sDisplay = null;
		/// <summary>
		/// Filter set kept between calls and reloaded by the filter-state members whenever its
		/// DialogType no longer matches tag.
		/// </summary>
		private CoListDialogFilterSet m_oFilterSet = null;
		#endregion
		#region PUBLIC_MEMBERS
        public object UploadedFileHolder = null;
		#endregion //PUBLIC_MEMBERS
		#region CONSTRUCTORS / DESCTRUCTOR / DISPOSE
		internal CoVWTaskDetail(CoVWTask parent)
		{
			this._oTaskParent = parent;
		}
		#endregion //CONSTRUCTOR_DESTRUCTOR_DISPOSE
		#region PUBLIC_PROPERTIES
		public string Display
		{
			//return diplay text based on set key
			get
			{
				// An empty DisplayKey caches "", so the parent task is asked to localize at most
				// once per instance.
				if (this._sDisplay == null) 
				{
					if (!string.IsNullOrEmpty(DisplayKey))
					{
						this._sDisplay = _oTaskParent.TaskObject.Localize(DisplayKey);
					}
					else
					{
						this._sDisplay = "";
					}

				}
				return this._sDisplay;
			}
		}

        /// <summary>
        /// Each typed overload formats its value with the same helper the single-value properties
        /// use, so bools are stored as "0"/"1", and then stores the text as a named sub-value.
        /// </summary>
        public void ParamValueMultipleSet(string name, bool value) 
        {
            ParamValueMultipleSet(name, this._formatBool(value));
        }
        
        public void ParamValueMultipleSet(string name, int value) 
        {
            ParamValueMultipleSet(name, this._formatInt(value));
        }

        public void ParamValueMultipleSet(string name, double value) 
        {
            ParamValueMultipleSet(name, this._formatDouble(value));
        }

        public void ParamValueMultipleSet(string name, DateTime value) 
        {
            ParamValueMultipleSet(name, this._formatDateTime(value));
        }

        public void ParamValueMultipleSet(string name, currency value) 
        {
            ParamValueMultipleSet(name, this._formatCurrency(value));
        }

        /// <summary>
        /// Allowed only when Value is empty or already a &lt;values&gt; document; a plain single
        /// value causes an ApplicationException rather than being overwritten.
        /// </summary>
        public void ParamValueMultipleSet(string name, string value)
        {
            //only applies if configured for multiples, new methodology does
            //auto-multiple processing based on value passed.
            if (string.IsNullOrEmpty(this.Value) || (this.Value.StartsWith("<values>")))
            {
                if (value == null) 
                {
                    value = "";
                }
                // The name is used as an XML element name and an XPath step, so spaces become
                // underscores; for example "Output Path" is stored as element Output_Path. Other
                // characters must already be valid in XML names.
                name = name.Replace(" ", "_");
                if (string.IsNullOrEmpty(this.Value)) 
                {
                    // Seeds an empty root so the first sub-value has a parent to append to.
                    this.Value = "<values></values>";
                }
                XmlDocument values = new XmlDocument();
                values.LoadXml(this.Value);
                // Only direct children of the root are searched, so setting the same name twice
                // updates one element instead of adding a second.
                XmlNode node = values.DocumentElement.SelectSingleNode(name);
                if (node == null)
                {
                    //Create a new valid node
                    XmlElement newValue = values.CreateElement(name);
                    newValue.InnerText = value;
                    values.DocumentElement.AppendChild(newValue);
                }	
                else
                {
                    node.InnerText = value;
                }
                // The whole document is serialized back into Value on every call; setting A=1 and
                // then B=x yields <values><A>1</A><B>x</B></values>.
                this.Value = values.OuterXml;
            }
            else
            {
                throw new System.ApplicationException("Param [" + this.ParamName + "] with Value [" + Value + "] does not appear to support multiples.");
            }
        }

        /// <summary>
        /// Returns "" when Value is not a &lt;values&gt; document or the named child is absent, so
        /// the typed getters below fall back to their parse defaults such as 0 or false.
        /// </summary>
        private string _ParamValueMultipleGet(string name)
        {
            string sResult = "";
            if (this.Value.StartsWith("<values>"))
            {
                name = name.Replace(" ", "_");
                XmlDocument values = new XmlDocument();
                values.LoadXml(this.Value);
                XmlNode node = values.DocumentElement.SelectSingleNode(name);
                if (node != null)
                {
                    sResult = node.InnerText;
                }
            }
            return sResult;
        }

        public string ParamValueMultipleString(string name)
		{            
            return _ParamValueMultipleGet(name);
		}

        /// <summary>
        /// Uses the shared parse helpers, so a missing or unparsable sub-value gives the same
        /// result as an empty single value.
        /// </summary>
        public bool ParamValueMultipleBool(string name)
		{
            return this._parseBool(_ParamValueMultipleGet(name));
		}
        
        public int ParamValueMultipleInt(string name)
		{
            return this._parseInt(_ParamValueMultipleGet(name));
		}

        public double ParamValueMultipleDouble(string name)
		{
            return this._parseDouble(_ParamValueMultipleGet(name));
		}

        public currency ParamValueMultipleCurrency(string name)
		{
            return this._parseCurrency(_ParamValueMultipleGet(name));
		}
        
        public DateTime ParamValueMultipleDateTime(string name)
		{
            // Dates go through the public static converter so sub-values and single values parse
            // with the same culture.
            return CoVWTaskDetail.ConvertToDateTime(_ParamValueMultipleGet(name));
		}

        /// <summary>
        /// Builds a path inside the task's folder whose file name is the parameter name, " - " and
        /// the given name, passed through GetSafeFilename; for example param Logo with a.png gives
        /// "Logo - a.png" under the task path.
        /// </summary>
        public string FileParamPath(string sFileName)
        {
            return System.IO.Path.Combine(TaskBase.TaskPath(this._oTaskParent), TaskUtils.GetSafeFilename(this.ParamName + " - " + sFileName));
        }

        /// <summary>
        /// Treats Value as the stored file name; empty Value gives "" instead of a bare folder
        /// path.
        /// </summary>
        public string ParamValueFilePath
		{
			get
			{
				if (!string.IsNullOrEmpty(this.Value))
                {
                    return FileParamPath(this.Value);
				} 
				else 
				{
					return "";
				}
			}
		}

		/// <summary>
		/// The typed properties below are all views over the same Value string, so setting any of
		/// them replaces whatever Value held, including a &lt;values&gt; document.
		/// </summary>
		public string ParamValueString
		{
            get
            {
                return Value;
            }
            set
            {
                Value = value;
            }
		}

		public bool ParamValueBool
		{
            get
            {
                return this._parseBool(Value);
            }
            set
            {
                this.Value = this._formatBool(value);
            }
		}

		public int ParamValueInt
		{
			get
			{
                return this._parseInt(Value);
			}
            set
            {
                this.Value = this._formatInt(value);
            }
		}

		public double ParamValueDouble
		{
            get
            {
                return this._parseDouble(Value);
            }
            set
            {
                this.Value = this._formatDouble(value);
            }
		}
        public currency ParamValueCurrency
		{

            get
            {
                return this._parseCurrency(Value);
            }
            set
            {
                this.Value = this._formatCurrency(value);
            }
        }

        public DateTime ParamValueDateTime
		{
            get
            {
                return ConvertToDateTime(Value);
            }
            set
            {
                Value = this._formatDateTime(value);
            }
        }

        private bool _parseBool(string val)
        {
            return DG.Utils.Conversion.General.ConvertStringToBool(val);
        }

        /// <summary>
        /// Bools are written as "0" or "1"; reading goes through the shared ConvertStringToBool.
        /// </summary>
        private string _formatBool(bool val)
        {
            if (val == false)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }

        /// <summary>
        /// Parses as double and truncates toward zero, so "3.9" reads as 3, "-2.5" as -2, and empty
        /// or unparsable text as 0.
        /// </summary>
        private int _parseInt(string val)
        {
            double dblResult = 0;
            double.TryParse(val, out dblResult);
            return (int)dblResult;
        }

        private string _formatInt(int val)
        {
            return val.ToString();
        }


        /// <summary>
        /// double.TryParse leaves 0 on failure, so empty or non-numeric text reads as 0; parse and
        /// format both use the current culture.
        /// </summary>
        private double _parseDouble(string val)
        {
            double dblResult = 0;
            double.TryParse(val, out dblResult);
            return dblResult;
        }

        private string _formatDouble(double val)
        {
            return val.ToString();
        }

        private currency _parseCurrency(string val)
        {
            currency curResult = new currency(0);
            currency.TryParse(val, out curResult);
            return curResult;
        }

        /// <summary>
        /// Currency is written through its double form, so it shares the double text format and
        /// culture.
        /// </summary>
        private string _formatCurrency(currency val)
        {
            return this._formatDouble((double)val);
        }

        private DateTime _parseDateTime(string val)
        {
            return CoVWTaskDetail.ConvertToDateTime(val);
        }

        /// <summary>
        /// Parses with the en-US culture taken from the shared conversion helpers; it is public and
        /// static so callers can read stored date text exactly as the typed getters do.
        /// </summary>
        public static DateTime ConvertToDateTime(string val)
        {
            DateTime dttResult = DG.DB.Utils.Basic.DateNull;
            DateTime.TryParse(val, DG.Utils.Conversion.General.enUSCulture, System.Globalization.DateTimeStyles.None, out dttResult);
            return dttResult;
        }
        
        /// <summary>
        /// The null date marker is stored as empty text; any other date goes out as the SQL date
        /// string.
        /// </summary>
        private string _formatDateTime(DateTime val)
        {
            if (!(DG.DB.Utils.Basic.IsDateNull(val)))
            {
                return DG.DB.Utils.Basic.GetSQLDateString(val);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Makes sure the filter set matches tag, converts the stored XML filter state into a WHERE
        /// clause, then lets the SQL helper write the table SQL into ResultString. An empty tag
        /// with no cached set, or an empty value, yields "".
        /// </summary>
        public string ParamValueXMLFilterStateToTable
        {

            get
            {
                string ResultString="";
                if ((m_oFilterSet == null) || (m_oFilterSet.DialogType != tag))
                {
                    if (!string.IsNullOrEmpty(tag))
                    {
                        m_oFilterSet = new CoListDialogFilterSet();
                        m_oFilterSet.Load(tag);
                    }
                }
                if (m_oFilterSet != null)
                {

                    if (!string.IsNullOrEmpty(this.ParamValueString))
                    {
                        bool bNeedFromEx;
                        string sWhere = m_oFilterSet.CreateWhereStatementFromXML(this.ParamValueString, out bNeedFromEx);
                        TaskUtils.SQLHelpers.GetFilterTableSQLForSQLWhere(tag, bNeedFromEx, sWhere, ref ResultString);
                    }
                }
                return ResultString;
            }
        }
        /// <summary>
        /// bNeedFromEx is set to false up front so callers get a defined flag even when no WHERE
        /// clause is built.
        /// </summary>
        public string ParamValueXMLFilterStateToWhere(out bool bNeedFromEx)
        {
            string ResultString = "";
            bNeedFromEx = false;
            if ((m_oFilterSet == null) || (m_oFilterSet.DialogType != tag))
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    m_oFilterSet = new CoListDialogFilterSet();
                    m_oFilterSet.Load(tag);
                }
            }
            if (m_oFilterSet != null)
            {
                if (!string.IsNullOrEmpty(this.ParamValueString))
                {
                    ResultString = m_oFilterSet.CreateWhereStatementFromXML(this.ParamValueString, out bNeedFromEx);
                }
            }
            return ResultString;
        }
        /// <summary>
        /// Joins dialog type, a 1/0 flag for bNeedFromEx and the WHERE text; type T, flag true and
        /// clause A=1 give "T,1, A=1", with a space only after the second comma.
        /// </summary>
        public string ParamValueXMLFilterStateToWhereWithDialogData
        {

            get
            {
                string ResultString = "";
                if ((m_oFilterSet == null) || (m_oFilterSet.DialogType != tag))
                {
                    if (!string.IsNullOrEmpty(tag))
                    {
                        m_oFilterSet = new CoListDialogFilterSet();
                        m_oFilterSet.Load(tag);
                    }
                }
                if (m_oFilterSet != null)
                {

                    if (!string.IsNullOrEmpty(this.ParamValueString))
                    {
                        bool bNeedFromEx;
                        ResultString = m_oFilterSet.CreateWhereStatementFromXML(this.ParamValueString, out bNeedFromEx);
                        ResultString = m_oFilterSet.DialogType + ","  + (bNeedFromEx ? "1" : "0") + ", " + ResultString;
                    }
                }
                return ResultString;
            }
        }

        /// <summary>
        /// Only required settings whose dependency chain is enabled are checked; others count as
        /// configured. Fax groups check their sub-values, custom settings defer to an
        /// ITaskCustomize task, and everything else needs a non-empty Value.
        /// </summary>
        public bool IsConfigured()
        {
            if (this.Required && this.ParentageEnabled)
            {
                switch (this.Type)
                {
                    case TaskUIParamTypes.FAXGROUP:
                        return this.IsFaxConfigured();
                    case TaskUIParamTypes.CUSTOM:
                        if (this._oTaskParent.TaskObject is ITaskCustomize)
                        {
                            return ((ITaskCustomize)this._oTaskParent.TaskObject).IsCustomParamConfigured(this);
                        }
                        else
                        {
                            return !string.IsNullOrEmpty(this.Value);
                        }
                    default:
                        return !string.IsNullOrEmpty(this.Value);
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Reads the chosen fax application sub-value and requires the printer or path sub-values
        /// that application needs; an empty or unrecognized application counts as configured.
        /// </summary>
        private bool IsFaxConfigured()
        {
            switch (this.ParamValueMultipleString("FaxApplication"))
            {
                case "WinFax":
                    return !string.IsNullOrEmpty(this.ParamValueMultipleString("WinFax Printer"));
                case "VSIFax":
                    return !string.IsNullOrEmpty(this.ParamValueMultipleString("VSIPath"));
                case "GoldFax":
                    return !string.IsNullOrEmpty(this.ParamValueMultipleString("GolfFaxExtension")) && !string.IsNullOrEmpty(this.ParamValueMultipleString("GoldFaxFMPath")) && !string.IsNullOrEmpty(this.ParamValueMultipleString("GoldFaxOutputPath"));
                default:
                    return true;
            }
        }

        /// <summary>
        /// Climbs from this setting toward the top of its chain, at each step taking the
        /// DependsOnParamID parent or, when there is none, the custom parent. It stops at the first
        /// failed check or when no parent is left, so a setting with no parent is enabled.
        /// </summary>
        private bool ParentageEnabled
        {
            get
            {
                bool bResult = true;
                CoVWTaskDetail oDet = this;
                CoVWTaskDetail oParentDet = this.ParentSetting;
                if (oParentDet == null)
                {
                    oParentDet = this.CustomParentSetting;
                }
                while (bResult && (oParentDet != null))
                {
                    // The check is chosen per task rather than per setting, so a customizing task
                    // decides every link in the chain.
                    if (this._oTaskParent.TaskObject is ITaskCustomize)
                    {
                        bResult = ((ITaskCustomize)this._oTaskParent.TaskObject).CustomParamDependentValueCheck(oParentDet, oDet);
                    }
                    else
                    {
                        bResult = oDet.DependentValueCheck(oParentDet);
                    }
                    oDet = oParentDet;
                    oParentDet = oParentDet.ParentSetting;
                    if (oParentDet == null)
                    {
                        oParentDet = oDet.CustomParentSetting;
                    }
                }
                return bResult;
            }
        }

        /// <summary>
        /// GetByParamID returns the first setting whose ParamID equals DependsOnParamID, or null
        /// when there is none.
        /// </summary>
        public CoVWTaskDetail ParentSetting
        {
            get
            {
                return this._oTaskParent.Settings.GetByParamID(this.DependsOnParamID);
            }
        }

        /// <summary>
        /// Scans the settings in order and returns the first CUSTOM setting that the customizing
        /// task reports this one depends on; it is null for tasks without ITaskCustomize.
        /// </summary>
        public CoVWTaskDetail CustomParentSetting
        {
            get
            {
                if (this._oTaskParent.TaskObject is ITaskCustomize)
                {
                    for (int index = 0; index < this._oTaskParent.Settings.Count; index++)
                   {
                        CoVWTaskDetail oDet = this._oTaskParent.Settings[index];
                        if (oDet.Type == TaskUIParamTypes.CUSTOM && ((ITaskCustomize)this._oTaskParent.TaskObject).CustomParamDepends(oDet, this))
                        {
                            return oDet;
                        }
                    }
                }
                return null;
            }
        }


		#endregion

		#region PRIVATE_METHODS


		/// <summary>
		/// Resets only the name and value; the type, grouping and dependency fields keep what they
		/// held.
		/// </summary>
		private void ClearAll()
		{
			//reset all of the properties back to defaults
			this.ParamName = "";
			this.Value = "";
		}
		#endregion //PRIVATE_METHODS
		#region FRIEND_METHODS
		/// <summary>
		/// A null row clears the setting. Otherwise ParamType text is mapped onto the enum with
		/// Enum.Parse, which throws if the text names no member.
		/// </summary>
		internal void Load(Results rs)
		{

			if (rs == null) 
			{
				this.ClearAll();
			} 
			else 
			{			
				this.Type = (TaskUIParamTypes)Enum.Parse(typeof(TaskUIParamTypes), rs.FieldValueString("ParamType"));
                this.ParamID = rs.FieldValueInt("ParamID");
				this.ParamName = rs.FieldValueString("Name");
				this.DisplayKey = rs.FieldValueString("DisplayKey");
				this.Value = rs.NZFieldValueString("ParamValue");
				this.TabGroup = rs.NZFieldValueString("TabGroup");
				this.Group = rs.NZFieldValueString("Group");
                this.Ordinal = rs.FieldValueDouble("Ordinal");
                this.Indentation = rs.FieldValueInt("Indentation");
                this.DependsOnParamID = rs.NZFieldValueInt("DependsOnParamID");
                this.DependencyType = rs.NZFieldValueString("DependencyType");
                this.Required = rs.FieldValueBool("Required");
                this.tag = rs.NZFieldValueString("Tag");
			}
		}

		/// <summary>
		/// Writes one row holding task ID, the caller's counter as DetailID, ParamID and Value; the
		/// app user is both creator and updater, and both dates are set by GETDATE() inside the
		/// SQL. The definition fields read by Load are not written here.
		/// </summary>
		internal void Store(int lngTaskID, int lngCounter) 
		{
			SQLStatement SQLStatement = new SQLStatement();
			//VWTaskDetails table
			SQLStatement.Reset("VWTaskDetailsEx");
			SQLStatement.addInt("TaskID", lngTaskID);
			SQLStatement.addInt("DetailID", lngCounter);	
            SQLStatement.addInt("ParamID", ParamID);	
			SQLStatement.addString("ParamValue", Value);
			SQLStatement.addString("CreatorID",Common.AppUserName);
			SQLStatement.addString("UpdatorID", Common.AppUserName);
			SQLStatement.addPreparedString ("CreateDate", "GETDATE()");
			SQLStatement.addPreparedString("LastUpdate", "GETDATE()");
			Connection.ExecuteStatement(SQLStatement);
        }
		#endregion //FRIEND_METHODS

	}
}
