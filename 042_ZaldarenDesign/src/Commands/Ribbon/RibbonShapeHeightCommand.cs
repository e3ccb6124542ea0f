using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using RibbonButton = Zaldaren.Windows.Forms.Ribbon.RibbonButton;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Provides the size spinner button in the ribbon
/// </summary>
public class RibbonShapeHeightCommand : RibbonSpinnerCommand
{
    private IDisposable updateSubscription;
    private readonly Subject<bool> updateSubject = new Subject<bool>();

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.HeightColon;

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Resources.Properties.Resources.ShapeHeightToolTip;

    /// <summary>
    /// Gets the height of the shape.
    /// </summary>
    /// <value>The height of the shape.</value>
    protected virtual float ShapeHeight
    {
        get => FormatterContext.ShapeHeight;
        set => FormatterContext.ShapeHeight = value;
    }

    /// <summary>
    /// Constructor for a <see cref="RibbonShapeHeightCommand"/>.
    /// </summary>
    protected internal RibbonShapeHeightCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
        Enabled = false;
        Visible = true;
        QuickAccessKey = "H";

        // A height of 1 is the smallest the spinner allows.
        Spinner.Minimum = 1;
        ProjectFile.ShapeMoved += ProjectFile_ShapeMoved;
    }

    /// <summary>
    /// Called when executing this instance.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    protected override void SetValue(float newValue) => ShapeHeight = newValue;

    /// <summary>
    /// Called when updating this instance.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && FormatterContext.CanSize;
        // For a single shape on a new layer the spinner is left as it is and not reloaded from the
        // model.
        if (FormatterContext.Shapes.Count == 1 && FormatterContext.Shapes[0].Layer.New)
            return;

        var height = ShapeHeight;
        // float.MaxValue marks a mixed height across the selection; it is shown as indeterminate
        // with 0 behind it.
        Spinner.Value = height == float.MaxValue ? 0 : height;
        Spinner.Indeterminate = height == float.MaxValue;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
            return;

        ProjectFile.ShapeMoved -= ProjectFile_ShapeMoved;
        updateSubscription?.Dispose();
        updateSubscription = null;
    }

    private void ProjectFile_ShapeMoved(object sender, ShapeMoveEventArgs e)
    {
        // Only moves whose first shape is selected update the spinner; moves of unselected shapes
        // are ignored.
        if (e.Shapes.Count > 0 && e.Shapes[0].Selected)
            PumpUpdate();
    }

    private void PumpUpdate()
    {
        if (updateSubscription == null)
        {
            // The subscription is created on the first move, so SynchronizationContext.Current is
            // captured on the thread raising that event; 50 ms throttling turns a drag's many move
            // events into one update after movement pauses.
            updateSubscription = updateSubject.Throttle(TimeSpan.FromMilliseconds(50)).ObserveOn(SynchronizationContext.Current).Subscribe(subject => Update());
        }

        updateSubject.OnNext(true);
    }
}
