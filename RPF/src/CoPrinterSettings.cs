namespace RPF
{
	/// <summary>A printer and copy count chosen by the caller; null means the current selection (CoMain).</summary>
	public class CoPrinterSettings
	{
		public string DeviceName = string.Empty;
		public int Copies = 1;
	}
}
