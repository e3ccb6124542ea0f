/*
 * Supplies a slide's theme, colours, fonts, text styles, master and layout, and applies a layout's
 * placeholders to the slide's own shapes. It also keeps a thumbnail cache with suspend counting,
 * builds the published timeline and gives shape and time-layer views. The layout is cached in the
 * `layout` field and tied to `layoutguid`. Reading `Layout` resolves the cache against the current
 * project, and setting it releases the old layout, takes a reference on the new one and calls
 * `ApplyLayout`. Colour and font changes fan out to every shape, then clear the thumbnail and mark
 * the slide dirty. Theme and master changes run inside `ThemesProvider` begin/end update calls.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Reactive;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace Zaldaren.Design;

public abstract partial class SlideBase : TimeCollectionItem, ISlideBase, ISlideBasePrivateData, ITriggerProvider, ITimeManager, IHistoryData, IShapeManager, IAppearanceCallback, IImageContext, IClipboardProjectDataProvider, IManifestFeatureData, IPlayerSlideBase, ITabOrderedObjectContainer, ITimeManagerCollectionItem, IRequireUpdatesAfterCopy
{
    #region Methods

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnNameChanged(EventArgs e)
    {
        // Handlers come from the shared `Events` list. The application-wide `NameChanged` message
        // is dispatched after them whether or not any handler is attached.
        EventHandler handler = (EventHandler)Events[EventNameChanged];
        if (handler != null)
        {
            handler(this, e);
        }
        ApplicationDispatcher.Messages.Dispatch(new Messages.NameChanged(this));
    }

    public void NotifyNameChanged()
    {
        // The order is: listeners and the dispatcher message first, then the dirty mark, then a
        // fresh display-name value pushed to the reactive subject.
        OnNameChanged(EventArgs.Empty);
        MakeDirty();
        Subjects.WhenSlideDisplayNameChanged.OnNext(SlideDisplayNameObservableValue.Create(this));
    }

    public virtual IThemeColors ThemeColors => Colors;

    public virtual IThemeFonts ThemeFonts => Fonts;

    /// <summary>
    /// A new `DrawingTheme` is built on each read from the current colours, scheme, fonts and text
    /// styles, so it reflects later changes only if read again.
    /// </summary>
    public DrawingTheme DrawingTheme => new(ThemeColors, ColorScheme, ThemeFonts, TextStyles);

    /// <summary>
    /// With no layout the fallback is `Light`; otherwise the layout's own scheme is inherited.
    /// </summary>
    public virtual ThemeColorScheme DefaultColorScheme => Layout == null ? ThemeColorScheme.Light : Layout.ColorScheme;

    public virtual bool UsesDefaultColorScheme => colorscheme == ThemeColorScheme.Default;

    public ThemeColorScheme InternalColorScheme
    {
        get { return colorscheme; }
        set { colorscheme = value; }
    }

    private bool ShouldSerializeColorSchemeOverride()
    {
        // The override is written out only when it holds something other than `Default`.
        return _colorschemeoverride != ThemeColorScheme.Default;
    }

    public ThemeColorScheme ColorSchemeOverride
    {
        get => _colorschemeoverride;
        set => _colorschemeoverride = value;
    }
    public virtual ThemeColorScheme ColorScheme
    {
        get
        {
            // The override wins over everything. Example: override `Dark` returns `Dark` even when
            // `colorscheme` is `Light`.
            if (_colorschemeoverride != ThemeColorScheme.Default)
            {
                return _colorschemeoverride;
            }
            // With no override and a stored value of `Default`, the scheme is inherited. Example:
            // no layout and `Default` stored gives `Light`.
            return UsesDefaultColorScheme ? DefaultColorScheme : colorscheme;
        }
        set
        {
            // The setter writes only `colorscheme`, never the override. While an override is set,
            // the getter therefore keeps returning the override.
            if (colorscheme != value)
            {
                colorscheme = value;
                // During a live preview the thumbnail is kept so the preview does not force a
                // redraw. The dirty mark is still raised.
                if (!LivePreviewing)
                {
                    ClearThumbnail();
                }
                MakeDirty(true);
            }
        }
    }

    public virtual IThemeColors GetColorsCore()
    {
        // The lookup order is the slide's own colours, then the layout's colours, then the default
        // master's colours. The result is null only when all three are missing.
        if (colors == null && Layout != null)
        {
            return Layout.Colors;
        }
        return colors ?? DefaultMaster?.Colors;
    }

    public virtual void SetColorsCore(IThemeColors value)
    {
        // Only a different instance counts as a change. Assigning the same object records no
        // history and triggers no refresh.
        if (!ReferenceEquals(colors, value))
        {
            AddHistory(Properties.Resources.Colors);
            colors = value;

            // History is recorded before the field changes so undo can restore the old colours.
            // The refresh then runs on every shape.
            PerformThemeColorsChanged();
        }
    }

    public IThemeColors InternalColors
    {
        get { return colors; }
        set { colors = value; }
    }

    ISlideBasePrivateData ISlideBase.SlideBasePrivateData => this;

    /// <summary>
    /// Unlike `Colors`, the private view returns only the slide's own colours, with no layout or
    /// master fallback.
    /// </summary>
    IThemeColors ISlideBasePrivateData.Colors => colors;

    public IThemeColors Colors
    {
        get { return GetColorsCore(); }
        set { SetColorsCore(value); }
    }

    public virtual IThemeFonts GetFontsCore()
    {
        // Fonts always come from the layout, or from the default master when there is no layout.
        // The slide keeps no fonts of its own.
        return Layout != null ? Layout.Fonts : DefaultMaster?.Fonts;
    }

    public virtual void SetFontsCore(IThemeFonts value)
    {
    }

    public IThemeFonts Fonts
    {
        get { return GetFontsCore(); }
        set { SetFontsCore(value); }
    }

    public virtual ITextStyles GetTextStylesCore()
    {
        // Text styles come from the root slide's master, falling back to the default master when
        // any link in that chain is null.
        return RootSlide?.MasterSlide?.TextStyles ?? DefaultMaster?.TextStyles;
    }

    public ITextStyles TextStyles => GetTextStylesCore();

    protected virtual ITextStyles GetNotesTextStylesCore()
    {
        return RootSlide?.MasterSlide?.NotesTextStyles ?? DefaultMaster?.NotesTextStyles;
    }

    public ITextStyles NotesTextStyles => GetNotesTextStylesCore();

    public virtual ITheme Theme
    {
        get
        {
            // A slide that is not in a project has no theme. The theme is always the project's
            // default theme.
            if (Project == null)
            {
                return null;
            }
            return Project.DefaultTheme;
        }
        set
        {
            // A null or identical theme is ignored. Any other theme is added to the project and
            // the slide switches to that theme's master for its role.
            if (!ReferenceEquals(Theme, value))
            {
                if (value != null)
                {
                    // The begin/end pair is balanced by the finally block even if adding the theme
                    // or switching master throws.
                    ThemesProvider.Current.BeginUpdate();

                    try
                    {
                        using (IUndoGroup mg = UndoManager.BeginUndoGrouping(Properties.Resources.ModifyTheme))
                        {
                            mg.Add(this);
                            // `AddTheme` returns the masters the project now holds for the theme.
                            // The slide's master is chosen by matching its `MasterRole` against
                            // that list.
                            var newlist = AddTheme(value, false);
                            // The reset clears appearance and transition before the new master is
                            // assigned, so neither carries over from the old theme.
                            Reset();
                            var master = newlist.Find(m => m.Role == MasterRole);
                            if (master != null)
                            {
                                // Assigning through the `MasterSlide` setter relayouts the slide
                                // onto the new master. If no master has the role, the slide keeps
                                // its current one.
                                MasterSlide = master;
                            }
                            return;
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

    protected virtual List<IMasterSlide> AddTheme(ITheme theme, bool allowDups = false)
    {
        return Project.AddTheme(theme, allowDups);
    }

    protected virtual IMasterSlide GetMasterSlideCore()
    {
        IBaseLayout currentLayout = Layout;
        if (currentLayout != null)
        {
            // With no layout, the master falls back to the project defaults' content master rather
            // than to `DefaultMaster`.
            return currentLayout.MasterSlide;
        }
        return ProjectProvider.ProjectDefaultsProvider.DefaultContentMaster;
    }

    public IMasterSlide MasterSlide
    {
        get { return GetMasterSlideCore(); }
        set
        {
            if (!ReferenceEquals(MasterSlide, value))
            {
                // A new master is applied only when the current master's theme is `Custom`. For
                // any other theme type the assignment has no effect.
                if (MasterSlide.Theme.Type == ThemeType.Custom)
                {
                    ThemesProvider.Current.BeginUpdate();
                    try
                    {
                        var newMaster = value;

                        // The new master becomes the project default for this role before the
                        // slide relayouts onto it.
                        Project.SetDefaultMasterSlide(MasterRole, newMaster);

                        var previousPreserve = newMaster.Preserve;
                        // `Preserve` is raised only while the slide resets and relayouts. The
                        // finally block always puts back the previous value, even when relayout
                        // throws.
                        newMaster.Preserve = true;

                        try
                        {
                            Reset();
                            // The old layout is passed so the new one can be matched to it.
                            SetLayoutCore(newMaster, Layout);
                        }
                        finally
                        {
                            newMaster.Preserve = previousPreserve;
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
        // When an old layout exists, the search tries a layout with the same name, then one with
        // the same role, then the master's blank layout. Example: old layout "Title Only" with no
        // name match but a matching role picks the first layout of that role.
        var layouts = newMaster.Layouts.AsReadOnly();
        if (oldLayout != null)
        {
            var newlayout = newMaster.FindLayoutByName(oldLayout.Name);
            if (newlayout != null)
            {
                Layout = newlayout;
                return;
            }
            newlayout = newMaster.Layouts.Find(l => l.Role == oldLayout.Role);
            if (newlayout != null)
            {
                Layout = newlayout;
                return;
            }
            Layout = newMaster.BlankLayout;
            return;
        }

        // This path is reached only with no old layout, so the index stays 0 and the master's
        // first layout is chosen.
        int index = 0;
        if (oldLayout != null)
        {
            index = oldLayout.Index;
        }
        index = index < layouts.Count ? index : (layouts.Count - 1);
        Layout = layouts[index];
    }

    public Guid LayoutGuid
    {
        get
        {
            return layoutguid;
        }
        set
        {
            // Changing the guid drops the cached layout, so the next `Layout` read re-resolves it
            // from the new guid.
            if (layoutguid != value)
            {
                layoutguid = value;
                ClearLayout();
            }
        }
    }

    protected virtual IBaseLayout GetDefaultLayout()
    {
        // The default is the blank layout of the theme's default content master. With no theme, or
        // a theme without masters, there is none.
        if (Theme != null && Theme.MasterSlides.Count > 0)
        {
            return Theme.DefaultContentMaster.GetDefaultBlankLayout();
        }
        return null;
    }

    public virtual IBaseLayout GetLayoutCore(IProject project)
    {
        if (project == null)
        {
            // A null project falls back to the currently open project. With neither, the cache is
            // returned unchanged.
            project = ProjectProvider.Current;
        }

        if (project != null)
        {
            // shapes are quite often part of another project, not the open one!

            if (layout == null || !ReferenceEquals(layout.Project, project))
            {
                // The cache is rebuilt when it is empty or belongs to another project. The guid is
                // looked up in that project's default theme first.
                ClearLayout();
                if (layoutguid != Guid.Empty)
                {
                    if (project.DefaultTheme != null)
                    {
                        layout = project.DefaultTheme.GetLayout(layoutguid);
                    }
                }
                // If the guid is empty or unknown in that theme, the slide falls back to the
                // default blank layout.
                if (layout == null)
                {
                    if (project.DefaultTheme != null && project.DefaultTheme.MasterSlides.Count > 0)
                    {
                        layout = GetDefaultLayout();
                    }
                }
                if (layout != null)
                {
                    // The guid is rewritten from the resolved layout, so a fallback replaces a
                    // stale guid. The thumbnail subscription means the slide's thumbnail is
                    // cleared whenever the layout's thumbnail changes.
                    layoutguid = layout.InternalGuid;
                    layout.ThumbnailChanged += layout_ThumbnailChanged;
                }
            }
        }

        return layout;
    }


    private void ClearLayout()
    {
        if (layout != null)
        {
            // Unsubscribing here keeps at most one thumbnail subscription per cached layout,
            // because every path that caches a layout clears the previous one first.
            layout.ThumbnailChanged -= layout_ThumbnailChanged;
            // While the slide is being disposed the layout's reference is left alone. The field is
            // nulled in both cases.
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
        get
        {
            return GetLayoutCore(Project);
        }
        set
        {
            // Identity is compared against the cached field, not the resolved `Layout`. The
            // assignment happens only when an undo manager exists, and all of it sits in one undo
            // group.
            if (!ReferenceEquals(layout, value))
            {
                if (UndoManager != null)
                {
                    using (IUndoGroup mg = UndoManager.BeginUndoGrouping(Properties.Resources.SlideLayout))
                    {
                        // The styles in effect are captured before the layout changes, because
                        // `TextStyles` is resolved through the master and may become another
                        // instance afterwards.
                        var currentStyles = TextStyles;
                        ClearLayout();

                        if (mg != null)
                        {
                            // The slide's snapshot is recorded before any field changes, so undo
                            // restores the old layout and, through the shape child state, the old
                            // placeholders.
                            mg.Add(this);
                        }

                        layout = value;
                        if (layout != null)
                        {
                            // When the new layout brings other text styles, any style the old set
                            // had and the new set lacks is copied in. The new master's styles are
                            // recorded first so undo removes the additions.
                            if (!ReferenceEquals(TextStyles, currentStyles))
                            {
                                var missingStyles = TextStylesHelper.GetMissingTextStyles(currentStyles, TextStyles).ToList();
                                if (missingStyles.Any())
                                {
                                    if (mg != null)
                                    {
                                        mg.Add(layout.MasterSlide.TextStyles);
                                    }
                                    TextStyles.AddRange(missingStyles);
                                }
                            }



                            // The new layout takes a reference on behalf of the slide, which
                            // `ClearLayout` later releases. The guid and thumbnail subscription
                            // are then synchronised before the placeholders are applied.
                            layout.AddRef(this);
                            layoutguid = layout.InternalGuid;
                            layout.ThumbnailChanged += layout_ThumbnailChanged;
                            ApplyLayout();
                        }
                        else
                        {
                            // Clearing the layout empties the guid, so the next read falls back to
                            // the default layout.
                            layoutguid = Guid.Empty;
                        }
                        OnLayoutChanged(EventArgs.Empty);
                        MakeDirty(true);
                        ClearThumbnail();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A snapshot of the slide holds its shape list as a child state, so a change recorded on the
    /// slide (a delete, a layout's placeholders) puts the shapes back on undo.
    /// </summary>
    public override IHistoryState Save()
    {
        var state = base.Save();
        // Only a shape list that supports history adds a child state.
        if (shapes is IHistoryData shapeList)
        {
            state.ChildStates.Add(shapeList.Save());
        }

        return state;
    }

    /// <summary>
    /// The slide's own part of an undo snapshot: what its setters record history for (the layout,
    /// by its guid, the colours, the transition and its duration, the name).
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("layoutguid", layoutguid);
        info.AddValue("colors", colors);
        info.AddValue("transition", transition);
        info.AddValue("transitionDuration", transitionDuration);
        info.AddValue("name", name);
    }

    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
    {
        // The base class gets the first chance at every entry. Returning true means the entry was
        // consumed.
        if (base.SetObjectData(entry, c, context))
            return true;

        var guid = layoutguid;
        if (Serialization.GetGuid(entry, c, "layoutguid", ref guid))
        {
            // The guid is written through the property, so a restored guid also drops the cached
            // layout and it is resolved again on the next read.
            LayoutGuid = guid;
            return true;
        }

        switch (entry.Name)
        {
            case "colors":
                // The `as` casts store null when the stored value has another type.
                colors = entry.Value as IThemeColors;
                return true;
            case "transition":
                transition = entry.Value as Design.Transitions.ITransition;
                return true;
            case "transitionDuration":
                transitionDuration = entry.Value as TimeSpan?;
                return true;
        }

        // The name is matched last. A false result tells the caller that no member here took the
        // entry.
        return Serialization.GetString(entry, c, "name", ref name);
    }

    public TabOrderShapeSlideContext TabOrderForShapes
    {
        // The tab-order context is created on first use from the slide's additional properties and
        // then reused.
        get { return tabOrderForSlide ?? (tabOrderForSlide = new TabOrderShapeSlideContext(AdditionalProperties)); }
    }

    protected void layout_ThumbnailChanged(object sender, EventArgs e)
    {
        ClearThumbnail();
    }
    protected virtual void OnLayoutChanged(EventArgs e)
    {
    }

    private void RemoveAllPlaceholders()
    {
        // Every shape that is itself a placeholder is removed. Shapes that merely use a
        // placeholder stay for `ApplyLayout` to re-attach.
        if (Shapes != null)
        {
            foreach (IShape item in Shapes.AsReadOnly())
            {
                if (item is IPlaceholder)
                {
                    Shapes.Remove(item);
                }
            }
        }
    }

    public void ApplyLayout()
    {
        // History is added only inside an open undo group, so a bare call records nothing.
        if (UndoManager.IsGrouping)
        {
            AddHistory(Properties.Resources.Layout);
        }
        RemoveAllPlaceholders();
        if (Layout != null && Shapes != null)
        {
            IBaseLayout theLayout = Layout;

            // Every shape is first marked unadjusted. Only shapes re-attached to a layout
            // placeholder below are set back to adjusted.
            foreach (var shape in Shapes)
            {
                shape.Adjusted = false;
            }


            var shapesToBringToFront = new List<IShape>();

            var layoutShapes = theLayout.Shapes.AsReadOnly();
            // Layout shapes are walked from last to first. Only placeholders are acted on; other
            // layout shapes stay on the layout.
            for (int i = layoutShapes.Count - 1; i >= 0; i--)
            {
                IShape item = layoutShapes[i];
                if (item is IPlaceholder placeHolder)
                {
                    // A slide shape already bound to this placeholder is reused. Otherwise a new
                    // shape is created from the placeholder.
                    var shapeUsingPlaceHolder = Shapes.GetShapeUsingPlaceholder(placeHolder);
                    if (shapeUsingPlaceHolder != null)
                    {
                        // The user's placeholder-location flag is read first and written back
                        // after the re-placement, so it survives the call sequence below.
                        bool userPlaceholderLocation = shapeUsingPlaceHolder.UserPlaceholderLocation;
                        if (shapeUsingPlaceHolder.Renderer != null || shapeUsingPlaceHolder is IPictureShape)
                        {
                            if (placeHolder.Renderer != null)
                            {
                                // The shape is converted only when its renderer type differs from
                                // the placeholder's. A picture shape keeps its object and just
                                // takes a cloned renderer.
                                if (shapeUsingPlaceHolder.Renderer?.GetType() != placeHolder.Renderer.GetType())
                                {
                                    if (shapeUsingPlaceHolder is IPictureShape)
                                    {
                                        shapeUsingPlaceHolder.Renderer = placeHolder.Renderer.Clone(shapeUsingPlaceHolder);
                                    }
                                    else
                                    {
                                        // Other shapes are replaced by a new basic shape that
                                        // copies their data and painter state. The old shape is
                                        // deleted with `ChangeType`, and the replacement carries
                                        // on through the rest of the loop.
                                        var newShape = ShapeFactory.BasicShapeFromRenderer(placeHolder.Renderer, shapeUsingPlaceHolder.Slide);
                                        newShape.CopyFrom(shapeUsingPlaceHolder);
                                        newShape.SetPainterState(shapeUsingPlaceHolder.GetPainterState(false));
                                        newShape.Placeholder = shapeUsingPlaceHolder.Placeholder; // VERY IMPORTANT!!
                                        shapeUsingPlaceHolder.Delete(DeleteReason.ChangeType);
                                        shapeUsingPlaceHolder = newShape;
                                    }
                                }
                            }
                        }
                        // The shape is moved to the layout placeholder's location and bound to it,
                        // with the user size and location flags cleared so the layout governs
                        // both.
                        shapeUsingPlaceHolder.PerformLayout(item.Location);
                        shapeUsingPlaceHolder.SetPlaceholder(placeHolder);
                        shapeUsingPlaceHolder.UserPlaceholderLocation = userPlaceholderLocation;
                        shapeUsingPlaceHolder.UserDefinedSize = false;
                        shapeUsingPlaceHolder.UserDefinedLocation = false;
                        shapeUsingPlaceHolder.Adjusted = true;
                        if (shapeUsingPlaceHolder is IPlaceholder)
                        {
                            // the shape placeholder is of the same type as the layout's so we can actually clear any set properties.
                            shapeUsingPlaceHolder.ResetPlaceholderText();
                        }
                    }
                    else
                    {
                        // A newly created shape takes the placeholder's subtype, location and
                        // binding, and its placeholder states are reset from scratch.
                        IShape shape = placeHolder.CreateShape(this);
                        shape.PlaceHolderSubType = placeHolder.PlaceHolderSubType;
                        shape.PerformLayout(placeHolder.Location);
                        shape.SetPlaceholder(placeHolder);
                        shape.ResetPlaceholderStates(null);
                        shapesToBringToFront.Add(shape);
                    }
                }
            }
            // The new shapes were collected last to first, so this reverse walk brings them
            // forward in layout order. Example: layout placeholders A, B, C are collected as C, B,
            // A and brought forward A, then B, then C, leaving C on top.
            for (int i = shapesToBringToFront.Count - 1; i >= 0; i--)
            {
                shapesToBringToFront[i].BringToFront();
            }
            if (Project != null)
            {
                Project.NotifySlideBackgroundChanged(this);
            }
            if (this is ISubSlide subslide)
            {
                SubSlidePropertiesHelper.SetSubSlidePropertiesFromLayout(subslide);
            }
        }

        // The selection is cleared even when there is no layout, because placeholders may have
        // been removed above.
        Shapes?.Layers.ClearSelection(SelectionReason.Unknown);

        OnLayoutApplied(new EventArgs());
    }

    protected virtual void OnLayoutApplied(EventArgs e)
    {
    }

    public virtual void PerformThemeColorsChanged()
    {
        if (!LivePreviewing)
        {
            ClearThumbnail();
        }

        // Each shape recomputes its theme colours before the slide is marked dirty.
        foreach (IShape item in Shapes.AsReadOnly())
        {
            item.PerformThemeColorsChanged();
        }
        MakeDirty(true);
    }

    public virtual void PerformThemeFontsChanged()
    {
        if (!LivePreviewing)
        {
            ClearThumbnail();
        }
        // This mirrors the colour refresh, applied to fonts.
        foreach (IShape item in Shapes.AsReadOnly())
        {
            item.PerformThemeFontsChanged();
        }
        MakeDirty(true);
    }

    public IAppearance Appearance
    {
        get
        {
            if (appearance == null)
            {
                // The field is assigned before the reset, so `ResetAppearance` reads the new
                // instance through this getter and does not create a second one.
                appearance = new Appearance(this);
                ResetAppearance();
            }
            return appearance;
        }
    }

    public virtual void ResetAppearance()
    {
        Appearance.Reset();
    }

    public virtual void Reset()
    {
        // Appearance is reset first, then the transition. The theme and master setters depend on
        // this before a relayout.
        ResetAppearance();
        ResetTransition();
    }

    #endregion Methods

    #region Thumbnail


    public bool HasThumbnail
    {
        get
        {
            return thumbnailCache.HasPrimary;
        }
    }


    public event EventHandler ThumbnailChanged
    {
        add { Events.AddHandler(EventThumbnailChanged, value); }
        remove { Events.RemoveHandler(EventThumbnailChanged, value); }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnThumbnailChanged(EventArgs e)
    {
        EventHandler handler = (EventHandler)Events[EventThumbnailChanged];
        if (handler != null)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Raises the ThumbnailChanged event.
    /// </summary>
    public void NotifyThumbnailChanged()
    {
        // The flag is set before listeners run, so a pending resume will still see that the
        // thumbnail changed.
        thumbnailchangedcalled = true;
        OnThumbnailChanged(EventArgs.Empty);
        // After the plain event, the slide reports itself as the time manager whose thumbnail
        // changed.
        NotifyTimeManagerThumbnailChanged(this);
    }

    public event TimeManagerHandler TimeManagerThumbnailChanged;

    public void NotifyTimeManagerThumbnailChanged(ITimeManager timeManager)
    {
        OnTimeManagerThumbnailChanged(timeManager);
    }

    protected virtual void OnTimeManagerThumbnailChanged(ITimeManager timeManager)
    {
        if (TimeManagerThumbnailChanged != null)
        {
            TimeManagerThumbnailChanged(this, timeManager);
        }
    }

    public int ThumbnailVersion => thumbnailCache.Version;

    internal bool ThumbnailDirty
    {
        get => thumbnailCache.IsDirty;
        set
        {
            if (value)
            {
                // Setting true invalidates the cache and setting false marks it clean. Neither
                // raises `ThumbnailChanged`.
                thumbnailCache.Invalidate();
            }
            else
            {
                thumbnailCache.MarkClean();
            }
        }
    }

    /// <summary>
    /// This is true only when a live-preview service exists and reports that it is previewing.
    /// </summary>
    protected bool LivePreviewing => Zaldaren.Windows.Forms.LivePreviewContext.LivePreviewService?.LivePreviewing == true;

    /// <summary>
    /// Suspends the thumbnail update.
    /// </summary>
    public virtual void SuspendThumbnailUpdate()
    {
        // Only the first suspend resets the changed flag, so nested suspends keep a change
        // recorded by an outer level.
        if (thumbnailupdatecount == 0)
        {
            thumbnailchangedcalled = false;
        }
        Interlocked.Increment(ref thumbnailupdatecount);
    }

    /// <summary>
    /// Resumes the thumbnail update.
    /// </summary>
    public virtual void ResumeThumbnailUpdate(bool update = false)
    {
        int i = Interlocked.Decrement(ref thumbnailupdatecount);
        // An extra resume clamps the count back to 0 and does nothing else.
        if (i < 0)
        {
            thumbnailupdatecount = 0;
            return;
        }
        // Only the outermost resume acts. Example: suspend twice, one clear while suspended, then
        // resume twice. The first resume leaves count 1; the second reaches 0, sees the flag and
        // clears the thumbnail.
        if (i == 0)
        {
            if (update || thumbnailchangedcalled)
            {
                ClearThumbnail();
            }
            thumbnailchangedcalled = false;
        }
    }

    public virtual bool ThumbnailUpdateSuspended => thumbnailupdatecount > 0;

    public virtual void ClearThumbnail(bool forceUpdate = false)
    {
        // A slide that is rendering its own thumbnail ignores clears, so the render does not
        // invalidate itself.
        if (ReferenceEquals(slideBeingRendered, this))
        {
            return;
        }

        // While suspended, or during a live preview, the cache is left alone unless `forceUpdate`
        // overrides the suspension. Live preview still blocks it.
        if ((!ThumbnailUpdateSuspended | forceUpdate) && !LivePreviewing)
        {
            // Listeners are told only when the cache reports it actually changed state.
            if (thumbnailCache.Invalidate())
            {
                NotifyThumbnailChanged();
            }
        }

        // The flag is raised even when nothing was invalidated, so a later outermost resume clears
        // the thumbnail.
        thumbnailchangedcalled = true;
    }

    protected virtual Size DefaultThumbnailSize => new(64, 64);

    #endregion

    #region Events Support

    public void SuspendEvents()
    {
        Interlocked.Increment(ref suspendeventscount);
    }

    public void ResumeEvents()
    {
        // An unmatched resume clamps the counter to 0 instead of leaving it negative.
        if (Interlocked.Decrement(ref suspendeventscount) < 0)
        {
            suspendeventscount = 0;
            return;
        }
    }

    /// <summary>
    /// Events may be raised only when every suspend has been matched by a resume.
    /// </summary>
    public bool CanRaiseEvents => suspendeventscount == 0;
    #endregion


    protected void SetTimeline(IPlayerService service, bwSlideBase slide)
    {

        var timeline = new bwTimeline();

        // Multi-language projects compute durations per language, while other projects use
        // `TotalDuration`.
        if (Project.IsMultiLanguageProject)
        {
            ILanguage Language;
            int duration;

            switch (service.LanguageOutputType)
            {
                // For combined output the main duration is computed with a null language. Each
                // published language then gets its own entry in VariantDurations.
                case LanguageOutputType.CombinedIntoOneFolder: Language = null; break;
                case LanguageOutputType.SeparatedIntoIndividualFolders:
                case LanguageOutputType.None: Language = service.PublishSettings.Language; break;
                default: Language = service.PublishSettings.Language; break;
            }

            // When scrubbing and the service's time manager is a subslide, the subslide's duration
            // replaces the slide's own.
            duration = GetTotalDurationForLanguage(Language);
            if (service.Scrubbing)
            {
                var subslide = Service.TimeManager as ISubSlide;
                if (subslide != null)
                {
                    duration = subslide.GetTotalDurationForLanguage(Language);
                }
            }
            // MP4 output floors the duration at 50. Example: 30 becomes 50, while 1200 stays 1200.
            timeline.Duration = service.MP4 ? Math.Max(50, duration) : duration;

            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                // Each published language gets its own duration, worked out with the same subslide
                // and MP4 rules as the main one.
                foreach (var item in service.PublishSettings.Languages)
                {
                    duration = GetTotalDurationForLanguage(item);
                    if (service.Scrubbing)
                    {
                        var subslide = Service.TimeManager as ISubSlide;
                        if (subslide != null)
                        {
                            duration = subslide.GetTotalDurationForLanguage(item);
                        }
                    }
                    duration = service.MP4 ? Math.Max(50, duration) : duration;
                    timeline.VariantDurations[item] = duration;
                }

            }
        }
        else
        {
            int duration = TotalDuration;
            if (service.Scrubbing)
            {
                var subslide = Service.TimeManager as ISubSlide;
                if (subslide != null)
                {
                    duration = subslide.TotalDuration;
                }
            }
            timeline.Duration = service.MP4 ? Math.Max(50, duration) : duration;
        }

        slide.Timeline = timeline;

        if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            // Combined output also gets a language timeline reference keyed by the slide id,
            // alongside the per-language durations.
            slide.TimelineRef = new bwLanguageTimelineReference(slide.Id);
        }


    }

    #region ITimeLayersProvider Members

    /// <summary>
    /// Both time-layer members report nothing when there is no shape collection.
    /// </summary>
    public bool HasTimeLayers => Shapes != null && Shapes.HasTimeLayers;


    public Layers TimeLayers
    {
        get
        {
            if (Shapes == null)
            {
                return null;
            }
            return Shapes.TimeLayers;
        }
    }

    #endregion

    #region ITimeManager Members

    public override int StartTime
    {
        // A slide is its own time root. It always starts at 0 and ends at its total duration, and
        // both setters ignore the value.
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
    #endregion

    #region IShapeManager Members

    public virtual IShapeCollection ActiveShapes => Shapes;


    /// <summary>
    /// The slide's shape list; a kind of slide with a list of its own makes that.
    /// </summary>
    protected virtual IShapeCollection CreateShapesInstance() => new ShapeCollection(this);

    /// <summary>
    /// Unlike the `Shapes` getter, this creates the collection without asking for a default layout.
    /// </summary>
    protected void EnsureShapesCollectionInitialized()
    {
      if (shapes == null)
      {
        shapes = CreateShapesInstance();
      }
    }

    /// <summary>
    /// The markers on the slide's timeline.
    /// </summary>
    public IMarkers Markers => markers ??= new Markers();

    public IShapeCollection Shapes
    {
        get
        {
            // The first access creates the collection. If no layout is cached yet, the
            // default-layout hook then runs.
            if (shapes == null)
            {
                shapes = CreateShapesInstance();
                if (layout == null)
                {
                    AssignDefaultLayout();
                }
            }
            return shapes;
        }
    }



    IShapeList IShapeManager.Shapes => Shapes;

    public virtual IReadOnlyList<IShape> GetShapes(bool includeLayout)
    {
        // Each overload returns a new list, so callers can change it without touching the slide's
        // collection. Slide shapes come first, then any layout shapes.
        List<IShape> shapes = new(Shapes.ToArray());
        if (includeLayout && Layout != null)
        {
            shapes.AddRange(Layout.GetShapes(includeLayout));
        }
        return shapes;
    }

    public virtual IList<IShape> GetShapes()
    {
        List<IShape> shapes = new(Shapes.ToArray());
        // Layout shapes are included unless background graphics are hidden.
        if (!HideBackgroundGraphics)
        {
            if (Layout != null)
            {
                shapes.AddRange(Layout.GetShapes());
            }
        }
        return shapes;
    }

    public IList<IShape> GetShapesOnSlide()
    {
        return new List<IShape>(Shapes.ToArray());
    }

    public IList<IShape> GetShapesOnLayout()
    {
        if (Layout != null)
        {
            return new List<IShape>(Layout.GetShapes());
        }
        // An empty list is returned when there is no layout, never null.
        return new List<IShape>();
    }

    public IList<ITimeLayerContext> GetTimeLayerContexts()
    {
        List<ITimeLayerContext> timelayercontextlists = new();
        // The time-layer contexts of every child time are flattened into one list.
        foreach (ITime item in TimeLayerContext.Time.GetChildrenAsITime(false))
        {
            timelayercontextlists.AddRange(item.TimeLayerContexts);
        }
        return timelayercontextlists;
    }



    #endregion
    #region IFocusProvider Members

    public virtual void GotFocus(IShapeManager manager)
    {

    }
    /// <summary>
    /// Clears the selection.
    /// </summary>
    public virtual void LostFocus(IShapeManager manager)
    {
        var sc = Shapes;
        // Both the ordinary and the time-layer selections are cleared, except while the slide is
        // being disposed.
        if (sc != null && !IsDisposing)
        {
            sc.Layers.ClearSelection(ShapeSelectionReason.LostFocus);
            sc.TimeLayers.ClearSelection(ShapeSelectionReason.LostFocus);
        }
    }

    #endregion

    #region ISupportsScrolling Members

    public virtual bool AutoScroll => true;

    public virtual bool HScroll => true;

    public virtual bool VScroll => true;

    #endregion

    #region IDrawingSurface Members

    public Size ClientSize => Size;


    /// <summary>
    /// The client area always starts at the origin and spans the slide's size.
    /// </summary>
    public Rectangle ClientRectangle => new(0, 0, Size.Width, Size.Height);

    #endregion
}
