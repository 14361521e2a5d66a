using DG.DB;
using DG.Utils;

namespace RPF
{
	/// <summary>The detail rows of one filter: one per Crystal parameter the filter feeds.</summary>
	internal class CoRPReportParamDetails : CoCollection<CoRPReportParamDetail>
	{
		public CoRPReportParamDetail Create()
		{
			return new CoRPReportParamDetail();
		}

		public void Load(string strQuery)
		{
			Results rs = null;
			this.Clear();
			if (Connection.GetResults(strQuery, out rs))
			{
				while (rs.HasMoreRecords())
				{
					CoRPReportParamDetail objDetail = new CoRPReportParamDetail();
					objDetail.Load(rs);
					this.Add(objDetail);
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}
	}
}
