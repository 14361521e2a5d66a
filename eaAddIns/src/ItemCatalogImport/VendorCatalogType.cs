namespace eaAddIns.ItemCatalogImport
{
    /// <summary>
    /// Enumeration for types of Vendor Catalogs.
    /// </summary>
    public enum VendorCatalogType
    {
        /// <summary>
        /// Unknown is the first member and so the default value (0) of an unset field of this type.
        /// </summary>
        Unknown,
        SPRichards
    }
}
