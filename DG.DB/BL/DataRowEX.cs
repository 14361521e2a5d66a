namespace DG.DB.BL
{
    /// <summary>DataRow helpers of the business layer (named by callers' usings).</summary>
    public static class DataRowEX
    {
    }
}
