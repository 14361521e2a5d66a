using System;

namespace DG.EA.BL
{
    /// <summary>A job (ICJobs) that sales orders, POs and service calls are charged to; CoIC.InsertJob stores it.</summary>
    public class CoICJob
    {
        public int JobID = DG.DB.Utils.Basic.IDNull;
        public string JobNumber = "";
        /// <summary>The customer the job is for.</summary>
        public int CompanyID = DG.DB.Utils.Basic.IDNull;
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public string PONumber = "";
        public DateTime ReqDate = DG.DB.Utils.Basic.DateNull;
        public DateTime EstOpenDate = DG.DB.Utils.Basic.DateNull;
        public DateTime EstCloseDate = DG.DB.Utils.Basic.DateNull;
        public DateTime OpenDate = DG.DB.Utils.Basic.DateNull;
        public DateTime CloseDate = DG.DB.Utils.Basic.DateNull;
        public bool Active = true;
    }
}
