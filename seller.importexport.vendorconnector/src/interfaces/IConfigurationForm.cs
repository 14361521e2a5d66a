using System;
using System.Windows.Forms;

namespace seller.importexport.vendorconnector.interfaces
{
    /// <summary>
    /// Provides access to the Vendor Connector configuration form.
    /// </summary>
    public interface IConfigurationForm
        : IDisposable
    {
        /// <summary>
        /// Shows the form as a modal dialog box with the currently active window set as its owner.
        /// </summary>
        DialogResult ShowDialog();
    }
}
