namespace DG.EA.BL
{
    /// <summary>A group a user belongs to, with the kind of group ("U": a user group of CoGroups).</summary>
    public class CoGroupType
    {
        public string GroupID = "";
        public string GroupType = "U";

        public string GroupTypeDescription
        {
            get { return GroupType == "U" ? "User" : GroupType; }
        }
    }
}
