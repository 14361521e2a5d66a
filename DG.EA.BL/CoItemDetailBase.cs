using DG.DB;

namespace DG.EA.BL
{
    /// <summary>What every item line of a document has: the item, its quantity and unit price.</summary>
    public abstract class CoItemDetailBase
    {
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public double Quantity;
        public currency Price;

        private CoICItem _oItem;
        /// <summary>The line's item, loaded when first asked for.</summary>
        public CoICItem Item_obj
        {
            get
            {
                if (_oItem == null || _oItem.ItemID != ItemID)
                    _oItem = CoICItem.Load(ItemID);
                return _oItem;
            }
        }

        /// <summary>Items tracked by serial number (ICItems.Serialized).</summary>
        public bool Serialized { get { return Item_obj.Serialized; } }
    }
}
