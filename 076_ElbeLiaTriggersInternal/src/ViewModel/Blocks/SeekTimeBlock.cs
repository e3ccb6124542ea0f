using System;
using System.Reactive.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

/// <summary>
/// Edits the seek time either as an absolute position or, in relative mode, as a signed offset in
/// seconds.
/// </summary>
internal sealed class SeekTimeBlock(ITrigger trigger, ITriggerUnit<ITargetTimeData> triggerUnit, bool isWizard, TimeUnit timeUnit = TimeUnit.None)
    : TimeBlockBase(trigger, timeUnit), IValueBlock<ITargetTimeData>, INumericEditorBlock {

    public override string DisplayText {
        get {
            if (!IsAssigned) {
                return Design.Properties.Resources.Unassigned;
            }

            // In relative mode this is the signed offset; otherwise it is the absolute time
            // converted to the block's time unit.
            double relativeTime = ((IValueBlock<double>) this).Value;
            if (UseRelativeTime) {
                // The wizard shows the sign: a non-negative offset uses the "ahead" text and a
                // negative one prints as is, such as -3. The panel shows only the magnitude, 3,
                // since the direction block already says forward or backward.
                if (isWizard && relativeTime >= 0) {
                    return string.Format(PanelResources.RelativeSeekAheadTimeSecondsDisplayText, relativeTime);
                }

                return string.Format(PanelResources.TimeSecondsDisplayText, isWizard ? relativeTime : Math.Abs(relativeTime));
            }

            return GetDisplayText(Value.TimeSeconds);
        }
    }

    private bool UseRelativeTime => Trigger.SeekTimelineData.UseRelativeTime;

    public override EditorType EditorType => UseRelativeTime || TimeUnit == TimeUnit.None ? EditorType.Numeric : EditorType.Time;
    /// <summary>
    /// Relative offsets may be negative to seek backward; absolute times start at 0.
    /// </summary>
    public double Minimum => UseRelativeTime ? double.MinValue : 0;
    public override bool IsEditable => IsAssigned;
    public double Maximum => UseRelativeTime ? double.MaxValue : GetMaximum(Value.TimeSeconds);
    public ITargetTimeData Value {
        get => triggerUnit.GetCurrent(Trigger);
        set => CreateUnitChangeAction(triggerUnit, value).Invoke();
    }
    public override bool IsAssigned => SeekTimelineHelper.GetTargetSlide(Trigger) != null;

    protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;
    protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;
    /// <summary>
    /// The setter writes only the field for the current mode, then assigns Value back so the change
    /// goes through the trigger unit.
    /// </summary>
    double IValueBlock<double>.Value {
        get => UseRelativeTime ? Value.RelativeTime : GetValue(Value.TimeSeconds);
        set {
            ITargetTimeData target = Value;
            if (UseRelativeTime) {
                target.RelativeTime = value;
            } else {
                // GetSetterValue receives the old seconds as well as the edited value, so the
                // conversion back to seconds can use the current time.
                target.TimeSeconds = GetSetterValue(value, target.TimeSeconds);
            }

            Value = target;
        }
    }
}
