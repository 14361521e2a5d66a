namespace eAgent.AgentInterfaceLib
{
    /// <summary>What a custom parameter's rendering adds to the configure page's height: the base default adds nothing.</summary>
    public enum HTMLRENDER
    {
        BASEDEF = 0
    }
}
