namespace RPF
{
	/// <summary>The CB report module of CoReportRPF; no caller runs one of its reports.</summary>
	public class rptCB
	{
	}
}
