using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using RibbonButton = Zaldaren.Windows.Forms.Ribbon.RibbonButton;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Provides the ribbon spinner used to set the X and Y locations
/// </summary>
public abstract class RibbonShapeLocationBaseCommand : BaseCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// The undo group
    /// </summary>
    protected IUndoGroup undoGroup;

    private RibbonSpinner spinner;
    private IDisposable updateSubscription;
    private readonly Subject<bool> updateSubject = new Subject<bool>();

    /// <summary>
    /// Gets the shape location value.
    /// </summary>
    /// <value>The shape location value.</value>
    protected abstract float ShapeLocationValue { get; }

    /// <summary>
    /// Called when [spinner value changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected abstract void OnSpinnerValueChanged(object sender, EventArgs eventArgs);

    /// <summary>
    /// Gets the widget
    /// </summary>
    /// <value></value>
    public WidgetBase Widget => Spinner;

    /// <summary>
    /// Gets the spinner
    /// </summary>
    /// <value>The spinner.</value>
    protected RibbonSpinner Spinner
    {
        get
        {
            if (spinner != null)
                return spinner;

            // Locations run from -9999 to 9999 whole pixels.
            spinner = new RibbonSpinner
            {
                Command = this,
                Minimum = -9999,
                Maximum = 9999,
                Increment = 1f,
                DecimalPlaces = 0,
                Suffix = Properties.Resources.PixelsShort
            };
            spinner.ValueChanged += OnSpinnerValueChangedInternal;
            spinner.SpinButtonEx.TextBox.KeyDown += OnSpinButtonKeyDown;
            // Validation ends the current undo group, so the next edit starts a new undo entry.
            spinner.SpinButtonEx.Validated += (s, e) => undoGroup = null;
            return spinner;
        }
    }

    /// <summary>
    /// Constructor for a <see cref="RibbonShapeLocationBaseCommand"/>.
    /// </summary>
    protected RibbonShapeLocationBaseCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
        // Shape moves on the canvas update the spinners even without a selection or history event.
        ProjectFile.ShapeMoved += OnProjectFileShapeMoved;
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

        ProjectFile.ShapeMoved -= OnProjectFileShapeMoved;

        spinner?.Dispose();
        spinner = null;

        updateSubscription?.Dispose();
        updateSubscription = null;
    }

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
        Enabled = HasProject && FormatterContext.CanMove;
        var value = ShapeLocationValue;
        // float.MaxValue marks mixed locations; the spinner shows its minimum and is flagged
        // indeterminate.
        Spinner.Value = value == float.MaxValue ? Spinner.Minimum : value;
        Spinner.Indeterminate = value == float.MaxValue;
    }

    /// <summary>
    /// Called when [project file shape moved].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="shapeMoveEventArgs">The <see cref="ShapeMoveEventArgs"/> instance containing the event data.</param>
    protected void OnProjectFileShapeMoved(object sender, ShapeMoveEventArgs shapeMoveEventArgs)
    {
        if (shapeMoveEventArgs.Shapes.Count > 0 && shapeMoveEventArgs.Shapes[0].Selected)
            PumpUpdate();
    }

    /// <summary>
    /// Called when [spin button key down].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="keyEventArgs">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
    protected void OnSpinButtonKeyDown(object sender, KeyEventArgs keyEventArgs)
    {
        if (keyEventArgs.KeyCode == Keys.Return)
            BaseCommand.SlideView.Focus();
    }

    private void PumpUpdate()
    {
        // Created lazily on the first selected-shape move and captures the current synchronization
        // context at that point; throttling to 50 ms collapses drag-move bursts into one Update.
        updateSubscription ??= updateSubject.Throttle(TimeSpan.FromMilliseconds(50)).ObserveOn(SynchronizationContext.Current).Subscribe(subject => Update());
        updateSubject.OnNext(true);
    }

    private void OnSpinnerValueChangedInternal(object sender, EventArgs eventArgs)
    {
        // Ignores value changes made while OnUpdate loads the model value, so loading never writes
        // back or starts an undo group.
        if (IsUpdating || Suspended)
            return;

        OnSpinnerValueChanged(sender, eventArgs);
    }
}
