using System;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Undo;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using RibbonButton = Zaldaren.Windows.Forms.Ribbon.RibbonButton;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Provides a <see cref="RibbonSpinner"/> which gets or sets the duration
/// of the shape exit animation
/// </summary>
public sealed class RibbonShapeExitDuration : RibbonAnimationBase, IRibbonWidgetCommand
{
    private IUndoGroup undoGroup;
    private RibbonSpinner spinner;

    internal RibbonShapeExitDuration()
    {
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.SystemAlarmClock);
        QuickAccessKey = "DR";
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.RibbonTransitionDurationText;

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Properties.Resources.RibbonShapeExitDurationToolTipTitle;

    /// <summary>
    /// Called when executing this instance.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// Called when updating this instance.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Exit duration only applies when the shape can have an exit animation, so a command
        // enabled by the base is still turned off otherwise.
        Enabled = Enabled && Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeSupportsExitAnimation;
        var exitDuration = Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeExitDuration;
        // A null duration means the selection has no single value; the spinner shows 0 and is
        // marked indeterminate instead of showing a misleading number.
        Spinner.Value = exitDuration.HasValue ? exitDuration.Value.TotalSeconds : 0;
        Spinner.Indeterminate = !exitDuration.HasValue;
    }

    private void SpinnerValueChanged(object sender, EventArgs e)
    {
        // Value changes made while OnUpdate pushes the model value into the spinner must not write
        // back into the model or open an undo step.
        if (IsUpdating || Suspended)
            return;

        // Passing the group by ref lets every spin step until the text box is validated join one
        // undo entry, so holding an arrow key undoes as a single change.
        using (UndoManager.BeginUndoGrouping(ref undoGroup, Properties.Resources.AnimationDurationTransactionName, () => undoGroup = null))
        {
            Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeExitDuration = TimeSpan.FromSeconds(Spinner.ValueAsFloat);
        }
    }

    private void SpinButtonKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // Return moves focus back to the slide view, which validates the text box and so
            // closes the current undo group.
            BaseCommand.SlideView.Focus();
        }
    }

    /// <summary>
    /// Gets the spinner used.
    /// </summary>
    /// <value>The spinner.</value>
    public RibbonSpinner Spinner
    {
        get
        {
            if (spinner != null)
                return spinner;

            // The range is 0.1 to 59 seconds in quarter-second steps; a zero duration cannot be
            // entered, even though OnUpdate shows 0 for a mixed selection.
            spinner = new RibbonSpinner
            {
                Command = this,
                Minimum = 0.1f,
                Maximum = 59,
                Increment = 0.25f,
                DecimalPlaces = 2,
                Suffix = "",
                DisplayFormat = "00.00"
            };
            // The key handler goes on the inner text box because Return is typed there, not on the
            // spinner widget itself.
            spinner.ValueChanged += SpinnerValueChanged;
            spinner.SpinButtonEx.TextBox.KeyDown += SpinButtonKeyDown;
            // Clearing the group after validation makes the next edit start a new undo entry
            // instead of merging with the previous one.
            spinner.SpinButtonEx.Validated += (s, e) => undoGroup = null;
            return spinner;
        }
    }

    /// <summary>
    /// Gets the widget
    /// </summary>
    /// <value></value>
    public WidgetBase Widget => Spinner;

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
            return;

        // The spinner is created lazily, so it may never exist; the null check covers that case.
        spinner?.Dispose();
        spinner = null;
    }
}
