namespace DG.DB.Utils
{
    /// <summary>Form tasks a form is opened for (the task names its secured object).</summary>
    public enum enmFormTasks
    {
        ftCFGGLBudgets = 1
    }
}
