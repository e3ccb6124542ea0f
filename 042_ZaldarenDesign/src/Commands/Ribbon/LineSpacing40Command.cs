using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Applies a 40% line spacing
/// </summary>
public class LineSpacing40Command : LineSpacingCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LineSpacing40Command"/> class.
    /// </summary>
    protected internal LineSpacing40Command()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.LineSpacing40CommandText;

    /// <summary>
    /// Gets spacing rule value to set
    /// </summary>
    protected override LineSpacingRule SpacingRuleValue => LineSpacingRule.Multiple;

    /// <summary>
    /// Gets spacing amout
    /// </summary>
    protected override float? LineSpacingValue => 40;
}
