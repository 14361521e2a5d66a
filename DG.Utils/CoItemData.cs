namespace DG.Utils
{
    /// <summary>A combo box item: the text shown and the ID behind it.</summary>
    public class CoItemData
    {
        public int ItemID;
        public string ItemText;

        public CoItemData(int lItemID, string sItemText)
        {
            ItemID = lItemID;
            ItemText = sItemText;
        }

        public override string ToString()
        {
            return ItemText;
        }
    }
}
