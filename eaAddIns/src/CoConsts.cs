/*
 * Holds integer constants for the add-in. The first block gives ids from 100001 to 100019, each
 * named after an edit or options form. The last two blocks hold the status codes of contract
 * statuses and the codes for a contract's SourceMethod column.
 */
namespace eaAddIns
{
    class CoConsts
    {
        /// <summary>
        /// Each id in this block is distinct, so a value can be matched back to one form name.
        /// </summary>
        public const int SH_IO_frmSCQContractEdit = 100001;
        public const int SH_IO_frmICItemContractRatesEdit = 100002;
        public const int SH_IO_frmSCQContractDetailEdit = 100004;
        public const int SH_IO_frmSCQContractMeterGroupEdit = 100005;
        public const int SH_IO_frmSCQContractMeterEdit = 100006;
        public const int SH_IO_frmSCQContractStatusEdit = 100007;
        public const int SH_IO_frmSCQContractEdit_AlternateBillTo = 100008;
        public const int SH_IO_frmSADeviceItemEdit = 100009;
        public const int SH_IO_frmGLBudgetEdit = 100010;
        public const int SH_IO_frmGLBudgetDetailEdit = 100011;
        public const int SH_IO_frmGLBudgetAdvancedEdit = 100012;
        public const int SH_IO_frmICWarehouseSequencingRuleEdit = 100013;
        public const int SH_IO_frmICWarehouseSequencingRuleAssignmentEdit = 100014;
        public const int SH_IO_frmAPQVoucherEdit = 100015;
        public const int SH_IO_frmARSalesTaxOptions = 100016;
        public const int SH_IO_frmSIFEditManCode = 100017;
        public const int SH_IO_frmAccTransferWarehouses = 100018;
        public const int SH_IO_frmAccTransfers = 100019; 

        // SCQContractStatuses
        public const int SC_QCONTRACT_STATUS_OPEN = 1;
        /// <summary>
        /// Open is 1 and completed is 2; no status code of 0 is defined here.
        /// </summary>
        public const int SC_QCONTRACT_STATUS_COMPLETED = 2;

        // SCQContracts.SourceMethod
        public const int SC_QEQUIPMENT_SOURCE_METHOD_NEWAUTO = 0;
        /// <summary>
        /// SourceMethod codes run from 0 to 3, with 0 for the automatic new case; a stored value
        /// outside that range matches none of these names.
        /// </summary>
        public const int SC_QEQUIPMENT_SOURCE_METHOD_NEW = 1;
        public const int SC_QEQUIPMENT_SOURCE_METHOD_EXISTING = 2;
        public const int SC_QEQUIPMENT_SOURCE_METHOD_SOURCETRANS = 3;        
    }
}
