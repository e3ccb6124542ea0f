/*
 * Defines the shared base for layouts and masters. It counts how many slides use a layout, with a
 * lock-guarded set of the slides that registered. It also keeps three identity GUIDs and a group
 * of optional sub-slide settings. Those settings are written to XML, read back from XML, and
 * written to binary serialization only when the layout is a feedback master or layout. Copy
 * construction and clone-state deserialization both move the old internal GUID into
 * ImportInternalGuid, assign a fresh one, and reset the use count to zero. The rest adapts
 * thumbnails, player keys, shape timing and catalog selection to layout behaviour.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design
{
    [Serializable]
    public abstract class BaseLayout : Slide, IBaseLayout, ICatalogViewItem, ISubSlideProperties
    {
        #region Serialization/Constructor

        /// <summary>
        /// Holds the distinct slides registered through AddRef and doubles as the lock object for
        /// every change to usecount, so the set and the count move together.
        /// </summary>
        private readonly HashSet<ISlideBase> sliderefs = new HashSet<ISlideBase>();

        /// <summary>
        /// All three GUIDs start fresh on each new instance. The copy constructor, ReadXElement and
        /// the deserialization paths overwrite them with stored or copied values.
        /// </summary>
        private Guid copyguid = Guid.NewGuid();
        private Guid copyversionguid = Guid.NewGuid();
        private Guid internalguid = Guid.NewGuid();

        protected BaseLayout()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="other"></param>
        protected BaseLayout(BaseLayout other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // The copy GUIDs and the sub-slide settings pass to the copy unchanged. Only the
            // internal GUID is replaced below.
            copyguid = other.copyguid;
            copyversionguid = other.copyversionguid;
            usecount = other.usecount;
            modal = other.modal;
            pauseMainTimeline = other.pauseMainTimeline;
            stopOtherSubSlides = other.stopOtherSubSlides;
            hideAtTimeEnd = other.hideAtTimeEnd;
            seekMode = other.seekMode;
            presentAs = other.presentAs;
            labeledBy = other.labeledBy;
            describedBy = other.describedBy;

            // The source's internal GUID is kept in ImportInternalGuid before a fresh one is
            // assigned. The copy therefore gets its own UniqueKeyGuid while still carrying the
            // source's identity.
            ImportInternalGuid = other.internalguid;
            InternalGuid = Guid.NewGuid();

            // The copy starts with no users, which replaces the count copied above. Users are
            // counted again only through AddRef.
            usecount = 0;
        }

        /// <summary>
        /// XML Constructor
        /// </summary>
        /// <param name="xelement"></param>
        /// <param name="context"></param>
        protected BaseLayout(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Is true only when the layout belongs to a theme that is not built in. A layout with no
        /// theme, or one from a built-in theme, gives false.
        /// </summary>
        protected override bool PreserveGuid => Theme != null && Theme.Type != ThemeType.BuiltIn;

        public Guid ImportInternalGuid { get; set; }

        /// <summary>
        /// Disposes the catalog layer and drops the catalog references before base cleanup. Reading
        /// Layer afterwards would lazily create a new layer.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            layer?.Dispose();
            layer = null;
            group = null;

            base.DisposeManagedResources();
        }

        public int CompareTo(object obj)
        {
            // Compares names ordinally and ignores case. When obj is not an IBaseLayout, the
            // comparison is against null, so this layout sorts after it unless its own Name is
            // also null.
            return string.Compare(Name, (obj as IBaseLayout)?.Name, StringComparison.OrdinalIgnoreCase);
        }

        private int usecount;
        private DrawingTheme thumbnailDrawingTheme;

        /// <summary>
        /// A null setting means it was never set, so it is skipped when writing XML and ignored by
        /// ManifestFeatureNames. The public abstract properties below are implemented by subclasses
        /// on top of these fields.
        /// </summary>
        protected Nullable<bool> hideAtTimeEnd;
        protected Nullable<bool> modal;

        protected Nullable<bool> pauseMainTimeline;
        protected Nullable<SeekMode> seekMode;
        protected Nullable<bool> stopOtherSubSlides;
        protected Nullable<SlideLayerPresentAs> presentAs;

        protected Nullable<Guid> labeledBy;
        protected Nullable<Guid> describedBy;

        public abstract IHistoryData OwnerList { get; }

        public abstract bool HideAtTimeEnd { get; set; }
        public abstract bool Modal { get; set; }

        public abstract bool PauseMainTimeline { get; set; }
        public abstract SeekMode SeekMode { get; set; }
        public abstract bool StopOtherSubSlides { get; set; }
        public abstract SlideLayerPresentAs PresentAs { get; set; }

        public abstract IShape LabeledBy { get; set; }
        public abstract IShape DescribedBy { get; set; }

        public override ISet<string> ManifestFeatureNames
        {
            get
            {
                ISet<string> features = base.ManifestFeatureNames;

                if (SlideLayerHelper.IsFeedbackMasterOrLayout(this))
                {
                    // The feature is added when any setting that has a value differs from its
                    // default. The defaults are: modal, pause and hideEnd false, stop true, seek
                    // No, presentAs Layer, and labeledBy and describedBy equal to
                    // SlideLayerDefaults. For example, stopOtherSubSlides set to false adds the
                    // feature, while modal set to false does not.
                    if ((modal.HasValue && modal != false) ||
                        (pauseMainTimeline.HasValue && pauseMainTimeline != false) ||
                        (stopOtherSubSlides.HasValue && stopOtherSubSlides != true) ||
                        (hideAtTimeEnd.HasValue && hideAtTimeEnd != false) ||
                        (seekMode.HasValue && seekMode != SeekMode.No) ||
                        (presentAs.HasValue && presentAs != SlideLayerPresentAs.Layer) ||
                        (labeledBy.HasValue && labeledBy != SlideLayerDefaults.LabeledBy) ||
                        (describedBy.HasValue && describedBy != SlideLayerDefaults.DescribedBy))
                    {
                        features.Add(ManifestFeatures.FeedbackMasterProperties.FeatureName);
                    }
                }

                return features;
            }
        }

        protected override IEnumerable<ITranslationTextUnit> TranslationItemsForTarget(TranslationTarget target, ILanguage language)
        {
            // A layout that no slide uses contributes no name units to translation. Every other
            // target, and a used layout, goes through the base class.
            if (target == TranslationTarget.Names && UseCount == 0)
            {
                return Array.Empty<ITranslationTextUnit>();
            }

            return base.TranslationItemsForTarget(target, language);
        }

        protected sealed override bool CanLocalizeName => false;

        public virtual int UseCount => usecount;

        /// <summary>
        /// Clears both the count and the registered slides under the same lock, so a later AddRef
        /// with a slide counts that slide again.
        /// </summary>
        public virtual void ResetUseCounts()
        {
            lock (sliderefs)
            {
                usecount = 0;
                sliderefs.Clear();
            }
        }

        public int AddRef(ISlideBase slide = null)
        {
            lock (sliderefs)
            {
                // With a slide, each distinct slide is counted once: AddRef(s) twice returns 1
                // both times. Without a slide, every call increments, so AddRef() twice raises the
                // count by 2.
                if (slide != null)
                {
                    if (sliderefs.Add(slide))
                    {
                        usecount++;
                    }
                }
                else
                {
                    usecount++;
                }

                return usecount;
            }
        }

        public virtual int Release(ISlideBase slide = null)
        {
            lock (sliderefs)
            {
                // The slide is removed from the set if present, and the count is decremented on
                // every call with or without a slide. For example, a count of 1 after AddRef(s)
                // becomes 0 after Release(s).
                if (slide != null)
                {
                    sliderefs.Remove(slide);
                }

                usecount--;
                return usecount;
            }
        }

        /// <summary>
        /// The five navigation flags always read true on a layout, and their setters ignore the
        /// value given.
        /// </summary>
        public sealed override bool HasNextButton
        {
            get => true;
            set { }
        }

        public sealed override bool HasPreviousButton
        {
            get => true;
            set { }
        }

        public sealed override bool HasNextGesture
        {
            get => true;
            set { }
        }

        public sealed override bool HasPreviousGesture
        {
            get => true;
            set { }
        }

        public sealed override bool HasSubmitButton
        {
            get => true;
            set { }
        }

        public DrawingTheme ThumbnailDrawingTheme
        {
            get => thumbnailDrawingTheme;
            set
            {
                // When the old theme is non-null, the thumbnail is cleared only if it does not
                // equal the new value. When the old theme is null, it is cleared only if the new
                // value is non-null. Setting null over null therefore clears nothing.
                if (!thumbnailDrawingTheme?.Equals(value) ?? value != null)
                {
                    ClearThumbnail();
                }

                thumbnailDrawingTheme = value;
            }
        }

        /// <summary>
        /// Layouts are checked for accessibility only while they have an owner and at least one
        /// slide uses them.
        /// </summary>
        public override bool ShouldIncludeInAccessibilityChecks => Owner != null && UseCount > 0;

        public override void ClearThumbnail(bool forceUpdate = false)
        {
            // Captured before the base call, which may change the dirty state. The check below
            // needs the state from before this clear.
            var isDirty = ThumbnailDirty;

            base.ClearThumbnail(forceUpdate);

            // Without a master there is nothing to propagate, so only the base clear happens.
            if (MasterSlide == null)
            {
                return;
            }

            if (MasterSlide.Role == Roles.Feedback)
            {
                // Don't mark the layouts as dirty when clearing feedback thumbnails
                return;
            }

            // This can happen when undo steap add a new slide, marks layout dirty and we clear it here
            // don't mark layout dirty becasue then it would create infitite loop still trying to 
            // gen a real thumbnail
            if (isDirty && !forceUpdate)
            {
                return;
            }

            // In every remaining case the layout is marked dirty so its thumbnail is regenerated.
            InternalMakeDirty();
        }

        /// <summary>
        /// Thumbnails are never written out and are rebuilt from shapes instead.
        /// </summary>
        protected override bool ShouldSerializeThumbnail() => false;

        #endregion

        #region OverridenMethods
        protected IThemeColors GetStageThemeColorsOverride()
        {
            // Returns null when the shapes have no stage context. The fonts and text-style helpers
            // below behave the same way.
            return Shapes.StageContext?.ThemeColorsOverride;
        }

        protected IThemeFonts GetStageThemeFontsOverride()
        {
            return Shapes.StageContext?.ThemeFontsOverride;
        }

        protected ITextStyles GetStageTextStylesOverride()
        {
            return Shapes.StageContext?.TextStylesOverride;
        }

        protected override DrawingTheme GetThumbnailDrawingTheme()
        {
            // A theme assigned through ThumbnailDrawingTheme takes precedence over the base
            // choice.
            return ThumbnailDrawingTheme ?? base.GetThumbnailDrawingTheme();
        }

        protected override bool ShouldPaintPlayerBackground(IImageContext context, bool scrubbing)
        {
            // Feedback masters never paint the player background. This dereferences MasterSlide,
            // so a master must be set here.
            if (MasterSlide.Role == Roles.Feedback)
            {
                return false;
            }

            return base.ShouldPaintPlayerBackground(context, scrubbing);
        }

        public override string GetAbsoluteKey(object context)
        {
            // Inside a player timeline, the key is built under "_player" from the timeline's
            // absolute id.
            if (context is IPlayerTimeline ptimeline)
            {
                return PlayerUtils.BuildPath("_player", ptimeline.AbsoluteId);
            }

            if (context is ISlideBase slide)
            {
                // slide is slide with triggers
                // this is layout - also share those triggers
                if (slide.RootSlide.Scene != null)
                {
                    return PlayerUtils.BuildPath(slide.RootSlide.Scene.GetAbsoluteKey(context), UniqueKey);
                }
            }

            return base.GetAbsoluteKey(context);
        }

        public virtual bool SupportsLayouts => false;

        public override bool HasProperties => false;

        protected override void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Runs after the base handler so the project is notified of the already updated
            // selection.
            Project?.NotifyShapeSelected(this, e);
        }

        /// <summary>
        /// Layouts create no navigation or previous triggers.
        /// </summary>
        protected override ITriggerBase CreateNavigationTriggerInstance() => null;
        protected override ITriggerBase CreatePreviousTriggerInstance() => null;

        public override IProject Project
        {
            get
            {
                // The owning theme's project wins. With no theme, the current project is used only
                // while a project file is open.
                if (Theme != null)
                {
                    return Theme.Project as IProject;
                }

                return ProjectFile.Current == null ? null : ProjectProvider.Current;
            }
        }

        public override IAssets Assets
        {
            get
            {
                if (Theme != null)
                {
                    // A custom theme supplies its own assets, while a built-in theme falls back to
                    // the project's assets and needs Project to be non-null. With no theme the
                    // result is null.
                    return Theme.Type != ThemeType.BuiltIn ? Theme.Assets : Project.Assets;
                }

                return null;
            }
        }

        public override IBaseLayout GetLayoutCore(IProject project)
        {
            return this;
        }

        #endregion

        public virtual void DrawShapes(System.Drawing.Graphics g, IImageContext context, ISlideBase slide, DrawingTheme drawingTheme, BitmapPrimitive ippBitmap = null, ILanguage language = null)
        {
            var requestContext = context;
            // Nothing is drawn without a context. Otherwise the request's paint state is extended
            // with DisableShadowRamping for this pass.
            if (requestContext != null)
            {
                var state = requestContext.PaintState;

                // this paints things like logo, watermark full screen shapes
                Shapes.Layers.DrawThumbnail(context, g, slide, drawingTheme, state | PaintState.DisableShadowRamping, language, ippBitmap);
            }
        }

        /// <summary>
        /// Collects player shapes only from top-level shapes that are not placeholders. Null or
        /// empty results are skipped, and the list is pre-sized to the shape count.
        /// </summary>
        public override List<IPlayerShape> GetShapesCore(IPlayerService service)
        {
            var result = new List<IPlayerShape>(Shapes.Count);

            foreach (IShape shape in Shapes)
            {
                if (shape.Parent == null && !(shape is IPlaceholder))
                {
                    List<IPlayerShape> shapes = shape.GetPlayerShapes(service);

                    if (shapes != null && shapes.Count > 0)
                    {
                        result.AddRange(shapes);
                    }
                }
            }

            return result;
        }

        #region Properties

        protected override void AssignDefaultLayout()
        {
            //do not do anything
            //otherwise the adding of the shape below AddParagraph is undone!
        }

        /// <summary>
        /// Plain accessors over the fields that the XML and binary serialization also read and
        /// write.
        /// </summary>
        public Guid CopyGuid
        {
            get => copyguid;
            set => copyguid = value;
        }

        public Guid CopyVersionGuid
        {
            get => copyversionguid;
            set => copyversionguid = value;
        }

        public Guid InternalGuid
        {
            get => internalguid;
            set => internalguid = value;
        }

        /// <summary>
        /// UniqueKey derives from InternalGuid, so the new internal GUID given on copy or clone
        /// also changes the key used in GetAbsoluteKey.
        /// </summary>
        protected override Guid UniqueKeyGuid => InternalGuid;
        #endregion

        #region IXSerializable Members

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement xelement = base.CreateXElement(writer);

            // XElement.Add ignores null content, so a missing role adds no attribute.
            xelement.Add(
                new XAttribute("internalG", internalguid),
                new XAttribute("copyG", copyguid),
                new XAttribute("copyVersionG", copyversionguid),
                new XAttribute("useCnt", usecount),
                Role != null ? new XAttribute("role", Role) : null
            );

            // The sub-slide settings are written only for feedback masters and layouts, and only
            // those that have a value.
            if (SlideLayerHelper.IsFeedbackMasterOrLayout(this))
            {
                xelement.Add(
                    modal != null ? new XAttribute("modal", modal) : null,
                    pauseMainTimeline != null ? new XAttribute("pause", pauseMainTimeline) : null,
                    stopOtherSubSlides != null ? new XAttribute("stop", stopOtherSubSlides) : null,
                    hideAtTimeEnd != null ? new XAttribute("hideEnd", hideAtTimeEnd) : null,
                    seekMode != null ? EnumValue.ToXAttribute("seek", seekMode.Value) : null,
                    presentAs != null ? EnumValue.ToXAttribute("presentAs", presentAs.Value) : null,
                    labeledBy != null ? new XAttribute("labeledBy", labeledBy) : null,
                    describedBy != null ? new XAttribute("describedBy", describedBy) : null
                );
            }

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // internalG, copyG and useCnt are read without a presence check. The cast of a missing
            // role simply gives null.
            internalguid = (Guid)xelement.Attribute("internalG");
            copyguid = (Guid)xelement.Attribute("copyG");
            // Older data without copyVersionG gets a fresh version GUID.
            copyversionguid = xelement.HasAttribute("copyVersionG") ? (Guid)xelement.Attribute("copyVersionG") : Guid.NewGuid();
            usecount = (int)xelement.Attribute("useCnt");
            Role = (string)xelement.Attribute("role");
            // A missing attribute leaves the setting null, which restores the "never set" state.
            modal = xelement.HasAttribute("modal") ? (Nullable<bool>)xelement.Attribute("modal") : (Nullable<bool>)null;
            pauseMainTimeline = xelement.HasAttribute("pause") ? (Nullable<bool>)xelement.Attribute("pause") : (Nullable<bool>)null;
            stopOtherSubSlides = xelement.HasAttribute("stop") ? (Nullable<bool>)xelement.Attribute("stop") : (Nullable<bool>)null;
            hideAtTimeEnd = xelement.HasAttribute("hideEnd") ? (Nullable<bool>)xelement.Attribute("hideEnd") : (Nullable<bool>)null;
            seekMode = xelement.HasAttribute("seek") ? (Nullable<SeekMode>)xelement.Attribute<SeekMode>("seek") : (Nullable<SeekMode>)null;
            presentAs = xelement.HasAttribute("presentAs") ? (Nullable<SlideLayerPresentAs>)xelement.Attribute<SlideLayerPresentAs>("presentAs") : (Nullable<SlideLayerPresentAs>)null;
            labeledBy = xelement.HasAttribute("labeledBy") ? (Nullable<Guid>)xelement.Attribute("labeledBy") : (Nullable<Guid>)null;
            describedBy = xelement.HasAttribute("describedBy") ? (Nullable<Guid>)xelement.Attribute("describedBy") : (Nullable<Guid>)null;
        }

        #endregion IXSerializable Members

        #region Implementation
        protected override bool NeedsHardcodedColors()
        {
            // Feedback masters always need hard-coded colors. Content masters need them only when
            // some slide using this layout overrides the theme colors.
            if (MasterSlide.Role == Roles.Feedback)
                return true;

            return (MasterSlide.Role == Roles.Content && AnySlidesOverrideThemeColors());
        }

        protected override bool NeedsHardcodedFonts()
        {
            return MasterSlide.Role == Roles.Feedback;
        }

        public override int GetCurrentTimeForOnlyShowObjectsAtPlayhead()
        {
            // When a sub-slide is current, feedback masters follow the timeline service while
            // scrubbing and the sub-slide's own time otherwise. Other masters follow the current
            // slide's time.
            if (ProjectProvider.CurrentSlideBase is ISubSlide subSlide)
            {
                if (MasterSlide.Role == Roles.Feedback)
                {
                    return ProjectFile.TimelineService.InScrubbing
                        ? ProjectFile.TimelineService.CurrentTime
                        : ProjectProvider.CurrentSlideBase.CurrentTime;
                }

                return ProjectProvider.CurrentSlide.CurrentTime;
            }

            // When another slide is being edited, its time is used, or the timeline's time while
            // scrubbing. Editing the layout itself falls through to the base class.
            if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlideBase != this)
            {
                return ProjectFile.TimelineService.InScrubbing
                    ? ProjectFile.TimelineService.CurrentTime
                    : ProjectProvider.CurrentSlide.CurrentTime;
            }

            return base.GetCurrentTimeForOnlyShowObjectsAtPlayhead();
        }

        public override int GetShapeEndTime(IShape shape)
        {
            if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlideBase != this)
            {
                // While another slide is current, shapes that always show or show until the end
                // last until the longer of the current slide base and the current slide.
                if (shape.AlwaysShow || shape.ShowUntilEnd)
                {
                    return Math.Max(ProjectProvider.CurrentSlideBase.EndTime,
                                    ProjectProvider.CurrentSlide.EndTime);
                }
            }

            return base.GetShapeEndTime(shape);
        }

        private bool AnySlidesOverrideThemeColors()
        {
            if (Project != null)
            {
                // Scans every slide of every scene and compares Layout by reference. It stops at
                // the first slide whose colors differ, and gives false when there is no project.
                foreach (IScene scene in Project.GetAllScenes())
                {
                    foreach (ISlide slide in scene.Slides)
                    {
                        if (slide.Layout == this && slide.ThemeColors.EqualColors(ThemeColors) == false)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion Implementation

        #region Serialization

        /// <summary>
        /// Deserialization constructor for ISerializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BaseLayout(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The identity GUIDs and the count are always written, while the settings are written
            // only for feedback masters and layouts.
            info.AddValue("internalguid", internalguid);
            info.AddValue("copyguid", copyguid);
            info.AddValue("copyversionguid", copyversionguid);
            info.AddValue("usecount", usecount);

            if (SlideLayerHelper.IsFeedbackMasterOrLayout(this))
            {
                info.AddValue("modal", modal);
                info.AddValue("pause", pauseMainTimeline);
                info.AddValue("stop", stopOtherSubSlides);
                info.AddValue("hideEnd", hideAtTimeEnd);
                info.AddValue("seek", seekMode);
                info.AddValue("presentAs", presentAs);
                info.AddValue("labeledBy", labeledBy);
                info.AddValue("describedBy", describedBy);
            }
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);

            //for undo while deleting - this uses serialization
            if (context.State == StreamingContextStates.Clone)
            {
                ImportInternalGuid = internalguid;
                internalguid = Guid.NewGuid();

                usecount = 0;
            }

            // Seek mode and present-as are read here after the per-entry pass, because the entry
            // override below has no branch for them. This makes them null when absent.
            seekMode = Serialization.TryGetValue<SeekMode?>(info, "seek");
            presentAs = Serialization.TryGetValue<SlideLayerPresentAs?>(info, "presentAs");
        }

        /// <summary>
        /// This method is called during deserialize
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="c"></param>
        /// <param name="context"></param>

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each entry is offered to the base class first and then matched against this class's
            // names in order. True means the entry was consumed, and false means no name matched.
            if (base.SetObjectData(entry, c, context))
                return true;

            if (Serialization.GetGuid(entry, c, "internalguid", ref internalguid))
                return true;

            if (Serialization.GetGuid(entry, c, "copyguid", ref copyguid))
                return true;

            if (Serialization.GetInt32(entry, c, "usecount", ref usecount))
                return true;

            if (Serialization.GetGuid(entry, c, "copyversionguid", ref copyversionguid))
                return true;

            if (Serialization.GetBoolean(entry, c, "modal", ref modal))
                return true;
            if (Serialization.GetBoolean(entry, c, "pause", ref pauseMainTimeline))
                return true;
            if (Serialization.GetBoolean(entry, c, "stop", ref stopOtherSubSlides))
                return true;
            if (Serialization.GetBoolean(entry, c, "hideEnd", ref hideAtTimeEnd))
                return true;

            if (Serialization.GetGuid(entry, c, "labeledBy", ref labeledBy))
                return true;
            if (Serialization.GetGuid(entry, c, "describedBy", ref describedBy))
                return true;

            return false;
        }

        public override object Clone()
        {
            // The base clone is returned typed as IBaseLayout.
            return (IBaseLayout)base.Clone();
        }

        #endregion Serialization

        /// <summary>
        /// The master's shapes stand behind the layout's unless the layout hides background
        /// graphics; a master has none behind it (MasterSlide overrides).
        /// </summary>
        public virtual bool HasBackgroundShapes => !HideBackgroundGraphics && LayoutHasVisibleShapes;

        #region ICatalogViewItem Members
        /// <summary>
        /// Created on first read of Layer and released in DisposeManagedResources. Selection
        /// queries go through it and report unselected while it is null.
        /// </summary>
        private CatalogViewLayer layer;
        private ICatalogViewGroup group;
        private int index;

        int ICatalogViewItem.Index
        {
            get => index;
            set => index = value;
        }

        public override bool Selected => layer?.Selected == true;

        public override void Select(ulong reason)
        {
            layer?.Select(reason);
        }

        public override void Deselect(ulong reason)
        {
            layer?.Deselect(reason);
        }

        /// <summary>
        /// The catalog gets no image from this item.
        /// </summary>
        System.Drawing.Image ICatalogViewItem.Thumbnail => null;

        public override string Tooltip => Name;

        public CatalogViewLayer Layer
        {
            // Lazily builds a theme catalog layer bound to this layout.
            get => layer ??= new ThemeCatalogViewLayer(this);
            set => layer = value;
        }

        public ICatalogViewGroup Group
        {
            get => group;
            set => group = value;
        }
        public virtual void SelectionChange(params object[] values)
        {
            // Null or empty values are ignored. A second value, when present, is read as a bool
            // that controls the notification, and the default is true.
            if (values == null || values.Length == 0)
            {
                return;
            }

            bool go = true;

            if (values.Length > 1)
            {
                go = (bool)values[1];
            }

            //values[0] has this
            ThemesProvider.Current.NotifyMasterSlideSelected(this, go);
        }
        #endregion

        /// <summary>
        /// Updates the background first. When PresentAs is Layer, it clears labeledBy and
        /// describedBy to Guid.Empty and sets Modal and PauseMainTimeline false and SeekMode to No.
        /// Otherwise Modal and PauseMainTimeline become true, SeekMode becomes Automatically, and
        /// the label fields are left as they are.
        /// </summary>
        protected void PresentAsChangedSideAffects()
        {
            //auto selects background
            SlideLayerHelper.UpdateBackgroundColor(PresentAs, Appearance);

            //if toast is the setting - we need to modif some sensitive properties
            bool isToaster = PresentAs == SlideLayerPresentAs.Layer;

            if (isToaster)
            {
                // These fields are written directly, so the abstract LabeledBy and DescribedBy
                // setters are not called.
                labeledBy = Guid.Empty;
                describedBy = Guid.Empty;
            }

            //set default stuff based on present as setting
            Modal = !isToaster;
            PauseMainTimeline = !isToaster;
            SeekMode = isToaster ? SeekMode.No : SeekMode.Automatically;
        }
    }
}
