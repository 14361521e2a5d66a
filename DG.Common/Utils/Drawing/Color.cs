namespace DG.Common.Utils.Drawing
{
    /// <summary>Colours the controls share.</summary>
    public static class Color
    {
        /// <summary>Text and line colour of section dividers.</summary>
        public static System.Drawing.Color DividerText
        {
            get { return System.Drawing.Color.FromArgb(0, 70, 213); }
        }
    }
}
