using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The labor lines of a service report.</summary>
    public class CoSCQReportLabors : CoCollection<CoSCQReportLabor>
    {
        /// <summary>
        /// A new labor line (not yet added) of the technician under the bill code for the call type: the call type's
        /// activity code with its default tax flag, at the bill code's labor rate.
        /// </summary>
        public CoSCQReportLabor Create(int iTechnicianID, int iBillCodeID, int iCallTypeID)
        {
            CoSCQReportLabor oLabor = new CoSCQReportLabor();
            oLabor.TechnicianID = iTechnicianID;
            oLabor.ActivityCodeID = Connection.GetSingleDBValueNZInt("ActivityCodeID", "SCCallTypes", "CallTypeID = " + iCallTypeID);
            oLabor.TaxFlagID = oLabor.GetDefaultTaxFlagID(oLabor.ActivityCodeID);
            if (iBillCodeID != DG.DB.Utils.Basic.IDNull)
                oLabor.LaborRate = (currency)System.Convert.ToDecimal(Connection.GetSingleDBValue("SELECT IFNULL(MAX(LaborRate), 0) FROM SCBillCodes WHERE BillCodeID = " + iBillCodeID));
            return oLabor;
        }
    }
}
