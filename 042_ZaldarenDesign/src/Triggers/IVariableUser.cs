namespace Zaldaren.Design.Triggers;

/// <summary>
/// A model object that uses variables
/// </summary>
public interface IVariableUser
{
    /// <summary>
    /// When deletion is refused, deleteMessage holds the text to show the user.
    /// </summary>
    bool CanDelete(IVariable var, out string deleteMessage);
}
