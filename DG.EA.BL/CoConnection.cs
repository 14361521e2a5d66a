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

        private readonly CoGLConnection _gl = new CoGLConnection();
        /// <summary>General ledger.</summary>
        public CoGLConnection GL { get { return _gl; } }

        private readonly CoSCConnection _sc = new CoSCConnection();
        /// <summary>Service.</summary>
        public CoSCConnection SC { get { return _sc; } }

        private readonly CoPOConnection _po = new CoPOConnection();
        /// <summary>Purchasing.</summary>
        public CoPOConnection PO { get { return _po; } }

        private readonly CoAPConnection _ap = new CoAPConnection();
        /// <summary>Accounts payable.</summary>
        public CoAPConnection AP { get { return _ap; } }

        private readonly CoSOConnection _so = new CoSOConnection();
        /// <summary>Sales orders.</summary>
        public CoSOConnection SO { get { return _so; } }

        private readonly CoSHConnection _sh = new CoSHConnection();
        /// <summary>System-wide (taxes).</summary>
        public CoSHConnection SH { get { return _sh; } }

        /// <summary>Called once the company database is open, before the module objects are used.</summary>
        public void InitOpen()
        {
            if (!DG.DB.Connection.IsOpen())
                throw new System.InvalidOperationException("The company database is not open.");
        }

        #region Security (users' groups and templates: 020 eadmin)
        public CoGroup CreateGroup() { return new CoGroup(); }
        public CoGroup GetGroup(string sGroupID, string sGroupType) { var g = new CoGroup(); g.Load(sGroupID, ""); return g; }
        /// <summary>A group of another company's database, its rights matched to this company's by object name.</summary>
        public CoGroup GetForeignGroup(string sGroupID, string sDBName) { var g = new CoGroup(); g.Load(sGroupID, sDBName); return g; }
        /// <summary>The field-level security rights a new group gets, per secured dialog.</summary>
        public System.Collections.Generic.Dictionary<int, System.Collections.SortedList> GetGroupDefaultDialogRights() { return CoGroup.ReadDialogRights(null, ""); }
        public void InsertGroup(string sGroupID, CoGroup grp, bool bIncludeUsers) { grp.Save(sGroupID, true, bIncludeUsers); }
        public void UpdateGroup(string sGroupID, CoGroup grp) { grp.Save(sGroupID, false, true); }
        public void DeleteGroup(string sGroupID) { CoGroup.Delete(sGroupID); }

        public CoTemplate CreateTemplate() { return new CoTemplate(); }
        public CoTemplate GetTemplate(string sTemplateName, bool bIncludePermissions) { var t = new CoTemplate(); t.Load(sTemplateName, bIncludePermissions); return t; }
        public void InsertTemplate(ref string sTemplateName, CoTemplate tmplt) { tmplt.Save(ref sTemplateName, true); }
        public void UpdateTemplate(ref string sTemplateName, CoTemplate tmplt) { tmplt.Save(ref sTemplateName, false); }
        public void DeleteTemplate(string sTemplateName) { CoTemplate.Delete(sTemplateName); }
        #endregion
    }
}
