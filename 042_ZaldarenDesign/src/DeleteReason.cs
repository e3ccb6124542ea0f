namespace Zaldaren.Design;

/// <summary>
/// Handlers can tell a user delete or cut apart from a type change, where a new shape replaces the
/// removed one.
/// </summary>
public enum DeleteReason
{
    /// <summary>
    /// Internal use only.
    /// </summary>
    Unknown,
    /// <summary>
    /// User explicitly clicked Delete.
    /// </summary>
    UserRequested,
    /// <summary>
    /// User explicitly pressed cut.
    /// </summary>
    Cut,
    /// <summary>
    /// User is changing the type of the shape to something else.
    /// </summary>
    ChangeType
}
