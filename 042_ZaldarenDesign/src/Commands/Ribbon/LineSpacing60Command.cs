using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Applies a 60% line spacing
/// </summary>
public class LineSpacing60Command : LineSpacingCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LineSpacing60Command"/> class.
    /// </summary>
    protected internal LineSpacing60Command()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.LineSpacing60CommandText;

    /// <summary>
    /// Gets spacing rule value to set
    /// </summary>
    protected override LineSpacingRule SpacingRuleValue => LineSpacingRule.Multiple;

    /// <summary>
    /// Gets spacing amout
    /// </summary>
    protected override float? LineSpacingValue => 60;

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
        // As with the 50 command, the button is checked at 60 under Proportional or
        // ProportionalLine, not only under the rule this command sets.
        Checked = FormatterContext.LineSpacing == 60
               && (FormatterContext.LineSpacingRule == LineSpacingRule.Multiple ||
                   FormatterContext.LineSpacingRule == LineSpacingRule.MultipleTopAligned);
    }
}
