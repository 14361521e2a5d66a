namespace RPF
{
	/// <summary>The PS report module of CoReportRPF; no caller runs one of its reports.</summary>
	public class rptPS
	{
	}
}
