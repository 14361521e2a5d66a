/*
 * Reads a tax code's detail rows, each joined to its flag's code, into a CoShTaxDetails ordered by
 * TaxFlagID; a code with no rows gives an empty collection rather than null.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>System-wide operations of CoConnection.Instance.SH.</summary>
    public class CoSHConnection
    {
        /// <summary>The taxes of a tax code (SHTaxCodeDetails): one per tax flag, with its rate.</summary>
        public CoShTaxDetails GetTaxDetails(int iTaxCodeID)
        {
            CoShTaxDetails oDetails = new CoShTaxDetails();
            // The inner join leaves out any detail whose TaxFlagID has no row in SHTaxFlags.
            SQLString sql = new SQLString("SELECT d.TaxFlagID, f.TaxFlag, d.Rate FROM SHTaxCodeDetails d INNER JOIN SHTaxFlags f ON f.TaxFlagID = d.TaxFlagID " +
                "WHERE d.TaxCodeID = [@ID] ORDER BY d.TaxFlagID");
            sql.addInt("ID", iTaxCodeID);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        oDetails.Add(new CoShTaxDetail { TaxCodeID = iTaxCodeID, TaxFlagID = rs.FieldValueInt("TaxFlagID"), TaxFlagCode = rs.NZFieldValueString("TaxFlag"), Rate = rs.NZFieldValueDouble("Rate") });
            }
            finally { Connection.CloseResults(rs); }
            return oDetails;
        }
    }
}
