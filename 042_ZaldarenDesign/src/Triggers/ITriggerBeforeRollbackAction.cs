namespace Zaldaren.Design.Triggers;

/// <summary>
/// An interface for defining a handler to call before rolling back changes to a trigger.
/// </summary>
public interface ITriggerBeforeRollbackAction
{
    /// <summary>
    /// Called on the trigger before its changes are rolled back.
    /// </summary>
    void Rollback(ITriggerBase trigger);
}
