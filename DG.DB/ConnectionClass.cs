namespace DG.DB
{
    /// <summary>The connection object older callers pass around; the data access itself is the static Connection.</summary>
    public class ConnectionClass : Connection
    {
    }
}
