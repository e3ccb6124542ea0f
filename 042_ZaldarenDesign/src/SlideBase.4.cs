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
    /// The player backdrop is painted behind a transparent background, except while scrubbing.
    /// </summary>
    protected virtual bool ShouldPaintPlayerBackground(IImageContext context, bool scrubbing) => !scrubbing;

    #endregion

    #region Translation

    protected virtual bool CanLocalizeName => true;

    protected virtual IEnumerable<ITranslationTextUnit> TranslationItemsForTarget(TranslationTarget target, ILanguage language)
    {
        return Shapes.OfType<ITranslationItemsProvider>().GetNestedTranslationUnits(target, language);
    }

    #endregion
}
