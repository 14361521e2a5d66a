using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Sales-order operations of CoConnection.Instance.SO.
    /// </summary>
    public class CoSOConnection
    {
        private readonly CoSOFulfills _fulfills = new CoSOFulfills();
        /// <summary>The fulfillments of sales orders.</summary>
        public CoSOFulfills Fulfills { get { return _fulfills; } }
    }
}
