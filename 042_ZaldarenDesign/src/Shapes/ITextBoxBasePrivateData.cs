using Zaldaren.Enums;
namespace Zaldaren.Design.Shapes;

/// <summary>
/// Provides access to private state of the textbox.
/// </summary>
public interface ITextBoxBasePrivateData
{
    /// <summary>
    /// BoolState rather than bool, so a value that was never set can be told apart.
    /// </summary>
    BoolState TextShadow { get; }
    int TextMarginLeft { get; }
    int TextMarginTop { get; }
    int TextMarginRight { get; }
    int TextMarginBottom { get; }
    BoolState WrapText { get; }
    VerticalAlign VerticalAlign { get; }
    HorizontalAlign HorizontalAlign { get; }
    Autofit Autofit { get; }
    TextDirection TextDirection { get; }
}
