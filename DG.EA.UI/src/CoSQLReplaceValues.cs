/*
 * Keeps an ordered list of replacement entries, each holding a match string, replacement value,
 * display text, control name, form ID, lookup field name and required flag. CoSQLReplaceValues
 * builds entries through its Add overloads and exposes them by count and by zero-based index in
 * the order they were added. The shorter overloads fill missing arguments with empty strings, form
 * ID 0 and required true.
 */
using System.Runtime.InteropServices;

using DG.Utils;
using static DG.DB.Utils.Core;
using DG.Utils.Collections;
using DG.Resources;
using DG.EA;

using System.Collections.Generic;
using db = DG.DB;
using utl = DG.Utils;

using System.Windows.Forms;
using DG.Controls;

namespace DG.EA.UI {
	//=========================================================================
	[ProgId("CoSQLReplaceValue_NET.CoSQLReplaceValue")]
	public class CoSQLReplaceValue {
		//----------------

		public int FormID;
		
		/// <summary>
		/// Each string field starts as an empty string rather than null, so an entry built without
		/// every value still reads as empty text.
		/// </summary>
		public string ReplaceMatch = string.Empty;
		public string ReplaceValue = string.Empty;
		public string DisplayValue = string.Empty;
		
		public string ControlName = string.Empty;
		public string LookupFieldName = string.Empty;
		public bool Required = true;
		
	} // class end

	//=========================================================================
	[ProgId("CoSQLReplaceValues_NET.CoSQLReplaceValues")]
	public class CoSQLReplaceValues {

		private const string ME_NAME = "CoSQLReplaceValues";

		//======================================
		//Col infrastructure

		private List<CoSQLReplaceValue> _m_col = null;
		/// <summary>
		/// The list is created on first access, so Count returns 0 before any Add instead of
		/// failing on a null list.
		/// </summary>
		private List<CoSQLReplaceValue> _col {
			get {
				if (_m_col == null) {
					_m_col = new List<CoSQLReplaceValue>();
				}
				return _m_col;
			} 
			set {
				_m_col = value;
			}
		}

		//----------------
		public void Add(string strReplaceMatch, string strReplaceValue, string strDisplayValue, string strControlName, int lFormID, string strLookupFieldName, bool required = true) {
			// Every call appends a new entry; an entry with the same ReplaceMatch as an earlier
			// one is kept alongside it, not merged or replaced.
			CoSQLReplaceValue oRVHelper = new CoSQLReplaceValue();
			oRVHelper.ReplaceMatch = strReplaceMatch;
			oRVHelper.ReplaceValue = strReplaceValue;
			oRVHelper.DisplayValue = strDisplayValue;
			oRVHelper.ControlName = strControlName;
			oRVHelper.FormID = lFormID;
			oRVHelper.LookupFieldName = strLookupFieldName;
			oRVHelper.Required = required;

			_col.Add(oRVHelper);
			oRVHelper = null;

		}

		public void Add(string strReplaceMatch, string strReplaceValue, string strDisplayValue, string strControlName, int lFormID) {
			Add(strReplaceMatch, strReplaceValue, strDisplayValue, strControlName, lFormID, "", true);
		}
		public void Add(string strReplaceMatch, string strReplaceValue, string strDisplayValue, string strControlName) {
			Add(strReplaceMatch, strReplaceValue, strDisplayValue, strControlName, 0, "", true);
		}
		public void Add(string strReplaceMatch, string strReplaceValue, string strDisplayValue) {
			Add(strReplaceMatch, strReplaceValue, strDisplayValue, "", 0, "", true);
		}

		//-------------------
		/// <summary> Number of replace values being managed </summary>
		public int Count {
			get { 
				return _col.Count; 
			}
		}
		//------------------
		//' (Default Property) Return a specific replace value
		public CoSQLReplaceValue this[int i]{
			// An index outside 0 to Count - 1 throws from the underlying List rather than
			// returning null.
			get { 
				return _col[i]; 
			}
		}

		//-------------------------
		~CoSQLReplaceValues() {
		}

	}

}
