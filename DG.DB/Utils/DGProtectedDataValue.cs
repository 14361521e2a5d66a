namespace DG.DB.Utils
{
    /// <summary>A protected value as stored (ProtectedData: Category, Name, Salt, Hash): a salted SHA-256 hash, never the value.</summary>
    public class DGProtectedDataValue
    {
        public enum enmCategory
        {
            UserPass = 1
        }

        public enmCategory Category;
        public string Name = "";
        public string Salt = "";
        public string Hash = "";
    }
}
