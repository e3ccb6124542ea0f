/*
 * Edits one numeric bound of a condition: FloatValue1 normally, or FloatValue2 when isUpperBound
 * is set, as for the upper end of a range.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Drawing;
using System.Globalization;
using static ElbeLia.Triggers.Internal.ViewModel.TriggersListStyles;

internal sealed class RightOperandNumericBlock(ITrigger trigger, IConditionItem condition, bool isUpperBound)
    : EditableBlock(trigger), INumericEditorBlock
{
    private readonly IConditionItem condition = condition;

    /// <summary>
    /// Shows at most two decimals in the current culture: 3.14159 shows as 3.14, 2.5 as 2.5 and 4
    /// as 4.
    /// </summary>
    public override string DisplayText
        => isUpperBound ? this.condition.FloatValue2.ToString("0.##", CultureInfo.CurrentCulture)
            : this.condition.FloatValue1.ToString("0.##", CultureInfo.CurrentCulture);

    public override EditorType EditorType => EditorType.Numeric;

    /// <summary>
    /// The editor allows the full double range, with two decimal places to match the display
    /// format.
    /// </summary>
    public int DecimalPlaces => 2;

    public double Increment => 1;

    public double Minimum => double.MinValue;

    public double Maximum => double.MaxValue;

    public double Value
    {
        get => isUpperBound ? this.condition.FloatValue2 : this.condition.FloatValue1;
        // Each write is wrapped in CreateTriggerChangeAction with the condition's HistoryData and
        // invoked at once, so setting Value updates the chosen bound immediately.
        set => this.CreateTriggerChangeAction(this.condition.HistoryData, () =>
                                               {
                                                   if (isUpperBound)
                                                   {
                                                       this.condition.FloatValue2 = value;
                                                   }
                                                   else
                                                   {
                                                       this.condition.FloatValue1 = value;
                                                   }
                                               }
                   )
                         .Invoke();
    }

    public override bool IsAssigned => true;
    protected override Color AssignedColor => ValueFontColor;
    protected override Color AssignedSelectedColor => SelectedValueFontColor;
}
