/*
 * Declares an empty public class with no fields or methods.
 */
namespace AutotaskDataSet
{
    public class CoSCAutoTaskProjectCost
    {

    }
}
