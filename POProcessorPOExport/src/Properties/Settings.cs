using System.Configuration;

namespace POProcessorPOExport.Properties
{
	/// <summary>
	/// The module's settings: the VendorConnector service address the proxy starts with (appSetting
	/// VendorConnectorUrl of the program, else the service's public address).
	/// </summary>
	internal sealed class Settings
	{
		// Read once: on Mono the first use of System.Web (the proxy) hides the program's appSettings.
		private static readonly Settings s_default = new Settings(ConfigurationManager.AppSettings["VendorConnectorUrl"]);

		private Settings(string sUrl)
		{
			POProcessorPOExport_com_fenrara_vc_VendorConnector = string.IsNullOrEmpty(sUrl) ? "https://vc.fenrara.com/vendorconnector.asmx" : sUrl;
		}

		public static Settings Default
		{
			get { return s_default; }
		}

		public string POProcessorPOExport_com_fenrara_vc_VendorConnector { get; }
	}
}
