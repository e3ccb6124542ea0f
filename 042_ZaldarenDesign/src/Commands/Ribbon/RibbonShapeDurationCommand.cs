/*
 * A ribbon command whose spinner shows and edits the duration of the selected shapes in seconds,
 * while FormatterContext holds the value in whole milliseconds. The constructor subscribes to the
 * static ProjectFile.ShapeTimeChanged event, so timing changes made elsewhere re-run OnUpdate,
 * which pushes the current value into the spinner. The spinner is created lazily on first access.
 * User edits go the other way through spinner_ValueChanged, which writes milliseconds back inside
 * an undo group and repaints the timeline. Dispose detaches the static event and disposes the
 * spinner.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeDurationCommand : BaseCommand, IRibbonWidgetCommand
{
    internal RibbonShapeDurationCommand()
    {
        this.Image = StockResources.GetSharedImage(StockImages.TimerStopwatch);
        this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
        // The command starts disabled. OnUpdate later sets Enabled from HasProject.
        this.Enabled = false;
        this.Visible = true;
        this.QuickAccessKey = "D";
        // This is a static event, so it keeps the command referenced until Dispose removes the
        // handler.
        ProjectFile.ShapeTimeChanged += this.ProjectFile_ShapeTimeChanged;
    }

    public override string Text => Properties.Resources.DurationColon;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ShapeDurationToolTip;

    private void ProjectFile_ShapeTimeChanged(object sender, ShapeEventArgs e)
    {
        this.Update();
    }

    protected override void OnExecute(params object[] values)
    { }

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = HasProject;

        float timing = FormatterContext.ShapeDuration / 1000f;
        // Milliseconds are converted to seconds: a ShapeDuration of 2500 shows as 2.5. When that
        // value is zero or negative, the spinner shows the first shape's Duration instead, or 0
        // when no shapes are selected.
        this.Spinner.Value = timing > 0 ? timing : FormatterContext.Shapes.Count > 0 ? FormatterContext.Shapes[0].Duration / 1000f : 0;
        // Only a ShapeDuration of -1 gives exactly -0.001f after the division, so only that value
        // marks the spinner indeterminate.
        this.Spinner.Indeterminate = timing == -0.001f;
    }

    private RibbonSpinner? spinner;
    public RibbonSpinner Spinner
    {
        get
        {
            if (this.spinner is null)
            {
                // The range is 0 to 1000 seconds, stepping by 0.1 and showing two decimals.
                this.spinner = new RibbonSpinner
                {
                    Command = this,
                    Minimum = 0,
                    Maximum = 1000,
                    Increment = 0.10f,
                    DecimalPlaces = 2,
                    Suffix = Properties.Resources.SecondsShort,
                };
                this.spinner.ValueChanged += this.spinner_ValueChanged;
                // Pressing Enter in the text box moves focus back to the slide view.
                this.spinner.SpinButtonEx.TextBox.KeyDown += this.SpinButtonEx_KeyDown;
            }
            return this.spinner;
        }
    }

    private void spinner_ValueChanged(object sender, EventArgs e)
    {
        // OnUpdate sets Spinner.Value, which raises ValueChanged. Without this guard, merely
        // refreshing the display would write the value back and open an undo group.
        if (!this.IsUpdating)
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Duration))
            {
                // Seconds are converted back to milliseconds, rounded to the nearest, e.g. 2.5
                // becomes 2500.
                FormatterContext.ShapeDuration = (int)Math.Round(this.Spinner.Value * 1000);
            }
            // The timeline is invalidated after the write so it redraws with the new duration.
            SlideView.Timeline.Invalidate(true);
        }
    }

    public Zaldaren.Ribbon.Items.WidgetBase? Widget => this.Spinner;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            ProjectFile.ShapeTimeChanged -= this.ProjectFile_ShapeTimeChanged;
        }

        if (disposing && this.spinner is not null)
        {
            this.spinner.Dispose();
            this.spinner = null;
        }
    }

    private void SpinButtonEx_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            SlideView.Focus();
    }
}
