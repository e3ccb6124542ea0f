/*
 * Base for slides and layers. It holds their shapes, triggers and state flags, and sends every
 * shape change (add, remove, z-order, move, size) to the slide's own subscribers, then to the
 * owning project, and for some changes to the application message dispatcher. Between BeginUpdate
 * and the final release, events raised through FireEvent are queued per handler and merged, then
 * replayed in order when the update ends. Owner changes adjust asset usage counts on the old and
 * new project. Several read-only members combine data from the slide and all of its shapes, such
 * as triggers, variables, manifest features and group ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using EventArgs = System.EventArgs;

namespace Zaldaren.Design;

[Serializable]
[UndoIgnoreVerify("thumbnailData")]
public abstract partial class SlideBase : TimeCollectionItem, ITriggerProvider, ITimeManager, IHistoryData,
    System.Runtime.Serialization.ISerializable, ITrigger, IShapeManager, IAppearanceCallback, ISupportsSearching,
    IImageContext, IClipboardProjectDataProvider, IManifestFeatureData, Zaldaren.Player.IPlayerSlideBase,
    ITabOrderedObjectContainer, ISlideBase, ITimeCollectionItem, ITimeManagerCollectionItem, ICollectionItem,
    ICloneable, IXSerializable, IXElementCreator, System.Runtime.Serialization.IDeserializationCallback, IDisposable,
    IAssetUser, IAssetConsumer, IAssetConsumerSlide, Zaldaren.Windows.Forms.Spelling.IDocument,
    IImageContextProvider, IThumbnailSource, IResizeableProvider, IThumbnailFactory, IAccessibleSlide,
    IIssueProviders, Zaldaren.Player.IPlayerContainer, Zaldaren.Player.IPlayerProgress, ITimeLayersProvider,
    ITranslationItemsProvider, ITriggerBranching, IDeserializationComplete, IDisplayedTranslationNode,
    ITranslationNode, IProjectNode, IFullSizeThumbnailSource, IHasRole, IResetable, IIssueProvider,
    ISlideBasePrivateData, IRequireUpdatesAfterCopy
{
    /// <summary>
    /// Created on first read of IssueData; ManifestFeatureNames reads it to check for suppressed
    /// issues.
    /// </summary>
    private IssueData issueData = null;
    #region Constants

    /// <summary>
    /// This bit exists only in the serialized form of state: SerializedState takes it out on write
    /// and rebuilds it from ThumbnailDirty on read.
    /// </summary>
    private const int STATE_THUMBNAILDIRTY = 0x2;
    /// <summary>
    /// Protected flag value that derived classes can pass to GetState and SetState.
    /// </summary>
    protected const int STATE_USER = 0x4;
    public const int CommonThumbnailSize = 300;

    #endregion

    #region Member Variables

    /// <summary>
    /// Bit field read by GetState and written by SetState and SerializedState; STATE_THUMBNAILDIRTY
    /// is never kept set here.
    /// </summary>
    private int state;

    /// <summary>
    /// Non-null only between OnBeginUpdate and OnEndUpdate; QueueEvent relies on this, since
    /// FireEvent queues only while Updating.
    /// </summary>
    private List<DelayedEvent>? events;

    /// <summary>
    /// Created on first use by UpdateCounter, so slides that never batch events never allocate one.
    /// </summary>
    private Zaldaren.Utility.ReferenceCounter? _updatecounter;

    /// <summary>
    /// Created on first read of Triggers, which also adds the default triggers.
    /// </summary>
    private ITriggerCollection triggers;

    private Guid stateassociationguid;

    /// <summary>
    /// Cached from Owner in OnOwnerChanged; the Slides setter writes Owner, not this field.
    /// </summary>
    private ISlideCollection? slides;

    private bool hidebackgroundgraphics;

    /// <summary>
    /// An object that can be used to figure out what we are processing
    /// </summary>
    private object context = null;

    private bool _focused;

    private ThemeColorScheme _colorschemeoverride;

    private ThemeColorScheme colorscheme;

    protected IThemeColors colors;

    private IBaseLayout layout;

    private TabOrderShapeSlideContext tabOrderForSlide;

    private IAppearance appearance;

    [SerializationTestIgnore]
    private bool thumbnailchangedcalled;

    private int thumbnailupdatecount;

    [SerializationTestIgnore]
    private bool thumbnailRenderErrorReported;

    [ThreadStatic]
    private static SlideBase slideBeingRendered;

    private int suspendeventscount;

    private IShapeCollection shapes;
    private IMarkers markers;

    private IPropertyBag propertyBag;

    private int id;

    private LocalizedString localizedNameString;

    private int shapePasting;

    private int shapeDeleting;

    private bool onlyShowObjectsAtPlayhead;

    /// <summary>
    /// When this has a value other than the enum default, ManifestFeatureNames adds the feedback
    /// master properties feature.
    /// </summary>
    protected ResetMode? resetModeInheritable;

    protected ResetMode resetModeOld;

    protected ITransition transition;

    private TimeSpan? transitionDuration;

    private bool isDrawingThemeUpgraded;

    #endregion

    #region Serialization

    /// <summary>
    /// Example: state 0x4 with a dirty thumbnail reads as 0x6; writing 0x6 stores 0x4 and restores
    /// the cache's dirty flag to true.
    /// </summary>
    private int SerializedState
    {
        get => ThumbnailDirty ? state | STATE_THUMBNAILDIRTY : state & ~STATE_THUMBNAILDIRTY;
        set
        {
            state = value & ~STATE_THUMBNAILDIRTY;
            thumbnailCache.RestoreDirtyState((value & STATE_THUMBNAILDIRTY) != 0);
        }
    }

    #endregion

    #region State

    /// <summary>
    /// True when any bit of flag is set, so with flag 0x6 and state 0x4 the result is true.
    /// </summary>
    public bool GetState(int flag) => (state & flag) != 0;

    protected void SetState(int flag, bool value)
    {
        // Sets or clears only the bits in flag and leaves all other bits of state as they were.
        state = value ? state | flag : state & ~flag;
    }

    #endregion

    #region API

    public abstract ISlide RootSlide { get; }

    /// <summary>
    /// Abstract resize calculator.
    /// </summary>
    public abstract IResizeCalculator ResizeCalculator { get; } 

    public abstract string LmsId { get; }

    public abstract IMasterSlide DefaultMaster { get; }

    public abstract string MasterRole { get; }

    public abstract IndexPath IndexPath { get; }

    #endregion

    #region UpdateCounter

    /// <summary>
    /// The counter is given OnBeginUpdate and OnEndUpdate as callbacks, which open the event queue
    /// and later flush it.
    /// </summary>
    private Zaldaren.Utility.ReferenceCounter UpdateCounter => _updatecounter ?? (_updatecounter = new Zaldaren.Utility.ReferenceCounter("SlideBase", this.OnBeginUpdate, this.OnEndUpdate));

    #endregion

    #region Delayed Events

    private void OnBeginUpdate(object? sender, System.EventArgs e)
    {
        // Starts an empty queue that FireEvent fills while Updating is true.
        events = new List<DelayedEvent>();
    }

    private void OnEndUpdate(object? sender, System.EventArgs e)
    {
        // Null means nothing was opened, so there is nothing to replay.
        if (events is not null)
        {
            RaiseEvents();
            // Cleared only after every queued event has run.
            events = null;
        }
    }

    /// <summary>
    /// Returns the IDisposable from the counter's AddRef; nested calls share one queue.
    /// </summary>
    public IDisposable BeginUpdate()
    {
        return BeginUpdate(null);
    }

    public IDisposable BeginUpdate(object? userState)
    {
        return UpdateCounter.AddRef(userState);
    }

    /// <summary>
    /// Releases one reference taken by BeginUpdate with the same userState.
    /// </summary>
    public void EndUpdate(object? state) => UpdateCounter.Release(state);

    public bool Updating => UpdateCounter.Busy;

    private void QueueEvent(object sender, Delegate handler, EventArgs e) => QueueEvent(sender, handler, e, null);

    /// <summary>
    /// Merges events per handler: a second event for a handler already queued adds no new entry.
    /// The first sender and callback are kept. When the queued args are ShapeEventArgs, the new
    /// args are merged with +, so adding shape A and then shape B gives one entry covering A and B.
    /// For other args types the first args win.
    /// </summary>
    private void QueueEvent(object sender, Delegate handler, EventArgs e, Delegate? callBack)
    {
        var queued = events.Find(de => de.Handler == handler);
        if (queued == null)
        {
            events.Add(new DelayedEvent
            {
                Sender = sender,
                Handler = handler,
                Args = e,
                Callback = callBack
            });
        }
        else if (queued.Args is ShapeEventArgs sea)
        {
            // Merges shape lists so that one replayed event covers every shape changed during the
            // update.
            queued.Args = sea + (e as ShapeEventArgs);
        }
    }

    /// <summary>
    /// Replays in the order handlers were first queued; a null sender falls back to this slide.
    /// </summary>
    private void RaiseEvents()
    {
        foreach (var de in events)
        {
            de.Handler.DynamicInvoke(de.Sender ?? this, de.Args);
            // The callback gets the DelayedEvent as sender, not the slide, and it runs after its
            // handler.
            de.Callback?.DynamicInvoke(de, de.Args);
        }
    }

    #endregion

    #region Event Firing

    protected void FireEvent(object eventId, EventArgs e) => FireEvent(eventId, e, null);

    /// <summary>
    /// Looks up the handler by event key in Events; when nobody has subscribed, nothing fires and
    /// the callback is not queued either.
    /// </summary>
    protected void FireEvent(object eventId, EventArgs e, EventHandler? callBack)
    {
        var handler = Events[eventId];
        if (handler != null) FireEvent(this, handler, e, callBack);
    }

    protected internal void FireEvent(object sender, Delegate handler, EventArgs e) => FireEvent(sender, handler, e, null);

    /// <summary>
    /// Outside an update the handler is called at once and callBack is not invoked; callBack runs
    /// only for queued events, on replay. NotifyShapeMoved handles this by calling its callback
    /// itself.
    /// </summary>
    public void FireEvent(object sender, Delegate handler, EventArgs e, EventHandler? callBack)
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

    #endregion

    #region Protected Methods

    public virtual IImageContext? StageContext => default;

    /// <summary>
    /// Clears the thumbnail, tells each shape and then the project that the background changed, and
    /// marks the slide dirty.
    /// </summary>
    protected void InvalidateBackground()
    {
        ClearThumbnail(false);

        if (Project is not null)
        {
            foreach (var shape in Shapes.AsReadOnly())
            {
                shape.OnSlideBackgroundChanged(System.EventArgs.Empty);
            }
             Project.NotifySlideBackgroundChanged(this);               
        }
        MakeDirty(true);
    }

    #endregion

    #region Event ShapeAdding

    public event ShapeEventHandler? ShapeAdding
    {
        add { Events.AddHandler(EventShapeAdding, value); }
        remove { Events.RemoveHandler(EventShapeAdding, value); }
    }

    /// <summary>
    /// Skipped while shapes are being pasted.
    /// </summary>
    public void NotifyShapeAdding(IReadOnlyList<IShape> shapes)
    {
        if (ShapePasting) return;
        ShapeEventArgs e = new(shapes);
        OnShapeAdding(e);
    }

    /// <summary>
    /// The slide's own event may be queued during an update, but the project is told at once.
    /// </summary>
    public virtual void OnShapeAdding(ShapeEventArgs e)
    {
        if (ShapePasting)
        {
            return;
        }

        FireEvent(EventShapeAdding, e);

        Project?.OnShapeAdding(e);
    }

    #endregion

    #region Event ShapeAdded

    public event ShapeEventHandler? ShapeAdded
    {
        add { Events.AddHandler(EventShapeAdded, value); }
        remove { Events.RemoveHandler(EventShapeAdded, value); }
    }

    /// <summary>
    /// Skipped while shapes are being pasted.
    /// </summary>
    public void NotifyShapeAdded(IReadOnlyList<IShape> shapes)
    {
        if (ShapePasting) return;
        ShapeEventArgs e = new(shapes);
        OnShapeAdded(e);
    }

    /// <summary>
    /// Also skipped during pasting. It fires the slide event, tells the project, then sends a
    /// ShapeAdded message to the application dispatcher; the project call and the message are not
    /// deferred by BeginUpdate.
    /// </summary>
    public virtual void OnShapeAdded(ShapeEventArgs e)
    {
        if (ShapePasting)
        {
            return;
        }

        FireEvent(EventShapeAdded, e);

        if (Project is not null)
        {
            Project.OnShapeAdded(e);
        }

        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.ShapeAdded(this, e.Shapes));
    }

    #endregion

    #region Event ShapeRemoving

    public event ShapeEventHandler? ShapeRemoving
    {
        add { Events.AddHandler(EventShapeRemoving, value); }
        remove { Events.RemoveHandler(EventShapeRemoving, value); }
    }

    /// <summary>
    /// Skipped while shapes are being deleted, matching the pasting check used for additions.
    /// </summary>
    public void NotifyShapeRemoving(IReadOnlyList<IShape> shapes)
    {
        if (ShapeDeleting) return;
        ShapeEventArgs e = new(shapes);
        OnShapeRemoving(e);
    }

    /// <summary>
    /// Checks ShapeDeleting again for callers that bypass NotifyShapeRemoving.
    /// </summary>
    public virtual void OnShapeRemoving(ShapeEventArgs e)
    {
        if (ShapeDeleting)
        {
            return;
        }

        FireEvent(EventShapeRemoving, e);

        Project?.OnShapeRemoving(e);
    }

    #endregion

    #region Event ShapeRemoved

    public event ShapeEventHandler? ShapeRemoved
    {
        add { Events.AddHandler(EventShapeRemoved, value); }
        remove { Events.RemoveHandler(EventShapeRemoved, value); }
    }

    public void NotifyShapeRemoved(IReadOnlyList<IShape> shapes)
    {
        if (ShapeDeleting) return;
        ShapeEventArgs e = new(shapes);
        OnShapeRemoved(e);
    }

    public virtual void OnShapeRemoved(ShapeEventArgs e)
    {
        if (ShapeDeleting)
        {
            return;
        }

        FireEvent(EventShapeRemoved, e);

        Project?.OnShapeRemoved(e);
    }

    #endregion

    #region Event ShapeZOrderChanging

    public event ShapeEventHandler? ShapeZOrderChanging
    {
        add { Events.AddHandler(EventShapeZOrderChanging, value); }
        remove { Events.RemoveHandler(EventShapeZOrderChanging, value); }
    }

    /// <summary>
    /// Unlike the add and remove notifications, z-order changes are not suppressed by pasting or
    /// deleting.
    /// </summary>
    public void NotifyShapeZOrderChanging(IReadOnlyList<IShape> shapes)
    {
        ShapeEventArgs e = new(shapes);
        OnShapeZOrderChanging(e);
    }

    public virtual void OnShapeZOrderChanging(ShapeEventArgs e)
    {
        FireEvent(EventShapeZOrderChanging, e);
    }

    #endregion

    #region Event ShapeZOrderChanged

    public event ShapeEventHandler? ShapeZOrderChanged
    {
        add { Events.AddHandler(EventShapeZOrderChanged, value); }
        remove { Events.RemoveHandler(EventShapeZOrderChanged, value); }
    }

    public void NotifyShapeZOrderChanged(IReadOnlyList<IShape> shapes)
    {
        ShapeEventArgs e = new(shapes);
        OnShapeZOrderChanged(e);
    }

    /// <summary>
    /// Dispatches a ZOrderChanged message for the same shapes after the slide event.
    /// </summary>
    public virtual void OnShapeZOrderChanged(ShapeEventArgs e)
    {
        FireEvent(EventShapeZOrderChanged, e);

        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.ZOrderChanged(e.Shapes));
    }

    #endregion

    #region Guid Management

    /// <summary>
    /// Remaps GUIDs on the slide, its layout reference, its triggers and each shape. A changed
    /// layout GUID also clears the cached layout.
    /// </summary>
    public override void UpdateGuids(GuidChangedEventArgs e)
    {
        base.UpdateGuids(e);

        if (layoutguid == e.OldGuid)
        {
            layoutguid = e.NewGuid;
            ClearLayout();
        }

        // Reading Triggers here creates the trigger collection and its defaults if they do not
        // exist yet.
        Triggers.UpdateGuids(e);

        if (Shapes is not null)
        {
            foreach (var shape in Shapes)
            {
                shape.UpdateGuids(e);
            }
        }
    }

    #endregion

    #region Triggers

    /// <summary>
    /// Gets a value indicating whether this instance has triggers.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance has triggers; otherwise, <c>false</c>.
    /// </value>
    public bool HasTriggers => Triggers.Count > 0;

    /// <summary>
    /// Returns a list of the Triggers associated with this slide.
    /// </summary>
    public ITriggerCollection Triggers
    {
        // The field is assigned before AddDefaultTriggers runs, so any read of Triggers inside it
        // returns this collection instead of creating another.
        get
        {
            if (triggers == null)
            {
                triggers = new TriggerCollection(this);
                AddDefaultTriggers();
            }

            return triggers;
        }
    }

    public Guid StateAssociationGuid
    {
        get => stateassociationguid;
        set => stateassociationguid = value;
    }

    #endregion

    #region Owner

    /// <summary>
    /// Decrements asset usage counts while the slide is still attached, so Assets still resolves
    /// through the old project.
    /// </summary>
    protected override void OnOwnerChanging(OwnerChangeEventArgs e)
    {
        base.OnOwnerChanging(e);

        //decrement usage counts
        if(Assets is not null)
        {
             new AssetUsageCountCalculator().DecrementUsageCountsForAssetUser(this);
        }
    }

    /// <summary>
    /// After the owner changes, the slide caches the new collection, counts its assets under the
    /// new owner unless it was detached, drops thumbnail providers when it has no owner, and
    /// broadcasts the change unless it was detached or is being disposed.
    /// </summary>
    protected override void OnOwnerChanged(OwnerChangeEventArgs e)
    {
        base.OnOwnerChanged(e);

        // The cached collection follows the owner. After a detach, Slides returns null.
        slides = Owner as ISlideCollection;

        if(e.Reason != OwnerChangeReason.Detached && Owner is not null)
        {
            //increment usage counts
            if (Assets is not null)
            {
                new AssetUsageCountCalculator().IncrementUsageCountsForAssetUser(this);
            }
        }

        if (Owner is null)
        {
            ClearThumbnailProvidersCore();
        }

        if(e.Reason != OwnerChangeReason.Detached && !this.IsDisposing)
        {
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.OwnerChanged(this));
        }
    }

    #region Service

    public override ITimelineService Service => ProjectFile.TimelineService;

    #endregion

    #endregion

    #region Slides

    /// <value>The slides.</value>
    public ISlideCollection? Slides
    {
        get => slides;
        // Setting Slides changes Owner; the cache is then refreshed by OnOwnerChanged.
        set => Owner = value;
    }

    /// <summary>
    /// Returns the slide that the shape should notify for visibility
    /// purposes. This is usually the topmost slide this shape is a layer of.
    /// </summary>
    /// <value>The top level slide.</value>
    public virtual ISlideBase ActiveSlide => this;

    /// <inheritdoc />
    ISlideBase ISlideBase.ActiveSlide => ActiveSlide;

    /// <value>
    /// 	<c>true</c> if this instance is a layer; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsLayer => !Equals(this, RootSlide);

    /// <summary>
    /// Gets the project.
    /// </summary>
    /// <value>The project.</value>
    public virtual IProject? Project => Slides is not null ? Slides.Project : ProjectProvider.Current;

    /// <summary>
    /// If the slide type (such as label / glossary etc) should have the option to hide or display the backgounr graphics.
    /// </summary>
    public virtual bool CanHideBackgroundGraphics => true;

    /// <summary>
    /// Whether or not to hide background graphics on the slide.
    /// </summary>
    public bool HideBackgroundGraphics
    {
        get => hidebackgroundgraphics;
        set
        {
            // Setting the current value does nothing: no dirty mark, thumbnail clear or project
            // notice.
            if (HideBackgroundGraphics == value)
            {
                return;
            }

            // This setter does not raise HideBackgroundShapesChanged;
            // OnHideBackgroundShapesChanged must be called separately.
            hidebackgroundgraphics = value;

            MakeDirty(true);
            ClearThumbnail(false);

            if (Project is not null)
            {
                Project.NotifySlideBackgroundChanged(this);
            }
        }
    }

    #endregion

    #region HideBackgroundGraphicsChanged

    public event EventHandler? HideBackgroundShapesChanged
    {
        add { Events.AddHandler(EventHideBackgroundShapesChanged, value); }
        remove { Events.RemoveHandler(EventHideBackgroundShapesChanged, value); }
    }

    /// <param name="e"></param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public virtual void OnHideBackgroundShapesChanged(EventArgs<bool> e)
    {
        // A true value maps to Hide and a false value to Show on slides that control a background
        // time manager, before subscribers are called.
        if (this is ITimeManagerController tmController)
        {
            tmController.BackgroundTimeManagerVisibility = e.Value ? BackgroundTimeManagerVisibilityState.Hide : BackgroundTimeManagerVisibilityState.Show;
        }
        EventHandler? handler = (EventHandler?)Events[EventHideBackgroundShapesChanged];
        if (handler != null)
        {
            handler(this, e);
        }
    }

    #endregion

    /// <summary>
    /// Slides use SlideTimingProperties; the XElement overload builds them from serialized data.
    /// </summary>
    protected override TimeManagerTimingProperties CreateTimingProperties()
    {
        return new SlideTimingProperties();
    }

    protected override TimeManagerTimingProperties CreateTimingProperties(XElement xelement, IXContext context)
    {
        return new SlideTimingProperties(xelement, context);
    }
    #region Special access methods

    /// <summary>
    /// Returns a new list with the slide's triggers first, then each shape's triggers in shape
    /// order.
    /// </summary>
    public virtual IEnumerable<ITriggerBase> GetAllTriggers()
    {
        var list = new List<ITriggerBase>(Triggers);
        foreach (var shape in Shapes)
        {
            list.AddRange(shape.Triggers);
        }

        return list;
    }

    /// <summary>
    /// Items are appended per shape without removing duplicates, so a variable used twice appears
    /// twice.
    /// </summary>
    public virtual IList<VariableReferenceItem> GetVariablesUsed()
    {
        var list = new List<VariableReferenceItem>(Triggers.GetVariablesUsed());
        foreach (var shape in Shapes)
        {
            list.AddRange(shape.GetVariablesUsed());
        }

        return list;
    }

    public virtual bool IsTopLevel => false;

    #endregion

    /// <summary>
    /// An object used to store state that we need to know about during project loading or processing.
    /// </summary>
    public object Context
    {
        get => context;
        set => context = value;
    }

    #region Assets

    /// <summary>
    ///     The assets of the project, or of the theme when there is no project.
    /// </summary>
    public virtual IAssets? Assets
    {
        // Uses the project's assets first, then the theme's, and null when the slide has neither.
        get
        {
            if (Project is not null) return Project.Assets;
            if (Theme is not null) return Theme.Assets;
            return default;
        }
    }

    /// <summary>
    /// Checks if the slide is currently using the asset
    /// </summary>
    /// <param name="assetGuid"></param>
    /// <returns></returns>
    public virtual bool AssetIsDirty(Guid assetGuid)
    {
        // Stops at the first shape that reports the asset; a slide with no shapes returns false.
        bool isAssetAttached = false;

        foreach (var shape in Shapes)
        {      
            if (shape.AssetIsDirty(assetGuid))
            {
                isAssetAttached = true;
                break;
            }
        }

        return isAssetAttached;
    }

    public virtual void UpdateForAsset(Guid assetGuid)
    {
        foreach (var shape in Shapes)
        {
            shape.UpdateForAsset(assetGuid);
        }
    }

    /// <summary>
    /// Goes through the appearance field, so this step is skipped when it is null or is not an
    /// IAssetUser; shapes are always visited.
    /// </summary>
    public virtual void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        (appearance as IAssetUser)?.ReplaceAsset(replacementAssetInfo);

        foreach (var shape in Shapes)
        {
            shape.ReplaceAsset(replacementAssetInfo);
        }
    }

    public virtual void AddAssetReference(IAssetUsageCalculator calculator)
    { 
        (appearance as IAssetUser)?.AddAssetReference(calculator);

        foreach (var shape in Shapes)
        {
            shape.AddAssetReference(calculator);
        }
    }

    public Guid AssetLibraryAssetGuid => Appearance.AssetLibraryAssetGuid;

    #endregion

    #region External Manifest

    public virtual System.Collections.Generic.ISet<string> ManifestFeatureNames
    {
        get
        {
            // Collects names from shapes that carry manifest data and from the triggers, plus, for
            // a root slide, the names of every sub-slide; the HashSet removes duplicates.
            var featureNames = Shapes.OfType<IManifestFeatureData>().Concat(Triggers).SelectMany(data => data.ManifestFeatureNames);
            var subSlideManifestFeatures = this is ISlide rootSlide ? rootSlide.SubSlides.SelectMany(subSlide => ((ISlideBase)subSlide).ManifestFeatureNames) : Enumerable.Empty<string>();

            var set = new HashSet<string>(featureNames.Concat(subSlideManifestFeatures));

            if (resetModeInheritable.HasValue && resetModeInheritable.Value != default(ResetMode))
            {
                set.Add(ManifestFeatures.FeedbackMasterProperties.FeatureName);
            }
            if (this.IssueData.HasSuppressedIssues)
            {
                set.Add(ManifestFeatures.SuppressedAccessibilityIssues.FeatureName);
            }

            return set;
        }
    }

    public IssueData IssueData => this.issueData ?? (this.issueData = new IssueData());

    #endregion

    #region Shapes Management

    #region Accessible Properties

    /// <summary>
    /// Any shape that is not a placeholder counts as visible whatever its own visibility; a
    /// placeholder counts only when its appearance is visible. Example: one hidden placeholder
    /// gives false, while adding any ordinary shape gives true.
    /// </summary>
    public virtual bool HasVisibleShapes
    {
        get
        {
            foreach (var shape in Shapes)
            {
                if (shape is not IPlaceholder || shape.Appearance.Visible)
                {
                    return true;
                }
            }
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Passes selection changes straight to the project; no slide-level event is raised.
    /// </summary>
    protected virtual void OnSelectionChanged(LayerSelectionEventArgs e)
    {
        Project?.NotifyShapeSelected(this, e);
    }

    #endregion

    #region TriggerChanged

    public event ShapeEventHandler? TriggerChanged
    {
        add { Events.AddHandler(EventTriggerChanged, value); }
        remove { Events.RemoveHandler(EventTriggerChanged, value); }
    }

    protected virtual void OnTriggerChanged(ShapeEventArgs e)
    {
        FireEvent(EventTriggerChanged, e);
    }

    #endregion

    #region EventShapeHighlighted

    public event ShapeEventHandler? ShapeHighlighted
    {
        add { Events.AddHandler(EventShapeHighlighted, value); }
        remove { Events.RemoveHandler(EventShapeHighlighted, value); }
    }

    protected void OnShapeHighlighted(ShapeEventArgs e)
    {
        FireEvent(EventShapeHighlighted, e);
    }

    #endregion

    #region OnChanged

    protected virtual void OnChanged(System.EventArgs e)
    {
        MakeDirty();
    }

    public void NotifyChanged() => OnChanged(System.EventArgs.Empty);


    /// <summary>
    /// Notified when the selection changes.
    /// </summary>
    /// <param name="e">The e.</param>
    public void NotifySelectionChanged(LayerSelectionEventArgs e) => OnSelectionChanged(e);

    /// <summary>
    /// Wraps the single shape in a list for the event, then marks the project dirty with false.
    /// </summary>
    public void NotifyTriggerChanged(IShape shape)
    {
        OnTriggerChanged(new ShapeEventArgs(new List<IShape> { shape })); 
        Project?.MakeDirty(false);
    }

    #endregion

    /// <summary>
    /// Returns distinct non-empty group ids in first-seen order, for example "a", "b", "a" gives
    /// "a", "b".
    /// </summary>
    public IList<string> GetGroupIds()
    {
        var itm = new List<string>();
        foreach (var shape in Shapes)
        {
            var id = shape.GroupId;
            if (!string.IsNullOrEmpty(id))
            {
                if (!itm.Contains(id))
                {
                    itm.Add(id);
                }
            }
        }
        return itm;
    }

    /// <summary>
    /// Uses ordinary string equality, so a null groupId matches shapes whose GroupId is null. With
    /// allowHidden false, only shapes whose CanPublish is true are kept.
    /// </summary>
    public IList<IShape> GetShapesByGroupId(string? groupId, bool allowHidden = true)
    {
        var itm = new List<IShape>();
        foreach (var shape in Shapes)
        {
            if (shape.GroupId == groupId)
            {
                if (allowHidden || shape.CanPublish)
                {
                    itm.Add(shape);
                }

            }
        }
        return itm;
    }

    /// <summary>
    /// Like GetShapesByGroupId with allowHidden false, but it also leaves out shapes that are
    /// grouped.
    /// </summary>
    public IList<IShape> GetPublishableShapesByGroupId(string? groupId)
    {
        var itm = new List<IShape>();
        foreach (var shape in Shapes)
        {
            if (shape.GroupId == groupId && shape.CanPublish && !shape.IsGrouped)
            {
                itm.Add(shape);
            }
        }
        return itm;
    }

    #region Start Depth

    /// <summary>
    ///     Gets the starting depth for shapes created on this slide.
    /// </summary>
    public virtual int StartingDepth => 100;

    #endregion

    #region Duration

    /// <summary>
    /// Duration is another name for TotalDuration in both directions.
    /// </summary>
    public override int Duration
    {
        get { return TotalDuration; }

        set { TotalDuration = value; }
    }

    #endregion

    #region Focus

    public override bool Focused
    {
        get { return _focused; }

        set
        {
            // Focus handlers run only when the value actually changes.
            if (_focused != value)
            {
                _focused = value;

                if (_focused)
                {
                    OnGotFocus(EventArgs.Empty);
                }
                else
                {
                    OnLostFocus(EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Attaches shape events before telling each shape it has focus.
    /// </summary>
    protected virtual void OnGotFocus(EventArgs e)
    {
        AttachShapesEvents();

        foreach (var o in Shapes.AsReadOnly())
        {
            if (o is IFocus f)
            {
                f.OnGotFocus();
            }
        }
    }

    /// <summary>
    /// Clears caches first, then detaches shape events, then tells each shape it lost focus.
    /// </summary>
    protected virtual void OnLostFocus(EventArgs e)
    {
        ClearCache();

        DetachShapesEvents();

        foreach (var o in Shapes.AsReadOnly())
        {
            if (o is IFocus f)
            {
                f.OnLostFocus();
            }
        }
    }

    #endregion

    #region Cache Management

    public virtual void ClearCache()
    {
        // Checks the field so that nothing runs when no appearance object has been set.
        if (appearance is not null)
        {
            Appearance.ClearCache();
        }

        foreach (var shape in Shapes)
        {
            shape.ClearCache();
        }
    }

    #endregion

    /// <summary>
    /// Clears cache.
    /// </summary>
    public void ReleaseResources() => ClearCache();

    #region Combined Results Handling

    public virtual bool IsCombinedResultsSlide()
    {
        return false;
    }

    public virtual IEnumerable<Guid> GetCombinedResultSlideGuids()
    {
        return Enumerable.Empty<Guid>();
    }


    #endregion

    #region Event ShapeMoved

    public event ShapeMoveEventHandler? ShapeMoved
    {
        add { Events.AddHandler(EventShapeMoved, value); }
        remove { Events.RemoveHandler(EventShapeMoved, value); }
    }

    /// <param name="e"></param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnShapeMoved(ShapeMoveEventArgs e)
    {
        // The callback passed here runs only when the event is queued during an update; see
        // FireEvent.
        FireEvent(EventShapeMoved, e, ShapeMovedCallback);
    }

    /// <summary>
    /// Needs a project on the slide but reports the move to ProjectFile.Current.
    /// </summary>
    private void ShapeMovedCallback(object? sender, EventArgs e)
    {
        if (Project is not null)
        {
            if (e is ShapeMoveEventArgs sme)
            {
                ProjectFile.Current?.OnShapeMoved(sme);
            }
        }
    }

    /// <summary>
    /// Fires ShapeMoved to subscribers. When there is a project and no update is in progress, it
    /// also calls ShapeMovedCallback directly, because the immediate FireEvent path skips
    /// callbacks. Inside an update the callback is queued with the event, but only when there is a
    /// subscriber.
    /// </summary>
    public void NotifyShapeMoved(IReadOnlyList<IShape> shapes, MoveReason moveReason)
    {
        var e = new ShapeMoveEventArgs(shapes, moveReason);
        OnShapeMoved(e);

        if (Project is not null)
        {
            if (!Updating)
            {
                ShapeMovedCallback(this, e);
            }

            //we don't make it dirty while we are moving a selection
            if(Shapes.Layers.IsDragging is false)
            {
                // Marking dirty is skipped while a drag is in progress.
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Notification for single shape that moved
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="moveReason"></param>
    public void NotifyShapeMoved(IShape shape, MoveReason moveReason) => NotifyShapeMoved(new List<IShape> { shape }.AsReadOnly(), moveReason);

    #endregion

    #region Event SizeChanged

    public event EventHandler? SizeChanged
    {
        add { Events.AddHandler(EventSizeChanged, value); }
        remove { Events.RemoveHandler(EventSizeChanged, value); }
    }

    /// <param name="e"></param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnSizeChanged(EventArgs e)
    {
        // Each shape gets the new size before subscribers run, so handlers see shapes already
        // updated.
        foreach (var shape in Shapes)
        {
            shape.UpdateSlideSize(Size);
        }

        if (Events[EventSizeChanged] is EventHandler handler)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Raises the size change and then marks the slide dirty.
    /// </summary>
    public void NotifySizeChanged()
    {
        OnSizeChanged(System.EventArgs.Empty);
        MakeDirty();
    }

    #endregion

    #region Name Changed

    public event EventHandler? NameChanged
    {
        add { Events.AddHandler(EventNameChanged, value); }
        remove { Events.RemoveHandler(EventNameChanged, value); }
    }
    #endregion

}
