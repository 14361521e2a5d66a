using System.Collections.Generic;

namespace DG.Utils
{
    /// <summary>A list of record IDs.</summary>
    public class CoLongs : List<int>
    {
    }
}
