namespace seller.importexport.core.interfaces
{
    /// <summary>
    /// Stores the connection settings used to reach the vendor service. Required by
    /// DependencyRegistrar but implemented elsewhere.
    /// </summary>
    public interface IVendorConnectorServiceConfigurationRepository
    {
        /// <summary>
        /// Gets the VendorConnector service configuration.
        /// </summary>
        /// <returns>The VendorConnector service configuration.</returns>
        vendorconnector.VendorConnectorServiceConfiguration GetConfiguration();

        /// <summary>
        /// Saves the VendorConnector service configuration.
        /// </summary>
        /// <param name="configuration">The VendorConnector service configuration.</param>
        void SaveConfiguration(vendorconnector.VendorConnectorServiceConfiguration configuration);

        /// <summary>
        /// Resets the VendorConnector service configuration to its defaults.
        /// </summary>
        void Reset();
    }
}
