namespace DG.DB.Utils.ControlBL
{
    /// <summary>Where a GL account protection is checked (the form argument of CoGLAcctProtection.Load).</summary>
    public enum eGLAcctProtectForm
    {
        Standard = 0,
    }
}
