namespace DG.EA.BL
{
    /// <summary>A message kept on a sales order for those who fulfill it (SOMessages).</summary>
    public class CoSOFulfullMessage
    {
        public string Message = "";
    }
}
