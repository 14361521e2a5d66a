namespace DG.EA.UI
{
    public partial class CoLookupHelper
    {
        /// <summary>The kinds of init parameters (clsFormInitParam.ParamType, ControlType).</summary>
        public static class clsInitParam
        {
            public enum cenumInitParamTypes
            {
                /// <summary>The value is set on the destination control.</summary>
                DefaultValue = 1,
                /// <summary>The destination lookup is locked.</summary>
                Locked = 2,
                /// <summary>The value tells the destination which fields it requires.</summary>
                RequireFlag = 3,
                /// <summary>The value is set and the lookup locked.</summary>
                DefaultValueAndLock = 4,
            }

            public enum cenumControlTypes
            {
                Lookup = 1,
                TextBox = 2,
            }
        }
    }
}
