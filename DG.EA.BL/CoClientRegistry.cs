namespace DG.EA.BL
{
    /// <summary>The company's settings and caches (CoDBUtilities.ClientRegistry).</summary>
    public class CoClientRegistry
    {
        private CoSHTaxFlags _oTaxFlags;
        /// <summary>The tax flags, read on first use.</summary>
        public CoSHTaxFlags TaxFlagsCache
        {
            get
            {
                if (_oTaxFlags == null) { _oTaxFlags = new CoSHTaxFlags(); _oTaxFlags.Load(); }
                return _oTaxFlags;
            }
        }
    }
}
