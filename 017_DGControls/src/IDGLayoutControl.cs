namespace DG.Resources.Global
{
    /// <summary>A container whose layout can be switched off while it is filled (DGTableLayoutPanel).</summary>
    public interface IDGLayoutControl
    {
        void EnableLayout(bool bEnable);
    }
}
