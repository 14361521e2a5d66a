namespace DG.EA.BL
{
    /// <summary>A file attached to a record, kept in the database (SHDBFiles).</summary>
    public class CoShDBFile
    {
        public int FileID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The file's name, without its folder.</summary>
        public string FileName = "";
        public string Description = "";
        public byte[] Data = new byte[0];
    }
}
