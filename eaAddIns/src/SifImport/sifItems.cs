/*
 * Holds the fields of imported item records and turns each record into an inventory item ID. The
 * caller fills a sifItem's fields first and then calls getItemID. getItemID builds an item key
 * from the part number and the form's options, then looks that key up in ICItems. If the key is
 * not found, it creates and saves a new item, and may add a vendor row found through
 * SIFManufacturerMap. sifItems is a list of records, and every record it creates shares the same
 * defaults form.
 */
using System;
using System.Collections.Generic;

namespace eaAddIns.SifImport
{
    /// <summary>
    /// One parsed record, with its text fields set to empty and its numbers set to zero until the
    /// caller fills them.
    /// </summary>
    class sifItem
    {
        public string strPN = "";
        public string strPD = "";
        public string strMC = "";
        public string strTG = "";
        public string strGC = "";
        public string strON = "";
        public string strOD = "";
        public string strONOD = "";
        /// <summary>
        /// Holds nothing useful until getItemID runs, which sets it to the ID it finds or to the ID
        /// of the new item it saves.
        /// </summary>
        public int lngItemID;
        public string strT3="";
        public string strT4="";
        public string strT5="";
        public double dblQT;
        public double sngPpercent;
        public double sngSdash;
        public double dblPS;
        public double dblPB;
        public double dblPL;
        public double dblWT;
        private frmItemDefaults _ItemDefaults;

        /// <summary>
        /// Every option and lookup used in getItemID is read from the defaults form the user set.
        /// </summary>
        public sifItem(frmItemDefaults ItemDefaults)
        {
            this._ItemDefaults = ItemDefaults;
        }

        /// <summary>
        /// The two checkboxes choose the key. For example, with only the ON option checked, strPN
        /// "A1" and strON "Red" give "A1 Red", cut to 255 characters. Line breaks in OD text become
        /// spaces so the key stays on one line.
        /// </summary>
        public void getItemID()
        {
            string strItem = "";
            if (this._ItemDefaults.chkCopyAdditionalDataToItemNumberON.Checked && this._ItemDefaults.chkCopyAdditionalDataToItemNumberOD.Checked)
            {
                strItem = DG.Utils.StringUtils.Left((this.strPN + " " + this.strONOD.Replace("\r\n", " ")), 255);
            }
            else if (this._ItemDefaults.chkCopyAdditionalDataToItemNumberON.Checked)
            {
                strItem = DG.Utils.StringUtils.Left((this.strPN + " " + this.strON), 255);
            }
            else if (this._ItemDefaults.chkCopyAdditionalDataToItemNumberOD.Checked)
            {
                strItem = DG.Utils.StringUtils.Left((this.strPN + " " + this.strOD.Replace("\r\n", " ")), 255);
            }
            else
            {
                strItem = DG.Utils.StringUtils.Left(this.strPN, 255);
            }

            // Each quote is doubled so that a key such as O'Brien is matched inside the quoted
            // literal as O''Brien.
            this.lngItemID = DG.DB.Connection.GetSingleDBValueNZInt("ItemID", "ICItems", "Item = '" + strItem.Replace("'", "''") + "'");
            // Only a key that is not found creates an item. An item that already exists is left
            // unchanged.
            if (this.lngItemID == DG.DB.Utils.Basic.IDNull)
            {
                DG.EA.BL.CoICItem item = new DG.EA.BL.CoICItem();
                item.Item = strItem;
                if (this._ItemDefaults.chkCopyAdditionalDataToItemDescription.Checked)
                {
                    item.Description = DG.Utils.StringUtils.Left((this.strPD + " " + this.strONOD.Replace("\r\n", " ")), 250);
                }
                else
                {
                    item.Description = DG.Utils.StringUtils.Left(this.strPD, 250);
                }

                // The list price wins. Only when dblPL is 0 is dblPS used, so PL 0 with PS 12.5
                // gives 12.5, and EnableDefaultPrice is then set because the price is above zero.
                item.DefaultPrice = this.dblPL == 0 ? this.dblPS : this.dblPL;
                if (item.DefaultPrice > 0)
                    item.EnableDefaultPrice = true;
                
                item.Weight = this.dblWT;

                item.UMID = this._ItemDefaults.lkupUnit.ID;

                item.CategoryID = this._ItemDefaults.lkupCategory.ID;
                item.InventoryCodeID = this._ItemDefaults.lkupInventoryCode.ID;
                item.SalesCodeID = this._ItemDefaults.lkupSalesCode.ID;
                item.TaxFlagID = 2;
                item.TaxFlag = 1;

                // Any out-cost group ID below 1 falls back to group 1.
                if (this._ItemDefaults.lkupOutCostGroup.ID < 1)
                    item.OutCostGroupID = 1;
                else
                    item.OutCostGroupID = this._ItemDefaults.lkupOutCostGroup.ID;
                item.Active = this._ItemDefaults.chkItemActive.Checked;

                if (this._ItemDefaults.chkCreateItemVendor.Checked)
                {
                    // This is the same manufacturer-code lookup that checkVendorMap runs. A result
                    // of 0 or less adds no vendor row.
                    int lngVendor = DG.DB.Connection.GetSingleDBValueNZInt("VendorID", "SIFManufacturerMap", "ManCode = '" + this.strMC.Replace("'", "''") + "'");
                    if (lngVendor > 0)
                    {
                        DG.EA.BL.CoICItemVendor itmVendor = new DG.EA.BL.CoICItemVendor();
                        itmVendor.VendorID = lngVendor;
                        itmVendor.PurchaseUM = "EA";
                        itmVendor.ConvFactor = 1;
                        itmVendor.LeadTime = 1;
                        itmVendor.MinOrder = 1;

                        // A nonzero dblPB is used as the cost as it stands. Otherwise the list
                        // price is discounted by sngPpercent percent, so PL 100 with 40 gives
                        // 60.00.
                        if (this.dblPB != 0)
                            itmVendor.Cost = (DG.DB.currency)Math.Round(this.dblPB, 2);
                        else
                            itmVendor.Cost = (DG.DB.currency)Math.Round((this.dblPL * (1 - this.sngPpercent / 100)), 2);
                        if (this._ItemDefaults.chkPrefixMCOnItem.Checked)
                        {
                            // The manufacturer code and part number are joined with no separator
                            // before being cut to 30 characters.
                            itmVendor.VendorItemNumber = DG.Utils.StringUtils.Left(this.strMC + this.strPN, 30);
                        }
                        else
                        {
                            itmVendor.VendorItemNumber = DG.Utils.StringUtils.Left(this.strPN, 30);
                        }
                        item.Vendors.Add(itmVendor);

                    }
                }
                // lngItemID is read from the item only after Save, which replaces the IDNull found
                // by the lookup.
                item.Save();
                this.lngItemID = item.ItemID;
            }
        }

        /// <summary>
        /// Runs the vendor lookup on its own, so the manufacturer mapping can be checked without
        /// creating anything.
        /// </summary>
        public int checkVendorMap()
        {
            return DG.DB.Connection.GetSingleDBValueNZInt("VendorID", "SIFManufacturerMap", "ManCode = '" + this.strMC.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Adds each non-empty tag field in the order TG, GC, T3, T4, T5, and ends each with CRLF.
        /// For example, TG "X" with T4 "Y" gives "X\r\nY\r\n". If all are empty, it returns "".
        /// </summary>
        internal string GetTagLines()
        {
            string strTagLines = "";
            if (!string.IsNullOrEmpty(this.strTG))
                strTagLines = this.strTG + "\r\n";
            if (!string.IsNullOrEmpty(this.strGC))
                strTagLines = strTagLines + this.strGC + "\r\n";
            if (!string.IsNullOrEmpty(this.strT3))
                strTagLines = strTagLines + this.strT3 + "\r\n";
            if (!string.IsNullOrEmpty(this.strT4))
                strTagLines = strTagLines + this.strT4 + "\r\n";
            if (!string.IsNullOrEmpty(this.strT5))
                strTagLines = strTagLines + this.strT5 + "\r\n";
            return strTagLines;
        }
    }

    class sifItems
    {
        private List<sifItem> _cItems;
        private frmItemDefaults _ItemDefaults;

        public sifItems(frmItemDefaults ItemDefaults)
        {
            this._cItems = new List<sifItem>();
            this._ItemDefaults = ItemDefaults;
        }

        public int Count
        {
            get
            {
                return this._cItems.Count;
            }
        }

        public sifItem this[int Index]
        {
            get
            {
                return this._cItems[Index];
            }
        }

        /// <summary>
        /// The record is stored before it is returned, so the caller fills the same instance that
        /// the list holds.
        /// </summary>
        public sifItem CreateNewItem()
        {
            sifItem itm = new sifItem(this._ItemDefaults);
            this._cItems.Add(itm);
            return itm;
        }

        /// <summary>
        /// Adds the record with no duplicate check, and the record keeps whatever defaults form it
        /// was built with.
        /// </summary>
        public void Add(sifItem sItem)
        {
            this._cItems.Add(sItem);
        }
    }
}
