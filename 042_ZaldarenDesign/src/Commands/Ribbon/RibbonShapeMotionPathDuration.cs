/*
 * Sets the duration of the selected motion paths through a ribbon spinner, in seconds. Spinner
 * value changes write straight to AnimationContext.MotionPathDuration. CommitIfNeeded covers text
 * typed into the box that the spin button's value has not taken up yet. Both routes pass the same
 * undo group field, so successive edits append to one group rather than opening new ones. OnUpdate
 * reads the duration back and shows the spinner as indeterminate when no path is selected or the
 * context yields no duration.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a ribbon command which will set the duration of the motion paths currently selected in the stage.
/// </summary>
public sealed class RibbonShapeMotionPathDuration : RibbonAnimationBase, IRibbonWidgetCommand
{
    internal RibbonShapeMotionPathDuration()
    {
        this.Image = StockResources.GetSharedImage(StockImages.DurationMotionPath);
        this.QuickAccessKey = "DM";
    }

    #region Properties (2)

    /// <summary>
    /// Returns the Text of the control.
    /// </summary>
    public override string Text => Resources.RibbonShapeEntranceDurationText;

    /// <summary>
    /// Gets the tooltip title.
    /// </summary>
    /// <value>The tooltip title.</value>
    public override string ToolTipTitle => Resources.RibbonShapeMotionPathDurationToolTipTitle;

    #endregion

    /// <summary>
    /// Pushes typed but unapplied text as the new duration. With text "3.5" while the spin button
    /// value is 2, the duration becomes 3.5 seconds. Nothing happens when the text fails to parse
    /// or equals the value.
    /// </summary>
    public void CommitIfNeeded()
    {
        if (this.TryGetNewDuration(out TimeSpan newDuration))
            using (history = UndoManager.BeginOrAppendToUndoGrouping(
                history, Resources.AnimationDurationTransactionName))
                AnimationContext.MotionPathDuration = newDuration;
    }

    #region Methods (5)

    /// <summary>
    /// Empty; duration edits arrive through spinner events instead.
    /// </summary>
    protected override void OnExecute(params object[] values) { }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Replaces the base result outright: enabled exactly when at least one motion path is
        // selected.
        this.Enabled = AnimationContext.MotionPaths.Count > 0;
        if (!this.Enabled)
        {
            Spinner.Indeterminate = true;
        }
        else if (AnimationContext.MotionPathDuration is TimeSpan duration)
            Spinner.Value = duration.TotalSeconds;
        else
            Spinner.Indeterminate = true;
    }

    private void SpinnerValueChanged(object sender, EventArgs e)
    {
        // Returns early while IsUpdating or Suspended is set, so only changes made outside those
        // states reach the undo history.
        if (IsUpdating || Suspended) return;
        using (history = UndoManager.BeginOrAppendToUndoGrouping(
            history, Resources.AnimationDurationTransactionName))
            AnimationContext.MotionPathDuration = TimeSpan.FromSeconds(Spinner.ValueAsFloat);
    }

    private void SpinButtonKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        // Enter moves focus to the slide view, away from the spinner box.
        if (e.KeyCode == System.Windows.Forms.Keys.Enter) SlideView.Focus();
    }

    #endregion

    #region IRibbonWidgetCommand Members (2)

    /// <summary>
    /// Reassigned on every edit with the group returned by BeginOrAppendToUndoGrouping, which
    /// receives the previous one to append to.
    /// </summary>
    private IUndoGroup history;

    private RibbonSpinner spinner;

    public RibbonSpinner Spinner
    {
        get
        {
            if (spinner is not null) return spinner;
            // Range is 0.1 to 59 seconds in steps of 0.25, shown with two digits on each side of
            // the point, so 2.5 displays as 02.50.
            spinner = new RibbonSpinner { Command = this, Minimum = .1f, Maximum = 59, Increment = .25, DecimalPlaces = 2, Suffix = "", DisplayFormat = "00.00" };
            spinner.SpinButtonEx.Width = 85;
            spinner.ValueChanged += SpinnerValueChanged;
            spinner.SpinButtonEx.TextBox.KeyDown += SpinButtonKeyDown;
            return spinner;
        }
    }

    /// <summary>
    /// Returns the widget for the command.
    /// </summary>
    public WidgetBase Widget => Spinner;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing || spinner == null) return;
        spinner.Dispose();
        spinner = null;
    }

    #endregion

    /// <summary>
    /// Parses the box text with the current culture and compares it with the spin button's Value.
    /// It returns false with a zero duration when parsing fails or the numbers match.
    /// </summary>
    private bool TryGetNewDuration(out TimeSpan newDuration)
    {
        if (double.TryParse(Spinner.SpinButtonEx.TextBox.Text, out double result) && Spinner.SpinButtonEx.Value != result)
        {
            newDuration = TimeSpan.FromSeconds(result);
            return true;
        }
        newDuration = TimeSpan.Zero;
        return false;
    }
}
