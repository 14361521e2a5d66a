namespace DG.EA.BL
{
    /// <summary>
    /// The rights (and, for a user, the denials) held on one secured object (CoSecuredObjects). Bits: read 1,
    /// insert 2, update 4, delete 8.
    /// </summary>
    public class CoPermission
    {
        public string SecuredObjectID = "";
        public int Rights;
        public int Denials;
    }
}
