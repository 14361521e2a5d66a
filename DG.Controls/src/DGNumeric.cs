namespace DG.Controls
{
    /// <summary>Numeric entry box (a DGNumericUpDown).</summary>
    public class DGNumeric : DGNumericUpDown
    {
    }
}
