using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>A purchase order line on a receipt: what was ordered, canceled and received before, and what this receipt takes.</summary>
    public class CoPOReceiptDetail : CoItemDetailBase
    {
        public int POID;
        public int PODetailID;
        /// <summary>The order's number.</summary>
        public string PONumber = "";
        /// <summary>What was open on the line when it was loaded: the most this receipt can take.</summary>
        public double OrigQuantity;
        public double Ordered;
        public double Canceled;
        public double Received;
        public readonly CoCollection<CoICDetailBin> Bins = new CoCollection<CoICDetailBin>();
    }
}
