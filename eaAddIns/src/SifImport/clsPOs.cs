/*
 * Collects CoPOOrder objects, one added per CreatePO call, with count and index access.
 */
using System;
using System.Collections.Generic;
using DG.Utils.UI;
using DG.EA.UI;
using DG.Utils;
using DG.EA.BL;
using System.Windows.Forms;

namespace eaAddIns.SifImport
{
    internal class clsPOs
    {
        private List<CoPOOrder> _cPOs;

        internal clsPOs()
        {
            _cPOs = new List<CoPOOrder>();
        }

        public int Count { get { return _cPOs.Count; } }

        public CoPOOrder this[int Index]
        {
            get { return _cPOs[Index]; }
        }

        /// <summary>
        /// No check for an existing order; two calls with the same vendor add two orders.
        /// </summary>
        public void CreatePO(int ToVendorID)
        {
            CoPOOrder cPO = new CoPOOrder();
            cPO.VendorID = ToVendorID;
            _cPOs.Add(cPO);
            cPO = null;
        }
    }
}
