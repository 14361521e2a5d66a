namespace DG.Environment
{
    /// <summary>
    /// Environment values of the ERP itself (as opposed to the general ones in Common).
    /// </summary>
    public static class eAutomate
    {
        /// <summary>
        /// The employee record of the user logged on (0 when the user is not an employee).
        /// </summary>
        public static int AppUserEmployeeID
        {
            get { object o = Common.Value("AppUserEmployeeID"); return o == null ? 0 : (int)o; }
            set { Common.Value("AppUserEmployeeID", value); }
        }
    }
}
