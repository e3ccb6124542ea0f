using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Service that is collection of methods to execute commands of triggers
/// It's an unstable interface. For internal use only
/// </summary>
public interface IVariableProviderService
{
    /// <summary>
    /// Replaces the variable with its value
    /// </summary>
    /// <param name="variableName">Name of the variable.</param>
    /// <param name="slide">The slide.</param>
    /// <returns>The actual value</returns>
    (string value, VariableReplacementValidation validation) GetReplacementValue(string variableName, ISlideBase slide);
    /// <summary>
    /// Looks up the variable by name and builds the tooltip in the context of the given slide.
    /// </summary>
    string GetToolTip(string variableName, ISlideBase slide);

    /// <summary>
    /// Tells whether the variable's value cannot be changed by the user.
    /// </summary>
    bool IsValueReadonly(IVariable variable);
}
