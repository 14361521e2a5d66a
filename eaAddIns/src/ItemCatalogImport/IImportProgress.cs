namespace eaAddIns.ItemCatalogImport
{
    /// <summary>
    /// Callers report long imports through this contract: one primary action, then secondary
    /// actions that are either added as completed steps or appended to while still running.
    /// </summary>
    public interface IImportProgress
    {
        /// <summary>
        /// Sets the primary action and shows the screen if it is hidden.
        /// </summary>
        /// <param name="actionText"></param>
        void SetPrimaryActionAndShow(string actionText);

        /// <summary>
        /// Sets the secondary action. The previous action(s)
        /// have been completed.
        /// </summary>
        /// <param name="actionText"></param>
        void AddSecondaryAction(string actionText);

        /// <summary>
        /// Appends a string to the secondary action.
        /// The action is still in progress.
        /// </summary>
        /// <param name="actionText"></param>
        void AppendSecondaryAction(string actionText);
    }
}
