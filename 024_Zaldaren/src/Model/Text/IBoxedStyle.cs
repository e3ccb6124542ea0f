namespace Zaldaren.Model.Text;

/// <summary>
/// The boxed look of a span that stands for a variable.
/// </summary>
public interface IBoxedStyle
{
    string VariableName { get; }

    /// <summary>
    /// The whole range of the variable the span belongs to, or null.
    /// </summary>
    ITextRange VariableRange { get; }

    TextColor? BoxedLightColor { get; }

    TextColor? BoxedDarkColor { get; }

    BoxedStyle? BoxedStyle { get; }
}
