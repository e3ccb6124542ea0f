namespace Zaldaren.Design.Triggers;

/// <summary>
/// Represents a variable whose name and value can be updated.
/// </summary>
public interface IControlVariable : IVariable
{
    /// <summary>
    /// Updates the variable name.
    /// </summary>
    /// <param name="newName">The new variable name.</param>
    void UpdateName(string newName);

    /// <summary>
    /// Updates the variable value.
    /// </summary>
    /// <param name="newValue">The new variable value.</param>
    void UpdateValue(string newValue);
}
