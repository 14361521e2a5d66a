namespace DG.EA.BL
{
    /// <summary>Accounts payable operations of CoConnection.Instance.AP.</summary>
    public class CoAPConnection
    {
        /// <summary>AP posts into the G/L post period.</summary>
        public int GetPostPeriod() { return CoConnection.Instance.GL.GetPostPeriod(); }

        /// <summary>A new, empty voucher.</summary>
        public CoAPVoucher CreateVoucher() { return new CoAPVoucher(); }
    }
}
