using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Manages the command for setting the line spacing
/// </summary>
public abstract class LineSpacingCommand : BaseCommand
{
    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Gets spacing rule value to set
    /// </summary>
    protected abstract LineSpacingRule SpacingRuleValue { get; }

    /// <summary>
    /// Gets spacing amout
    /// </summary>
    protected abstract float? LineSpacingValue { get; }

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus is restored to the notes pane when needed, so spacing applies to the edited
        // paragraphs.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.LineSpacing))
        {
            // The rule is set before the amount, and both are set in one undo grouping. The amount
            // is read under the rule, so changing the order may change how it is applied.
            FormatterContext.LineSpacingRule = SpacingRuleValue;
            FormatterContext.LineSpacing = LineSpacingValue;
        }
    }

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
        // Both the value and the rule must match. For example, 50 under a different rule leaves
        // the button unchecked. A null spacing equals only a null value.
        Checked = FormatterContext.LineSpacing == LineSpacingValue && FormatterContext.LineSpacingRule == SpacingRuleValue;
    }
}
