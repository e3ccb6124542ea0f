/*
 * Abstract base for every slide-like object in the design model, generic over the SlideBaseModel
 * it wraps: most state lives in Model, and the fields here are lazily built wrappers (triggers,
 * shapes, appearance, property bag, color overrides) that OnModelChanged and LegacySetObjectData
 * drop or rebind. Colors, fonts, text styles, master and layout are resolved through fallback
 * chains from local overrides to Layout, DefaultMaster and built-in defaults. Slide and shape
 * notifications go through FireEvent, which queues and merges them while a BeginUpdate scope is
 * open and replays them when it closes. Thumbnails are cached behind a dirty bit and version
 * counter, and DrawBackground, ExportBackground and PublishSlideBackground render or describe the
 * background.
 */
using Zaldaren.Animations;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.DataModel.Clipboard;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.DataModel.Transitions;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using SlideBaseMessages = Zaldaren.Design.SlideBase.Messages;
using TriggerCollection = Zaldaren.Design.DataModel.Triggers.TriggerCollection;

namespace Zaldaren.Design.DataModel.Slides
{
  [Serializable]
  [UndoIgnoreVerify(new string[] { "thumbnailData" })]
  public abstract partial class SlideBase<TModel> : TimeCollectionItem<TModel>, IAssetUser, IAssetConsumer, IAssetConsumerSlide, ITriggerProvider,
    Windows.Forms.Spelling.IDocument, ITimeManager, IHistoryData, ISerializable, ITrigger, IImageContextProvider, IThumbnailSource, IShapeManager,
    IResizeableProvider, IAppearanceCallback, ISupportsSearching, IImageContext, IThumbnailFactory, IClipboardProjectDataProvider, IAccessibleSlide,
    IPlayerContainer, IPlayerSlideBase, IPlayerProgress, ITimeLayersProvider, ITranslationItemsProvider, ITriggerBranching, ITabOrderedObjectContainer,
    IDeserializationComplete, ISlideBase, ITimeCollectionItem, ITimeManagerCollectionItem, ICollectionItem, ICloneable, IXSerializable, IXElementCreator,
    IDeserializationCallback, IDisposable, IIssueProviders, IDisplayedTranslationNode, ITranslationNode, IFullSizeThumbnailSource, IHasRole, IResetable,
    IAccessibilityIssueProviderSource, IIssueProvider, ISlideBasePrivateData
    where TModel : SlideBaseModel, new()
  {
    // Keys into the Events handler list, one per event; the add/remove accessors and FireEvent all
    // look delegates up by these objects, so each must stay distinct and static so that every
    // instance shares the same keys.
    private static readonly object EventTriggerChanged = new object();
    private static readonly object EventSizeChanged = new object();
    private static readonly object EventNameChanged = new object();
    private static readonly object EventShapeMoved = new object();
    private static readonly object EventShapeAdding = new object();
    private static readonly object EventShapeAdded = new object();
    private static readonly object EventShapeRemoving = new object();
    private static readonly object EventShapeRemoved = new object();
    private static readonly object EventShapeHighlighted = new object();
    private static readonly object EventShapeZOrderChanging = new object();
    private static readonly object EventShapeZOrderChanged = new object();
    private static readonly object EventThumbnailChanged = new object();
    private static readonly object EventTransitionChanged = new object();
    private static readonly object EventHideBackgroundShapesChanged = new object();

    public const int CommonThumbnailSize = 300;
    // Queue of deferred events; it is created by OnBeginUpdate and set back to null by
    // OnEndUpdate, so it only exists while Updating is true, which is the only time FireEvent
    // routes into QueueEvent.
    private List<DelayedEvent> events;
    // Backing field for UpdateCounter, created on first use so slides that never open an update
    // scope never allocate a counter.
    private ReferenceCounter _updatecounter;
    [SerializationTestIgnore]
    private TriggerCollection triggers;
    private ISlideCollection slides;
    private object context;
    private bool _focused;
    private Design.DataModel.Themes.ThemeColors colorOverrides;
    private IBaseLayout layout;
    private TabOrderShapeSlideContext tabOrderForSlide;
    private SlideAppearance appearance;
    [SerializationTestIgnore]
    internal int thumbnailversion;
    [SerializationTestIgnore]
    private bool thumbnailchangedcalled = false;
    // Nesting depth of SuspendThumbnailUpdate calls; while above zero ClearThumbnail does not mark
    // the thumbnail dirty unless forced.
    private int thumbnailupdatecount;
    // Nesting depth of SuspendEvents; only CanRaiseEvents reads it.
    private int suspendeventscount;
    private ShapeCollection shapes;
    private PropertyBag propertyBag;
    // Nesting depth of BeginShapePaste; while above zero the shape adding/added events and
    // InitializeShapeTiming are skipped.
    private int shapePasting;
    // Nesting depth of BeginShapeDelete; while above zero the shape removing/removed events are
    // skipped.
    private int shapeDeleting;
    // Bit flags stored in Model.State through GetState and SetState; the value 2 holds the
    // thumbnail dirty flag and the value 4 is exposed to derived types for their own use.
    private const int STATE_THUMBNAILDIRTY = 2;
    protected const int STATE_USER = 4;
    // Cached explicit transition; null means it has not been built from Model.Transition yet or
    // there is none, in which case the Transition getter falls back to DefaultTransition and
    // IsDefaultTransition reports true.
    protected ITransition transition;

    // Current cached thumbnail; replaced through ReassignThumbnailProvider so the previous one is
    // disposed, and disposed when the slide loses its owner or is disposed.
    internal IThumbnail thumbnailProvider;

    protected SlideBase(TModel model) : base(model)
    {
    }

    // Setting Slides assigns Owner, so a slide built with a collection is attached to it from
    // construction.
    protected SlideBase(ISlideCollection slides, TModel model) : base(model)
    {
      Slides = slides;
    }

    public abstract ISlide RootSlide { get; }

    public abstract IResizeCalculator ResizeCalculator { get; }

    public abstract string LmsId { get; }

    public abstract IMasterSlide DefaultMaster { get; }

    public ISet<string> ManifestFeatureNames => Model.GetAllManifestFeatureNames();

    public IssueData IssueData { get; }

    public abstract IndexPath IndexPath { get; }

    public abstract string MasterRole { get; }

    // Tests one bit of Model.State: with State 6 (bits 2 and 4) GetState(2) is true and
    // GetState(1) is false.
    public bool GetState(int flag)
    {
      return (Model.State & flag) != 0;
    }

    // Sets or clears one bit and writes the whole value back: State 6 with SetState(2, false)
    // becomes 4, and State 4 with SetState(2, true) becomes 6.
    protected void SetState(int flag, bool value)
    {
      Model.State = (Int32Value)(value ? (Model.State | flag) : (Model.State & ~flag));
    }

    // The counter receives OnBeginUpdate and OnEndUpdate as its begin and end callbacks, which
    // create and then replay the delayed event queue.
    private ReferenceCounter UpdateCounter => _updatecounter ??= new ReferenceCounter("SlideBase", OnBeginUpdate, OnEndUpdate);

    private void OnBeginUpdate(object sender, EventArgs e)
    {
      // Starts an empty queue for the scope; events from an earlier scope were already raised and
      // discarded by OnEndUpdate.
      events = new List<DelayedEvent>();
    }

    private void OnEndUpdate(object sender, EventArgs e)
    {
      // The null check tolerates an end callback without a queue; after replay the queue is
      // dropped so later FireEvent calls invoke handlers immediately until the next scope opens.
      if (events != null)
      {
        RaiseEvents();
        events = null;
      }
    }

    public IDisposable BeginUpdate()
    {
      return BeginUpdate(null);
    }

    // Returns the counter's IDisposable reference so callers can hold a scope with using; scopes
    // nest, and events stay queued until the counter is no longer busy.
    public IDisposable BeginUpdate(object userState)
    {
      return UpdateCounter.AddRef(userState);
    }

    public void EndUpdate(object state)
    {
      UpdateCounter.Release(state);
    }

    public bool Updating => UpdateCounter.Busy;

    private void QueueEvent(object sender, Delegate handler, EventArgs e)
    {
      QueueEvent(sender, handler, e, null);
    }

    // Coalesces by handler: one entry is kept per delegate. A second ShapeEventArgs for the same
    // handler is merged into the first with the + operator, so subscribers receive one event
    // covering every affected shape; for other argument types the later args are discarded. The
    // first entry's sender and callback are kept in both cases.
    private void QueueEvent(object sender, Delegate handler, EventArgs e, Delegate callBack)
    {
      DelayedEvent de = events.Find(delegate (DelayedEvent item) { return item.Handler == handler; });
      if (de == null)
      {
        events.Add(new DelayedEvent { Sender = sender, Handler = handler, Args = e, Callback = callBack });
      }
      else
      {
        if (de.Args is ShapeEventArgs sea) de.Args = sea + (e as ShapeEventArgs);
      }
    }

    private void RaiseEvents()
    {
      foreach (DelayedEvent de in events)
      {
        // A null sender falls back to this slide; the callback receives the DelayedEvent entry
        // itself as its sender, together with the possibly merged args.
        de.Handler.DynamicInvoke(de.Sender ?? this, de.Args);
        de.Callback?.DynamicInvoke(de, de.Args);
      }
    }

    protected void FireEvent(object eventId, EventArgs e)
    {
      FireEvent(eventId, e, null);
    }

    // With no subscriber for the key nothing is invoked or queued, so a callback passed here does
    // not run either; NotifyShapeMoved relies on calling ShapeMovedCallback itself when not
    // updating.
    protected void FireEvent(object eventId, EventArgs e, EventHandler callBack)
    {
      Delegate eventDelegate = Events[eventId];
      if (eventDelegate != null) FireEvent(this, eventDelegate, e, callBack);
    }

    protected internal void FireEvent(object sender, Delegate handler, EventArgs e)
    {
      FireEvent(sender, handler, e, null);
    }

    // While updating, the event and its callback are queued for RaiseEvents; otherwise the handler
    // runs at once through DynamicInvoke and callBack is not invoked on this immediate path.
    public void FireEvent(object sender, Delegate handler, EventArgs e, EventHandler callBack)
    {
      if (Updating)
      {
        QueueEvent(sender, handler, e, callBack);
      }
      else
      {
        handler.DynamicInvoke(sender, e);
      }
    }

    public virtual IImageContext StageContext => null;

    // Order matters: the thumbnail is marked dirty first, then every shape is told about the new
    // background, then the project; without a project only the thumbnail clear and the visual
    // dirty mark happen.
    protected void InvalidateBackground()
    {
      ClearThumbnail();
      if (Project != null)
      {
        foreach (IShape shape in Shapes.AsReadOnly())
        {
          shape.OnSlideBackgroundChanged(EventArgs.Empty);
        }
        Project.NotifySlideBackgroundChanged(this);
      }
      MakeDirty(true);
    }

    #region ShapeMoved Events

    public event ShapeEventHandler ShapeAdding
    {
      add => Events.AddHandler(EventShapeAdding, value);

      remove => Events.RemoveHandler(EventShapeAdding, value);
    }

    // Skipped while a paste is in progress so pasted shapes raise no adding notification;
    // OnShapeAdding repeats the check because it can be called directly.
    public void NotifyShapeAdding(IReadOnlyList<IShape> shapes)
    {
      if (!ShapePasting)
      {
        var e = new ShapeEventArgs(shapes);
        OnShapeAdding(e);
      }
    }

    public virtual void OnShapeAdding(ShapeEventArgs e)
    {
      if (!ShapePasting)
      {
        FireEvent(EventShapeAdding, e);
        Project?.OnShapeAdding(e);
      }
    }

    public event ShapeEventHandler ShapeAdded
    {
      add => Events.AddHandler(EventShapeAdded, value);

      remove => Events.RemoveHandler(EventShapeAdded, value);
    }

    // The event path is gated by ShapePasting, but the application-wide ShapeAdded message is
    // dispatched in every case, with a new list built from the shapes.
    public void NotifyShapeAdded(IReadOnlyList<IShape> shapes)
    {
      if (!ShapePasting)
      {
        var e = new ShapeEventArgs(shapes);
        OnShapeAdded(e);
      }
      ApplicationDispatcher.Messages.Dispatch(new SlideBaseMessages.ShapeAdded(this, shapes.ToList()));
    }

    // Raises the slide event (possibly queued) and then forwards the same args to the project,
    // both suppressed during a paste.
    public virtual void OnShapeAdded(ShapeEventArgs e)
    {
      if (!ShapePasting)
      {
        FireEvent(EventShapeAdded, e);
        Project?.OnShapeAdded(e);
      }
    }

    public event ShapeEventHandler ShapeRemoving
    {
      add => Events.AddHandler(EventShapeRemoving, value);

      remove => Events.RemoveHandler(EventShapeRemoving, value);
    }

    // Gated by ShapeDeleting, the removal counterpart of the paste gate; OnShapeRemoving checks
    // again for direct callers.
    public void NotifyShapeRemoving(IReadOnlyList<IShape> shapes)
    {
      if (!ShapeDeleting)
      {
        var e = new ShapeEventArgs(shapes);
        OnShapeRemoving(e);
      }
    }

    public virtual void OnShapeRemoving(ShapeEventArgs e)
    {
      if (!ShapeDeleting)
      {
        FireEvent(EventShapeRemoving, e);
        Project?.OnShapeRemoving(e);
      }
    }

    public event ShapeEventHandler ShapeRemoved
    {
      add => Events.AddHandler(EventShapeRemoved, value);

      remove => Events.RemoveHandler(EventShapeRemoved, value);
    }

    // Same gate as NotifyShapeRemoving, so a bulk delete inside BeginShapeDelete/EndShapeDelete
    // raises neither removing nor removed events.
    public void NotifyShapeRemoved(IReadOnlyList<IShape> shapes)
    {
      if (!ShapeDeleting)
      {
        var e = new ShapeEventArgs(shapes);
        OnShapeRemoved(e);
      }
    }

    public virtual void OnShapeRemoved(ShapeEventArgs e)
    {
      if (!ShapeDeleting)
      {
        FireEvent(EventShapeRemoved, e);
        Project?.OnShapeRemoved(e);
      }
    }

    public event ShapeEventHandler ShapeZOrderChanging
    {
      add => Events.AddHandler(EventShapeZOrderChanging, value);
      remove => Events.RemoveHandler(EventShapeZOrderChanging, value);
    }

    // Z-order notifications are not gated by paste or delete state.
    public void NotifyShapeZOrderChanging(IReadOnlyList<IShape> shapes)
    {
      var e = new ShapeEventArgs(shapes);
      OnShapeZOrderChanging(e);
    }

    public virtual void OnShapeZOrderChanging(ShapeEventArgs e)
    {
      FireEvent(EventShapeZOrderChanging, e);
    }

    public event ShapeEventHandler ShapeZOrderChanged
    {
      add => Events.AddHandler(EventShapeZOrderChanged, value);
      remove => Events.RemoveHandler(EventShapeZOrderChanged, value);
    }

    public void NotifyShapeZOrderChanged(IReadOnlyList<IShape> shapes)
    {
      var e = new ShapeEventArgs(shapes);
      OnShapeZOrderChanged(e);
    }

    // The ZOrderChanged message is dispatched right after FireEvent, so it goes out immediately
    // even when the slide event itself is queued by an update scope.
    public virtual void OnShapeZOrderChanged(ShapeEventArgs e)
    {
      FireEvent(EventShapeZOrderChanged, e);
      ApplicationDispatcher.Messages.Dispatch(new SlideBaseMessages.ZOrderChanged(e.Shapes));
    }

    #endregion

    // Remaps references from an old GUID to a new one: a matching layout GUID is replaced and the
    // cached layout dropped so it is resolved again, then the triggers and each shape remap their
    // own references.
    public override void UpdateGuids(GuidChangedEventArgs e)
    {
      base.UpdateGuids(e);
      if ((Guid)Model.LayoutGuid == e.OldGuid)
      {
        Model.LayoutGuid = e.NewGuid;
        ClearLayout();
      }
      Triggers.UpdateGuids(e);
      if (Shapes != null)
      {
        foreach (IShape shape in Shapes)
        {
          shape.UpdateGuids(e);
        }
      }
    }

    // Reading Triggers can create the trigger model and default triggers, so this check is not
    // free of side effects on a fresh slide.
    public bool HasTriggers => Triggers.Count > 0;

    public ITriggerCollection Triggers
    {
      get
      {
        // Built on first access. Default triggers are added only when the model had no trigger
        // list at all and only after the collection wraps the new list; a model with an existing
        // but empty list gets no defaults.
        if (triggers == null)
        {
          bool needsAdd = Model.Triggers == null;
          if (needsAdd) Model.Triggers = new TriggersModel();
          triggers = new TriggerCollection(this, Model.Triggers);

          if (needsAdd) AddDefaultTriggers();
        }
        return triggers;
      }
    }

    public Guid StateAssociationGuid { get => Model.StateAssociationGuid; set => Model.StateAssociationGuid = value; }

    // Asset usage counts are decremented while the slide is still attached, so the calculator
    // still sees the old context.
    protected override void OnOwnerChanging(OwnerChangeEventArgs e)
    {
      base.OnOwnerChanging(e);
      if (Assets != null)
      {
        new AssetUsageCountCalculator().DecrementUsageCountsForAssetUser(this);
      }
    }

    // Caches the new owner as the slide collection, re-counts asset usage unless the move is a
    // copy, and disposes the thumbnail provider when the slide is detached.
    protected override void OnOwnerChanged(OwnerChangeEventArgs e)
    {
      base.OnOwnerChanged(e);
      if (Owner != null)
      {
        slides = Owner as ISlideCollection;
      }
      if (e.Reason != OwnerChangeReason.Copy && Owner != null)
      {
        if (Assets != null)
        {
          new AssetUsageCountCalculator().IncrementUsageCountsForAssetUser(this);
        }
      }
      if (Owner == null)
      {
        ((IDisposable)thumbnailProvider)?.Dispose();
        thumbnailProvider = null;
      }
    }

    public override ITimelineService Service => ProjectFile.TimelineService;

    // The getter caches Owner as a slide collection on first use; the setter assigns Owner, which
    // goes through the owner change handlers.
    public ISlideCollection Slides { get => slides ?? (slides = Owner as ISlideCollection); set => Owner = value; }

    public virtual ISlideBase ActiveSlide => this;

    ISlideBase ISlideBase.ActiveSlide => ActiveSlide;

    // Any slide that is not its own RootSlide counts as a layer.
    public virtual bool IsLayer => !Equals(this, RootSlide);

    // A slide outside a collection uses the current project from ProjectProvider.
    public virtual IProject Project => Slides != null ? Slides.Project : ProjectProvider.Current;

    public virtual bool CanHideBackgroundGraphics => true;

    public bool HideBackgroundGraphics
    {
      get => Model.HideBackgroundGraphics;
      // The thumbnail is cleared and the project notified only when the value actually changes.
      set
      {
        if (HideBackgroundGraphics != value)
        {
          Model.HideBackgroundGraphics = value;
          MakeDirty(true);
          ClearThumbnail();
          Project?.NotifySlideBackgroundChanged(this);
        }
      }
    }

    public event EventHandler HideBackgroundShapesChanged
    {
      add => Events.AddHandler(EventHideBackgroundShapesChanged, value);

      remove => Events.RemoveHandler(EventHideBackgroundShapesChanged, value);
    }

    /// <summary>
    /// Raises the <see cref="HideBackgroundShapesChanged"/> event.
    /// </summary>
    /// <param name="e">The event args.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public virtual void OnHideBackgroundShapesChanged(ThreeSixty.Model.EventArgs<bool> e)
    {
      // Maps the new value onto the background time manager: true hides it, false shows it; slides
      // that are not time manager controllers only raise the event.
      if (this is ITimeManagerController controller)
      {
        controller.BackgroundTimeManagerVisibility =
            e.Value ? BackgroundTimeManagerVisibilityState.Hide : BackgroundTimeManagerVisibilityState.Show;
      }
      ((EventHandler)Events[EventHideBackgroundShapesChanged])?.Invoke(this, e);
    }

    // Slide-level triggers come first, followed by each shape's triggers in shape order.
    public virtual IEnumerable<ITriggerBase> GetAllTriggers()
    {
      List<ITriggerBase> triggers = new List<ITriggerBase>(Triggers);
      Shapes.ForEach((shape) => triggers.AddRange(shape.Triggers));
      return triggers;
    }

    // Slide trigger references come first, then each shape's, with no removal of duplicates.
    public virtual IList<VariableReferenceItem> GetVariablesUsed()
    {
      var refs = new List<VariableReferenceItem>(Triggers.GetVariablesUsed());
      foreach (IShape shape in Shapes)
      {
        refs.AddRange(shape.GetVariablesUsed());
      }
      return refs;
    }

    public virtual bool IsTopLevel => false;

    public object Context { get => context; set => context = value; }

    // The base Theme getter also goes through Project, so the theme fallback only yields assets
    // where Theme is overridden.
    public virtual IAssets Assets
    {
      get
      {
        if (Project != null) return Project.Assets;
        return Theme?.Assets;
      }
    }

    // Stops at the first shape reporting the asset dirty; the slide appearance is not consulted,
    // so a dirty background asset alone returns false.
    public virtual bool AssetIsDirty(Guid assetGuid)
    {
      bool isDirty = false;
      foreach (var shape in Shapes)
      {
        if (shape.AssetIsDirty(assetGuid))
        {
          isDirty = true;
          break;
        }
      }
      return isDirty;
    }

    public virtual void UpdateForAsset(Guid assetGuid)
    {
      Shapes.ForEach((item) => item.UpdateForAsset(assetGuid));
    }

    public virtual void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
      appearance?.ReplaceAsset(replacementAssetInfo);
      Shapes.ForEach(shape => shape.ReplaceAsset(replacementAssetInfo));
    }

    // Parallel.ForEach may call AddAssetReference on the shapes from several threads at once, so
    // the calculator receives concurrent calls.
    public virtual void AddAssetReference(IAssetUsageCalculator calculator)
    {
      appearance?.AddAssetReference(calculator);
      Parallel.ForEach(Shapes, (shape) => shape.AddAssetReference(calculator));
    }

    public Guid AssetLibraryAssetGuid => Appearance.AssetLibraryAssetGuid;

    // A shape that is not a placeholder counts as visible whatever its own visibility; a
    // placeholder counts only when its appearance is visible. An empty slide returns false.
    public virtual bool HasVisibleShapes
    {
      get
      {
        foreach (IShape shape in Shapes)
        {
          if (shape is not IPlaceholder || shape.Appearance.Visible) return true;
        }
        return false;
      }
    }

    #region Events

    protected virtual void OnSelectionChanged(LayerSelectionEventArgs e)
    {
      Project?.NotifyShapeSelected(this, e);
    }

    public event ShapeEventHandler TriggerChanged
    {
      add => Events.AddHandler(EventTriggerChanged, value);
      remove => Events.RemoveHandler(EventTriggerChanged, value);
    }

    protected virtual void OnTriggerChanged(ShapeEventArgs e)
    {
      FireEvent(EventTriggerChanged, e);
    }

    public event ShapeEventHandler ShapeHighlighted
    {
      add => Events.AddHandler(EventShapeHighlighted, value);
      remove => Events.RemoveHandler(EventShapeHighlighted, value);
    }

    protected void OnShapeHighlighted(ShapeEventArgs e)
    {
      FireEvent(EventShapeHighlighted, e);
    }

    #endregion Events

    protected virtual void OnChanged(EventArgs e)
    {
      MakeDirty();
    }

    public void NotifyChanged()
    {
      OnChanged(System.EventArgs.Empty);
    }

    public void NotifySelectionChanged(LayerSelectionEventArgs e)
    {
      OnSelectionChanged(e);
    }

    // Wraps the shape in a one-item list, so a null shape (as sent by
    // ITriggerProvider.NotifyTriggerChange) yields a list holding null; Project must not be null
    // here.
    public void NotifyTriggerChanged(IShape shape)
    {
      OnTriggerChanged(new ShapeEventArgs(new List<IShape> { shape }));
      Project.MakeDirty(false);
    }

    // Distinct non-empty group ids in first-seen shape order; shapes without a group id are
    // skipped.
    public IList<string> GetGroupIds()
    {
      var groupIds = new List<string>();
      foreach (IShape shape in Shapes)
      {
        var id = shape.GroupId;
        if (!string.IsNullOrEmpty(id) && !groupIds.Contains(id))
        {
          groupIds.Add(id);
        }
      }
      return groupIds;
    }

    // Exact match on GroupId; with allowHidden false only shapes that can publish are returned.
    public IList<IShape> GetShapesByGroupId(string groupId, bool allowHidden = true)
    {
      var shapes = new List<IShape>();
      foreach (IShape shape in Shapes)
      {
        if (shape.GroupId == groupId)
        {
          if (allowHidden || shape.CanPublish) shapes.Add(shape);
        }
      }
      return shapes;
    }

    // Like GetShapesByGroupId with publishing required, but also excludes shapes that sit inside a
    // group.
    public IList<IShape> GetPublishableShapesByGroupId(string groupId)
    {
      var shapes = new List<IShape>();
      foreach (IShape shape in Shapes)
      {
        if (shape.GroupId == groupId && shape.CanPublish && !shape.IsGrouped)
        {
          shapes.Add(shape);
        }
      }
      return shapes;
    }

    public virtual int StartingDepth => 100;

    // The slide's duration is its total duration; both accessors forward to TotalDuration.
    public override int Duration
    {
      get => TotalDuration;
      set => TotalDuration = value;
    }

    public override bool Focused
    {
      get => _focused;
      set
      {
        // Focus handlers run only on a real change, which keeps the attach and detach of selection
        // handlers balanced so handlers are never added twice.
        if (_focused != value)
        {
          _focused = value;
          if (_focused) OnGotFocus(EventArgs.Empty);
          else OnLostFocus(EventArgs.Empty);
        }
      }
    }

    // Attaching the selection handlers is what keeps layer and timeline selections in sync; they
    // are only live while the slide is focused.
    protected virtual void OnGotFocus(EventArgs e)
    {
      AttachShapesEvents();

      foreach (IShape shape in Shapes.AsReadOnly())
      {
        (shape as IFocus)?.OnGotFocus();
      }
    }

    // Caches are released and selection handlers removed when focus leaves, before each shape is
    // told.
    protected virtual void OnLostFocus(EventArgs e)
    {
      ClearCache();
      DetachShapesEvents();

      foreach (IShape shape in Shapes.AsReadOnly())
      {
        (shape as IFocus)?.OnLostFocus();
      }
    }

    // Uses the fields rather than the properties so clearing a cache never creates an appearance
    // or loads the shape collection.
    public virtual void ClearCache()
    {
      if (appearance != null) Appearance.ClearCache();

      if (shapes != null && shapes.IsLoaded)
      {
        foreach (var shape in Shapes)
        {
          shape.ClearCache();
        }
      }
    }

    public void ReleaseResources()
    {
      ClearCache();
    }

    public virtual bool IsCombinedResultsSlide()
    {
      return false;
    }

    public virtual IEnumerable<Guid> GetCombinedResultSlideGuids()
    {
      return Enumerable.Empty<Guid>();
    }

    public event ShapeMoveEventHandler ShapeMoved
    {
      add => Events.AddHandler(EventShapeMoved, value);
      remove => Events.RemoveHandler(EventShapeMoved, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnShapeMoved(ShapeMoveEventArgs e)
    {
      FireEvent(EventShapeMoved, e, ShapeMovedCallback);
    }

    // Notifies ProjectFile.Current rather than Project, and only when a project is reachable and
    // the args are move args.
    private void ShapeMovedCallback(object sender, EventArgs e)
    {
      if (Project != null)
      {
        if (e is ShapeMoveEventArgs sme)
        {
          ProjectFile.Current.OnShapeMoved(sme);
        }
      }
    }

    // The project is notified once: directly here when not updating, or through the callback on
    // the queued event when updating. If nobody subscribes to ShapeMoved during an update, nothing
    // is queued and the project is not told.
    public void NotifyShapeMoved(IReadOnlyList<IShape> shapes, MoveReason moveReason)
    {
      var e = new ShapeMoveEventArgs(shapes, moveReason);
      OnShapeMoved(e);
      if (Project != null)
      {
        if (!Updating) ShapeMovedCallback(this, e);

        // MakeDirty() forwards to MakeDirty(false), which marks nothing in this class; it only has
        // effect where MakeDirty(bool) is overridden. It is skipped while a selection is being
        // dragged.
        if (!Shapes.Layers.MovingSelection) MakeDirty();
      }
    }

    public void NotifyShapeMoved(IShape shape, MoveReason moveReason)
    {
      NotifyShapeMoved(new List<IShape> { shape }.AsReadOnly(), moveReason);
    }

    #region Events

    public event EventHandler SizeChanged
    {
      add => Events.AddHandler(EventSizeChanged, value);
      remove => Events.RemoveHandler(EventSizeChanged, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnSizeChanged(EventArgs e)
    {
      // Shapes are given the new size before subscribers hear about it, so handlers see shapes
      // already adjusted.
      foreach (IShape shape in Shapes)
      {
        shape.UpdateSlideSize(Size);
      }

      ((EventHandler)Events[EventSizeChanged])?.Invoke(this, e);
    }

    public void NotifySizeChanged()
    {
      OnSizeChanged(EventArgs.Empty);
      MakeDirty();
    }

    #endregion

    #region NameChanged

    public event EventHandler NameChanged
    {
      add => Events.AddHandler(EventNameChanged, value);
      remove => Events.RemoveHandler(EventNameChanged, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnNameChanged(EventArgs e)
    {
      ((EventHandler)Events[EventNameChanged])?.Invoke(this, e);
      ApplicationDispatcher.Messages.Dispatch(new SlideBaseMessages.NameChanged(this));
    }

    // Raises the event, dispatches the application message, marks dirty and publishes the new
    // display name to the reactive subject, in that order.
    public void NotifyNameChanged()
    {
      OnNameChanged(EventArgs.Empty);
      MakeDirty();
      Reactive.Subjects.WhenSlideDisplayNameChanged.OnNext(Reactive.SlideDisplayNameObservableValue.Create(this));
    }

    #endregion

    #region IClipboardDataPaster

    #region Colors

    public virtual IThemeColors ThemeColors => Colors;
    public virtual IThemeFonts ThemeFonts => Fonts;

    // Built anew on each read from the current colors, scheme, fonts and text styles.
    public DrawingTheme DrawingTheme => new DrawingTheme(ThemeColors, ColorScheme, ThemeFonts, TextStyles);
    public virtual ThemeColorScheme DefaultColorScheme
    {
      get
      {
        // Without a layout a fixed built-in scheme is used.
        return Layout != null ? Layout.ColorScheme : ThemeColorScheme.LightText1BackText2;
      }
    }

    public virtual bool UsesDefaultColorScheme => Model.ColorScheme == ThemeColorScheme.None;

    public ThemeColorScheme InternalColorScheme
    {
      get => Model.ColorScheme;
      set => Model.ColorScheme = value;
    }

    private bool ShouldSerializeColorSchemeOverride()
    {
      return Model.ColorSchemeOverride != ThemeColorScheme.None;
    }

    public ThemeColorScheme ColorSchemeOverride
    {
      get => Model.ColorSchemeOverride;
      set => Model.ColorSchemeOverride = value;
    }

    public virtual ThemeColorScheme ColorScheme
    {
      // Resolution order: a non-None override wins; otherwise a stored None means the default (the
      // layout's scheme), else the stored value. Example: override None and stored None with a
      // layout using a dark scheme returns that dark scheme.
      get
      {
        if (Model.ColorSchemeOverride != ThemeColorScheme.None)
        {
          return Model.ColorSchemeOverride;
        }
        else
        {
          if (UsesDefaultColorScheme) return DefaultColorScheme;
          return Model.ColorScheme;
        }
      }
      set
      {
        // Compares against the stored value, not the resolved one; the model is written only
        // inside the delegate given to RegisterUndo, which also clears the thumbnail outside live
        // preview and marks a visual change.
        if (Model.ColorScheme != value)
        {
          this.RegisterUndo(
              delegate (ThemeColorScheme undoValue)
              {
                Model.ColorScheme = undoValue;
                if (!LivePreviewing)
                {
                  ClearThumbnail();
                }
                MakeDirty(true);
              },
              () => Model.ColorScheme,
              value,
              "ColorScheme");
        }
      }
    }

    // Without overrides the layout's colors are used; with neither, the default master's and then
    // the built-in defaults.
    public virtual IThemeColors GetColorsCore()
    {
      if (ColorOverrides == null && Layout != null) return Layout.Colors;
      return ColorOverrides ?? DefaultMaster?.Colors ?? Design.DataModel.Themes.ThemeColors.Default;
    }

    public virtual void SetColorsCore(IThemeColors value)
    {
      // Stores the overrides and then refreshes the thumbnail and every shape through
      // PerformThemeColorsChanged.
      if (ColorOverrides != value)
      {
        this.RegisterUndo(SetColorsCore, value, Design.Properties.Resources.Colors);
        ColorOverrides = value;
        PerformThemeColorsChanged();
      }
    }

    public IThemeColors InternalColors { get => ColorOverrides; set => ColorOverrides = value; }

    ISlideBasePrivateData ISlideBase.SlideBasePrivateData => this;
    IThemeColors ISlideBasePrivateData.Colors => ColorOverrides;

    public IThemeColors ColorOverrides
    {
      get
      {
        // Parsed from the model's serialized color list on first read and cached until set or
        // until the model changes.
        if (colorOverrides == null && Model.ThemeColorList != null)
        {
          colorOverrides = new Design.DataModel.Themes.ThemeColors(Model.ThemeColorList);
        }
        return colorOverrides;
      }
      set
      {
        // Null clears the stored list; otherwise the colors are serialized into the model. The
        // cache is dropped either way, so the next read returns a newly parsed object rather than
        // the instance assigned.
        if (value == null)
        {
          Model.ThemeColorList = null;
        }
        else
        {
          Model.ThemeColorList = new ThemeColorListModel
          {
            InnerElement = value.CreateXElement(EmptyWriter.Empty, "Colors")
          };
        }
        colorOverrides = null;
      }
    }

    public IThemeColors Colors { get => GetColorsCore(); set => SetColorsCore(value); }

    #endregion Colors

    #region Fonts

    // A layout's fonts take precedence; otherwise the default master's, then built-in defaults.
    public virtual IThemeFonts GetFontsCore()
    {
      if (Layout != null)
      {
        return Layout.Fonts;
      }
      return DefaultMaster?.Fonts ?? Design.DataModel.Themes.ThemeFonts.Default;
    }

    // Does nothing in this class, so assigning Fonts has no effect unless a derived type overrides
    // it.
    public virtual void SetFontsCore(IThemeFonts value)
    {
    }

    public IThemeFonts Fonts { get => GetFontsCore(); set => SetFontsCore(value); }

    #endregion Fonts

    #region TextStyles

    public virtual ITextStyles GetTextStylesCore()
    {
      // Text styles come from the root slide's master, then the default master, then the built-in
      // set.
      ITextStyles textStyles = RootSlide?.MasterSlide?.TextStyles;
      return textStyles ?? DefaultMaster?.TextStyles ?? Design.DataModel.TextStyles.TextStyles.Default;
    }

    public ITextStyles TextStyles => GetTextStylesCore();

    public virtual ITextStyles GetNotesTextStylesCore()
    {
      return null;
    }

    public ITextStyles NotesTextStyles => GetNotesTextStylesCore();

    #endregion TextStyles

    #region Theme

    public virtual ITheme Theme
    {
      get => Project?.DefaultTheme;
      set
      {
        // Null and unchanged values are ignored. The change runs inside a themes-provider update
        // and one undo group: the theme is added, appearance and transition reset, and the new
        // master with this slide's MasterRole selected if present.
        if (Theme != value && value != null)
        {
          ThemesProvider.Current.BeginUpdate();
          try
          {
            using (IUndoGroup ug = UndoManager.BeginUndoGrouping(Design.Properties.Resources.ModifyTheme))
            {
              ug.Add(this);

              List<IMasterSlide> newMasterSlides = AddTheme(value);

              Reset();

              IMasterSlide newMaster = newMasterSlides.Find((m) => m.Role == MasterRole);
              if (newMaster != null)
              {
                MasterSlide = newMaster;
              }
            }
          }
          finally
          {
            // EndUpdate is in finally so the themes provider is never left in an update when
            // adding the theme throws.
            ThemesProvider.Current.EndUpdate();
          }
        }
      }
    }

    protected virtual List<IMasterSlide> AddTheme(ITheme theme, bool allowDups = false)
    {
      return Project.AddTheme(theme, allowDups);
    }

    protected virtual IMasterSlide GetMasterSlideCore()
    {
      // Falls back to the project defaults' content master when there is no layout.
      IBaseLayout layout = Layout;
      if (layout != null)
      {
        return layout.MasterSlide;
      }
      return ProjectProvider.ProjectDefaultsProvider.DefaultContentMaster;
    }

    public IMasterSlide MasterSlide
    {
      get => GetMasterSlideCore();
      set
      {
        if (MasterSlide != value)
        {
          // Only acts when the current master's theme is embedded; for any other theme type the
          // assignment is ignored.
          if (MasterSlide.Theme.Type == ThemeType.Embedded)
          {
            // The undo delegate reassigns the old master and drops the cached layout so it is
            // resolved again.
            this.RegisterUndo(delegate (IMasterSlide oldValue)
            {
              MasterSlide = oldValue;
              ClearLayout();
            }, MasterSlide, nameof(MasterSlide));
            ThemesProvider.Current.BeginUpdate();
            try
            {
              IMasterSlide masterSlide = value;
              Project.SetDefaultMasterSlide(MasterRole, masterSlide);

              // Preserve is forced on while Reset and the layout change run, and restored in
              // finally even if they throw.
              bool originalPreserve = masterSlide.Preserve;
              masterSlide.Preserve = true;
              try
              {
                Reset();
                SetLayoutCore(masterSlide, Layout);
              }
              finally
              {
                masterSlide.Preserve = originalPreserve;
              }
            }
            finally
            {
              ThemesProvider.Current.EndUpdate();
            }
          }
        }
      }
    }

    protected virtual void SetLayoutCore(IMasterSlide newMaster, IBaseLayout oldLayout)
    {
      // Looks for a replacement in the new master: same name first, then same role, returning on a
      // match; otherwise the blank layout is assigned before the positional step below.
      IReadOnlyList<ILayout> masterLayouts = newMaster.Layouts.AsReadOnly();
      if (oldLayout != null)
      {
        var layout = newMaster.FindLayoutByName(oldLayout.Name);
        if (layout != null)
        {
          Layout = layout;
          return;
        }

        layout = newMaster.Layouts.Find((l) => l.Role == oldLayout.Role);
        if (layout != null)
        {
          Layout = layout;
          return;
        }

        Layout = newMaster.BlankLayout;
      }

      // Picks by position, clamped to the last layout: an old layout at index 7 in a master with 5
      // layouts selects index 4; with no old layout index 0 is used.
      int index = 0;
      if (oldLayout != null) index = oldLayout.Index;
      index = index < masterLayouts.Count ? index : masterLayouts.Count - 1;
      Layout = masterLayouts[index];
    }

    public Guid LayoutGuid
    {
      get => Model.LayoutGuid;
      set
      {
        // Changing the GUID only drops the cached layout; the next Layout read resolves it again.
        if (Model.LayoutGuid != value)
        {
          Model.LayoutGuid = value;
          ClearLayout();
        }
      }
    }

    protected virtual IBaseLayout GetDefaultLayout()
    {
      // Needs a theme with at least one master; otherwise there is no default layout.
      if (Theme != null && Theme.MasterSlides.Count > 0)
      {
        return Theme.DefaultContentMaster.GetDefaultBlankLayout();
      }
      return null;
    }

    public virtual IBaseLayout GetLayoutCore(IProject project)
    {
      // Falls back to the current project; with no project at all the cached layout, possibly
      // null, is returned unchanged.
      if (project == null)
      {
        project = ProjectProvider.Current;
      }

      if (project != null)
      {
        // Resolves lazily and again whenever the cached layout belongs to another project: first
        // by the stored GUID in the default theme, then the default blank layout. A found layout
        // has its internal GUID written back and its thumbnail changes subscribed; unlike the
        // setter, no AddRef is made.
        if (layout == null || layout.Project != project)
        {
          ClearLayout();

          if (LayoutGuid != Guid.Empty)
          {
            if (project.DefaultTheme != null) layout = project.DefaultTheme.GetLayout(LayoutGuid);
          }

          if (layout == null && project.DefaultTheme != null && project.DefaultTheme.MasterSlides.Count > 0)
          {
            layout = GetDefaultLayout();
          }

          if (layout != null)
          {
            Model.LayoutGuid = layout.InternalGuid;
            layout.ThumbnailChanged += layout_ThumbnailChanged;
          }
        }
      }

      return layout;
    }

    private void ClearLayout()
    {
      // Unsubscribes before dropping the reference; Release is skipped while disposing.
      if (layout != null)
      {
        layout.ThumbnailChanged -= layout_ThumbnailChanged;
        if (!IsDisposing)
        {
          layout.Release(this);
        }
      }
      layout = null;
    }

    protected virtual void AssignDefaultLayout()
    {
    }

    public IBaseLayout Layout
    {
      get => GetLayoutCore(Project);
      set
      {
        // Ignored without a project or undo manager, and compares against the cached field rather
        // than a freshly resolved layout.
        if (layout != value && Project != null && UndoManager != null)
        {
          using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.SlideLayout))
          {
            // The old text styles are captured before switching so styles missing from the new
            // master can be copied over inside the same undo group.
            ITextStyles oldTextStyles = TextStyles;
            undoGroup.Add<IBaseLayout>(this, oldValue => Layout = oldValue, layout);
            ClearLayout();
            layout = value;
            if (layout != null)
            {
              if (TextStyles != oldTextStyles)
              {
                List<ITextStyle> missingTextStyles = TextStylesHelper.GetMissingTextStyles(oldTextStyles, TextStyles).ToList();
                if (missingTextStyles.Any())
                {
                  undoGroup?.Add(layout.MasterSlide.TextStyles);
                  TextStyles.AddRange(missingTextStyles);
                }
              }
              // The new layout gets a reference, the model its GUID and a thumbnail subscription,
              // and then ApplyLayout rebuilds the placeholders.
              layout.AddRef(this);
              Model.LayoutGuid = layout.InternalGuid;
              layout.ThumbnailChanged += layout_ThumbnailChanged;
              ApplyLayout();
            }
            else
            {
              // Clearing the layout stores an empty GUID, so a later read falls back to the
              // default layout.
              Model.LayoutGuid = Guid.Empty;
            }
            OnLayoutChanged(EventArgs.Empty);
            MakeDirty(true);
            ClearThumbnail();
          }
        }
      }
    }

    public TabOrderShapeSlideContext TabOrderForShapes => tabOrderForSlide ??= new TabOrderShapeSlideContext(AdditionalProperties);

    protected void layout_ThumbnailChanged(object sender, EventArgs e)
    {
      ClearThumbnail();
    }

    protected virtual void OnLayoutChanged(EventArgs e)
    {
    }

    // Removes every placeholder shape from the slide, iterating the read-only view rather than the
    // collection being modified.
    private void RemoveAllPlaceholders()
    {
      //delete the existing placeholders
      if (Shapes != null)
      {
        foreach (var shape in Shapes.AsReadOnly())
        {
          if (shape is IPlaceholder)
            Shapes.Remove(shape);
        }
      }
    }

    public void ApplyLayout()
    {
      // Rebuilds placeholders from the layout: slide placeholders are removed, then each layout
      // placeholder either re-binds an existing slide shape that uses it or produces a new
      // placeholder shape.
      RemoveAllPlaceholders();

      if (Layout != null && Shapes != null)
      {
        IBaseLayout layout = Layout;
        foreach (var shape in Shapes)
        {
          // Adjusted is cleared on every shape so afterwards only shapes re-bound to a layout
          // placeholder carry it.
          shape.Adjusted = false;
        }

        var placeholdersToAdd = new List<IShape>();

        //When applying the slide layout, the background placeholders need to be drawn first,
        //otherwise they will render over slide placeholders.
        //Uses a backwards loop instead of foreach because UndoManager replaces the items in the list.

        for (int i = layout.Shapes.Count - 1; i >= 0; i--)
        {
          IShape shape = layout.Shapes[i];
          if (shape is IPlaceholder placeHolder)
          {
            var slideShape = Shapes.GetShapeUsingPlaceholder(placeHolder);
            if (slideShape != null)
            {
              // The user placeholder location is saved before PerformLayout and restored after
              // SetPlaceholder, while the user size and location flags are cleared so the shape
              // follows the layout.
              var currentUserPlaceholderLocation = slideShape.UserPlaceholderLocation;
              slideShape.PerformLayout(shape.Location);
              slideShape.SetPlaceholder(placeHolder);
              slideShape.UserPlaceholderLocation = currentUserPlaceholderLocation;
              slideShape.UserDefinedSize = false;
              slideShape.UserDefinedLocation = false;
              slideShape.Adjusted = true;

              if (slideShape is IPlaceholder) slideShape.ResetPlaceholderText();
            }
            else
            {
              var slideShapeHolder = placeHolder.CreateShape(this);
              //copy over subtype otherwise can be lost
              slideShapeHolder.PlaceHolderSubType = placeHolder.PlaceHolderSubType;
              slideShapeHolder.PerformLayout(placeHolder.Location);
              slideShapeHolder.SetPlaceholder(placeHolder);
              //reset placeholder state, otherwise the placeholders text disappears.
              slideShapeHolder.ResetPlaceholderStates(null);
              //Make sure background place holders are drawn before any objects on the slide
              placeholdersToAdd.Add(slideShapeHolder);
            }
          }
        }

        //Insert placeholders at bottom
        for (int i = placeholdersToAdd.Count - 1; i >= 0; i--)
        {
          // New placeholders were collected from the last layout shape to the first; sending them
          // back in reverse handles them in layout order. With layout shapes A, B, C the list is
          // C, B, A and the calls go A, B, C, leaving C lowest.
          placeholdersToAdd[i].SendToBack();
        }

        if (this is ISubSlide subSlide)
        {
          SubSlidePropertiesHelper.SetSubSlidePropertiesFromLayout(subSlide);
        }

        // Project is used without a null check here, so applying a layout requires an attached
        // project.
        Project.NotifySlideBackgroundChanged(this);
      }
      // Raised whether or not a layout was applied.
      OnLayoutApplied(new EventArgs());
    }

    protected virtual void OnLayoutApplied(EventArgs e)
    {
    }

    public virtual void PerformThemeColorsChanged()
    {
      // During live preview the thumbnail is left alone, but shapes still update and the slide is
      // marked visually dirty.
      if (!LivePreviewing) ClearThumbnail();
      foreach (IShape shape in Shapes.AsReadOnly())
      {
        shape.PerformThemeColorsChanged();
      }
      MakeDirty(true);
    }

    public virtual void PerformThemeFontsChanged()
    {
      if (!LivePreviewing) ClearThumbnail();
      foreach (IShape shape in Shapes.AsReadOnly())
      {
        shape.PerformThemeFontsChanged();
      }
      MakeDirty(true);
    }

    #endregion Theme

    #region Appearance

    // Created on first use from the model's appearance with this slide as callback.
    public IAppearance Appearance => appearance ??= new SlideAppearance(Model.Appearance, this);

    public void ResetAppearance()
    {
      Appearance.Reset();
    }

    #endregion Appearance

    #region Transition

    // Resets appearance and transition; used when switching themes or masters.
    public virtual void Reset()
    {
      ResetAppearance();
      ResetTransition();
    }

    public virtual void UpdateShapeTimelineEvents(IShape shape, IPlayerTimeline timeLine, int startTime, int entranceDuration, int endTime, int exitDuration)
    {
    }

    #endregion Transition

    #endregion IClipboardDataPaster

    #region Thumbnail

    public bool HasThumbnail
    {
      get
      {
        // Read under the GDI lock so it does not race with CreateThumbnail swapping the provider.
        using (GdiSafeLock.Enter())
        {
          return ThumbnailProvider != null;
        }
      }
    }

    public event EventHandler ThumbnailChanged
    {
      add => Events.AddHandler(EventThumbnailChanged, value);
      remove => Events.RemoveHandler(EventThumbnailChanged, value);
    }

    /// <summary>
    /// Raises the <see cref="ThumbnailChanged"/> event.
    /// This is declared as protected, not public, so the event is only raised from within the class.
    /// </summary>
    /// <param name="e">The event args.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnThumbnailChanged(EventArgs e)
    {
      ((EventHandler)Events[EventThumbnailChanged])?.Invoke(this, e);
    }

    public void NotifyThumbnailChanged()
    {
      // Sets the flag before raising so suspended resumes know a change happened, then notifies
      // time manager subscribers with this slide.
      thumbnailchangedcalled = true;
      OnThumbnailChanged(EventArgs.Empty);
      NotifyTimeManagerThumbnailChanged(this);
    }

    public event TimeManagerHandler TimeManagerThumbnailChanged;

    public void NotifyTimeManagerThumbnailChanged(ITimeManager timeManager)
    {
      OnTimeManagerThumbnailChanged(timeManager);
    }

    protected virtual void OnTimeManagerThumbnailChanged(ITimeManager timeManager)
    {
      TimeManagerThumbnailChanged?.Invoke(this, timeManager);
    }

    public int ThumbnailVersion => thumbnailversion;

    /// <summary>
    /// Gets or sets a value indicating if the thumbnail needs recalculation.
    /// </summary>
    /// <value><c>true</c> if needs recalculation; otherwise, <c>false</c>.</value>
    internal bool ThumbnailDirty
    {
      get => GetState(SlideBase<TModel>.STATE_THUMBNAILDIRTY);
      set
      {
        // Example: two successive sets to true raise ThumbnailVersion by 2; setting false leaves
        // the version unchanged.
        SetState(SlideBase<TModel>.STATE_THUMBNAILDIRTY, value);
        if (value) thumbnailversion++;
      }
    }

    protected bool LivePreviewing => LivePreview.LivePreviewing;

    public virtual void SuspendThumbnailUpdate()
    {
      // The flag is reset only at the outermost suspend so clears requested during nested suspends
      // are remembered.
      if (thumbnailupdatecount == 0) thumbnailchangedcalled = false;
      Interlocked.Increment(ref thumbnailupdatecount);
    }

    public virtual void ResumeThumbnailUpdate(bool update)
    {
      // Example: two suspends with a ClearThumbnail between them and two
      // ResumeThumbnailUpdate(false) calls clear the thumbnail on the second resume because the
      // flag was set. Going below zero asserts and resets the count to zero.
      var i = Interlocked.Decrement(ref thumbnailupdatecount);
      if (i < 0)
      {
        Debug.Assert(false, "Thumbnailupdatecount error");
        thumbnailupdatecount = 0;
        return;
      }
      else if (i == 0)
      {
        if (update || thumbnailchangedcalled)
        {
          ClearThumbnail();
        }
        thumbnailchangedcalled = false;
      }
    }

    public virtual bool ThumbnailUpdateSuspended
    {
      get => (thumbnailupdatecount > 0);
    }

    public virtual void ClearThumbnail(bool forceUpdate = false)
    {
      // The non-short-circuit | means forceUpdate bypasses suspension but not live preview. The
      // event is raised only on the clean-to-dirty transition, so repeated clears notify once
      // until CreateThumbnail sets ThumbnailDirty back to false.
      if (!ThumbnailUpdateSuspended | forceUpdate)
      {
        if (!LivePreviewing)
        {
          var oldDirty = ThumbnailDirty;
          ThumbnailDirty = true;
          if (!oldDirty | forceUpdate)
          {
            NotifyThumbnailChanged();
          }
        }
      }
      // Set in every case, so a clear blocked by suspension is replayed by ResumeThumbnailUpdate.
      thumbnailchangedcalled = true;
    }

    protected bool IsThumbnailValid()
    {
      // Valid only with an image present and the dirty bit clear.
      return ThumbnailProvider?.Image != null && !ThumbnailDirty;
    }

    protected virtual Size DefaultThumbnailSize => new Size(64, 64);
    #endregion Thumbnail

    public void SuspendEvents()
    {
      // Only CanRaiseEvents reads this count; FireEvent in this class does not check it.
      Interlocked.Increment(ref suspendeventscount);
    }

    public void ResumeEvents()
    {
      // Going below zero asserts and resets the count to zero.
      if (Interlocked.Decrement(ref suspendeventscount) < 0)
      {
        Debug.Assert(false, "SuspendEvents Count error");
        suspendeventscount = 0;
        return;
      }
    }

    public bool CanRaiseEvents => suspendeventscount == 0;

    #region TimeLayers

    public bool HasTimeLayers => Shapes != null && Shapes.HasTimeLayers;

    public Layers TimeLayers => Shapes?.TimeLayers;

    #endregion TimeLayers

    public override int StartTime
    {
      // A slide always starts at time zero and ends at its total duration; the setters discard
      // assigned values.
      get => 0;
      set { }
    }

    public override int EndTime
    {
      get => TotalDuration;
      set { }
    }

    public override bool EditingConditionalEndTime => false;

    public override ITimeManager RootTimeParent => null;

    public override ITimeManager TimeParent => null;

    public virtual IShapeCollection ActiveShapes => Shapes;

    // The shape collection is created on first access over the model's shapes.
    public virtual IShapeCollection Shapes => shapes ??= CreateShapesInstance();

    IShapeList IShapeManager.Shapes => Shapes;

    #region Shapes/PlayerMethods

    // Includes layout shapes whenever asked, regardless of HideBackgroundGraphics.
    public virtual IReadOnlyList<IShape> GetShapes(bool includeLayout)
    {
      var shapes = new List<IShape>(Shapes.AsReadOnly().ToArray());
      if (includeLayout && Layout != null)
      {
        shapes.AddRange(Layout.GetShapes(includeLayout));
      }
      return shapes;
    }

    // Unlike the overload above, layout shapes are left out when background graphics are hidden.
    public virtual IList<IShape> GetShapes()
    {
      var shapes = new List<IShape>(Shapes.AsReadOnly().ToArray());
      if (!HideBackgroundGraphics && Layout != null)
      {
        shapes.AddRange(Layout.GetShapes());
      }
      return shapes;
    }

    public IList<IShape> GetShapesOnSlide()
    {
      return new List<IShape>(Shapes.AsReadOnly().ToArray());
    }

    public IList<IShape> GetShapesOnLayout()
    {
      return Layout != null ? new List<IShape>(Layout.GetShapes()) : new List<IShape>();
    }

    public virtual void GotFocus(IShapeManager manager)
    {
    }

    public virtual void LostFocus(IShapeManager manager)
    {
      // Clears both the layer and timeline selections unless the slide is being disposed.
      var shapes = Shapes;
      if (shapes != null && !IsDisposing)
      {
        shapes.Layers.ClearSelection(ShapeSelectionReason.LostFocus);
        shapes.TimeLayers.ClearSelection(ShapeSelectionReason.LostFocus);
      }
    }

    public virtual bool AutoScroll => true;

    public virtual bool HScroll => true;

    public virtual bool VScroll => true;

    public Size ClientSize => Size;

    public Rectangle ClientRectangle => new Rectangle(0, 0, Size.Width, Size.Height);

    public Rectangle DisplayRectangle
    {
      get
      {
        // Expands the client area to cover the rotated bounds of every scrollable shape that has
        // no scroll control of its own, plus 8 pixels of margin on a grown axis. The top is
        // clamped but the left is not: a 720 by 540 slide with a shape spanning x from -100 to 100
        // gets width 820, then 828.
        Rectangle rc = ClientRectangle;
        RectangleF rcf = rc;
        if (AutoScroll)
        {
          if (HScroll || VScroll)
          {
            RectangleF frcf = rcf;
            var shapes = Shapes.AsReadOnly();
            for (int i = 0; i < shapes.Count; i++)
            {
              IShape shape = shapes[i];
              if (shape.CanScrollView)
              {
                IScrollableControl scroll = shape.GetScrollableControl(null);
                if (scroll == null)
                {
                  //Take the rotation of the shape into account.
                  RectangleF rotated = shape.Location.RotateRectangle(shape.Rotation);
                  frcf = RectangleF.Union(frcf, rotated);
                }
              }
            }

            if (frcf.Top < rcf.Top)
            {
              frcf = RectangleF.FromLTRB(rcf.Left, rcf.Top, frcf.Right, frcf.Bottom);
            }
            //Give the user 8 pixels to play with
            if (HScroll)
            {
              rcf.Width = (int)Math.Max(rcf.Width, frcf.Width);
              if (rcf.Width > rc.Width) rcf.Width += 8;
            }

            if (VScroll)
            {
              rcf.Height = (int)Math.Max(rcf.Height, frcf.Height);
              if (rcf.Height > rc.Height) rcf.Height += 8;
            }
          }
        }
        return (Rectangle.Ceiling(rcf));
      }
    }

    public virtual Point Location => Point.Empty;

    public virtual Size Size
    {
      get
      {
        // An explicit model size wins; otherwise the project's size, then the workspace default.
        if (!Model.Size.IsEmpty)
        {
          return Model.Size;
        }
        return Project?.Size ?? Workspace.DefaultProjectSize;
      }
      set
      {
        if (Model.Size != value)
        {
          // NotifySizeChanged runs only when the new size is non-empty, so assigning an empty size
          // reverts to the project size without resizing shapes.
          Model.Size.Value = value;
          if (!Model.Size.IsEmpty)
          {
            NotifySizeChanged();
          }
        }
      }
    }

    internal int MaxSize
    {
      get
      {
        Size sz = Size;
        // The larger of width and height, e.g. 720 for a 720 by 540 slide.
        return Math.Max(sz.Width, sz.Height);
      }
    }

    #endregion Shapes/PlayerMethods

    #region IShapeManager

    public IPropertyBag AdditionalProperties => propertyBag ??= new PropertyBag(Model.PropertyBag);

    public IShape GetShape(Guid guid)
    {
      return Shapes.GetShape(guid);
    }

    public IShape GetShape(PlaceholderType placeHolderType)
    {
      return Shapes.GetShape(placeHolderType);
    }

    #endregion IShapeManager

    #region IHasRole

    protected virtual string GetDisplayName(string displayName)
    {
      // Prefixes the number: an Id of 0 falls back to the position, so index 2 with name Intro
      // gives "3 Intro"; Id 5 gives "5 Intro".
      return $"{(Id == 0 ? Index + 1 : Id)} {displayName}";
    }

    public int Id
    {
      get => Model.Id;
      set => Model.Id = value;
    }

    public string DisplayName
    {
      get
      {
        // An empty name falls back to DefaultName before the number is prefixed.
        string displayName = Name;
        if (string.IsNullOrEmpty(displayName))
        {
          displayName = DefaultName;
        }
        return GetDisplayName(displayName);
      }
    }

    public virtual string SpellingContextLinkText => DisplayName;

    public virtual bool IsScorable => false;

    public string Role { get => Model.Role; set => Model.Role = value; }

    ISlideBase IHasRole.SlideBase => this;

    protected virtual string DefaultName => Resources.Properties.Resources.UntitledUpperCaseStart;

    // True when no name is stored or the stored name equals the default.
    public bool NameIsEmpty => string.IsNullOrEmpty(Model.Name) || Model.Name == DefaultName;
    public bool NameIsDefault { get; }

    public override string Name
    {
      get
      {
        // With no stored name the slide is named after its title text, then the default name.
        if (string.IsNullOrEmpty(Model.Name))
        {
          string name = Title;
          if (string.IsNullOrEmpty(name))
          {
            name = DefaultName;
          }
          return name;
        }
        return Model.Name;
      }
      set
      {
        // Compares with the resolved name. A value equal to the title or the default is stored as
        // empty so the name keeps following later title edits; undo restores the previous stored
        // name.
        if (Name != value)
        {
          this.RegisterUndo(delegate (StringValue oldValue)
          {
            Name = (string)oldValue;
          }, Model.Name, nameof(Name));
          if (value == Title || value == DefaultName)
          {
            value = string.Empty;
          }
          Model.Name = value;
          NotifyNameChanged();
        }
      }
    }

    // Writes the model directly, without undo, change detection or notifications.
    public void SetName(string name)
    {
      Model.Name = name;
    }

    public virtual string Title
    {
      get
      {
        if (Shapes != null)
        {
          foreach (IShape shape in Shapes)
          {
            var tbb = shape as ITextBoxBase;
            // Takes the first text shape with a Title placeholder type that is not itself a
            // placeholder, i.e. title text the user filled in.
            if (tbb != null && tbb.PlaceholderType == PlaceholderType.Title && !(tbb is IPlaceholder))
            {
              return tbb.PlainText;
            }
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the shapes which are currently selected, never cached.
    /// </summary>
    /// <returns>The shapes which are currently selected.</returns>
    public virtual IReadOnlyList<IShape> SelectedShapes => Shapes == null ? new List<IShape>() : Shapes.Selected;

    /// <summary>
    /// Gets the highest shape on screen. Takes into account shape groupings.
    /// </summary>
    /// <returns>The highest shape on screen.</returns>
    public IShape HighestSelectedShape
    {
      get
      {
        // Grouped shapes are ranked by their top-level parent's index, and the last after sorting
        // is returned; null when nothing is selected.
        return SelectedShapes.OrderBy(shape =>
            shape.HasParent ? shape.TopLevelParent.Index : shape.Index).LastOrDefault();
      }
    }

    public void AddShapesToGroup(IList<IShape> shapesToAdd, IShape groupOrGroupedShape)
    {
      // Motion paths are dropped first. A group target is replaced by its parent, so a top-level
      // group with no parent returns early.
      shapesToAdd = shapesToAdd.Where(shape => !(shape is IMotionPath)).ToList();
      if (groupOrGroupedShape is IGroup) groupOrGroupedShape = groupOrGroupedShape.Parent;

      // Returns without changes for no target, nothing left to add, a target that is neither a
      // group nor grouped, or any shape that cannot be grouped.
      if (groupOrGroupedShape == null ||
          shapesToAdd.Any() == false ||
          (!(groupOrGroupedShape is IGroup) && !groupOrGroupedShape.IsGrouped) ||
          shapesToAdd.All(shape => shape.CanGroup) == false)
      {
        return;
      }

      IShape group = groupOrGroupedShape.IsGrouped ? groupOrGroupedShape.Parent : groupOrGroupedShape;

      using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.GroupObjectsTransactionName))
      {
        // Every added shape, the group and the shape collection join the undo group before
        // anything is changed.
        shapesToAdd.ForEach(shape => undoGroup.Add(shape));
        undoGroup.Add(group);
        undoGroup.Add(Shapes);

        if (groupOrGroupedShape.IsGrouped)
        {
          // Reverse the order of the added shapes for iterating order - This ensures the ZOrder is
          // preserved when multiple items are added.
          shapesToAdd = shapesToAdd.Reverse().ToList();
        }

        // Shapes whose parent is also being added are skipped so they stay inside their own
        // parent. Each moved shape goes right after a grouped target or at the group's last child
        // position.
        foreach (var shape in shapesToAdd.Where(shapeToAdd => !shapesToAdd.Contains(shapeToAdd.Parent)))
        {
          shape.Parent = group;
          shape.Index = groupOrGroupedShape.IsGrouped ? groupOrGroupedShape.Index + 1 : groupOrGroupedShape.Children.Count - 1;
        }

        // Expands the group and every ancestor in the timeline so the added shapes are visible
        // there.
        while (group != null)
        {
          group.TimeLayerContext.Time.ChildrenCollapsed = false;
          group = group.Parent;
        }
      }
    }

    public IList<IShape> GetSelectedShapesForFormatting()
    {
      var shapes = new List<IShape>();

      foreach (IShape shape in Shapes)
      {
        if (shape.Selected) shapes.Add(shape);
      }

      //we have a list of shapes, if a shape is in fact a group, then add
      //its children instead.
      foreach (IShape item in shapes.ToList())
      {
        // Each selected group is replaced by all of its descendants, skipping any already in the
        // list.
        if (item is IGroup @group)
        {
          shapes.Remove(item);
          foreach (IShape shape in @group.GetAllChildren(false))
          {
            if (!shapes.Contains(shape))
            {
              shapes.Add(shape);
            }
          }
        }
      }
      return (shapes.AsReadOnly());
    }

    public virtual bool CanCopy(IShape shape)
    {
      return shape.CanCopy;
    }

    public virtual bool CanDelete(IShape shape)
    {
      return shape.CanDelete;
    }

    public virtual bool CanDelete()
    {
      return true;
    }

    public virtual bool CanCut(IShape shape)
    {
      return shape.CanCut;
    }

    public virtual bool CanPaste(Image image)
    {
      return true;
    }

    public virtual bool CanPasteText()
    {
      return true;
    }

    // Paste and delete states are counters, so Begin and End calls must be paired.
    public bool ShapePasting => shapePasting > 0;

    public void BeginShapePaste()
    {
      // Only the outermost paste suspends trigger updates and only the matching outermost end
      // resumes them.
      if (shapePasting == 0 && ProjectFile.Current != null)
      {
        // Suspend trigger updates while pasting shapes so shape references
        // are not lost before renamed.
        ProjectFile.Current.SuspendTriggerUpdates();
      }

      shapePasting++;
    }

    public void EndShapePaste()
    {
      shapePasting--;
      if (shapePasting == 0 && ProjectFile.Current != null)
      {
        ProjectFile.Current.ResumeTriggerUpdates();
      }
    }

    public virtual bool CanPaste(IReadOnlyList<IShape> shapes)
    {
      return true;
    }

    protected virtual IEnumerable<INotifySlidePasted> ShapesToNotifyOnPasted => Shapes.OfType<INotifySlidePasted>();

    public virtual void OnPasted(ThreeSixty.Model.EventArgs<bool> e)
    {
      // Notify the shapes that the slide has been pasted, so they can
      // raise events.
      foreach (INotifySlidePasted shape in ShapesToNotifyOnPasted)
      {
        shape.OnSlidePasted(e.Value);
      }
    }

    public bool ShapeDeleting => shapeDeleting > 0;

    public void BeginShapeDelete()
    {
      // No lower-bound check; an unpaired EndShapeDelete leaves the counter negative and
      // ShapeDeleting false.
      shapeDeleting++;
    }

    public void EndShapeDelete()
    {
      shapeDeleting--;
    }

    public bool Contains(Type shapeType)
    {
      foreach (IShape shape in Shapes)
      {
        // IsSubclassOf is false for the type itself and for interfaces, so only strictly derived
        // classes match.
        if (shape.GetType().IsSubclassOf(shapeType))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Gets the placeholder with matching guid, or null if none is found.
    /// </summary>
    /// <param name="placeHolderGuid">The placeholder guid to search for.</param>
    /// <returns>The placeholder, or null.</returns>
    public IPlaceholder GetPlaceholder(Guid placeHolderGuid)
    {
      return Shapes.GetPlaceholder(placeHolderGuid);
    }

    /// <summary>
    /// Gets the placeholder in order.
    /// </summary>
    /// <param name="placeHolder">The initial placeholder.</param>
    /// <returns></returns>
    public IPlaceholder GetPlaceholder(IPlaceholder placeHolder)
    {
      return Shapes.GetPlaceholder(placeHolder);
    }

    public IPlaceholder GetPlaceholder(PlaceholderType placeHolderType)
    {
      return Shapes.GetPlaceholder(placeHolderType, null);
    }

    public IPlaceholder GetPlaceholderLegacy(PlaceholderType placeHolderType)
    {
      return Shapes.GetPlaceholderLegacy(placeHolderType, null);
    }

    public IPlaceholder GetPlaceholder(PlaceholderType placeHolderType, string placeHolderSubType)
    {
      return Shapes.GetPlaceholder(placeHolderType, placeHolderSubType);
    }

    public List<IPlaceholder> GetPlaceholders(PlaceholderType placeHolderType)
    {
      return Shapes.GetPlaceholders(placeHolderType, null);
    }

    public List<IPlaceholder> GetPlaceholders(PlaceholderType placeHolderType, string placeHolderSubType)
    {
      return Shapes.GetPlaceholders(placeHolderType, placeHolderSubType);
    }

    #endregion IShapeManager

    // Creates a fresh collection over Model.Shapes; EnsureShapesCollectionInitialized calls it
    // only when none exists.
    protected ShapeCollection CreateShapesInstance()
    {
      return new ShapeCollection(this, Model.Shapes);
    }

    protected void EnsureShapesCollectionInitialized()
    {
      if (shapes == null)
      {
        shapes = CreateShapesInstance();
      }
    }

    protected virtual ITriggerBase CreateNavigationTriggerInstance()
    {
      return null;
    }

    protected virtual ITriggerBase CreatePreviousTriggerInstance()
    {
      return null;
    }

    protected virtual void AddDefaultTriggers()
    {
    }

    #region Shape Events

    private void AttachShapesEvents()
    {
      var shapes = Shapes;
      if (shapes != null)
      {
        shapes.Layers.SelectionCleared += Layers_SelectionCleared;
        shapes.Layers.SelectionChanged += Layers_SelectionChanged;
        shapes.TimeLayers.SelectionChanged += TimeLayers_SelectionChanged;
        shapes.TimeLayers.SelectionCleared += TimeLayers_SelectionCleared;
      }
    }

    private void DetachShapesEvents()
    {
      var shapes = Shapes;
      if (shapes != null)
      {
        shapes.Layers.SelectionCleared -= Layers_SelectionCleared;
        shapes.Layers.SelectionChanged -= Layers_SelectionChanged;
        shapes.TimeLayers.SelectionChanged -= TimeLayers_SelectionChanged;
        shapes.TimeLayers.SelectionCleared -= TimeLayers_SelectionCleared;
      }
    }

    #endregion Shape Events

    #region Layer events, These link the TimeLine up with the Layers

    /// <summary>
    /// Handles the SelectionCleared event of the TimeLayers control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="LayerSelectionEventArgs"/> instance containing the event data.</param>
    private void TimeLayers_SelectionCleared(object sender, LayerSelectionEventArgs e)
    {
      OnTimeLayersSelectionCleared(e);
    }

    private void TimeLayers_SelectionChanged(object sender, LayerSelectionEventArgs e)
    {
      OnTimeLayersSelectionChanged(e);
    }

    private void Layers_SelectionChanged(object sender, LayerSelectionEventArgs e)
    {
      OnLayersSelectionChanged(e);
    }

    private void Layers_SelectionCleared(object sender, LayerSelectionEventArgs e)
    {
      OnLayersSelectionCleared(e);
    }

    protected virtual void OnLayersSelectionChanged(LayerSelectionEventArgs e)
    {
      // Runs only for reasons outside the time-selection set, so a selection that came from the
      // timeline is not echoed back and the two handlers cannot loop.
      if (!TimeSelectionReason.Contains(e.Reason))
      {
        Loggers.Timeline.LogInformation("Layers Selection Changed, updating time layers collection");
        using (Instances.ActivityTracker.Timeline.SelectionChange(() => Shapes.TimeLayers.SelectedLayers.Count))
        {
          Shapes.TimeLayers.BeginSelection(e.Reason);
          try
          {
            // A time layer is selected when its item is selected or has selected children.
            Shapes.TimeLayers.Select((item) => ((TimeLayer)item).Time.Selected || ((TimeLayer)item).Time.HasSelectedChildren, e.Reason, true);
          }
          finally
          {
            Shapes.TimeLayers.EndSelection();
          }
        }
      }
    }

    protected virtual void OnTimeLayersSelectionChanged(LayerSelectionEventArgs e)
    {
      // The reverse direction: only time-selection reasons without TimelineOnly push the timeline
      // selection into the stage layers.
      if (TimeSelectionReason.Contains(e.Reason) && !e.Reason.HasReason(TimeSelectionReason.TimelineOnly))
      {
        Loggers.Timeline.LogInformation("Time Layers Selection Changed, updating shapes collection");
        var tlItems = Shapes.TimeLayers.FindAll(delegate (Layer l) { return l.Selected; });
        var layersToSelect = new List<Layer>();
        foreach (var layer in tlItems)
        {
          if (((TimeLayer)layer).Time is IShape s)
          {
            // Do not include children shapes since they are automatically included in the layers collection
            // when the parent layer is selected.
            if (s.HasLayer)
            {
              // Only shapes that have their own layer are selected; children follow their parent
              // layer.
              layersToSelect.Add(s.Layer);
            }
          }
        }

        Shapes.Layers.BeginSelection(e.Reason);
        try
        {
          Shapes.Layers.Select((item) =>
          {
            return layersToSelect.Contains(item);
          }, e.Reason, true);
        }
        finally
        {
          Shapes.Layers.EndSelection();
        }
      }
    }

    protected virtual void OnLayersSelectionCleared(LayerSelectionEventArgs e)
    {
      // Clearing mirrors the selection rule: stage-originated clears clear the timeline and
      // timeline-originated clears clear the stage.
      if (!TimeSelectionReason.Contains(e.Reason))
      {
        Loggers.Timeline.LogInformation("Layers Selection Cleared, clearing timeline selection");
        Shapes.TimeLayers.ClearSelection(e.Reason);
      }
    }

    protected virtual void OnTimeLayersSelectionCleared(LayerSelectionEventArgs e)
    {
      if (TimeSelectionReason.Contains(e.Reason))
      {
        Loggers.Timeline.LogInformation("Time Layers Selection Cleared, clearing layers selection");
        Shapes.Layers.ClearSelection(e.Reason);
      }
    }

    #endregion Layer events

    #region Serialisation Methods

    public override void OnModelChanged()
    {
      // After the model is swapped, each cached wrapper rebinds and the color overrides are
      // dropped so they are parsed again.
      base.OnModelChanged();
      shapes?.OnModelChanged();
      propertyBag?.OnModelChanged();
      appearance?.OnModelChanged();
      triggers?.OnModelChanged();
      colorOverrides = null;
    }
    #endregion Serialisation Methods

    #region Trigger Methods

    public virtual string GetVariablePropertyPath(Guid guid)
    {
      return string.Empty;
    }

    public virtual List<Guid> SpecialVariableGuids()
    {
      return null;
    }

    List<Guid> ITrigger.SpecialVariableGuids()
    {
      return SpecialVariableGuids();
    }

    public virtual ITriggerBase FindTriggerByAction(Design.Triggers.Action actionName, Guid targetGuid)
    {
      // The slide's own triggers are searched first, then each shape until one matches.
      var trigger = Triggers.FindTriggerByAction(actionName, targetGuid);
      if (trigger == null)
      {
        foreach (IShape shape in Shapes)
        {
          trigger = shape.FindTriggerByAction(actionName, targetGuid);
          if (trigger != null) break;
        }
      }

      return trigger;
    }

    void ITrigger.Change(bool value)
    {
      // The value is not used; every shape is told that slide triggers changed, then the slide
      // notifies a change.
      Shapes.ForEach((shape) => shape.OnSlideTriggersChanged(System.EventArgs.Empty));
      NotifyChanged();
    }

    void ITrigger.AddHistory(string name)
    {
      using (IUndoGroup ug = UndoManager.BeginUndoGrouping(name))
      {
        ug.Add(this);
      }
    }

    public List<TriggerEvent> GetCustomEvents()
    {
      return null;
    }

    public virtual bool UseDefaultTriggerEvent => false;

    public virtual string DefaultTriggerEvent => "OnStart";

    public bool SupportsEvent(string eventId)
    {
      // Case-insensitive lookup, so "onstart" is supported; any event id not listed returns false.
      if (string.Compare(eventId, "OnKeyPress", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnClickFailure", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnStart", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnEnd", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnNextButtonClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnStateChange", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnDrop", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnIntersect", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnStopIntersect", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnLostFocus", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnHover", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnTimelineEvent", StringComparison.OrdinalIgnoreCase) == 0) return true;
      return false;
    }

    List<IShape> ITrigger.GetAvailableShapes()
    {
      return GetAvailableShapes();
    }

    IAssets ITrigger.Assets => Project.Assets;

    bool ITrigger.Edit()
    {
      return false;
    }

    List<TriggerAction> ITrigger.SupportedActions()
    {
      return GetSupportedActions();
    }

    bool ITrigger.Pause => false;
    bool ITrigger.ImmediateAction => false;

    void ITrigger.HighlightShape(IShape shape)
    {
      OnShapeHighlighted(new ShapeEventArgs(shape));
    }

    void ITrigger.HighlightShapes(IEnumerable<IShape> highlightShapes)
    {
      OnShapeHighlighted(new ShapeEventArgs(highlightShapes.ToList()));
    }

    bool ITrigger.AssignsValueToVariable => false;

    #endregion Trigger Methods

    #region Time Methods

    protected override void OnTimeChanged(EventArgs e)
    {
      base.OnTimeChanged(e);
      // Project is required here.
      Project.NotifySlideTimeChanged(this);
      MakeDirty();
    }

    public void UpdateChildZOrder()
    {
      // Only top-level shapes receive consecutive z values: shapes A (top), B (child), C (top) get
      // A 0 and C 1, and B is untouched.
      int z = 0;
      for (int i = 0; i < Shapes.Count; i++)
      {
        IShape shape = Shapes[i];
        if (shape.Parent == null)
        {
          shape.ZOrder = z;
          z++;
        }
      }
    }

    public override IList<ITime> GetChildrenAsITime()
    {
      List<ITime> children = new List<ITime>();
      if (Shapes != null)
      {
        foreach (var shape in Shapes)
        {
          if (shape.Parent == null)
          {
            children.Add(shape as ITime);
          }
        }
      }
      return children;
    }

    public override bool HasChildren => Shapes == null ? false : Shapes.Count > 0;

    bool ITimeManager.HasChildren
    {
      get
      {
        // Stricter than HasChildren: at least one top-level child must be showable.
        bool res = HasChildren;
        if (res)
        {
          res = false;
          var children = GetChildrenAsITime();
          if (children != null)
          {
            foreach (ITime child in children)
            {
              if (child.CanShow)
              {
                res = true;
                break;
              }
            }
          }
        }
        return res;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance allows z order changes.
    /// </summary>
    /// <value><c>true</c> if this instance allows z order changes; otherwise, <c>false</c>.</value>
    public override bool AllowsZOrderChanges => true;

    /// <summary>
    /// Gets or sets a value indicating whether to slide should only show objects at the current time.
    /// </summary>
    /// <value><c>true</c> if [only show objects at playhead]; otherwise, <c>false</c>.</value>
    public override bool OnlyShowObjectsAtPlayhead
    {
      [DebuggerStepThrough]
      get
      {
        // The timeline service can force the mode on, and scrubbing always does, regardless of the
        // stored value.
        if (Service.OnlyShowObjectsAtPlayhead || Service.InScrubbing)
        {
          return true;
        }

        return Model.OnlyShowObjectsAtPlayhead;
      }
      [DebuggerStepThrough]
      set
      {
        if (Model.OnlyShowObjectsAtPlayhead != value)
        {
          // Undo is registered before the model changes.
          this.RegisterUndo(Design.Properties.Resources.ChangeDisplayObjects);
          Model.OnlyShowObjectsAtPlayhead = value;
        }
      }
    }

    public virtual bool GetShapeVisible(IShape shape)
    {
      if (OnlyShowObjectsAtPlayhead)
      {
        //Get the actual shape instead of the state shape - e.g. Vector State Shape

        var refShape = (shape.Slide as IShapeState)?.Shape ?? shape;

        if (refShape is IEndPoint ep) refShape = ep.MotionPath;
        if (refShape is IMotionPath mp) refShape = mp.Shape;

        if (refShape == null) return false;

        // Both bounds are inclusive: a shape from 2000 to 5000 ms is visible at 2000, 3000 and
        // 5000 and hidden at 6000.
        int refShapeStartTime = refShape.AlwaysShow
            ? 0
            : refShape.ShowInTimeline ? refShape.StartTime : refShape.GetActualStartTime();

        int refShapeEndTime = GetShapeEndTime(refShape);

        int curTime = GetCurrentTimeForOnlyShowObjectsAtPlayhead();

        return curTime >= refShapeStartTime && curTime <= refShapeEndTime;
      }
      return true;
    }

    public virtual int GetCurrentTimeForOnlyShowObjectsAtPlayhead()
    {
      // While scrubbing, the service's time is used instead of the slide's own current time.
      return ProjectFile.TimelineService.InScrubbing ? ProjectFile.TimelineService.CurrentTime : CurrentTime;
    }

    public virtual int GetShapeEndTime(IShape shape)
    {
      // Timeline shapes shown until the end use the slide's total duration; shapes not shown in
      // the timeline use their actual computed end time; others use EndTime.
      return shape.ShowUntilEnd && shape.ShowInTimeline ? shape.Slide.TotalDuration : (!shape.ShowInTimeline ? shape.GetActualEndTime() : shape.EndTime);
    }

    #endregion Time Methods

    public override void MakeDirty()
    {
      MakeDirty(false);
    }

    public virtual void MakeDirty(bool visualChange)
    {
      // Only visual changes reach the base dirty marking; non-visual ones are ignored in this
      // class.
      if (visualChange)
      {
        base.MakeDirty();
      }
    }

    public int BackgroundVersion { get; private set; }

    public void MakeBackgroundDirty()
    {
      // A counter that only grows; callers compare values to see background changes.
      BackgroundVersion++;
    }

    #region Methods

    public virtual string GetDefaultPlaceholderText(PlaceholderType placeHolderType)
    {
      return Placeholder.GetDefaultText(this, placeHolderType);
    }

    /// <summary>
    /// Gets the child from the project containing the slide that has the GUID value provided
    /// </summary>
    /// <param name="guid">guid for child</param>
    /// <returns>Returns the object that has the guid, otherwise null (Can be a scene, slide or shape)</returns>
    protected ICollectionItem GetChild(Guid guid)
    {
      // An empty GUID returns null without searching. Otherwise scenes, their slides and each
      // slide's shapes are searched in that order, returning the first match.
      if (guid == Guid.Empty)
      {
        return null;
      }

      foreach (IScene scene in Project.GetAllScenes())
      {
        Guid sguid = scene.Guid;
        if (sguid.Equals(guid))
        {
          return scene;
        }

        foreach (ISlideBase slide in scene.Slides)
        {
          sguid = slide.Guid;
          if (sguid.Equals(guid))
          {
            return slide;
          }

          foreach (IShape shape in slide.Shapes)
          {
            sguid = shape.Guid;
            if (sguid.Equals(guid))
            {
              return shape;
            }
          }
        }
      }

      return null;
    }

    #endregion Methods

    public void SelectAll(ulong reason)
    {
      // The update scope queues and merges events raised through FireEvent during the selection
      // and raises them once it ends.
      using (BeginUpdate())
      {
        Shapes.SelectAll(reason);
      }
    }

    public virtual void InitializeShapeTiming(IShape shape)
    {
      // Pasted shapes keep their timing.
      if (ShapePasting) return;

      int h = 0;
      // The playhead is used only when the shape's slide is the timeline's active manager;
      // otherwise timing starts at 0.
      if (shape.Slide == ProjectFile.TimelineService.TimeManager)
      {
        h = ProjectFile.TimelineService.CurrentTime;
      }

      int ms = h;

      if (shape is Zaldaren.Design.Shapes.Controls.IVideoShape || shape is ISound)
      {
        shape.StartTime = ms;
        shape.ShowUntilEnd = false;
      }
      else
      {
        //Adjust start time when the shape extends beyond the slide duration
        if (h > TotalDuration - 1000)
        {
          ms = TotalDuration - 1000;
          ms = Math.Max(0, ms);
        }
        shape.StartTime = ms;
        shape.ShowUntilEnd = true;
      }
    }

    public virtual bool IsDragItem(IShape shape) { return false; }

    public virtual bool IsDropTarget(IShape shape) { return false; }

    public virtual bool IsClickableShape(IShape shape) { return false; }

    public virtual bool IsVectorShape(IShape shape, bool defaultIsVector) { return defaultIsVector; }

    public virtual bool CanResetBackground => true;

    public virtual bool LosslessBackground => Appearance.FillType == (FillType)5;

    protected virtual string ExportBackground(IPlayerService service, DrawingTheme drawingTheme)
    {
      // Bundles the service's folder, image context and scrubbing and preview flags with the
      // lossless choice and theme, then takes the args overload.
      var eventArgs = new ExportBackgroundEventArgs(service, service.ContentFolder, service.ImageContext,
          service.Scrubbing, service.Previewing, false, LosslessBackground, drawingTheme);
      return ExportBackground(eventArgs);
    }

    protected virtual SwfGen.ImageConverter GetImageConverter()
    {
      return new SwfGen.ImageConverter
      {
        SwfSize = Size,
        UseAlpha = false
      };
    }

    public string ExportBackgroundCore(ExportBackgroundEventArgs e)
    {
      SlideBackgroundImagePublisher publisher = new SlideBackgroundImagePublisher(Configuration.Instances.FileSystem);
      // The publisher receives a rendering callback together with VersionKey and the project's
      // player cache; the callback draws a slide-sized premultiplied bitmap with background
      // graphics hidden.
      return publisher.Publish(e, () =>
      {
        var bounds = Rectangle.Round(new RectangleF(0, 0, Size.Width, Size.Height));
        var rt = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppPArgb);
        using Graphics g = Graphics.FromImage(rt);
        DrawPublishBackground(g, e, bounds, e.ImageContext, true);
        return rt;
      }, VersionKey, Project.PlayerCache, ((IProjectBase)Project).TempDirectory,
      Size, GetImageConverter(), e.Service.PublishSettings);
    }


    public virtual void DrawPublishBackground(Graphics g, ExportBackgroundEventArgs e, RectangleF clipRect, IImageContext context, bool hideBackgroundGraphics)
    {
      DrawBackground(g, clipRect, context, e.DrawingTheme, hideBackgroundGraphics, e.Scrubbing);
    }

    public virtual void DrawBackground(Graphics g, RectangleF clipRect, IImageContext context, DrawingTheme drawingTheme, BitmapPrimitive ippBitmap = null)
    {
      // Background graphics are hidden when either the image context or this slide asks for it.
      DrawBackground(g, clipRect, context, drawingTheme, context.HideBackgroundGraphics || HideBackgroundGraphics, false, ippBitmap);
    }

    /// <summary>
    /// Clears the background.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="clientRectangle"></param>
    /// <param name="drawPlayerBackground"></param>
    protected virtual void ClearBackground(Graphics g, RectangleF clientRectangle, bool drawPlayerBackground)
    {
      // The player background is painted on request; otherwise the area is cleared to white.
      if (drawPlayerBackground)
      {
        PlayerBackgroundPainter.PaintSlideBackground(g, clientRectangle);
      }
      else
      {
        g.Clear(Color.White);
        g.FillRectangle(Brushes.White, clientRectangle);
      }
    }

    protected virtual bool ShouldPaintPlayerBackground(IImageContext context, bool scrubbing)
    {
      // The player background is painted unless the context's paint state has the (PaintState)16
      // bit, and always while scrubbing.
      return (context.PaintState & (PaintState)16) == 0 || scrubbing;
    }

    public virtual void DrawBackground(Graphics g, RectangleF clipRect, IImageContext context,
      DrawingTheme drawingTheme, bool hideBackgroundGraphics, bool scrubbing, BitmapPrimitive ippBitmap = null)
    {
      IAppearance appearance = Appearance;
      if (appearance != null)
      {
        // ExportingBackground is set for the whole draw and cleared in finally even when painting
        // throws.
        context.SetPaintState(PaintState.ExportingBackground, true);

        try
        {
          //1. Paint the player background (graph paper)
          ClearBackground(g, clipRect, ShouldPaintPlayerBackground(context, scrubbing) && HasTransparentPublishedBackground());

          //2. Paint the slide background
          GraphicsState state = g.Save();
          try
          {
            Size thumbSize = Size;
            // Scales the slide's own coordinates into the target rectangle: a 600 by 450 slide
            // drawn into 150 by 112.5 scales by 0.25 on both axes.
            g.ScaleTransform(clipRect.Width / thumbSize.Width, clipRect.Height / thumbSize.Height);
            using (Matrix m = g.Transform)
            using (var eventArgs = new PaintLayerEventArgs(this, g, clipRect, clipRect, 0, (PaintState)8192, DrawHandleState.None, "", null, ippBitmap, drawingTheme) { PaintTransform = m })
            {
              appearance.Paint(eventArgs, g, new Rectangle(0, 0, thumbSize.Width, thumbSize.Height), AppearanceDrawState.All, m);
            }
          }
          finally
          {
            g.Restore(state);
          }

          //3. Paint the layout background graphics, if necessary
          if (!hideBackgroundGraphics)
          {
            // When the slide is its own layout, background shapes come from the master, and only
            // if this slide does not hide them and allows hiding.
            if (Layout == this)
            {
              //special condition for MasterSlides
              if (!HideBackgroundGraphics && CanHideBackgroundGraphics)
              {
                MasterSlide.DrawShapes(g, context, this, drawingTheme, ippBitmap);
              }
            }
            else if (!HideBackgroundGraphics)
            {
              Layout?.DrawShapes(g, context, this, drawingTheme, ippBitmap);
            }
          }
        }
        finally
        {
          context.SetPaintState(PaintState.ExportingBackground, false);
        }
      }
    }

    public virtual string ExportBackground(ExportBackgroundEventArgs e)
    {
      // A slide whose appearance uses defaults exports its layout's background instead, with the
      // theme's color scheme switched to the layout's.
      if (Appearance.UsesDefaults && Layout != null)
      {
        e.DrawingTheme = e.DrawingTheme.UpdateColorScheme(Layout.ColorScheme);
        return Layout.ExportBackground(e);
      }
      return ExportBackgroundCore(e);
    }

    private Color GetSolidBackgroundPublishColor(DrawingTheme drawingTheme)
    {
      // No fill publishes as white.
      return Appearance.FillType == FillType.None ? System.Drawing.Color.White : Appearance.SolidFill.Color.ToColor(drawingTheme);
    }

    private bool CanPublishSolidBackground()
    {
      // Solid publishing requires no overlay and a fill taken from the layout or no fill at all.
      return Appearance.OverlayFillType == FillType.None && (Appearance.FillType == FillType.Layout || Appearance.FillType == FillType.None);
    }

    private bool CanPublishGradientBackground()
    {
      // Gradient publishing requires a linear gradient whose angle is a multiple of 90: 90
      // qualifies, 45 does not.
      return Appearance.OverlayFillType == FillType.None && Appearance.FillType == FillType.Gradient && Appearance.GradientFill.Type == GradientType.Linear && Appearance.GradientFill.Angle % 90 == 0;
    }

    public bool HasTransparentPublishedBackground()
    {
      // Transparency is judged by whether an alpha is below 100000, on the solid fill or on any
      // gradient stop.
      if (CanPublishSolidBackground() && Appearance.SolidFill.Color.A.LessThan(100000))
      {
        return true;
      }
      if (CanPublishGradientBackground())
      {
        return Appearance.GradientFill.Stops.Any(stop => stop.Color.A.LessThan(100000));
      }
      return false;
    }

    public void PublishSlideBackground(IPlayerService service, bwSlideBase slide)
    {
      DrawingTheme drawingTheme = slide.DrawingTheme;
      // An images-only export always takes the bitmap path.
      bool generateBitmaps = (service.PublishType & PublishType.ExportImagesOnly) == PublishType.ExportImagesOnly;

      if (!generateBitmaps && CanPublishSolidBackground())
      {
        var fill = new bwFill(GetSolidBackgroundPublishColor(drawingTheme), 90, eFillType.linear);
        slide.Background = new bwBackground(fill);
      }
      else if (!generateBitmaps && CanPublishGradientBackground())
      {
        var fill = new bwFill
        {
          Type = eFillType.linear,
          Rotation = (int)Math.Round(Appearance.GradientFill.Angle),
        };
        IReadOnlyList<IGradientStop> stops = Appearance.GradientFill.Stops.AsReadOnly();

        foreach (IGradientStop stop in stops)
        {
          // Stop positions run 0 to 100 and are scaled to 0 to 255: 50 gives 127.5, which
          // Math.Round makes 128.
          fill.FillItems.Add(new bwColorStop(stop.Color.ToColor(drawingTheme), (int)Math.Round(stop.Position / 100f * 255)));
        }

        // always make sure last stop position is 255
        if (stops.Count > 0 && stops[stops.Count - 1].Position < 100)
        {
          // A final stop short of 100 is duplicated at 255: a last stop at 80 adds a second stop
          // of the same color at 255.
          fill.FillItems.Add(new bwColorStop(stops[stops.Count - 1].Color.ToColor(drawingTheme), 255));
        }

        slide.Background = new bwBackground(fill);
      }
      else
      {
        string bgExport = ExportBackground(service, drawingTheme);

        // The extension follows LosslessBackground, and the HTML5 file name is the exported name
        // with that extension.
        string backgroundType = LosslessBackground ? Windows.Forms.Common.DescriptionOfEnum(AssetType.Png) : Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpg);

        var html5export = Path.ChangeExtension(bgExport, backgroundType);
        var data = new bwImageData
        {
          Asset = new bwAsset(bwAssetType.Image, null)
          {
            Url = (service.ContentFolderName + "/" + bgExport),
            Html5Url = service.Html5FolderName + "/" + html5export,
            Width = Size.Width,
            Height = Size.Height,
            FileSize = FileHelper.GetFileSizeSafe(Path.Combine(service.Html5Folder, html5export)) ?? 0
          },
        };

        slide.Background = new bwBackground(data);
      }
    }

    #region CanPlay
    /// <summary>
    /// Gets or sets the slide reset mode.
    /// </summary>
    /// <value>The reset mode.</value>
    public virtual ResetMode ResetMode
    {
      get => Model.ResetModeOld;
      set
      {
        if (Model.ResetModeOld != value)
        {
          // Undo is registered before the model changes, and the change is not visual.
          this.RegisterUndo(Design.Properties.Resources.SlideReset);
          Model.ResetModeOld = value;
          MakeDirty(false);
        }
      }
    }

    /// <summary>
    /// Checks the resume.
    /// </summary>
    /// <returns></returns>
    protected virtual bool ShouldResume()
    {
      // ResumeAlways resumes; the shape-dependent mode resumes when any shape always resumes or is
      // allowed to; every other mode does not.
      if (ResetMode == ResetMode.ResumeAlways) return true;

      if (ResetMode == ResetMode.ResumeOnlyShapesWhichAllowIt)
      {
        foreach (IShape shape in Shapes)
        {
          if (shape.AlwaysResume || ShouldResumeShape(shape))
          {
            return true;
          }
        }
      }
      return false;
    }

    public virtual bool ShouldResumeShape(IShape shape)
    {
      // A non-default shape inside a state is judged through the shape owning that state, on that
      // shape's slide.
      if (ResetMode == ResetMode.ResumeAlways) return true;

      if (shape.IsPartOfState && !shape.IsDefaultShape)
      {
        if (shape.Slide is IShapeState ss) return ss.Shape.Slide.ShouldResumeShape(ss.Shape);
      }

      IShapeStates states = shape.States;
      if (states == null)
      {
        return false;
      }

      if (states.ShouldResume())
      {
        return true;
      }

      return false;
    }

    #endregion CanPlay

    #region OnCreate

    public virtual void AssignAccessibility(IAccessibleShape shape, bwIAccessibility accObj)
    {
    }

    /// <summary>
    /// Override to specify when a sub-animation should show
    /// </summary>
    /// <param name="stageObj"></param>
    /// <returns>True if it's OK to show the sub-animation</returns>
    public virtual bool ShouldShowShapeConditionally(IShape shape, bwStageObject stageObj)
    {
      return false;
    }

    public virtual bool ShapeSupportsFirstLevelAnimation(IShape shape)
    {
      return true;
    }

    #endregion OnCreate

    #region SlideTransition

    // Compares the resolved transition, so an inherited layout transition counts.
    public bool HasTransition => Transition.SlideTransition != SlideTransition.None;

    // Layout transition first, then the empty transition.
    protected virtual ITransition DefaultTransition => Layout?.Transition ?? TransitionCreator.Empty;

    public bool IsDefaultTransition => transition == null;

    public ITransition Transition
    {
      get
      {
        if (transition == null)
        {
          // Built from the model's first transition child. When none results, the default is
          // returned but not cached, so it keeps following the layout.
          if (Model.Transition.HasChildren) transition = new TransitionFactory().CreateTransition(Model.Transition.FirstChild);
          if (transition == null) return DefaultTransition;
        }
        return transition;
      }
      set
      {
        if (transition != value)
        {
          this.RegisterUndo(delegate ((SlideTransitionModel, ITransition) oldValue)
          {
            // The undo delegate receives the model transition and the cached object as a pair; it
            // restores the object, clones the model back when present and notifies slide and
            // project.
            transition = oldValue.Item2;
            if (oldValue.Item1 != null) Model.Transition = oldValue.Item1.Clone(true) as SlideTransitionModel;
            NotifyTransitionChanged();
            Project?.NotifySlideTransitionChanged(this);
          }, () => (Model.Transition, transition), (Model.Transition, value), Design.Properties.Resources.Transition);
        }
      }
    }

    protected virtual TimeSpan DefaultTransitionDuration
    {
      get
      {
        IBaseLayout layout = Layout;
        // The layout's duration is used only when the layout has a transition other than None;
        // otherwise the resolved transition's default duration.
        if (layout != null && layout.Transition != null && layout.Transition.SlideTransition != SlideTransition.None)
          return layout.TransitionDuration;
        return Transition.DefaultDuration;
      }
    }

    public void ResetTransitionDuration()
    {
      Model.Transition.Duration = null;
    }

    public TimeSpan TransitionDuration
    {
      get
      {
        // A null stored duration means the default applies.
        if (!(Model.Transition.Duration).HasValue) return DefaultTransitionDuration;
        return Model.Transition.Duration.Value;
      }
      set
      {
        if (Model.Transition.Duration != value)
        {
          this.RegisterUndo(Design.Properties.Resources.Transition);
          Model.Transition.Duration = value;
          Project?.NotifySlideTransitionChanged(this);
        }
      }
    }

    public event EventHandler TransitionChanged
    {
      add => Events.AddHandler(EventTransitionChanged, value);
      remove => Events.RemoveHandler(EventTransitionChanged, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnTransitionChanged(EventArgs e)
    {
      ((EventHandler)Events[EventTransitionChanged])?.Invoke(this, e);
    }

    internal void NotifyTransitionChanged()
    {
      OnTransitionChanged(EventArgs.Empty);
    }

    public virtual void ResetTransition()
    {
      // Clearing both the transition and its duration returns the slide to inherited defaults.
      Transition = null;
      ResetTransitionDuration();
    }

    #endregion SlideTransition

    IThumbnailFactory ITimeManager.GetThumbnail()
    {
      return null;
    }

    public override bool HasProperties => true;

    public override object Clone()
    {
      // The clone already has its own GUID; references to the old slide GUID inside it are
      // remapped, then every shape gets a new GUID too.
      var clone = (ISlideBase)base.Clone();

      Guid oldGuid = Guid;
      Guid newGuid = clone.Guid;

      clone.UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
      ResetGuids(clone);

      return clone;
    }

    // Works on the given slide, not on this one. Each shape gets a new GUID, resets its nested
    // GUIDs, and the slide then remaps every reference to the old GUID so triggers and other
    // shapes follow.
    public virtual void ResetGuids(ISlideBase slide)
    {
      for (int i = 0; i < slide.Shapes.Count; i++)
      {
        var shape = slide.Shapes[i];
        Guid oldGuid = shape.Guid;
        var newGuid = Guid.NewGuid();

        shape.Guid = newGuid;
        shape.ResetGuids(shape);

        slide.UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
      }
    }



    #region Trigger Methods

    ITrigger ITriggerProvider.Owner => this;

    string ITriggerProvider.TriggerGroupName(ITriggerBase trigger)
    {
      return string.Empty;
    }

    void ITriggerProvider.NotifyTriggerChange()
    {
      NotifyTriggerChanged(null);
    }

    IShapeCollection ITriggerProvider.Shapes => Shapes;

    List<IShape> ITriggerProvider.GetAvailableShapes()
    {
      return GetAvailableShapes();
    }

    public virtual List<TriggerAction> GetSupportedActions()
    {
      var items = new List<TriggerAction>();
      foreach (var item in TriggerActions.Items)
      {
        // Every registered action except None.
        if (item.Action != Design.Triggers.Action.None) items.Add(item);
      }
      return items;
    }

    public virtual List<TriggerEvent> GetSupportedEvents()
    {
      return TriggerEvents.Events;
    }

    // A new list, so callers can change it without touching the collection.
    public List<IShape> GetAvailableShapes()
    {
      var list = new List<IShape>();

      foreach (var shape in Shapes)
      {
        list.Add(shape);
      }

      return list;
    }

    bool ITriggerProvider.CanHaveTriggers => true;

    #endregion Trigger Methods

    #region HistoryStateProvider

    protected SlideBase(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void OnDeserialization(object sender)
    {
      // Back-references are restored before the base handler runs so deserialized wrappers point
      // at this slide.
      if (appearance != null) appearance.Callback = this;
      if (shapes != null) shapes.Slide = this;
      if (triggers != null) triggers.ITrigger = this;

      base.OnDeserialization(sender);
    }

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
      // Each legacy entry is matched in turn and the method returns true once one is consumed;
      // unmatched entries fall through to UpgradeLegacyProperties.
      if (base.LegacySetObjectData(entry, c, context)) return true;

      if (Serialization.GetInt32(entry, c, SerializationConstants.Id, Model.Id)) return true;
      if (Serialization.GetInt32(entry, c, SerializationConstants.State, Model.State)) return true;
      if (Serialization.GetBoolean(entry, c, SerializationConstants.HideBackgroundGraphics, Model.HideBackgroundGraphics)) return true;
      if (Serialization.GetSize(entry, c, SerializationConstants.Size, Model.Size)) return true;
      if (Serialization.GetString(entry, c, SerializationConstants.Name, Model.Name)) return true;
      if (Serialization.GetString(entry, c, SerializationConstants.Role, Model.Role)) return true;
      object o;
      if ((o = Serialization.GetValue(entry, SerializationConstants.Colors)) != null)
      {
        // Objects such as colors, shapes, appearance and triggers are serialized into the model as
        // XML, and any cached wrapper is disposed or dropped so the next access rebuilds it from
        // the model.
        Model.ThemeColorList = new ThemeColorListModel { InnerElement = ((IThemeColors)o).CreateXElement(EmptyWriter.Empty, "Colors") };
        colorOverrides = null;
        return true;
      }
      if (Serialization.GetEnumValue<ThemeColorScheme>(entry, SerializationConstants.ColorScheme, Model.ColorScheme)) return true;
      if (Serialization.GetEnumValue<ThemeColorScheme>(entry, SerializationConstants.ColorSchemeOverride, Model.ColorSchemeOverride)) return true;
      if ((o = Serialization.GetValue(entry, SerializationConstants.Shapes)) != null)
      {
        IShapeCollection shapes = (IShapeCollection)o;
        Model.Shapes = new ShapesModel { InnerElement = shapes.CreateXElement(EmptyWriter.Empty, "Shapes") };
        return true;
      }
      if ((o = Serialization.GetValue(entry, SerializationConstants.AdditionalProperties)) != null)
      {
        propertyBag = new PropertyBag((Hashtable)o);
        Model.PropertyBag = propertyBag.Model;
        return true;
      }
      if ((o = Serialization.GetValue(entry, SerializationConstants.PropertyBag)) != null)
      {
        propertyBag = o as PropertyBag;
        if (propertyBag != null) Model.PropertyBag = propertyBag.Model;
        return true;
      }
      if (Serialization.GetTimeSpan(entry, c, SerializationConstants.TransitionDuration, Model.Transition.Duration)) return true;
      if ((o = Serialization.GetValue(entry, SerializationConstants.ThumbnailProvider)) != null)
      {
        ThumbnailProvider = (ThumbnailProvider)o;
        return true;
      }
      if ((o = Serialization.GetValue(entry, SerializationConstants.ThumbnailData)) != null)
      {
        ReassignThumbnailProvider(new ThumbnailProvider((ThumbnailSerializationData)o));
        return true;
      }
      if ((o = Serialization.GetValue(entry, SerializationConstants.Appearance)) != null)
      {
        if (o is IAppearance appearance) Model.Appearance = new SlideAppearanceModel(appearance.CreateXElement(EmptyWriter.Empty, "abc"));
        this.appearance?.Dispose();
        this.appearance = null;
        return true;
      }
      if (Serialization.GetEnumValue<ResetMode>(entry, SerializationConstants.ResetMode, Model.ResetModeOld)) return true;
      if (Serialization.GetEnumValue<ResetMode>(entry, SerializationConstants.ResetModeInheritable, Model.ResetModeInheritable)) return true;
      if (Serialization.GetGuid(entry, c, SerializationConstants.LayoutGuid, Model.LayoutGuid)) return true;
      if ((o = Serialization.GetValue(entry, SerializationConstants.Triggers)) != null)
      {
        if (o is ITriggerCollection triggers) Model.Triggers = new TriggersModel { InnerElement = triggers.CreateXElement(EmptyWriter.Empty, "abc") };
        this.triggers?.Dispose();
        this.triggers = null;
        return true;
      }
      if (Serialization.GetGuid(entry, c, SerializationConstants.StateAssociationGuid, Model.StateAssociationGuid)) return true;

      if (Serialization.GetBoolean(entry, c, SerializationConstants.OnlyShowObjectsAtPlayhead, Model.OnlyShowObjectsAtPlayhead)) return true;
      if (Serialization.GetBoolean(entry, c, SerializationConstants.IsDrawingThemeUpgraded, Model.IsDrawingThemeUpgraded)) return true;
      return UpgradeLegacyProperties(entry, c, context);
    }

    public static TimeSpan? TimeSpanFromTransitionSpeed(int transitionSpeed)
    {
      // Speed 0 means no duration; 1 to 5 map from 1500 ms down to 250 ms, and any other value
      // gives 500 ms.
      switch (transitionSpeed)
      {
        case 0: return null;
        case 1: return TimeSpan.FromMilliseconds(1500); //slowest
        case 2: return TimeSpan.FromMilliseconds(1000);
        case 3: return TimeSpan.FromMilliseconds(750);
        case 4: return TimeSpan.FromMilliseconds(500); //Medium
        case 5: return TimeSpan.FromMilliseconds(250); //Fastest
        default: return TimeSpan.FromMilliseconds(500); //Medium
      }
    }

    private static ITransition TransitionFromSlideTransition(int slideTransition)
    {
      // 0 yields no transition; values outside the table yield a None transition.
      switch (slideTransition)
      {
        case 0: return null;
        case 1: return TransitionCreator.CreateTransition(SlideTransition.None);
        case 2: return TransitionCreator.CreateTransition(SlideTransition.Fade);
        case 3: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.Down);
        case 4: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.Left);
        case 5: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.LeftDown);
        case 6: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.LeftUp);
        case 7: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.Right);
        case 8: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.RightDown);
        case 9: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.RightUp);
        case 10: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, Direction.Up);
        case 11: return TransitionCreator.CreateTransition(SlideTransition.ShapeIn);
        case 12: return TransitionCreator.CreateTransition(SlideTransition.ShapeOut);
        case 13: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Newsflash, Direction.Vertical);
        case 14: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.Down);
        case 15: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.Left);
        case 16: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.LeftDown);
        case 17: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.LeftUp);
        case 18: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.Right);
        case 19: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.RightDown);
        case 20: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.RightUp);
        case 21: return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, Direction.Up);
        default: return TransitionCreator.CreateTransition(SlideTransition.None);
      }
    }

    private bool UpgradeLegacyProperties(SerializationEntry entry, IFormatterConverter converter, StreamingContext context)
    {
      object o;
      if ((o = Serialization.GetValue(entry, SerializationConstants.TransitionSpeed)) != null)
      {
        // A speed of 0 maps to null and leaves any stored duration untouched.
        TimeSpan? value = TimeSpanFromTransitionSpeed((int)o);
        if (value.HasValue) Model.Transition.Duration = value;
        return true;
      }
      if ((o = Serialization.GetValue(entry, SerializationConstants.Transition)) != null)
      {
        transition = TransitionFromSlideTransition((int)o);
        // A legacy transition without a duration gets speed 4 (500 ms); if the speed entry was
        // read first, its duration is kept.
        if (transition != null && (Model.Transition.Duration).HasValue == false)
          Model.Transition.Duration = TimeSpanFromTransitionSpeed(4);
        return true;
      }

      return false;
    }

    public override void Restore(IHistoryState state)
    {
      // Values are captured before restoring so each kind of change gets its own notification
      // afterwards.
      bool hideBackgroundGraphics = HideBackgroundGraphics;
      GuidValue layoutGuid = Model.LayoutGuid;
      ITransition transition = Transition;
      TimeSpan transitionDuration = TransitionDuration;
      var oldname = Name;

      base.Restore(state);
      // The cached layout and caches are dropped so they are resolved from the restored model.
      ClearLayout();
      ClearCache();

      if (hideBackgroundGraphics != HideBackgroundGraphics || !layoutGuid.Equals(Model.LayoutGuid))
      {
        ClearThumbnail();
        // Project-level notifications are sent only when this slide is the current one.
        if (Project != null && ProjectProvider.CurrentSlide == this)
        {
          Project.NotifySlideBackgroundChanged(this);
        }
      }
      if (!layoutGuid.Equals(Model.LayoutGuid))
      {
        OnLayoutChanged(EventArgs.Empty);
      }
      if (transition.SlideTransition != Transition.SlideTransition || transitionDuration != TransitionDuration)
      {
        if (transition.SlideTransition != Transition.SlideTransition) NotifyTransitionChanged();
        if (Project != null && ProjectProvider.CurrentSlideBase == this)
        {
          Project.NotifySlideTransitionChanged(this);
        }
      }

      if (oldname != Name)
      {
        NotifyNameChanged();
      }
      // Always marks a visual change after a restore.
      MakeDirty(true);
    }
    #endregion HistoryStateProvider

    #region IPlayerContainer

    void IPlayerContainer.AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
    {
      object tag = stageObj.Tag;
      // Stage objects tagged with an IChoice are placed inside a shuffle group added to the slide;
      // others are added to the slide directly.
      if (tag is IChoice)
      {
        tag = null;
        bwShuffleGroup group = tag == null ? null : slideObj.Objects.GetGroupObject(tag);
        if (group == null)
        {
          group = new bwShuffleGroup { Tag = tag };
          slideObj.AddObject(group);
        }
        group.AddObject(stageObj);
      }
      else
      {
        slideObj.AddObject(stageObj);
      }
    }

    public bwStageObject GetChild(bwSlideBase slideObj, object tag)
    {
      return slideObj.Objects.GetChild(tag);
    }
    #endregion IPlayerContainer

    #region IWebTextValueChangable Members

    public virtual void AddBlocksToSpellCheck(Windows.Forms.Spelling.BlockCollection blocks)
    {
      foreach (var shape in Shapes)
      {
        shape.AddBlocksToSpellCheck(blocks);
      }
    }

    Windows.Forms.Spelling.BlockCollection Windows.Forms.Spelling.IDocument.Blocks
    {
      get
      {
        // A new collection is filled on every read.
        var bc = new Windows.Forms.Spelling.BlockCollection();
        AddBlocksToSpellCheck(bc);
        return bc;
      }
    }


    #endregion

    #region IPlayerSlideBase Members

    string IPlayerSlideBase.Id => UniqueKey;

    public virtual IList<IPlayerShape> GetShapes(IPlayerService service)
    {
      return GetShapesCore(service);
    }

    #endregion

    #region Accessibility

    public virtual void AssignTabOrderForPublish()
    {
    }

    #endregion

    #region ISlideBase Members

    public virtual void OnWrite(IPlayerService service, bwSlideBase slideBase) { }
    #endregion

    #region IResizeable

    public virtual void AddResizeableObjects(IResizeableService service)
    {
      foreach (IShape shape in Shapes)
      {
        ((IResizeableProvider)shape).AddResizeableObjects(service);
      }
    }
    #endregion

    protected override void DisposeManagedResources()
    {
      // The layout is released and unsubscribed first, then the base disposal, then each owned
      // wrapper and the thumbnail provider.
      ClearLayout();
      base.DisposeManagedResources();

      if (triggers != null)
      {
        triggers.Dispose();
        triggers = null;
      }

      if (shapes != null)
      {
        shapes.Dispose();
        shapes = null;
      }

      if (appearance != null)
      {
        appearance.Dispose();
        appearance = null;
      }

      ((IDisposable)thumbnailProvider)?.Dispose();
      thumbnailProvider = null;

      colorOverrides?.Dispose();
      colorOverrides = null;
    }

    #region IAppearanceCallback Members

    // Reports no undo manager while the slide has no owner.
    IUndoManager IAppearanceCallback.UndoManager => Owner != null ? UndoManager : null;
    IAssets IAppearanceCallback.Assets => Assets;
    ISlideBase IAppearanceCallback.Slide => this;

    public virtual IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
    {
      return Layout?.Appearance;
    }

    IAppearance IAppearanceCallback.SlideAppearance => this.Appearance;

    System.Drawing.Size IAppearanceCallback.SlideSize => Size;

    public virtual bool SupportsEffect(VisualEffect effect)
    {
      // Needs the Fill bit and is not exactly NoFill: Fill returns true, NoFill returns false.
      return (effect & VisualEffect.Fill) != 0 && effect != VisualEffect.NoFill;
    }

    PenAlignment IAppearanceCallback.PenAlignment => PenAlignment.Center;

    bool IAppearanceCallback.IsShapeStateAppearance => false;

    CapType IAppearanceCallback.GetCapType(CapType capType)
    {
      return capType;
    }
    ThemeColorScheme IAppearanceCallback.ColorScheme => ColorScheme;

    public void OnAppearanceChanging(AppearanceChangeEventArgs e)
    {
    }

    public void OnAppearanceChanged(AppearanceChangeEventArgs e)
    {
      // The refresh is posted to the UI thread instead of running inside the appearance change.
      this.BeginInvokeOnUiThread(NotifyAppearanceChanged);
    }

    private void NotifyAppearanceChanged()
    {
      ClearThumbnail();
      if (Project != null)
      {
        if (shapes != null)
        {
          // Uses the field so a slide whose shapes were never loaded does not create them here.
          foreach (var shape in shapes.AsReadOnly()) shape.OnSlideBackgroundChanged(EventArgs.Empty);
        }
        Project.NotifySlideBackgroundChanged(this);
      }
      MakeDirty(true);
    }

    #endregion

    #region ISupportsSearching

    string ISupportsSearching.SearchString
    {
      get
      {
        // Each shape's state shapes come before the shape itself; for an ISlide, sub-slide text
        // comes before its own.
        IEnumerable<string> AddShapes(ISlideBase slideBase)
        {
          return slideBase.Shapes
              .SelectMany(shape => GetStateShapes(shape).Append(shape))
              .OfType<ISupportsSearching>()
              .Select(searching => searching.SearchString);
        }

        var searchString = Enumerable.Empty<string>();
        if (this is ISlide slide)
        {
          searchString = searchString.Concat(slide.SubSlides.SelectMany(AddShapes));
        }
        searchString = searchString.Concat(AddShapes(this));

        // Joined with spaces and passed through the player search cleaner.
        return PlayerSearchStringCleaner.Clean(string.Join(" ", searchString));
      }
    }

    private static IEnumerable<IShape> GetStateShapes(IShape shape)
    {
      if (!shape.HasStates)
      {
        return Enumerable.Empty<IShape>();
      }
      // States are treated as slides and their shapes flattened into one sequence.
      return shape.States.SelectMany(shapeState => ((ISlideBase)shapeState).Shapes);
    }

    #endregion

    #region IImageContext Members

    Matrix IImageContext.Matrix => null;

    Graphics IImageContext.CreateGraphics()
    {
      return null;
    }


    public void InlineEdit(EditEventArgs e)
    {
    }

    void IImageContext.NotifyEvent(string eventName, object extraInfo)
    {
    }

    public SizeF StageSize => Size;

    public RectangleF ViewPort => new RectangleF(0, 0, Size.Width, Size.Height);

    public virtual float Scale
    {
      get
      {
        // The ratio of thumbnail width to slide width; any exception during the calculation, and a
        // missing thumbnail, give 1.
        IThumbnail img = ThumbnailProvider;
        if (img != null)
        {
          try
          {
            return img.Width / Size.Width;
          }
          catch
          {
            return 1;
          }
        }
        return 1;
      }
    }

    public Point ScrollPosition => new Point(0, 0);

    public System.Windows.Forms.Cursor Cursor { get => System.Windows.Forms.Cursors.Default; set { } }

    HoverState IImageContext.Hover => HoverState.None;

    bool IImageContext.ShowSnapGuides => false;

    IList<IGuide> IImageContext.VerticalGuides => null;

    IList<IGuide> IImageContext.HorizontalGuides => null;

    bool IImageContext.ShowSmartGuides => false;

    bool IImageContext.SnapToGrid => false;

    bool IImageContext.SnapToObjects => false;

    SizeF IImageContext.GridSpacing => SizeF.Empty;

    public IThemeColors ThemeColorsOverride => null;

    public IThemeFonts ThemeFontsOverride => null;

    public ITextStyles TextStylesOverride => null;

    bool IImageContext.HideBackgroundGraphics => HideBackgroundGraphics;

    void IImageContext.AddDragRects(IList<DragRectangle> dragRects)
    {
    }

    void IImageContext.Invalidate(Rectangle rc)
    {
    }

    void IImageContext.Invalidate(Region rgn)
    {
    }

    public void Resize()
    {
      Resize(Size, Size);
    }

    public virtual void Resize(Size oldSize, Size newSize)
    {
      // Equal sizes do nothing, so the parameterless Resize has no effect.
      if (oldSize != newSize)
      {
        foreach (var shape in Shapes)
        {
          // Each shape's user placeholder location is kept across its resize.
          var ph = shape.UserPlaceholderLocation;
          shape.Resize(oldSize, newSize);
          shape.UserPlaceholderLocation = ph;
        }

        ResizeBackground();
      }
    }

    /// <summary>
    /// Updates the existing background picture fill when the slide is resized by cropping.
    /// </summary>
    protected virtual void ResizeBackground()
    {
      // Only for a non-tiled picture fill in crop mode. Offsets are percentages of the slide:
      // OffsetLeft 10 on a 1000-wide slide puts the image edge at 100.
      if (Appearance.FillType == FillType.Picture && !Appearance.PictureFill.Tile && ResizeCalculator.Mode == ResizeMode.Crop)
      {
        var newBackgroundFullBounds = RectangleF.FromLTRB(Appearance.PictureFill.OffsetLeft / 100 * Size.Width,
                                                          Appearance.PictureFill.OffsetTop / 100 * Size.Height,
                                                          Size.Width - (Appearance.PictureFill.OffsetRight / 100 * Size.Width),
                                                          Size.Height - (Appearance.PictureFill.OffsetBottom / 100 * Size.Height));
        var newResizeCalculatorRectangle = ResizeCalculator.CropRectangle;
        var sourceRectangleLeft = Appearance.PictureFill.SourceRectangle.Left;
        var sourceRectangleRight = Appearance.PictureFill.SourceRectangle.Right;
        var sourceRectangleTop = Appearance.PictureFill.SourceRectangle.Top;
        var sourceRectangleBottom = Appearance.PictureFill.SourceRectangle.Bottom;
        var leftCropLeftOffsetDifference = (int)Math.Round(newBackgroundFullBounds.Left - newResizeCalculatorRectangle.Left);
        var topCropTopOffsetDifference = (int)Math.Round(newBackgroundFullBounds.Top - newResizeCalculatorRectangle.Top);
        var rightCropRightOffsetDifference = (int)Math.Round(newBackgroundFullBounds.Right - newResizeCalculatorRectangle.Right);
        var bottomCropBottomOffsetDifference = (int)Math.Round(newBackgroundFullBounds.Bottom - newResizeCalculatorRectangle.Bottom);

        var originalImageToDisplayHorizontalRatio = Appearance.PictureFill.SourceRectangle.Width / newBackgroundFullBounds.Width;
        var originalImageToDisplayVerticalRatio = Appearance.PictureFill.SourceRectangle.Height / newBackgroundFullBounds.Height;

        // Example for the left edge: image edge at 100 and crop left at 50 give 50, so OffsetLeft
        // becomes 50 divided by CurrentSize.Width times 100, 6.25 for 800; a crop at 150 gives
        // -50, shifting the source left by 50 times the ratio and zeroing the offset.
        if (leftCropLeftOffsetDifference > 0)
        {
          Appearance.PictureFill.OffsetLeft = (leftCropLeftOffsetDifference / (float)ResizeCalculator.CurrentSize.Width) * 100;
        }
        else
        {
          sourceRectangleLeft += -leftCropLeftOffsetDifference * originalImageToDisplayHorizontalRatio;
          Appearance.PictureFill.OffsetLeft = 0;
        }

        if (topCropTopOffsetDifference > 0)
        {
          Appearance.PictureFill.OffsetTop = (topCropTopOffsetDifference / (float)ResizeCalculator.CurrentSize.Height) * 100;
        }
        else
        {
          sourceRectangleTop += -topCropTopOffsetDifference * originalImageToDisplayVerticalRatio;
          Appearance.PictureFill.OffsetTop = 0;
        }

        // Right and bottom use the opposite sign: a positive difference trims the source and
        // zeroes the offset, a negative one becomes a percentage offset.
        if (rightCropRightOffsetDifference >= 0)
        {
          sourceRectangleRight -= rightCropRightOffsetDifference * originalImageToDisplayHorizontalRatio;
          Appearance.PictureFill.OffsetRight = 0;
        }
        else
        {
          Appearance.PictureFill.OffsetRight = (-rightCropRightOffsetDifference / (float)ResizeCalculator.CurrentSize.Width) * 100;
        }

        if (bottomCropBottomOffsetDifference >= 0)
        {
          sourceRectangleBottom -= bottomCropBottomOffsetDifference * originalImageToDisplayVerticalRatio;
          Appearance.PictureFill.OffsetBottom = 0;
        }
        else
        {
          Appearance.PictureFill.OffsetBottom = (-bottomCropBottomOffsetDifference / (float)ResizeCalculator.CurrentSize.Height) * 100;
        }

        Appearance.PictureFill.SourceRectangle = RectangleF.FromLTRB(sourceRectangleLeft, sourceRectangleTop, sourceRectangleRight, sourceRectangleBottom);
      }
    }

    public void Invalidate()
    {
      NotifyInvalidated();
    }

    /// <summary>
    /// Occurs when the component is invalidated and needs to be redraw.
    /// </summary>
    public event EventHandler Invalidated;

    private void NotifyInvalidated()
    {
      OnInvalidated();
    }

    protected virtual void OnInvalidated()
    {
      Invalidated?.Invoke(this, System.EventArgs.Empty);
    }

    void IImageContext.SelectionChanged(LayerSelectionEventArgs e)
    {
    }

    void IImageContext.Changed(LayerEventArgs e)
    {
    }

    void IImageContext.HoverChanged(LayerEventArgs e)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void SetPaintState(PaintState state, bool value)
    {
      // Sets or clears the given bits in the slide's paint state.
      paintstate = value ? (paintstate | state) : (paintstate & ~state);
    }

    private PaintState paintstate = PaintState.Container | PaintState.Interactive | PaintState.PublishFontEmbeddingNoScript;

    public PaintState PaintState { get => paintstate; set => paintstate = value; }

    public virtual void GetPaintState(ref PaintState state)
    {
      // Adds the slide's paint state bits; when RecordPublisherProperties is present the
      // (PaintState)128 bit is cleared.
      state = state | PaintState;
      if ((state & PaintState.RecordPublisherProperties) > 0)
      {
        state &= ~(PaintState)128;
      }
    }

    Layers IImageContext.Layers => null;
    #endregion IImageContext Members

    public override string ToString()
    {
      return DisplayName;
    }

    public Image GetSlideImage(int maxSize, bool hideBackgroundGraphics = false, PaintState paintState = PaintState.ExportingNoPlayerBackground | PaintState.Editing, ILanguage language = null)
    {
      using (GdiSafeLock.Enter())
      {
        // Fits the longer side to maxSize: a 600 by 450 slide at 300 gives 300 by 225, drawn at
        // ratio 0.5. The caller owns the returned bitmap.
        float w = maxSize;
        float h = maxSize;

        SizeF sz = Size;
        if (sz.Width > sz.Height)
        {
          h = w * (sz.Height / sz.Width);
        }
        else
        {
          w = h * (sz.Width / sz.Height);
        }

        var bitmap = new Bitmap((int)w, (int)h, PixelFormat.Format32bppRgb);
        using (Graphics g1 = Graphics.FromImage(bitmap))
        using (BufferedGraphicsContext bgctx = new BufferedGraphicsContext())
        using (BufferedGraphics bg = bgctx.Allocate(g1, new Rectangle(0, 0, bitmap.Width, bitmap.Height)))
        {
          float ratio = bitmap.Width / (float)sz.Width;
          bg.Graphics.ScaleTransform(ratio, ratio);
          DrawSlideImage(bg.Graphics, new Rectangle(0, 0, (int)(bitmap.Width / ratio), (int)(bitmap.Height / ratio)), hideBackgroundGraphics, this, paintState, language);
          bg.Render();
        }
        return bitmap;
      }
    }

    public virtual void DrawSlideImage(Graphics g, Rectangle bounds, bool hideBackgroundGraphics, IImageContext imageContext, PaintState paintState = PaintState.ExportingNoPlayerBackground | PaintState.Editing, ILanguage language = null)
    {
      DrawingTheme drawingTheme = DrawingTheme;
      DrawBackground(g, bounds, this, drawingTheme, hideBackgroundGraphics, false);
      Shapes.Layers.DrawThumbnail(imageContext, g, this, drawingTheme, paintState, language);
    }

    #region CreateFullSizeThumbnail
    public Image CreateFullSizeThumbnail()
    {
      // In this mode the root slide's background is drawn at the root slide's size and this
      // slide's shapes are drawn over it.
      if (HideAllDuringExtendedTime)
      {
        ISlide rootSlide = RootSlide;

        var bitmap = new Bitmap(rootSlide.Size.Width, rootSlide.Size.Height, PixelFormat.Format32bppRgb);
        using (Graphics g1 = Graphics.FromImage(bitmap))
        using (BufferedGraphicsContext bgctx = new BufferedGraphicsContext())
        using (BufferedGraphics bg = bgctx.Allocate(g1, new Rectangle(0, 0, bitmap.Width, bitmap.Height)))
        {
          DrawingTheme drawingTheme = rootSlide.DrawingTheme;

          rootSlide.DrawBackground(bg.Graphics, new RectangleF(0, 0, bitmap.Width, bitmap.Height), rootSlide as IImageContext, drawingTheme);

          Shapes.Layers.DrawThumbnail(this, bg.Graphics, this, drawingTheme, PaintState.ExportingNoPlayerBackground | PaintState.Editing);

          bg.Render();
        }
        return bitmap;
      }
      else
      {
        // Otherwise a full-resolution image at the larger slide dimension.
        return GetSlideImage(Math.Max(Size.Width, Size.Height));
      }
    }
    #endregion
    #region CreateThumbnail

    public IThumbnail CreateThumbnail(int maxSize)
    {
      using (GdiSafeLock.Enter())
      {
        return CreateThumbnail(maxSize, PaintState.ExportingNoPlayerBackground | PaintState.Editing);
      }
    }

    internal virtual IThumbnail ThumbnailProvider { get => thumbnailProvider; set => thumbnailProvider = value; }

    public void ClearThumbnailProvider()
    {
      ReassignThumbnailProvider(null);
    }

    public virtual void ClearAllThumbnailProviders()
    {
      ClearThumbnailProvider();
      // Clears this slide's provider and, through each shape's states, all nested state
      // thumbnails.
      Shapes.ForEach(s =>
      {
        s.States.ForEach(ss => ss.ClearAllThumbnailProviders());
      });
    }

    internal void ReassignThumbnailProvider(IThumbnail newThumbnailProvider)
    {
      // The old provider is disposed only after the new one is in place.
      IDisposable toBeDisposed = (IDisposable)thumbnailProvider;
      ThumbnailProvider = newThumbnailProvider;
      toBeDisposed?.Dispose();
    }

    protected virtual DrawingTheme GetThumbnailDrawingTheme()
    {
      return DrawingTheme;
    }

    public virtual IThumbnail CreateThumbnail(int maxSize, PaintState paintState)
    {
      using (GdiSafeLock.Enter())
      {
        //while in the title slot, we give special treatment by always returning the latest thumbnail
        bool title = paintState == PaintState.RenderTitleThumbnailPlaceholders;
        if (title)
        {
          title = Shapes.Find(shape => shape is IPlaceholder) != null;
        }

        // A cached thumbnail is reused when valid and at least as large as requested, or for title
        // rendering without placeholders; a null clone falls through to redrawing.
        if (IsThumbnailValid())
        {
          if (paintState == PaintState.RenderTitleThumbnailPlaceholders || ThumbnailProvider.PreferredSize >= maxSize)
          {
            if (!title)
            {
              IThumbnail clone = ThumbnailProvider.Clone(maxSize);
              if (clone != null) return clone;
            }
          }
        }

        //If it is not valid, remove it
        if (!title && ThumbnailProvider != null)
        {
          ClearThumbnailProvider();
        }

        float w = maxSize;
        float h = maxSize;

        SizeF sz = Size;
        if (sz.Width > sz.Height)
        {
          h = w * (sz.Height / sz.Width);
        }
        else
        {
          w = h * (sz.Width / sz.Height);
        }

        using (var bitmap = new Bitmap((int)w, (int)h, PixelFormat.Format32bppRgb))
        {
          var r = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
          using (Graphics g = Graphics.FromImage(bitmap))
          {
            try
            {
              using (Zaldaren.Drawing.BufferedGraphicsContext bgctx = new Zaldaren.Drawing.BufferedGraphicsContext())
              using (Zaldaren.Drawing.BufferedGraphics bg = bgctx.Allocate(g, r))
              {
                float scale = bitmap.Width / (float)sz.Width;
                bg.Graphics.ScaleTransform(scale, scale);
                var bounds = r;

                BitmapPrimitive ipp = null;
                // The direct bitmap primitive is only created for a 32-bit buffer and is disposed
                // in finally.
                if (bg.ColorDepth == 32)
                {
                  ipp = BitmapPrimitive.FromBits(bg.Bits, bounds);
                }

                try
                {
                  DrawingTheme drawingTheme = GetThumbnailDrawingTheme();
                  DrawBackground(bg.Graphics, new Rectangle(0, 0, (int)(bitmap.Width / scale), (int)(bitmap.Height / scale)), this, drawingTheme, ipp);
                  Shapes.Layers.DrawThumbnail(this, bg.Graphics, this, drawingTheme, PaintState.ExportingNoPlayerBackground | PaintState.Editing | paintState, null, ipp);
                }
                finally
                {
                  ipp?.Dispose();
                  // Drawing fills caches; an unfocused slide releases them at once.
                  if (!Focused)
                  {
                    ClearCache();
                  }
                }

                bg.Render(g);
              }
            }
            catch (Exception)
            {
              // A rendering failure leaves a white thumbnail instead of throwing.
              g.Clear(Color.White);
            }
          }

          var model = new SlideThumbnailModel
          {
            PreferredSize = maxSize,
          };
          using (NativeMemoryStream ms = new NativeMemoryStream())
          {
            // Saved as JPEG at quality 75 and decoded again, so the stored thumbnail matches its
            // compressed form.
            bitmap.SaveAsJpg(ms, 75L);
            using (Image decoded = Image.FromStream(ms))
            {
              model.Thumbnail = new Bitmap(decoded);
            }
          }
          ModelThumbnailProvider provider = new ModelThumbnailProvider(this, model);
          if (title)
          {
            return provider;
          }

          // If we exit here it means two threads have tried to generate the image at the same time. We
          // can ignore generating the thumbnail since it will be generated either by another thread
          // or later on in the playback of the player.
          lock (SyncRoot)
          {
            // A disposed slide returns the new provider without storing it.
            if (IsDisposed)
            {
              return provider;
            }
            ReassignThumbnailProvider(provider);
          }
        }
        // The dirty bit is cleared only after storing, and callers always get a clone of the
        // stored provider.
        ThumbnailDirty = false;
        return ThumbnailProvider.Clone(maxSize);

      }
    }
    #endregion CreateThumbnail

    #region IThumbnailFactory
    IThumbnail IThumbnailFactory.GetThumbnail(int maxSize, Guid contextId)
    {
      // A synchronous wrapper that starts the asynchronous request and waits for its result.
      IAsyncResult result = ((IThumbnailFactory)this).BeginGetThumbnail(null, maxSize, contextId);
      return ((IThumbnailFactory)this).EndGetThumbnail(result);
    }

    IAsyncResult IThumbnailFactory.BeginGetThumbnail(AsyncCallback callBack, int maxSize, Guid contextId)
    {
      return ((IThumbnailFactory)this).BeginGetThumbnail(callBack, maxSize, null, contextId);
    }

    IAsyncResult IThumbnailFactory.BeginGetThumbnail(AsyncCallback callBack, int maxSize, object asyncState, Guid contextId)
    {
      return ThumbnailFactory.Instance.GetThumbnailAsync(this, callBack, asyncState, maxSize, contextId);
    }

    IThumbnail IThumbnailFactory.EndGetThumbnail(IAsyncResult asyncResult)
    {
      return (IThumbnail)ThumbnailFactory.Instance.EndInvoke(asyncResult);
    }

    void IThumbnailFactory.Cancel(IAsyncResult asyncResult)
    {
    }
    #endregion IThumbnailFactory

    public virtual List<Guid> GetAssetGuids()
    {
      var list = new List<Guid>();
      // The background picture asset comes first, then every shape's assets; duplicates are not
      // removed.
      if (Appearance.FillType == FillType.Picture)
      {
        list.Add(Appearance.PictureFill.AssetGuid);
      }
      foreach (IShape shape in Shapes)
      {
        list.AddRange(shape.GetAssetGuids());
      }
      return list;
    }

    public virtual void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
      // Replaces the background picture asset when it matches, then lets every shape replace its
      // own.
      if (Appearance.PictureFill.AssetGuid == oldAssetGuid)
      {
        Appearance.PictureFill.Asset = newAsset;
      }
      foreach (IShape shape in Shapes)
      {
        shape.UpdateAsset(oldAssetGuid, newAsset);
      }
    }

    public virtual List<Guid> GetVariableGuids()
    {
      var guids = new List<Guid>();
      guids.AddRange(Triggers.GetVariableGuids());
      foreach (var shape in Shapes)
      {
        guids.AddRange(shape.GetVariableGuids());
      }
      return guids;
    }

    public virtual void UpdateVariable(IVariable oldVariable, IVariable newVariable)
    {
      Triggers.UpdateVariable(oldVariable, newVariable);

      foreach (IShape shape in Shapes)
      {
        shape.UpdateVariable(oldVariable, newVariable);
      }
    }

    public virtual void RenameVariable(IVariable variable, string oldName, string newName)
    {
      Triggers.RenameVariable(variable, oldName, newName);

      foreach (IShape shape in Shapes)
      {
        shape.RenameVariable(variable, oldName, newName);
      }
    }

    public virtual List<Guid> GetLayoutGuids(IProject project)
    {
      List<Guid> guids = new List<Guid>();
      // Resolving the layout can reset and re-resolve the cached layout. The internal GUID is
      // reported when it matches the stored one; otherwise the layout's public GUID.
      IBaseLayout layout = GetLayoutCore(project);
      if (layout != null)
      {
        if (layout.InternalGuid == LayoutGuid)
        {
          guids.Add(layout.InternalGuid);
        }
        else
        {
          guids.Add(layout.Guid);
        }
      }
      return guids;
    }

    public virtual IEnumerable<Guid> GetExtraDataGuids(IProject project)
    {
      var list = new List<Guid>();
      foreach (IShape shape in Shapes)
      {
        list.AddRange(shape.GetExtraDataGuids(project));
      }
      return list;
    }

    public virtual object GetExtraDataObject(Guid guid)
    {
      foreach (IShape shape in Shapes)
      {
        // The first shape returning a non-null object wins.
        var obj = shape.GetExtraDataObject(guid);
        if (obj != null) return obj;
      }
      return null;
    }

    public virtual void UpdateExtraData(object extraDataObject, Guid guid)
    {
      foreach (IShape shape in Shapes)
      {
        shape.UpdateExtraData(extraDataObject, guid);
      }
    }



    #region Upgrade

    public virtual bool UpgradeAutofit()
    {
      return false;
    }

    public virtual void DowngradeAutofit()
    {
    }

    public virtual void ScaleText(float scale)
    {
    }
    #endregion

    #region Flattening
    public virtual ProgressCounts GetProgressStepCounts(IPlayerServiceState service)
    {
      return ProgressCounts.Zero();
    }
    #endregion Flattening

    #region Translation


    protected virtual bool TranslationIncludeName => true;

    /// <summary>
    /// Gets a value indicating whether or not to include the slide notes in the translation
    /// </summary>
    /// <value>True to include notes.</value>
    protected virtual bool TranslationIncludeNotes => true;

    public virtual IEnumerable<ITranslationNode> GetNodes()
    {
      // The translation tree consists of the shape collection and the trigger collection, in that
      // order.
      yield return Shapes;
      yield return Triggers;
    }

    public Guid TranslationNodeGuid => Guid;

    public virtual string TranslationSectionHeader => DisplayName;

    #endregion

    IEnumerable<ITranslationUnit> ITranslationItemsProvider.GetTranslationItemsForTarget(TranslationTarget target)
    {
      return TranslationItems();
    }

    #region ITriggerBranching
    bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
    {
      return Triggers.HasBranching(triggerBranchingType) || ((ITriggerBranching)Shapes).HasBranching(triggerBranchingType);
    }
    #endregion ITriggerBranching

    protected override TModel ModelForContext(StreamingContext context)
    {
      bool clearOppertunityId = context.Context is SlideClipboardData;
      var model = Model;
      // Copies made for slide clipboard data use a model made for copying instead of the live one.
      if (clearOppertunityId)
      {
        model = CreateModelForCopy();
      }
      return model;
    }

    /// <summary>
    /// Creates a resume or play timeline action.
    /// </summary>
    /// <param name="objectRef">The object ref.</param>
    /// <returns></returns>
    public bwAction CreatebwActResumeTimeline(string objectRef)
    {
      return new bwActPlayTimeline { ObjectRef = new bwValueRef(eValueType.Reference, objectRef ?? UniqueKey) };
    }

    public virtual IList<ITabOrderedObjectContainer> GetLayersForTabOrder()
    {
      return Enumerable.Empty<ITabOrderedObjectContainer>().ToList();
    }

    public virtual IList<ITabOrderedObjectContainer> GetLayersOnLayoutForTabOrder()
    {
      return Enumerable.Empty<ITabOrderedObjectContainer>().ToList();
    }

    #region IDeserializationComplete
    void IDeserializationComplete.OnDeserializationComplete(object sender)
    {
      OnDeserializationComplete(sender as IProject);
    }

    protected virtual void OnDeserializationComplete(IProject project)
    {
      // The drawing theme upgrade runs before the current time is reset.
      UpgradeDrawingTheme();

      //Reset Time - Messes with SubSlides if this value is changed.
      CurrentTime = 0;
    }

    public void UpgradeDrawingTheme()
    {
      // Runs at most once per model, because the flag is set at the end.
      if (Model.IsDrawingThemeUpgraded) return;

      IThemeColors colors = MasterSlide?.SlideBasePrivateData.Colors;
      if (colors == null)
      {
        // Without master colors or fonts, fresh defaults are chosen by whether the
        // ModelChangeThemes feature is available.
        colors = FeatureExtensions.IsAvailable(Features.ModelChangeThemes, includeFreeBuild: false) ?
                      new Design.DataModel.Themes.ThemeColors() : new Zaldaren.DataModel.Themes.ThemeColors();
      }

      var defaultColorScheme = (MasterSlide as ISlideBase)?.DefaultColorScheme ?? DefaultColorScheme;

      IThemeFonts fonts = MasterSlide?.MasterSlidePrivateData.Fonts;
      if (fonts == null)
      {
        fonts = FeatureExtensions.IsAvailable(Features.ModelChangeThemes, includeFreeBuild: false) ?
                      new Design.DataModel.Themes.ThemeFonts() : new Zaldaren.DataModel.Themes.ThemeFonts();
      }

      var drawingTheme = new DrawingTheme(colors, defaultColorScheme, fonts, TextStyles);

      //update slide layouts to choose the correct color scheme even if shapes use theme colors
      if (this is ILayout)
      {
        // Layouts use their own resolved color scheme.
        drawingTheme = drawingTheme.UpdateColorScheme(ColorScheme);
      }

      // Both hooks return false in this class, so the base only sets the upgraded flag.
      if (NeedsHardcodedFonts())
      {
        foreach (IShape shape in Shapes)
        {
          shape.HardcodeThemeFonts(drawingTheme);
        }
      }

      if (NeedsHardcodedColors())
      {
        foreach (var shape in Shapes)
        {
          //Need to do it for shapes before the Appearance because setting the shapes back to their original colors depend on it.
          shape.HardcodeThemeColors(drawingTheme);
        }

        Appearance.HardcodeThemeColors(drawingTheme);
      }
      Model.IsDrawingThemeUpgraded = true;
    }

    /// <summary>
    /// If true calls HardcodeThemeColors on this object
    /// </summary>
    protected virtual bool NeedsHardcodedColors()
    {
      return false;
    }
    /// <summary>
    /// If true calls HardcodeThemeFonts on this object
    /// </summary>

    protected virtual bool NeedsHardcodedFonts()
    {
      return false;
    }
    #endregion IDeserializationComplete

    #region IAssetConsumer

    public virtual string ConsumerSlideName => DisplayName;

    string IAssetConsumer.ConsumerName => Design.Properties.Resources.SlideBackgroundMediaLibraryConsumerName;

    IAssetConsumerSlide IAssetConsumer.ConsumerSlide => RootSlide;

    bool IAssetConsumer.IsContainedWithinScene(object scene)
    {
      // Compares the root slide's scene, and IsContainedWithinSlide compares the root slide, so
      // layers report as part of their root.
      return ((IShapeContainer)RootSlide)?.Scene == scene;
    }

    bool IAssetConsumer.IsContainedWithinSlide(object slide)
    {
      return RootSlide == slide;
    }

    void IAssetConsumer.Navigate()
    {
      ProjectNavigator.ShowSlide(this);
    }
    #endregion

    public virtual void ConvertRtfTextToDocumentState()
    {
      foreach (var shape in Shapes)
      {
        shape.ConvertRtfTextToDocumentState();
      }
    }

    #region Experiments (Scientist)
    protected virtual Configuration.IFeature ScientistFeature => Features.ScientistSlides;

    protected virtual ISlideBase CreateExperimentCandidate(XElement xelement, IXContext context)
    {
      return null;
    }

    public override System.Xml.Linq.XElement CreateXElement(IXWriter writer, System.Xml.Linq.XName name = null)
    {
      // The serialized element is always returned; when the experiment feature is allowed, a
      // candidate built from it is compared, and nothing results without a candidate.
      XElement source = base.CreateXElement(writer, name);

      if (ScientistFeature != null)
      {
        if (((IModelWriter)writer).CanRunExperiment(ScientistFeature))
        {
          ISlideBase candidate;
          using (var context = new EmptyStreamingContext(false))
          {
            candidate = CreateExperimentCandidate(source, context);
          }

          if (candidate != null)
          {
            SlideExperiment<ISlideBase>.RunSlideExperiment(this, candidate, source);
          }
        }
      }

      return source;
    }
    #endregion

    // One queued event: the handler it will invoke, its sender and args (which may be merged), and
    // an optional callback run after it.
    private sealed class DelayedEvent
    {
      public object Sender { get; set; }

      public Delegate Handler { get; set; }

      public EventArgs Args { get; set; }

      public Delegate Callback { get; set; }
    }

    // Keys matched against legacy serialization entries in LegacySetObjectData; changing a value
    // means data stored under the old key is no longer recognized.
    private static class SerializationConstants
    {
      public const string Id = "id";
      public const string State = "_state";
      public const string HideBackgroundGraphics = "hidebackgroundgraphics";
      public const string ResetModeInheritable = "resetModeInheritable";
      public const string Size = "size";
      public const string Name = "name";
      public const string Role = "role";
      public const string Colors = "colors";
      public const string ColorScheme = "colorscheme";
      public const string ColorSchemeOverride = "colorschemeoverride";
      public const string Shapes = "_shapes";
      public const string AdditionalProperties = "additionalProperties";
      public const string PropertyBag = "propertyBag";
      public const string TransitionDuration = "transitionDuration";
      public const string ThumbnailProvider = "_thumbprov";
      public const string ThumbnailData = "thumbnailData";
      public const string Appearance = "appearance";
      public const string ResetMode = "resetmode";
      public const string LayoutGuid = "layoutguid";
      public const string Triggers = "triggers";
      public const string StateAssociationGuid = "stateassociationguid";
      public const string OnlyShowObjectsAtPlayhead = "onlyShowObjectsAtPlayhead";
      public const string IsDrawingThemeUpgraded = "isDrawingThemeUpgraded";
      public const string TransitionSpeed = "transitionspeed";
      public const string Transition = "transition";
    }
  }
}
