namespace seller.importexport.vendorconnector.configuration.interfaces
{
    /// <summary>
    /// Service for intialising the standard configuration.
    /// </summary>
    public interface IResetConfigurationService
    {
        /// <summary>
        /// Resets the storage to defaults.
        /// </summary>
        void ResetConfiguration();
    }
}
