namespace RPF
{
	/// <summary>A report opened by CoReportFactory.</summary>
	public interface ICoReport
	{
		void PrintOut(string strDeviceName, int nCopies);
	}
}
