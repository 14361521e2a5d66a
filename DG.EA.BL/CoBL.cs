namespace DG.EA.BL
{
    /// <summary>Business-layer codes shared by the modules.</summary>
    public class CoBL
    {
        /// <summary>How a missing meter reading is estimated for billing.</summary>
        public enum EstimateMethods
        {
            /// <summary>The meter's average use per day over its recent readings, carried forward to the billing date.</summary>
            AverageCycleLengths = 1
        }

        /// <summary>The documents a branch lets the billing runs put into the document queue (GLBranches.AllowQueueing, bit flags).</summary>
        [System.Flags]
        public enum AllowQueueingEnum
        {
            None = 0,
            Billings = 1
        }

        /// <summary>How a service or contract invoice is delivered (SHDocSendMethods).</summary>
        public enum SCDeliverMethod
        {
            Print = 1,
            Email = 2,
            Fax = 3
        }
    }
}
