using System.Collections.Generic;

namespace DG.Utils
{
    /// <summary>A list of strings (IDs, names, periods) handed between business objects and screens.</summary>
    public class CoStrings : List<string>
    {
    }
}
