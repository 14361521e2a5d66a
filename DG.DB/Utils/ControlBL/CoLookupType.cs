namespace DG.DB.Utils.ControlBL
{
    /// <summary>Kinds of lookups that get special handling (GL account lookups check account protection).</summary>
    public enum CoLookupType
    {
        LOOKUP_BASIC = 0,
        LOOKUP_GL_ACCOUNT = 1,
    }
}
