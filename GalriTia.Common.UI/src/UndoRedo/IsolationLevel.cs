namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// Scope of a transaction. CallStack: the transaction belongs to the change that is being made
    /// further up the call stack, e.g. one opened in OnPropertySet joins the change of the property
    /// that was set, so both are undone as one step.
    /// </summary>
    public enum IsolationLevel
    {
        CallStack
    }
}
