using SH.DBI;

using DG.DB.Utils;

using SH.RSRC.TE.DS;

namespace AutotaskDataSet
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public  class CoSCAutoTaskService
    {

    }
}
