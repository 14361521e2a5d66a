namespace DG.Controls
{
    /// <summary>Panel that frames an information or alert message on entity forms.</summary>
    public class DGInfoPanel : DGPanel
    {
    }
}
