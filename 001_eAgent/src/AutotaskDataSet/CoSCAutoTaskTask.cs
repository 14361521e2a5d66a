using SH.DBI;
using DG.DB.Utils;
using SH.RSRC.TE.DS;
using SH.UTL;
namespace AutotaskDataSet
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class CoSCAutoTaskTask
    {

    }
}
