using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Applies a 20% line spacing
/// </summary>
public class LineSpacing20Command : LineSpacingCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LineSpacing20Command"/> class.
    /// </summary>
    protected internal LineSpacing20Command()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.LineSpacing20CommandText;

    /// <summary>
    /// Gets spacing rule value to set
    /// </summary>
    protected override LineSpacingRule SpacingRuleValue => LineSpacingRule.Multiple;

    /// <summary>
    /// Gets spacing amout
    /// </summary>
    protected override float? LineSpacingValue => 20;
}
