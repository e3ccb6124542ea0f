using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using static Zaldaren.Design.BatchOperation.Messages;
using static Zaldaren.Design.Project.Messages;
using static Zaldaren.Design.SlideBase.Messages;
using static Zaldaren.Timeline.Model.TimelineCuePoints.Messages;
using static Zaldaren.Windows.Forms.Commands.UICommandMessages;
using TriggerChanged = Zaldaren.Design.Triggers.Trigger.Messages.Changed;
using LayerSelectionChanged = Zaldaren.Design.UI.SlideLayers.SlideLayerSelection.Messages.SelectionChanged;

namespace ElbeLia.Triggers.Internal;

internal sealed class TriggerEventObserver
{
    private static readonly TimeSpan ZOrderWindow = TimeSpan.FromMilliseconds(30);

    private readonly IProjectProvider projectProvider;

    public TriggerEventObserver(IProjectProvider projectProvider, IMessageDispatcher messageDispatcher)
    {
        this.projectProvider = projectProvider;

        // Only the closing of the file that belongs to the current project counts. Other project
        // files being disposed are ignored.
        WhenProjectClosing = messageDispatcher
            .GetObservable<ProjectFile.Messages.Disposing>()
            .Where(message => Equals(message.ProjectFile, projectProvider.Project?.ProjectFile))
            .Select(_ => Unit.Default);

        // Selection, project closing and slide changes all map to a provider sequence. Closing and
        // slide changes send an empty array so the panel clears. DistinctUntilChanged compares by
        // reference, so a new empty array or a new Distinct result still passes through.
        WhenShapeSelectionChanged = messageDispatcher.GetObservable<SelectionChanged>()
            .Select(message => message.SlideBase.SelectedShapes.OfType<ITriggerProvider>())
            .Select(shapes => shapes.Select(GetProvider).Distinct())
            .Merge(WhenProjectClosing.Select(_ => new ITriggerProvider[0]))
            .Merge(messageDispatcher.GetObservable<SlideChanged>().Select(_ => new ITriggerProvider[0]))
            .DistinctUntilChanged()
            .Where(_ => ProjectFile.Current != null);

        // Only added or removed cue points count as a trigger update. Other change reasons are
        // ignored.
        ISubject<Unit> markersChangedSubject = new Subject<Unit>();
        messageDispatcher.Observe(typeof(Changed)).Cast<Changed>().Subscribe(message =>
        {
            if (message.Reason is Zaldaren.Collections.CollectionChangeReason.Added or Zaldaren.Collections.CollectionChangeReason.Removed)
            {
                markersChangedSubject.OnNext(Unit.Default);
            }
        });

        // Emits true when a matching batch starts and false when it finishes. Only the
        // NotSuspended variants are observed here.
        BatchOperationChanged = messageDispatcher
            .Observe(typeof(BatchOperationDoneNotSuspended), typeof(BatchOperationStartedNotSuspended))
            .Where(message => FilterBatchOperationMessage(((IBatchOperationMessage)message).BatchOperation))
            .Select(message => message is BatchOperationStarted);

        WhenTriggersUpdated = messageDispatcher.GetObservable<BatchOperationDone>().Where(message => FilterBatchOperationMessage(message.BatchOperation)).Select(_ => Unit.Default)
            .Merge(messageDispatcher.GetObservable<EventChanged>().Where(FilterWhenEventChangedEvent).Select(_ => Unit.Default))
            .Merge(messageDispatcher.GetObservable<SelectionChanged>().Where(FilterWhenShapeSelectionChangedMessage).Select(_ => Unit.Default))
            .Merge(messageDispatcher.GetObservable<TriggerChanged>().Select(_ => Unit.Default))
            .Merge(markersChangedSubject);

        WhenSelectedSlideLayerChanged = messageDispatcher.GetObservable<SlideChanged>()
                .Select(_ => CurrentSlideForView as ITriggerProvider)
                .Merge(messageDispatcher.GetObservable<LayerSelectionChanged>()
                    .Where(_ => projectProvider.CurrentSlide != null)
                    .Select(message => message.NewSelection).Select(selection => (ITriggerProvider)selection.FirstOrDefault()))
                .Merge(messageDispatcher.GetObservable<MainFormBase.Messages.ViewChanged>().Select(_ => CurrentSlideForView as ITriggerProvider));

        // On closing, a null is merged in and passed through GetProvider, which may still resolve
        // to the current slide.
        WhenProviderChanged = WhenSelectedSlideLayerChanged.Select(GetProvider)
            .Merge(WhenProjectClosing.Select(_ => (ITriggerProvider)null))
            .DistinctUntilChanged()
            .Where(_ => ProjectFile.Current != null);

        WhenClipboardChanged = messageDispatcher.GetObservable<EventChanged>()
          .Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.ClipboardChanged))
          .Select(_ => Unit.Default);

        WhenModeChanged = messageDispatcher
            .GetObservable<EventChanged>()
            .Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.ModeChanged))
            .Select(_ => Unit.Default);

        ISubject<IEnumerable<IShape>> whenZOrderChangedSubject = new Subject<IEnumerable<IShape>>();
        ISubject<ITimelineCuePoint> whenTimelineCuePointAddedSubject = new Subject<ITimelineCuePoint>();
        // Shapes from ZOrderChanged messages are collected in 30 ms windows and flattened back
        // into one stream, then handed to the default scheduler, so subscribers run off the
        // dispatching thread.
        messageDispatcher.Observe(typeof(ZOrderChanged)).Cast<ZOrderChanged>().Select(message => message.Shapes)
            .Window(ZOrderWindow)
            .SelectMany(shapes => shapes)
            .ObserveOn(Scheduler.Default)
            .Subscribe(shapes => whenZOrderChangedSubject.OnNext(shapes));

        // Inserted cue points are handed to the default scheduler, so subscribers do not run on
        // the thread that dispatched the message.
        messageDispatcher.Observe(typeof(Inserted)).Cast<Inserted>().Select(message => message.TimelineCuePoint)
            .ObserveOn(Scheduler.Default)
            .Subscribe(timelineCuePoint => whenTimelineCuePointAddedSubject.OnNext(timelineCuePoint));

        WhenZOrderChanged = whenZOrderChangedSubject;
        WhenTimelineCuePointAdded = whenTimelineCuePointAddedSubject;
    }

    public IObservable<IEnumerable<ITriggerProvider>> WhenShapeSelectionChanged { get; }

    public IObservable<Unit> WhenTriggersUpdated { get; }

    public IObservable<ITriggerProvider> WhenProviderChanged { get; }

    public IObservable<Unit> WhenClipboardChanged { get; }

    public IObservable<Unit> WhenModeChanged { get; }

    public IObservable<IEnumerable<IShape>> WhenZOrderChanged { get; }

    public IObservable<bool> BatchOperationChanged { get; }

    private IObservable<ITriggerProvider> WhenSelectedSlideLayerChanged { get; }

    public IObservable<Unit> WhenProjectClosing { get; }

    public IObservable<ITimelineCuePoint> WhenTimelineCuePointAdded { get; }

    public ISlideBase CurrentSlideForView
    {
        get
        {
            // With no main form -1 reaches the default branch, so the current slide base is used.
            switch (MainFormBase.Current?.View ?? -1)
            {
                case Views.Slide:
                    return projectProvider.CurrentSlide;
                case Views.ThreeSixtyDegreeMediaEditor:
                    return projectProvider.CurrentEmbeddedSlide;
                default:
                    return projectProvider.CurrentSlideBase;
            }
        }
    }

    /// <summary>
    /// Falls back first to the first selected shape on the current slide, then to the slide itself.
    /// The result is null only when there is no current slide or nothing matches.
    /// </summary>
    private ITriggerProvider GetProvider(ITriggerProvider provider) => provider ?? (ITriggerProvider)projectProvider.CurrentSlide?.SelectedShapes.FirstOrDefault() ?? projectProvider.CurrentSlide as ITriggerProvider;

    private static bool FilterWhenEventChangedEvent(EventChanged message)
    {
        var eventCode = (ProjectEvent)message.EventCode;
        return eventCode.HasFlag(ProjectEvent.HistoryChanged);
    }

    /// <summary>
    /// Passes only when the reason has the Ungrouped flag set, whatever other flags come with it.
    /// </summary>
    private static bool FilterWhenShapeSelectionChangedMessage(SelectionChanged message) => (message.Selection.Reason & ShapeSelectionReason.Ungrouped) == ShapeSelectionReason.Ungrouped;

    /// <summary>
    /// Matches by batch name: any name containing "Add" or "Delet", plus three exact names. "Delet"
    /// covers both "Delete" and "Deleted".
    /// </summary>
    private static bool FilterBatchOperationMessage(BatchOperation batchOperation) => batchOperation.Name.Contains("Add") || batchOperation.Name.Contains("Delet") || batchOperation.Name == "PlayerLayoutName" || batchOperation.Name == "UpdateShapeTool" || batchOperation.Name == "AiAnimationUpdate";
}
