using System.Collections.Generic;

namespace DG.EA.BL
{
    /// <summary>The groups a user belongs to.</summary>
    public class CoGroupTypes : List<CoGroupType>
    {
    }
}
