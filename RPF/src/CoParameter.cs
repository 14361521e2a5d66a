/*
 * Holds one report parameter as a name, numeric type and untyped value, registered for COM under a
 * ProgId.
 */
namespace RPF
{
    /// <summary>
    /// Report Parameter Objects
    /// </summary>
    [System.Runtime.InteropServices.ProgId("CoParameter_NET.CoParameter")]
    public class CoParameter : DG.Utils.ICoCollectable
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public string Name = string.Empty;
        public int nType;
        public object Value;
    }
}
