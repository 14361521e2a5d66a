namespace DG.EA.UI
{
    /// <summary>
    /// One parameter a form passes to the form it opens: the control it is for, the kind of control
    /// and of parameter (CoLookupHelper.clsInitParam), the value, and where the value comes from.
    /// </summary>
    public class clsFormInitParam
    {
        public string ControlName = string.Empty;
        public int ControlType;
        public int ParamType;
        public object Value;
        public string SourceControlName = string.Empty;
        public int FormID;
    }
}
