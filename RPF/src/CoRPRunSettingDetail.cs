/*
 * Holds one report parameter setting as public fields (a detail index, a type code, a name and a
 * text value) and registers a COM ProgId.
 */
using System.Runtime.InteropServices;

using DG.Exceptions.NET;
using DG.Common.Diagnostics;

namespace RPF
{
	[ProgId("CoRPRunSettingDetail_NET.CoRPRunSettingDetail")]
	public class CoRPRunSettingDetail
	{
		const string ME_NAME = "CoRPRunSettingDetail";
			public int ReportParamDetailID;
		public int ReportParamTypeID;
		public string ReportParamName = string.Empty;
		public string ReportParamValue = string.Empty;
		}

}
