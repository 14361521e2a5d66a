using System.Configuration;

namespace garbeRia
{
    /// <summary>
    /// Addresses of the Element Express hosts, read from the program's settings (appSettings).
    /// </summary>
    public class ElementUrls
    {
        public string TransactionURL { get { return ConfigurationManager.AppSettings["ElementTransactionURL"]; } }
        public string HostedPaymentsURL { get { return ConfigurationManager.AppSettings["ElementHostedPaymentsURL"]; } }
        public string ServiceURL { get { return ConfigurationManager.AppSettings["ElementServiceURL"]; } }
        public string ReportingURL { get { return ConfigurationManager.AppSettings["ElementReportingURL"]; } }
    }
}
