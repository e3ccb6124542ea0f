/*
 * A ribbon spinner command that shows and edits the selected shape's entrance-animation duration
 * in seconds, from 0.1 to 59 in steps of 0.25. OnUpdate reads
 * AnimationContext.ShapeEntranceDuration into the spinner. SpinnerValueChanged writes it back
 * through BeginUndoGrouping, passing the undoGroup field by ref; the group's callback clears that
 * field, and so does a lambda on the spin button's Validated event. Enabled requires the base
 * class's state plus a shape that supports entrance animation.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEntranceDuration : RibbonAnimationBase, IRibbonWidgetCommand
{
    /// <summary>
    /// This field holds the current undo group across spinner changes until a callback or
    /// validation sets it back to null.
    /// </summary>
    private Zaldaren.Undo.IUndoGroup? undoGroup;
    internal RibbonShapeEntranceDuration()
    {
        this.Image = StockResources.GetSharedImage(StockImages.TimerPlay);
        this.QuickAccessKey = "DU";
    }

    public override string Text => Properties.Resources.RibbonShapeEntranceDurationText;
    public override string ToolTipTitle => Properties.Resources.RibbonShapeEntranceDurationToolTipTitle;

    protected override void OnExecute(params object?[] values)
    { }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        this.Enabled = this.Enabled && AnimationContext.ShapeSupportsEntranceAnimation;

        var duration = AnimationContext.ShapeEntranceDuration;
        // A null duration shows as 0 and marks the spinner indeterminate.
        this.Spinner.Value = duration?.TotalSeconds ?? 0;
        this.Spinner.Indeterminate = duration == null;
    }

    private void SpinnerValueChanged(object sender, EventArgs e)
    {
        // OnUpdate's own assignment to Spinner.Value would otherwise write back through here.
        if (this.IsUpdating || this.Suspended)
            return;
        using (UndoManager.BeginUndoGrouping(ref this.undoGroup, Properties.Resources.AnimationDurationTransactionName, () => this.undoGroup = null))
        {
            // The float seconds value becomes a TimeSpan; for example, 0.75 becomes 750 ms.
            AnimationContext.ShapeEntranceDuration = TimeSpan.FromSeconds((double)this.Spinner.ValueAsFloat);
        }
    }

    private void SpinButtonKeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            SlideView.Focus();
    }

    private RibbonSpinner? spinner;
    public RibbonSpinner Spinner
    {
        get
        {
            if (this.spinner is null)
            {
                this.spinner = new RibbonSpinner()
                {
                    Command = this,
                    Minimum = 0.1f,
                    Maximum = 59,
                    Increment = 0.25,
                    DecimalPlaces = 2,
                    Suffix = "",
                    DisplayFormat = @"00.00",
                };
                this.spinner.ValueChanged += this.SpinnerValueChanged;
                // Pressing Enter in the text box returns focus to the slide view.
                this.spinner.SpinButtonEx.TextBox.KeyDown += this.SpinButtonKeyDown;
                // Validation ends the current edit, so the next change opens a fresh undo group.
                this.spinner.SpinButtonEx.Validated += (object? s, EventArgs e) => this.undoGroup = null;
            }
            return this.spinner;
        }
    }

    public Zaldaren.Ribbon.Items.WidgetBase? Widget => this.Spinner;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The spinner is disposed and nulled, so the Spinner getter would create a new one if read
        // again.
        if (disposing && this.spinner is not null)
        {
            this.spinner.Dispose();
            this.spinner = null;
        }
    }
}
