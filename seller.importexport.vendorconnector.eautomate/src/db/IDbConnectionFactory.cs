using System.Data;

namespace seller.importexport.vendorconnector.eautomate.db
{
    /// <summary>Gives the repositories a new, closed connection to the company database.</summary>
    public interface IDbConnectionFactory
    {
        IDbConnection GetConnection();
    }
}
