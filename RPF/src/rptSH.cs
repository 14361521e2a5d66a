namespace RPF
{
	/// <summary>The SH report module of CoReportRPF; no caller runs one of its reports.</summary>
	public class rptSH
	{
	}
}
