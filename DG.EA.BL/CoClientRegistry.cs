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

        /// <summary>Whether contract base rates may come from item contract rates (registry SCService EnableItemContractRates).</summary>
        public bool EnableItemContractRates
        {
            get { return DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "EnableItemContractRates"); }
        }

        /// <summary>Whether non-stock sales lines carry a cost (registry S/O EnableCostingOnNonInventorySalesItems).</summary>
        public bool EnableCostingOnNonInventorySalesItems
        {
            get { return DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SALESORDERS, "EnableCostingOnNonInventorySalesItems"); }
        }

        /// <summary>Base cycles longer than this many months get accrual on a new contract (negative: none do).</summary>
        public int SCAccrueBaseGreaterOrEqualXMonths
        {
            get
            {
                object o = DG.DB.Utils.Core.GetRegValue(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "AccrueBaseGreaterOrEqualXMonths");
                return (o == null || o is System.DBNull || o.ToString().Length == 0) ? -1 : DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "AccrueBaseGreaterOrEqualXMonths");
            }
        }

        /// <summary>The accrual cycle a new contract with accrual gets.</summary>
        public int SCDefaultAccrualCycleID
        {
            get { return DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "DefaultAccrualCycleID"); }
        }
    }
}
