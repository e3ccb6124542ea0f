using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Applies a 50% line spacing
/// </summary>
public class LineSpacing50Command : LineSpacingCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LineSpacing50Command"/> class.
    /// </summary>
    protected internal LineSpacing50Command()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.LineSpacing50CommandText;

    /// <summary>
    /// Gets spacing rule value to set
    /// </summary>
    protected override LineSpacingRule SpacingRuleValue => LineSpacingRule.Multiple;

    /// <summary>
    /// Gets spacing amout
    /// </summary>
    protected override float? LineSpacingValue => 50;

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
        // The button shows as checked at a value of 50 under either the Proportional or the
        // ProportionalLine rule. The base check would only match Proportional.
        Checked = FormatterContext.LineSpacing == 50
               && (FormatterContext.LineSpacingRule == LineSpacingRule.Multiple ||
                    FormatterContext.LineSpacingRule == LineSpacingRule.MultipleTopAligned);
    }
}
