using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Design.Internal;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// SlideBase's constructors and the hooks its slides, layers, layouts and masters override.
/// </summary>
public abstract partial class SlideBase
{
    #region Member Variables

    private readonly ThumbnailCache thumbnailCache = new ThumbnailCache();

    private Guid layoutguid;

    private PaintState paintstate;

    #endregion

    #region Event Keys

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

    #endregion

    #region Constructors

    protected SlideBase()
    {
    }

    /// <summary>
    /// A new slide of the given collection. The collection is known before the slide is added to
    /// it, so Create can reach the project; Owner is set when the collection adds the slide.
    /// </summary>
    protected SlideBase(ISlideCollection slides)
    {
        this.slides = slides;
        Create();
    }

    /// <summary>
    /// The copy keeps the source's settings; its shapes and triggers are copies bound to the copy.
    /// </summary>
    protected SlideBase(SlideBase other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        state = other.state;
        stateassociationguid = other.stateassociationguid;
        slides = other.slides;
        hidebackgroundgraphics = other.hidebackgroundgraphics;
        _colorschemeoverride = other._colorschemeoverride;
        colorscheme = other.colorscheme;
        colors = ObjectCloner.CloneMember(other.colors, copyOptions);
        layoutguid = other.layoutguid;
        propertyBag = ObjectCloner.CloneMember(other.propertyBag, copyOptions);
        id = other.id;
        name = other.name;
        Role = other.Role;
        size = other.size;
        localizedNameString = ObjectCloner.CloneMember(other.localizedNameString, copyOptions);
        onlyShowObjectsAtPlayhead = other.onlyShowObjectsAtPlayhead;
        resetModeInheritable = other.resetModeInheritable;
        resetModeOld = other.resetModeOld;
        transition = ObjectCloner.CloneMember(other.transition, copyOptions);
        transitionDuration = other.transitionDuration;
        isDrawingThemeUpgraded = other.isDrawingThemeUpgraded;

        triggers = ObjectCloner.CloneMember(other.triggers, copyOptions);
        if (triggers is TriggerCollection triggerCollection)
        {
            triggerCollection.ITrigger = this;
        }

        markers = ObjectCloner.CloneMember(other.markers, copyOptions);
        shapes = ObjectCloner.CloneMember(other.shapes, copyOptions);
        if (shapes != null)
        {
            shapes.Slide = this;
        }

        thumbnailCache.RestoreDirtyState(true);
    }

    protected SlideBase(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// The slide's own part of its element, in the stored slide's names: its state flags, name,
    /// layout, colour scheme and its override ("clrScheme", "clrSchemeOvr" when set), size ("sz",
    /// empty for the project's), shapes ("shapeLst"), triggers ("trigLst") and transition
    /// ("trans", its duration and the transition's own element). A slide written is marked
    /// upgraded to the drawing theme, as the stored slide's model does.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        isDrawingThemeUpgraded = true;
        var xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("state", SerializedState),
            new XAttribute("name", name),
            new XAttribute("layoutG", layoutguid),
            EnumValue.ToXAttribute("clrScheme", colorscheme),
            EnumValue.ToXAttribute("clrSchemeOvr", _colorschemeoverride, ThemeColorScheme.Default),
            new XAttribute("isDrawingThemeUpgraded", isDrawingThemeUpgraded),
            size.CreateXElement("sz"),
            shapes?.CreateXElement(writer, "shapeLst"),
            (triggers as TriggerCollection)?.CreateXElement(writer, "trigLst"),
            new XElement("trans",
                transitionDuration.HasValue ? new XAttribute("dur", transitionDuration.Value) : null,
                (transition as Transition)?.CreateXElement(writer, null)));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        SerializedState = (int?)xelement.Attribute("state") ?? SerializedState;
        name = (string)xelement.Attribute("name") ?? string.Empty;
        layoutguid = (Guid?)xelement.Attribute("layoutG") ?? layoutguid;
        colorscheme = xelement.Attribute("clrScheme", colorscheme);
        _colorschemeoverride = xelement.Attribute("clrSchemeOvr", _colorschemeoverride);
        size = xelement.Element("sz").ToSize();
        isDrawingThemeUpgraded = (bool?)xelement.Attribute("isDrawingThemeUpgraded") ?? isDrawingThemeUpgraded;
        var shapeList = xelement.Element("shapeLst");
        if (shapeList != null)
        {
            shapes = new ShapeCollection(this, shapeList, context);
        }
        var triggerList = xelement.Element("trigLst");
        if (triggerList != null)
        {
            triggers = new TriggerCollection(triggerList, context) { ITrigger = this };
        }
        var transitionElement = xelement.Element("trans");
        transitionDuration = (TimeSpan?)transitionElement?.Attribute("dur");
        var kind = transitionElement?.Elements().FirstOrDefault();
        transition = kind == null ? null : new TransitionFactory().CreateTransition(kind, context);
    }

    /// <summary>
    /// Sets up a new slide (not a copy and not a loaded one); runs once, from the constructor that
    /// takes the slide collection.
    /// </summary>
    protected virtual void Create()
    {
    }

    /// <summary>
    /// Adds the triggers a new trigger collection starts with; a slide the user never sees adds none.
    /// </summary>
    protected virtual void AddDefaultTriggers()
    {
    }

    #endregion

    #region Cloning

    /// <summary>
    /// Copies the slide through its copy constructor; the copy gets a new Guid unless PreserveGuid.
    /// </summary>
    protected virtual CollectionItem ConstructClone(CopyOptions copyOptions = CopyOptions.OptimizedForCut)
    {
        var clone = ObjectCloner.Clone<CollectionItem>(this, copyOptions);
        if (!PreserveGuid)
        {
            clone.Guid = Guid.NewGuid();
        }
        return clone;
    }

    public override object Clone() => ConstructClone();

    #endregion

    #region Keys and Dirtying

    /// <summary>
    /// The Guid the unique key is made from; a layout keys on its internal Guid.
    /// </summary>
    protected virtual Guid UniqueKeyGuid => Guid;

    public override string UniqueKey => UniqueKeyGuid.GetUniqueKey();

    /// <summary>
    /// The Guid written when the slide is saved.
    /// </summary>
    protected virtual Guid GuidToSerialize => Guid;

    /// <summary>
    /// Advances the version (and VersionGuid) without the slide's own thumbnail handling.
    /// </summary>
    protected virtual void InternalMakeDirty()
    {
        base.MakeDirty();
    }

    #endregion

    #region Thumbnail and Background

    protected virtual bool ShouldSerializeThumbnail() => HasThumbnail;

    protected virtual DrawingTheme GetThumbnailDrawingTheme() => DrawingTheme;

    /// <summary>
    /// The player backdrop is painted behind a transparent background unless publishing; while
    /// scrubbing it is always painted.
    /// </summary>
    protected virtual bool ShouldPaintPlayerBackground(IImageContext context, bool scrubbing)
    {
        return (context.PaintState & PaintState.Publish) == 0 || scrubbing;
    }

    #endregion

    #region Shapes and Transition

    /// <summary>
    /// Advances when the background is made dirty.
    /// </summary>
    public int BackgroundVersion { get; private set; }

    /// <summary>
    /// The shapes told when the slide is pasted.
    /// </summary>
    protected virtual IEnumerable<INotifySlidePasted> ShapesToNotifyOnPasted => Shapes.OfType<INotifySlidePasted>();

    /// <summary>
    /// The shapes of a shape's states; none for a shape without states.
    /// </summary>
    private static IEnumerable<IShape> GetStateShapes(IShape shape)
    {
        if (shape is not Shape { HasStates: true })
        {
            return Enumerable.Empty<IShape>();
        }
        return shape.States.SelectMany(shapeState => ((ISlideBase)shapeState).Shapes);
    }

    private void NotifyInvalidated()
    {
        OnInvalidated();
    }

    protected virtual void OnInvalidated()
    {
        Invalidated?.Invoke(this, System.EventArgs.Empty);
    }

    internal void NotifyTransitionChanged()
    {
        OnTransitionChanged(System.EventArgs.Empty);
    }

    protected virtual void OnTransitionChanged(System.EventArgs e)
    {
        FireEvent(EventTransitionChanged, e);
    }

    /// <summary>
    /// A changed background clears the thumbnail and is told to the shapes and the project.
    /// </summary>
    private void NotifyAppearanceChanged()
    {
        ClearThumbnail();
        if (Project != null)
        {
            if (shapes != null)
            {
                foreach (var shape in shapes.AsReadOnly())
                {
                    shape.OnSlideBackgroundChanged(System.EventArgs.Empty);
                }
            }
            Project.NotifySlideBackgroundChanged(this);
        }
        MakeDirty(true);
    }

    /// <summary>
    /// True while shapes are being deleted (between the delete's begin and end).
    /// </summary>
    public bool ShapeDeleting => shapeDeleting > 0;

    public bool HasTransition => Transition.SlideTransition != SlideTransition.None;

    protected virtual ITransition DefaultTransition => Layout?.Transition ?? TransitionCreator.Empty;

    /// <summary>
    /// The layout's duration when the layout has a transition, else the transition's own default.
    /// </summary>
    protected virtual TimeSpan DefaultTransitionDuration
    {
        get
        {
            IBaseLayout layout = Layout;
            if (layout != null && layout.Transition != null && layout.Transition.SlideTransition != SlideTransition.None)
                return layout.TransitionDuration;
            return Transition.DefaultDuration;
        }
    }

    #endregion

    #region Translation

    protected virtual bool CanLocalizeName => true;

    /// <summary>Whether the slide's name is offered for translation; a layout's is not.</summary>
    protected virtual bool TranslationIncludeName => true;

    /// <summary>Whether the slide's notes are offered for translation; a layout's are not.</summary>
    protected virtual bool TranslationIncludeNotes => true;

    protected virtual IEnumerable<ITranslationTextUnit> TranslationItemsForTarget(TranslationTarget target, ILanguage language)
    {
        return Shapes.OfType<ITranslationItemsProvider>().GetNestedTranslationUnits(target, language);
    }

    #endregion
}
