namespace DG.EA.BL
{
    /// <summary>
    /// The business layer's entry point for the open company (DG.DB's connection): one instance per
    /// process, with the module objects the callers use.
    /// </summary>
    public class CoConnection
    {
        private static readonly CoConnection s_instance = new CoConnection();
        public static CoConnection Instance { get { return s_instance; } }

        private readonly CoARConnection _ar = new CoARConnection();
        /// <summary>Accounts receivable.</summary>
        public CoARConnection AR { get { return _ar; } }

        private readonly CoICConnection _ic = new CoICConnection();
        /// <summary>Inventory.</summary>
        public CoICConnection IC { get { return _ic; } }

        /// <summary>Called once the company database is open, before the module objects are used.</summary>
        public void InitOpen()
        {
            if (!DG.DB.Connection.IsOpen())
                throw new System.InvalidOperationException("The company database is not open.");
        }
    }
}
