using System.Collections.Generic;

namespace DG.EA.BL
{
    /// <summary>
    /// The company's tax flags (SHTaxFlags), loaded once after the company database is selected.
    /// </summary>
    public class CoSHTaxFlags
    {
        private readonly Dictionary<int, string> _dctFlags = new Dictionary<int, string>();

        public void Load()
        {
            _dctFlags.Clear();
            DG.DB.Results rs = null;
            if (DG.DB.Connection.GetResults("SELECT TaxFlagID, TaxFlag FROM SHTaxFlags", out rs))
            {
                while (rs.HasMoreRecords())
                {
                    _dctFlags[rs.FieldValueInt("TaxFlagID")] = rs.FieldValueString("TaxFlag");
                    rs.MoveNext();
                }
            }
            DG.DB.Connection.CloseResults(rs);
        }

        /// <summary>The flag's bit in a line's TaxFlag: flag n (by ID) is bit n-1.</summary>
        public int GetBitValue(int iTaxFlagID)
        {
            return iTaxFlagID > 0 && iTaxFlagID <= 31 ? 1 << (iTaxFlagID - 1) : 0;
        }
    }
}
