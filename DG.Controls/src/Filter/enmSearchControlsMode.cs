namespace DG.Controls.Filter
{
    /// <summary>Which search controls a filtered list shows above its rows.</summary>
    public enum enmSearchControlsMode
    {
        NoSearchControls = 0,
        Both = 1,
        BothTabs = 2,
    }
}
