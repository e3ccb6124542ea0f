/*
 * A ribbon spinner command that shows and edits the duration of the selected emphasis animation in
 * seconds, from 0.1 to 59 in steps of 0.25. OnUpdate copies the context's TimeSpan into the lazily
 * built spinner, and SpinnerValueChanged converts the spinner value back to a TimeSpan. The
 * undoGroup field carries an undo group between ValueChanged calls: it is passed by ref to
 * BeginUndoGrouping, whose callback clears it, and the Validated handler clears it as well.
 * Dispose detaches all three handlers before disposing the spinner.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEmphasisDuration : RibbonAnimationBase, IRibbonWidgetCommand
{
    public override string Text => Properties.Resources.RibbonTransitionDurationText;

    public override string ToolTipTitle => Properties.Resources.RibbonShapeEmphasisDurationToolTipTitle;

    public Zaldaren.Ribbon.Items.WidgetBase? Widget => this.Spinner;

    private RibbonSpinner? spinner;
    /// <summary>
    /// This field is shared across spinner changes. It is reset to null by the undo callback and
    /// when the spin button is validated.
    /// </summary>
    private Zaldaren.Undo.IUndoGroup? undoGroup;

    private RibbonSpinner Spinner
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
                this.spinner.SpinButtonEx.TextBox.KeyDown += this.SpinButtonKeyDown;
                this.spinner.SpinButtonEx.Validated += this.SpinButtonValidated;
            }
            return this.spinner;
        }
    }

    internal RibbonShapeEmphasisDuration()
    {
        this.Image = StockResources.GetSharedImage(StockImages.TimerPlay);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing || this.spinner is null)
            return;

        // All three handlers are removed before disposal. The null checks guard the nested
        // controls.
        this.spinner.ValueChanged -= this.SpinnerValueChanged;

        if (this.spinner.SpinButtonEx is not null)
        {
            if (this.spinner.SpinButtonEx.TextBox is not null)
                this.spinner.SpinButtonEx.TextBox.KeyDown -= this.SpinButtonKeyDown;

            this.spinner.SpinButtonEx.Validated -= this.SpinButtonValidated;
        }

        this.spinner.Dispose();
        this.spinner = null;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The command also needs a selected emphasis type on top of the base class's enabled
        // state.
        this.Enabled = this.Enabled && AnimationContext.SelectedEmphasisAnimationType is not null;

        var duration = AnimationContext.SelectedEmphasisAnimationContext?.Duration;
        // With no selected context the duration is null, so the spinner shows 0 and is marked
        // indeterminate.
        this.Spinner.Value = duration?.TotalSeconds ?? 0;
        this.Spinner.Indeterminate = duration == null;
    }

    private void SpinnerValueChanged(object sender, EventArgs e)
    {
        // This skips writes while OnUpdate is setting the value or while the command is suspended.
        if (this.IsUpdating || this.Suspended)
            return;
        using (UndoManager.BeginUndoGrouping(ref this.undoGroup, Properties.Resources.AnimationDurationTransactionName, () => this.undoGroup = null))
        {
            // Seconds become a TimeSpan directly; for example, 1.25 becomes 1.25 seconds.
            AnimationContext.SelectedEmphasisAnimationContext!.Duration = TimeSpan.FromSeconds((double)this.Spinner.ValueAsFloat);
        }
    }

    private void SpinButtonKeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            SlideView.Focus();
    }

    private void SpinButtonValidated(object? sender, EventArgs e)
    {
        // Clearing the field once the spin button validates makes the next edit start a new undo
        // group.
        this.undoGroup = null;
    }
}
