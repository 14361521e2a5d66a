namespace DG.DB.Utils
{
    /// <summary>Form tasks a form is opened for (the task names its secured object); values are the task IDs forms take.</summary>
    public static class enmFormTasks
    {
        public const int ftCFGGLBudgets = 1;
    }
}
