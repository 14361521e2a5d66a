/*
 * Keeps an ordered list of report parameter detail entries, created on first access, with
 * zero-based indexed reads, a count, clearing and removal by position. Two helpers build entries
 * for a named parameter with fixed type codes: one adds a single entry, and the other adds three
 * entries at detail indexes 0, 1 and 2.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using DG.Exceptions.NET;
using DG.Common.Diagnostics;

namespace RPF
{
	[ProgId("CoRPRunSettingDetails_NET.CoRPRunSettingDetails")]
	public class CoRPRunSettingDetails
	{
		const string ME_NAME = "CoRPRunSettingDetails";
		private System.Collections.Generic.List<CoRPRunSettingDetail> _m_col;
		/// <summary>
		/// Creates the backing list on first read, so members never see a null list; assigning null
		/// through the setter only leads to a new empty list on the next read.
		/// </summary>
		private System.Collections.Generic.List<CoRPRunSettingDetail> _col {
			get {
				if (_m_col == null) {
					_m_col = new List<CoRPRunSettingDetail>();
				}

				return _m_col;
			}

			set { _m_col = value; }
		}

		/// <summary>
		/// Out-of-range positions make the underlying List throw ArgumentOutOfRangeException, as
		/// does Remove.
		/// </summary>
		public RPF.CoRPRunSettingDetail this[int nIndex] {
			get { return _col[nIndex]; }
		}

		public void Add(CoRPRunSettingDetail obj) {
			_col.Add(obj);
		}

		/// <summary>
		/// Adds three entries with type code 12 under one name: detail 0 always holds "0", and
		/// details 1 and 2 both hold the ID, so ID 7 gives "0", "7", "7".
		/// </summary>
		public void Add_LookupRange(string strReportParamName, int lValueID) {
			CoRPRunSettingDetail oNew = new CoRPRunSettingDetail();

			oNew.ReportParamTypeID = 12;
			oNew.ReportParamName = strReportParamName;
			oNew.ReportParamDetailID = 0;
			oNew.ReportParamValue = "0";

			Add(oNew);

			oNew = new CoRPRunSettingDetail();
			oNew.ReportParamTypeID = 12;
			oNew.ReportParamName = strReportParamName;
			oNew.ReportParamDetailID = 1;
			oNew.ReportParamValue = lValueID.ToString();

			Add(oNew);
			oNew = new CoRPRunSettingDetail();

			oNew.ReportParamTypeID = 12;
			oNew.ReportParamName = strReportParamName;
			oNew.ReportParamDetailID = 2;
			oNew.ReportParamValue = lValueID.ToString();

			Add(oNew);
		}

		/// <summary>
		/// Adds one entry with type code 10 at detail index 1 holding the ID as text.
		/// </summary>
		public void Add_Lookup(string strReportParamName, int lValueID) {
			CoRPRunSettingDetail oNew = new CoRPRunSettingDetail();

			oNew.ReportParamTypeID = 10;
			oNew.ReportParamName = strReportParamName;
			oNew.ReportParamDetailID = 1;
			oNew.ReportParamValue = lValueID.ToString();

			Add(oNew);
		}

		public void Clear() {
			_col.Clear();
		}


		/// <summary>
		/// Returns a new empty entry without adding it; pass it to Add to keep it.
		/// </summary>
		public CoRPRunSettingDetail Create() {
			CoRPRunSettingDetail oRet = new CoRPRunSettingDetail();

			return oRet;
		}

		public int Count
		{
			get { return _col.Count; }
		}

		public void Remove(int vntIndex) {
			_col.RemoveAt(vntIndex);
		}
		}
}
