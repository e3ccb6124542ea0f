/*
 * Part of the Shape class that raises its change notifications, runs live previews, resolves
 * layout placeholders and fills in publish-time player objects. Most events keep their handlers in
 * the shared Events collection under a per-event key. Each public Notify method builds the
 * arguments and calls an overridable On method, which raises the event through FireEvent. A live
 * preview snapshots the shape once on the outermost BeginLivePreview and restores that snapshot
 * when the matching EndLivePreview brings the nesting count back to zero. The Placeholder property
 * caches its lookup and throws it away when the placeholder no longer belongs to the current
 * slide's layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using Zaldaren;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design;

public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider,
    ISerializable, IAssetReferenceDataSource, ITrigger, IResizeable, IResizeableProvider, IAccessibleShape,
    IShape, IAssetUser,
    ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider,
    IIssueProviders, IShapePrivateData, IDeserializationComplete, ITriggerBranching,
    ITranslationNode, IAiSubInput, IRequireUpdatesAfterCopy
{
    #region Events

    /// <summary>
    /// Occurs just prior to painting the shape.
    /// </summary>
    public event EventHandler Painting
    {
        // Handlers are kept in the shared Events collection under the EventPainting key. The other
        // events below follow the same pattern with their own keys, except Rotated, which uses a
        // plain field.
        add => Events.AddHandler(EventPainting, value);
        remove => Events.RemoveHandler(EventPainting, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnPainting(EventArgs e)
    {
        // An override that does not call this base method stops Painting subscribers from being
        // notified.
        FireEvent(EventPainting, e);
    }

    public void NotifyPainting()
    {
        // Painting is raised with empty arguments, so handlers get no paint context, only the
        // timing.
        OnPainting(EventArgs.Empty);
    }

    /// <summary>
    /// Occurs just after the shape is painted.
    /// </summary>
    public event EventHandler Painted
    {
        add => Events.AddHandler(EventPainted, value);
        remove => Events.RemoveHandler(EventPainted, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnPainted(EventArgs e)
    {
        FireEvent(EventPainted, e);
    }

    public void NotifyPainted()
    {
        // Together with NotifyPainting, this brackets a paint of the shape for outside callers.
        OnPainted(EventArgs.Empty);
    }

    /// <summary>
    /// Occurs when the shapes is performing layout operations against children.
    /// </summary>
    public event EventHandler Layout
    {
        add => Events.AddHandler(EventLayout, value);
        remove => Events.RemoveHandler(EventLayout, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnLayout(LayoutEngineEventArgs e)
    {
        // Subscribers run before the layout engine does, so they see the children as they were
        // before this layout pass.
        FireEvent(EventLayout, e);
        LayoutEngine.Layout(this, e);
    }

    public event EventHandler ThumbnailChanged
    {
        add => Events.AddHandler(EventThumbnailChanged, value);
        remove => Events.RemoveHandler(EventThumbnailChanged, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnThumbnailChanged(EventArgs e)
    {
        FireEvent(EventThumbnailChanged, e);
    }

    internal void NotifyThumbnailChanged()
    {
        // The flag is set before any handler runs, so it stays set even if a handler throws.
        thumbnailchangedcalled = true;
        OnThumbnailChanged(EventArgs.Empty);
    }

    public event EventHandler LocationChanging
    {
        add => Events.AddHandler(EventLocationChanging, value);
        remove => Events.RemoveHandler(EventLocationChanging, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnLocationChanging(EventArgs e)
    {
        FireEvent(EventLocationChanging, e);
    }

    protected internal void NotifyLocationChanging()
    {
        OnLocationChanging(EventArgs.Empty);
    }

    public event EventHandler LocationChanged
    {
        add => Events.AddHandler(EventLocationChanged, value);
        remove => Events.RemoveHandler(EventLocationChanged, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnLocationChanged(LocationEventArgs e)
    {
        FireEvent(EventLocationChanged, e);
    }

    public void NotifyLocationChanged(RectangleF oldLocation, RectangleF newLocation)
    {
        // Handlers get both rectangles, so they can compare the old bounds with the new ones.
        OnLocationChanged(new LocationEventArgs(oldLocation, newLocation));
    }

    public event ShapeRestoredEventHandler Restored
    {
        add => Events.AddHandler(EventRestored, value);
        remove => Events.RemoveHandler(EventRestored, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnRestored(ShapeRestoredEventArgs e)
    {
        FireEvent(EventRestored, e);
    }

    public event EventHandler Moved
    {
        add => Events.AddHandler(EventMoved, value);
        remove => Events.RemoveHandler(EventMoved, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnMoved(EventArgs e)
    {
        FireEvent(EventMoved, e);
    }

    public void NotifyMoved()
    {
        OnMoved(EventArgs.Empty);
        // The repaint is requested after the Moved handlers have run, and it happens whether or
        // not anyone subscribed.
        Invalidate();
    }

    public event ShapeEventHandler ChildAdded
    {
        add => Events.AddHandler(EventChildAdded, value);
        remove => Events.RemoveHandler(EventChildAdded, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnChildAdded(ShapeEventArgs e)
    {
        // Child z-order is refreshed before handlers run, so they see the updated stacking.
        UpdateChildZOrder();
        FireEvent(EventChildAdded, e);
    }

    public void NotifyChildAdded(System.Collections.Generic.IReadOnlyList<IShape> children)
    {
        OnChildAdded(new ShapeEventArgs(children));
    }

    public void NotifyChildAdded(IShape child)
    {
        // A single child is wrapped in a one-element read-only list, so handlers always receive a
        // list.
        NotifyChildAdded(new List<IShape> { child }.AsReadOnly());
    }

    public event ShapeEventHandler ChildRemoved
    {
        add => Events.AddHandler(EventChildRemoved, value);
        remove => Events.RemoveHandler(EventChildRemoved, value);
    }

    protected virtual void OnChildRemoved(ShapeEventArgs e)
    {
        UpdateChildZOrder();
        FireEvent(EventChildRemoved, e);
    }

    public void NotifyChildRemoved(System.Collections.Generic.IReadOnlyList<IShape> children)
    {
        OnChildRemoved(new ShapeEventArgs(children));
    }

    public void NotifyChildRemoved(IShape child)
    {
        NotifyChildRemoved(new List<IShape> { child }.AsReadOnly());
    }


    public event ShapeMoveEventHandler ChildMoved
    {
        add => Events.AddHandler(EventChildMoved, value);
        remove => Events.RemoveHandler(EventChildMoved, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnChildMoved(ShapeMoveEventArgs e)
    {
        // Unlike add and remove, a child move also triggers a layout pass, and it does so before
        // subscribers are notified.
        UpdateChildZOrder();
        PerformLayout();
        FireEvent(EventChildMoved, e);
    }

    public void NotifyChildMoved(System.Collections.Generic.IReadOnlyList<IShape> children, MoveReason moveReason)
    {
        OnChildMoved(new ShapeMoveEventArgs(children, moveReason));
    }

    public void NotifyChildMoved(IShape child, MoveReason moveReason)
    {
        NotifyChildMoved(new List<IShape> { child }.AsReadOnly(), moveReason);
    }

    /// <summary>
    /// A field-like event with no overridable On method, so subclasses cannot intercept it the way
    /// they can the others.
    /// </summary>
    public event EventHandler Rotated;

    protected internal void NotifyRotated()
    {
        // The null-conditional call makes this a no-op when nobody has subscribed.
        Rotated?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler AssetChanged
    {
        add => Events.AddHandler(EventAssetChanged, value);
        remove => Events.RemoveHandler(EventAssetChanged, value);
    }

    protected virtual void OnAssetChanged(EventArgs e)
    {
        FireEvent(EventAssetChanged, e);
    }

    public void NotifyAssetChanged()
    {
        OnAssetChanged(EventArgs.Empty);
        // Only shapes that support culture-specific media and that sit in a time layer make their
        // layer report an accessible-name change. This happens after the AssetChanged handlers
        // have run.
        if (SupportsCultureSpecificMedia && HasTimeLayerContext)
        {
            TimeLayerContext.Layer.NotifyAccessibleNameChanged();
        }
    }

    public event EventHandler EditingContextStateChanging
    {
        add => Events.AddHandler(EventEditingContextStateChanging, value);
        remove => Events.RemoveHandler(EventEditingContextStateChanging, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnEditingContextStateChanging(EventArgs e)
    {
        FireEvent(EventEditingContextStateChanging, e);
    }

    protected internal void NotifyEditingContextStateChanging()
    {
        OnEditingContextStateChanging(EventArgs.Empty);
    }

    public event EventHandler EditingContextStateChanged
    {
        add => Events.AddHandler(EventEditingContextStateChanged, value);
        remove => Events.RemoveHandler(EventEditingContextStateChanged, value);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnEditingContextStateChanged(EventArgs e)
    {
        FireEvent(EventEditingContextStateChanged, e);
    }

    protected internal void NotifyEditingContextStateChanged()
    {
        OnEditingContextStateChanged(EventArgs.Empty);
    }

    #endregion

    #region Shape Members

    /// <summary>
    /// Called when live previewing has started. 
    /// </summary>
    public virtual void OnBeginLivePreview()
    {
        Appearance.BeginLivePreview();
    }

    /// <summary>
    /// called when live previewing has ended. 
    /// </summary>
    public virtual void OnEndLivePreview()
    {
        // Appearance preview ends first. The shape is then marked dirty while thumbnail updates
        // are suspended, and the finally block makes sure the suspension is lifted even if
        // MakeDirty throws.
        Appearance.EndLivePreview();
        SuspendThumbnailUpdate();
        try
        {
            MakeDirty(true);
        }
        finally
        {
            ResumeThumbnailUpdate(false, true);
        }
    }

    /// <summary>
    /// Updates shape without marking shape as dirty. Be sure to call EndLivePreview if any changes are made. 
    /// </summary>
    public virtual void BeginLivePreview()
    {
        // The snapshot is taken only on the outermost call. For example, Begin then Begin leaves
        // the count at 2 with a single Save.
        if (livepreviewcount == 0)
        {
            livestate = Save();
        }

        Interlocked.Increment(ref livepreviewcount);
    }

    /// <summary>
    /// Updates UI so changes can be shown. 
    /// </summary>
    public virtual void EndLivePreview()
    {
        // Decrement returns the new count, which is what decides between the clamp and the restore
        // below.
        var lpc = Interlocked.Decrement(ref livepreviewcount);
        // An End without a matching Begin drives the count negative. For example, from 0 it goes
        // to -1, is reset to 0, and nothing is restored.
        if (lpc < 0)
        {
            livepreviewcount = 0;
            return;
        }

        // When the last nested preview ends, the shape goes back to the saved state, which undoes
        // the preview changes. The snapshot is then disposed and cleared, so a later Begin saves a
        // fresh one.
        if (lpc == 0 && livestate != null)
        {
            Restore(livestate);
            livestate.Dispose();
            livestate = null;
        }
    }

    /// <summary>
    /// True if shape is being live previewed. 
    /// </summary>
    public bool LivePreviewing
    {
        // && binds tighter than ||, so a null Appearance counts as not previewing, and a positive
        // count alone is enough.
        get => livepreviewcount > 0 || Appearance != null && Appearance.LivePreviewing;
    }

    public virtual IPlaceholder FindPlaceholder()
    {
        // A state shape on a shape-state slide takes its placeholder from the owning shape rather
        // than from its own parent chain.
        if (Slide is IShapeState state && state.Shape != null && IsStateShape)
        {
            var basePlaceholder = state.Shape.FindPlaceholder();


            // If that placeholder is itself a shape with states, the shape shown in its default
            // state is preferred, provided it is a placeholder.
            if (basePlaceholder is IShape shape && shape.HasStates)
            {
                if (shape.GetDefaultState().ShapeOnState is IPlaceholder statePlaceHolder)
                    return statePlaceHolder;
            }

            return basePlaceholder;
        }

        var p = Placeholder;
        // The shape's own placeholder wins. A top-level shape with none returns null without
        // walking further.
        if (p != null || Parent == null)
            return p;
        // Walks up the ancestors and returns the first placeholder found, or null once the root is
        // passed.
        for (var parent = Parent; parent != null; parent = parent.Parent)
        {
            p = parent.Placeholder;
            if (p != null)
                return p;
        }

        return null;
    }

    protected virtual IPlaceholder GetDefaultPlaceholder()
    {
        IPlaceholder ph = null;
        if (PlaceholderType != PlaceholderType.None)
        {
            // The subtype lookup runs first, and only when a subtype is set.
            if (!string.IsNullOrEmpty(PlaceHolderSubType))
            {
                ph = Slide.Layout.GetPlaceholder(PlaceholderType, PlaceHolderSubType);
            }

            if (ph == null)
            {
                // The type-only fallback is skipped only for a Date placeholder with a subtype.
                // For example, a Date with an unmatched subtype stays null, while a Body with an
                // unmatched subtype falls back to the Body lookup.
                if (string.IsNullOrEmpty(PlaceHolderSubType) || PlaceholderType != PlaceholderType.Date)
                {
                    ph = Slide.Layout.GetPlaceholder(PlaceholderType);
                }
            }
        }

        return ph;
    }

    public IPlaceholder GetPlaceholder(bool includeMaster = false)
    {
        IPlaceholder ph = null;
        // A lookup happens only when the slide has a layout and is not that layout itself, so
        // shapes on a layout resolve nothing here.
        if (Slide is { Layout: not null } && Slide.Layout != Slide)
        {
            // A stored Guid match takes priority, and the type and subtype lookup is only the
            // fallback.
            if (PlaceholderGuid != Guid.Empty)
                ph = Slide.Layout.GetPlaceholder(PlaceholderGuid);
            ph ??= GetDefaultPlaceholder();

            if (includeMaster)
            {
                // With includeMaster, a Footer placeholder on the layout is tried next, then one
                // on the root slide's master, unless that master is this very slide.
                ph ??= Slide.Layout.GetPlaceholder(PlaceholderType.Footer);
                if (ph == null && Slide is { RootSlide: not null })
                {
                    var master = Slide.RootSlide.MasterSlide;
                    if (master != null && master != Slide)
                    {
                        ph = master.GetPlaceholder(PlaceholderType.Footer);
                    }
                }
            }
        }

        // A default shape on a shape-state slide that found nothing inherits the owning shape's
        // placeholder.
        if (ph == null && IsDefaultShape && Slide is IShapeState state && state.Shape != null)
        {
            return state.Shape.Placeholder;
        }

        return ph;
    }

    public IPlaceholder Placeholder
    {
        get
        {
            if (IsStateShape)
            {
                // With no RootShape, a state shape falls through to its own cached lookup.
                if (RootShape != null)
                    return RootShape.Placeholder;
            }

            if (placeholder != null)
            {
                // The cache is dropped when the placeholder's slide is not this slide's current
                // layout, for example after the slide has moved to another layout.
                if (!ReferenceEquals(placeholder.Slide, Slide?.Layout))
                    placeholder = null;
            }

            if (placeholder == null)
            {
                // A null result is not cached, so the lookup runs again on the next read.
                placeholder = GetPlaceholder();
            }

            return placeholder;
        }
        set
        {
            // The comparison goes through the getter, which may itself recompute and cache a
            // placeholder before the new value is compared.
            if (Placeholder != value)
            {
                placeholder = value;
                if (placeholder != null)
                {
                    // Guid, type and subtype are copied so that GetPlaceholder can find the same
                    // placeholder again after the cache is dropped.
                    PlaceholderGuid = placeholder.Guid;
                    // Only Title and Subtitle placeholders rename the shape. Other types keep the
                    // current name.
                    if (placeholder.PlaceholderType == PlaceholderType.Title)
                    {
                        Name = Properties.Resources.Title;
                    }
                    else if (placeholder.PlaceholderType == PlaceholderType.Subtitle)
                    {
                        Name = Properties.Resources.Subtitle;
                    }

                    PlaceholderType = placeholder.PlaceholderType;
                    PlaceHolderSubType = placeholder.PlaceHolderSubType;
                }
                else
                {
                    // Only the Guid is cleared. Type and subtype stay, so the next read can still
                    // resolve a placeholder by type through GetDefaultPlaceholder.
                    PlaceholderGuid = Guid.Empty;
                }
            }
        }
    }

    internal bool FromPlaceholder
    {
        // Both conditions must hold: a placeholder that resolves and AddPlaceholderOnDelete being
        // set.
        get => Placeholder != null && AddPlaceholderOnDelete;
    }

    public virtual void SetPlaceholder(IPlaceholder placeholder)
    {
        Appearance.Reset();
        // The name is copied before Placeholder is assigned, so the setter can still replace it
        // with the Title or Subtitle resource text.
        Name = placeholder.Name;
        // A placeholder on a layout is used directly. Otherwise the layout placeholder behind the
        // given one is stored.
        if (placeholder.Slide is IBaseLayout)
        {
            Placeholder = placeholder;
        }
        else
        {
            Placeholder = placeholder.Placeholder;
        }

        SetPlaceholderLocation(placeholder);
        // Copies the placeholder's three user-override flags onto the shape after it has been
        // positioned.
        SetState(STATE_USERPLACEHOLDERLOCATION, placeholder.UserPlaceholderLocation);
        SetState(STATE_USERDEFINEDLOCATION, placeholder.UserDefinedLocation);
        SetState(STATE_USERDEFINEDSIZE, placeholder.UserDefinedSize);
    }

    protected virtual void SetPlaceholderLocation(IPlaceholder placeholder)
    {
        // The base version only moves the layer to the placeholder's location. Subclasses can
        // override it to position themselves differently.
        Layer.Location = placeholder.Location;
    }

    public virtual void ResetPlaceholderStates(IShapeStateInfo shapeState)
    {
        SetState(STATE_USERPLACEHOLDERLOCATION, false);
        SetState(STATE_USERDEFINEDLOCATION, false);
        SetState(STATE_USERDEFINEDSIZE, false);
    }

    /// <summary>
    /// GUID of placeholder the shape is associated with.
    /// </summary>
    public Guid PlaceholderGuid
    {
        // Plain storage with no change notification, unlike PlaceholderType and
        // PlaceHolderSubType.
        get => placeholderguid;
        set => placeholderguid = value;
    }

    public PlaceholderType PlaceholderType
    {
        get => placeholdertype;
        set
        {
            // Setting the same value does nothing. The base change hook is empty and exists for
            // subclasses.
            if (placeholdertype != value)
            {
                placeholdertype = value;
                OnPlaceholderTypeChanged(EventArgs.Empty);
            }
        }
    }

    protected virtual void OnPlaceholderTypeChanged(EventArgs e)
    {
    }

    public string PlaceHolderSubType
    {
        get => placeholdersubtype;
        set
        {
            // Strings are compared by value, so assigning an equal string does not call the hook.
            if (placeholdersubtype != value)
            {
                placeholdersubtype = value;
                OnPlaceholderSubTypeChanged(EventArgs.Empty);
            }
        }
    }

    protected virtual void OnPlaceholderSubTypeChanged(EventArgs e)
    {
    }

    public virtual bool AlwaysResume => false;

    public virtual bool ShouldResume()
    {
        // Short-circuit evaluation means the slide is asked only when AlwaysResume is false.
        return AlwaysResume || Slide.ShouldResumeShape(this);
    }

    protected virtual void InitializeStageObject(InitializeStageObjectArgs args)
    {
        var stage = args.StageObject;
        if (stage == null) return;
        var slide = args.Slide;
        // Resume is ORed, so a stage object already marked to resume stays marked.
        stage.Resume = slide.Resume || stage.Resume || ShouldResume();

        var loc = LocationInScrollableParent;

        // Position and size are taken from the normalized rectangle of the location within the
        // scrollable parent.
        loc = ImagingHelper.NormalizeRectangle(loc);

        var xpos = loc.Left;
        var ypos = loc.Top;
        var width = loc.Width;
        var height = loc.Height;
        stage.Id = UniqueKey;

        // Math.Round uses banker's rounding here, so 10.5 becomes 10 and 11.5 becomes 12.
        stage.XPos = (int)Math.Round(xpos);
        stage.YPos = (int)Math.Round(ypos);
        stage.Width = (int)Math.Round(width);
        stage.Height = (int)Math.Round(height);
        stage.Depth = GetDepth();
        stage.Rotation = Rotation;
        // A null IsAccessibleToPublish falls back to IsAccessible.
        stage.TabEnabled = IsAccessibleToPublish ?? IsAccessible;
        // The index is -1 when no cached index exists for this slide's container.
        stage.TabIndex = GetTabIndexForPublish(slide);

        // The rotation pivot is half the rounded absolute size. EMF-vectored shapes with non-solid
        // lines get the size increased by 1 at 90, 180 or 270 degrees, and decreased by 1 at any
        // other angle, 0 included.
        var rotateWidth = Math.Abs(Math.Round(loc.Width));
        var rotateHeight = Math.Abs(Math.Round(loc.Height));
        if (EmfVectored(this) && Appearance.LineType != LineType.Solid)
        {
            if (Rotation is 270 or 180 or 90)
            {
                rotateWidth++;
                rotateHeight++;
            }
            else
            {
                rotateWidth--;
                rotateHeight--;
            }
        }

        // For example, a width of 100.4 rounds to 100. At rotation 90 that becomes 101, and
        // RotateXPos gets 101 / 2.
        stage.RotateXPos = rotateWidth / 2;
        stage.RotateYPos = rotateHeight / 2;
        stage.UseHandCursor = UseHandCursor;
        // Scrolling is turned off only for shapes that sit directly on a layout.
        stage.Scrolling = Slide is not IBaseLayout;
        if (stage is bwIAccType accType)
        {
            AssignAccessibility(accType);
            // Radio-type accessibility also places the stage object in the shape's group, so the
            // player can link the radio buttons together.
            if (accType.AccType == eAccType.radio)
            {
                stage.RadioGroup = GroupId;
            }
        }

        if (HasScoringData)
        {
            // ShuffleLock is the inverse of IncludeInShuffle, so a shape excluded from shuffling
            // is locked in place.
            stage.ShuffleLock = !GetScoringDataInstance().IncludeInShuffle;
        }

        stage.FriendlyName = DisplayName;
    }

    public int GetTabIndexForPublish(bwSlideBase slide)
    {
        // Indexes are cached per container key built from the slide, so one shape can have a
        // different tab index in each container.
        var containerKey = TabOrderShapeKeyBuilder.BuildContainerKey(slide);

        if (TabIndexesToPublish.ContainsKey(containerKey))
        {
            return TabIndexesToPublish[containerKey];
        }

        return -1;
    }

    /// <summary>
    /// The cache is created on first access.
    /// </summary>
    public TabOrderIndexPublishCache TabIndexesToPublish =>
        tabIndexesToPubilsh ??= new TabOrderIndexPublishCache();

    protected virtual void PublishTriggers(IPlayerService service, bwStageObject stageObj, bwSlideBase slide)
    {
        var useslide = slide;
        // This block of code adds the parent slide object if this shape
        // is apart of a sub slide. This is for localization. We don't
        // localizing sub slides, so instead the parent slide should be referenced. 
        if (slide.Tag is ISubSlide subslide &&
            subslide.RootSlide is IBaseLayout &&
            slide.ObjectParent is bwSlideBase parentslide)
        {
            useslide = parentslide;
        }

        // A new list is used when the stage object has none. It is assigned back further down only
        // if it ends up non-empty.
        var events = stageObj.Events ?? new List<bwEvent>();

        // Triggers receive both slides: the one used for localization and the actual slide being
        // published.
        Triggers.Publish(service, events, stageObj, useslide, null, slide);

        // This allows subclass to add additional triggers.
        PublishExtendedTriggers(stageObj, service, useslide, events);


        // This runs only when the shape does not define its own Visited state. Triggers that
        // belong to this shape are skipped.
        if (!HasStates || !States.Contains("Visited"))
        {
            var refs = ShapePublishCache.GetReferenceList(stageObj, this);
            foreach (var trigger in refs)
            {
                if (trigger.ITrigger == this) continue;
                // A trigger matches if it references this shape's Visited state through a state
                // object or through a ShapeState condition.
                if (trigger.VisitedStateReferencedByStateObject(Guid) ||
                    trigger.Conditions.Find(c =>
                        c.ShapeGuid == Guid && c.TriggerConditionDataType == TriggerConditionDataType.ShapeState &&
                        c.ShapeStateName == "Visited") != null)
                {
                    // Adds a _visited variable that starts false and a release event that sets it
                    // true. The break makes sure this is added once, however many triggers match.
                    var visited = BridgeWaterValueHelper.GetBooleanString(false);
                    stageObj.AddVariable("_visited", eVarType.boolean, visited, true);
                    var release = new bwEvtRelease();
                    var val = BridgeWaterValueHelper.GetBooleanString(true);
                    release.AddUserAction(new bwActAdjustVar("_visited", eVarOperator.assign,
                        eValueType.boolean, val));
                    events.Add(release);
                    break;
                }
            }
        }

        if (Pause)
        {
            bwEvtTimeline evt;
            if (service.PublishSettings.LanguageOutputType == LanguageOutputType.None)
            {
                // The pause fires at the end time minus the exit duration, with the duration
                // floored at 1. For example, an end of 5000 with no exit gives 4999.
                evt = new bwEvtTimeline(GetActualEndTime() - Math.Max(ExitDuration, 1));
            }
            else if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
            {
                evt = new bwEvtTimeline(
                    GetActualEndTimeForLanguage(service.PublishSettings.Language) - Math.Max(ExitDuration, 1));
            }
            else
            {
                // In combined language output the event keeps a default time and also carries a
                // per-language time map.
                var languages = service.PublishSettings.Languages
                    .ToDictionary(lang => lang,
                        lang => GetActualEndTimeForLanguage(lang) - Math.Max(ExitDuration, 1));
                evt = new bwEvtTimeline(GetActualEndTime()
                                        - Math.Max(ExitDuration, 1),
                    languages);
            }

            slide.Timeline.AddEvent(evt);
            var pause = new bwActPauseTimeline("_this");
            var @if = new bwActIfThen();
            @if.Condition = new bwCondition();
            // The timeline is paused only while the stage object's _clickcount is still 0.
            @if.Condition.Statement = new bwCompare(eCompareOp.eq, stageObj.Id + "._clickcount", eValueType.property, "0", eValueType.num);
            @if.AddThenAction(pause);
            evt.AddAction(@if);
            // _clickcount starts at 0 and is incremented by 1 through AdjustNumericVariable, after
            // which the pause condition above no longer holds.
            stageObj.AddVariable(new bwVariable("_clickcount", eVarType.num, "0"));
            TriggerPublish.AdjustNumericVariable(stageObj, "_clickcount", 1);
            TriggerPublish.PauseShapeClicked(stageObj, slide);
        }

        // When the list is empty and the stage object had none, Events stays as it was rather than
        // being set to an empty list.
        if (events.Count > 0)
        {
            stageObj.Events = events;
        }

        if (ShapePublishCache.GetShouldShowConditionally(stageObj, this))
        {
            // A shape shown conditionally gets a slide-scoped boolean named with its Id plus
            // "_Visible", starting true.
            service.AddVariable(Slide.ToString(), stageObj.Id + "_Visible", eVarType.boolean,
                BridgeWaterValueHelper.GetBooleanString(true), true);
        }
    }

    #endregion
}
