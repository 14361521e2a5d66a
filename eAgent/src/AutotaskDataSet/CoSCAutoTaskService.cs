
/*
 * Declares an empty public class with no members.
 */
using DG.DB.Utils;


namespace AutotaskDataSet
{
    public  class CoSCAutoTaskService
    {

    }
}
