namespace DG.EA.BL
{
    /// <summary>Where a service call is done (SCCalls.Address*).</summary>
    public class CoSCCallAddress
    {
        public string Attention = "";
        public string Street = "";
        public string City = "";
        public string State = "";
        public string Zip = "";
        public string Country = "";
    }
}
