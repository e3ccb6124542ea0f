/*
 * Serves as the abstract base for theme masters and layouts, built on Slide<TModel>. It keeps a
 * persisted use count next to a lock-guarded set of the slides that reference it. Cloning, and
 * deserializing in a clone context, give it a fresh InternalGuid and keep the previous one in
 * ImportInternalGuid. When the layout is drawn beneath another slide, its playhead and shape end
 * times follow that slide. A nested persistence participant writes the feedback-only properties,
 * and their manifest feature, only when IsFeedbackMasterOrLayout holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Design.Themes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.DataModel.TextStyles;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Themes
{
    [Serializable]
    public abstract class BaseLayout<TModel> : Slide<TModel>, IBaseLayout
        where TModel : BaseLayoutModel, new()
    {
        /// <summary>
        /// Holds the distinct non-null slides passed to AddRef and also serves as the lock for
        /// every UseCount change; UseCount can exceed its size because null AddRef calls increment
        /// without adding an entry.
        /// </summary>
        private readonly HashSet<ISlideBase> sliderefs = new HashSet<ISlideBase>();
        /// <summary>
        /// When non-null, this theme replaces the one the base class would pick for thumbnails; the
        /// ThumbnailDrawingTheme setter clears the thumbnail whenever it changes.
        /// </summary>
        private DrawingTheme thumbnailDrawingTheme;

        protected BaseLayout(TModel model)
            : base(model)
        {
        }

        #region Overrides of Base
        public override string ToString()
        {
            return Name;
        }
        #endregion

        /// <summary>
        /// True only when the layout belongs to a theme whose type is not Project; a layout with no
        /// theme, or in the project's own theme, does not preserve its GUID.
        /// </summary>
        protected override bool PreserveGuid
        {
            get { return Theme != null && Theme.Type != ThemeType.Project; }
        }

        #region Implementation of IDeserializationCallback 

        /// <summary>
        /// Receives the InternalGuid the layout had before Clone or clone-context deserialization
        /// replaced it, which links the copy back to its source.
        /// </summary>
        public Guid ImportInternalGuid { get; set; }
        #endregion

        #region Overrides of DisposableItem
        /// <summary>
        /// Disposes the lazily created catalog layer and drops the group before base cleanup;
        /// reading Layer afterwards would build a new ThemeCatalogViewLayer.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            layer?.Dispose();
            layer = null;
            group = null;
            base.DisposeManagedResources();
        }
        #endregion

        #region Implementation of IComparable

        public int CompareTo(object obj)
        {
            return string.Compare(Name, (obj as IBaseLayout).Name, StringComparison.OrdinalIgnoreCase);
        }
        #endregion


        #region  Implementation of ICatalogViewItem
        int ICatalogViewItem.Index
        {
            get { return index; }
            set { index = value; }
        }
        private int index;

        /// <summary>
        /// Reads the backing field first, so asking for selection never creates the layer; with no
        /// layer the result is false.
        /// </summary>
        public override bool Selected
        {
            get { return layer != null && Layer.Selected; }
        }

        /// <summary>
        /// Select and Deselect do nothing until the catalog layer exists.
        /// </summary>
        public override void Select(ulong reason)
        {
            if (layer != null)
                Layer.Select(reason);
        }

        public override void Deselect(ulong reason)
        {
            if (layer != null)
                Layer.Deselect(reason);
        }

        Image ICatalogViewItem.Thumbnail => null;


        public override string Tooltip => Name;

        private CatalogViewLayer layer;

        /// <summary>
        /// Creates a ThemeCatalogViewLayer on first read; the setter can swap it or set it to null,
        /// and the next read then builds a new one.
        /// </summary>
        public CatalogViewLayer Layer
        {
            get
            {
                if (layer == null)
                    layer = new ThemeCatalogViewLayer(this);
                return layer;
            }
            set => layer = value;
        }

        private ICatalogViewGroup group;
        public ICatalogViewGroup Group
        {
            get => group;
            set => group = value;
        }


        /// <summary>
        /// Only requires that values[0] exists. values[1], when present, is unboxed as bool and
        /// decides whether shapes are selected; otherwise it defaults to true. For example, ("a")
        /// notifies with true and ("a", false) notifies with false.
        /// </summary>
        public virtual void SelectionChange(params object[] values)
        {
            if (values == null)
                return;
            if (values.Length == 0)
                return;
            var selectShapes = true;
            if (values.Length > 1)
                selectShapes = (bool)values[1];
            ThemesProvider.Current.NotifyMasterSlideSelected(this, selectShapes);
        }

        #endregion

        /// <summary>
        /// Feedback masters always need hardcoded colors; Content masters need them only when some
        /// slide using this layout has theme colors that differ from the layout's own.
        /// </summary>
        protected override bool NeedsHardcodedColors()
        {
            return MasterSlide.Role == "Feedback" || (MasterSlide.Role == "Content" && AnySlidesOverrideThemeColors());
        }

        protected override bool NeedsHardcodedFonts()
        {
            return MasterSlide.Role == "Feedback";
        }

        /// <summary>
        /// The sub-slide case is checked first. When a sub-slide is current, Feedback uses the
        /// scrubbing time or the sub-slide's time, and every other role uses the parent slide's
        /// time. When another slide is being edited, this layout follows that slide's clock. The
        /// base time is used only when the layout itself is current or no slide is open.
        /// </summary>
        public override int GetCurrentTimeForOnlyShowObjectsAtPlayhead()
        {
            if (ProjectProvider.CurrentSlideBase is ISubSlide)
            {
                if (MasterSlide.Role == "Feedback")
                {
                    // need to show the last time slide was - since sub slide drawing causes us to go to zero
                    return ProjectFile.TimelineService.InScrubbing ? ProjectFile.TimelineService.CurrentTime : ProjectProvider.CurrentSlideBase.CurrentTime;
                }
                else
                {
                    return ProjectProvider.CurrentSlide.CurrentTime;
                }
            }

            if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlideBase != this)
            {
                return ProjectFile.TimelineService.InScrubbing ? ProjectFile.TimelineService.CurrentTime : ProjectProvider.CurrentSlide.CurrentTime;
            }

            return base.GetCurrentTimeForOnlyShowObjectsAtPlayhead();
        }

        /// <summary>
        /// Applies only while the layout is drawn beneath another slide. Shapes set to always show
        /// or show until end then last until the later of the two current end times. With ends of
        /// 5000 and 8000, for instance, the result is 8000.
        /// </summary>
        public override int GetShapeEndTime(IShape shape)
        {
            if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlideBase != this)
            {
                if (shape.AlwaysShow || shape.ShowUntilEnd)
                    return Math.Max(ProjectProvider.CurrentSlideBase.EndTime, ProjectProvider.CurrentSlide.EndTime);
            }

            return base.GetShapeEndTime(shape);
        }

        /// <summary>
        /// Scans every slide in every scene, matches the layout by reference and stops at the first
        /// color mismatch. The result is false when there is no project.
        /// </summary>
        private bool AnySlidesOverrideThemeColors()
        {
            if (Project != null)
            {
                foreach (var scene in Project.GetAllScenes())
                {
                    foreach (var slide in scene.Slides)
                    {
                        // if layout is this
                        if (ReferenceEquals(slide.Layout, this))
                        {
                            // if the colors aren't equal
                            if (!slide.ThemeColors.EqualColors(ThemeColors))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        #region Serialization
        protected BaseLayout(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// A clone-context stream produces a copy, so this step does what Clone does: it keeps the
        /// old GUID in ImportInternalGuid, assigns a new one and zeroes the model's UseCount.
        /// SeekMode and PresentAs are nullable, and missing keys leave them null.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            if (context.State == StreamingContextStates.Clone)
            {
                ImportInternalGuid = InternalGuid;
                InternalGuid = Guid.NewGuid();
                Model.UseCount = 0;
            }


            Model.SeekMode = info.TryGetValue<SeekMode?>(SerializationConstants.SeekMode, null);
            Model.PresentAs = info.TryGetValue<SlideLayerPresentAs?>(SerializationConstants.PresentAs, null);
        }


        /// <summary>
        /// Lets the base consume the entry first, then tries each key in turn and returns true at
        /// the first match. It returns false so the caller can handle entries that none of these
        /// keys claim.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry,
            global::System.Runtime.Serialization.IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.InternalGuid, Model.InternalGuid))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.CopyGuid, Model.CopyGuid))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.UseCount, Model.UseCount))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.CopyVersionGuid,
                Model.CopyVersionGuid))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.Modal, Model.IsModal))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.PauseMainTimeline, Model.PauseMainTimeline))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.StopOtherSubSlides, Model.StopOtherSlideLayers))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.HideAtTimeEnd, Model.HideAtEndOfTimeline))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.LabeledBy, Model.LabeledBy))
                return true;

            if (entry.GetSimpleValue(c, SerializationConstants.DescribedBy, Model.DescribedBy))
                return true;

            return false;
        }

        /// <summary>
        /// Goes through the InternalGuid setter, so the clone also loses its PartId. ResetUseCounts
        /// clears both the count and the slide set, so the copy starts unreferenced.
        /// </summary>
        public override object Clone()
        {
            var clone = (IBaseLayout)base.Clone();
            clone.ImportInternalGuid = clone.InternalGuid;
            clone.InternalGuid = Guid.NewGuid();
            clone.ResetUseCounts();
            return clone;
        }

        /// <summary>
        /// These keys are matched against stored entry names; changing one stops that value being
        /// read from existing data.
        /// </summary>
        private static class SerializationConstants
        {
            public const string SeekMode = "seek";
            public const string PresentAs = "presentAs";
            public const string InternalGuid = "internalguid";
            public const string CopyGuid = "copyguid";
            public const string UseCount = "usecount";
            public const string CopyVersionGuid = "copyversionguid";

            public const string Modal = "modal";
            public const string PauseMainTimeline = "pauseMainTimeline";
            public const string StopOtherSubSlides = "stopOtherSubSlides";
            public const string HideAtTimeEnd = "hideattimeend";
            public const string LabeledBy = "labeledBy";
            public const string DescribedBy = "describedBy";
        }
        #endregion

        #region Overrides of Slide<TModel>

        /// <summary>
        /// Each stage override returns null when the shapes have no StageContext. The text-style
        /// override is also null when the context holds a different type.
        /// </summary>
        protected IThemeColors GetStageThemeColorsOverride()
        {
            return Shapes.StageContext?.ThemeColorsOverride;
        }

        protected IThemeFonts GetStageThemeFontsOverride()
        {
            return Shapes.StageContext?.ThemeFontsOverride;
        }

        protected TextStyles.TextStyles GetStageTextStylesOverride()
        {
            return Shapes.StageContext?.TextStylesOverride as TextStyles.TextStyles;
        }

        #region Overrides of Slide<TModel>
        protected override DrawingTheme GetThumbnailDrawingTheme()
        {
            return thumbnailDrawingTheme ?? base.GetThumbnailDrawingTheme();
        }

        /// <summary>
        /// Feedback masters never paint the player background; every other role defers to the base
        /// decision.
        /// </summary>
        protected override bool ShouldPaintPlayerBackground(IImageContext context, bool scrubbing)
        {
            if (MasterSlide.Role == "Feedback")
                return false;

            if (!base.ShouldPaintPlayerBackground(context, scrubbing))
                return false;
            return true;
        }

        /// <summary>
        /// A player timeline gives "_player" plus the timeline's AbsoluteId. A slide in a scene
        /// gives the scene's key plus UniqueKey, which comes from InternalGuid. Every other context
        /// falls back to the base key.
        /// </summary>
        public override string GetAbsoluteKey(object context)
        {
            if (context is IPlayerTimeline timeline)
                return PlayerUtils.BuildPath(new[] { "_player", timeline.AbsoluteId });

            if (context is ISlideBase slide && slide.RootSlide.Scene != null)
                return PlayerUtils.BuildPath(new[] { slide.RootSlide.Scene.GetAbsoluteKey(context), UniqueKey });

            return base.GetAbsoluteKey(context);
        }

        #endregion

        #region Overrides of Slide<TModel>

        public DrawingTheme ThumbnailDrawingTheme
        {
            get => thumbnailDrawingTheme;
            // Equals handles null on either side, so the thumbnail is cleared only on a real
            // change, and this happens before the new theme is stored.
            set
            {
                if (!Equals(thumbnailDrawingTheme, value))
                    ClearThumbnail();
                thumbnailDrawingTheme = value;
            }
        }

        /// <summary>
        /// Dirtiness is captured before the base clears it. Feedback masters stop after the base
        /// call. A thumbnail that was already dirty reaches InternalMakeDirty again only when
        /// forceUpdate is true.
        /// </summary>
        public override void ClearThumbnail(bool forceUpdate = false)
        {
            var wasDirty = ThumbnailDirty;
            base.ClearThumbnail(forceUpdate);

            if (MasterSlide.Role == "Feedback")
            {
                return;
            }

            if (wasDirty && !forceUpdate)
            {
                return;
            }

            InternalMakeDirty();
        }

        #endregion

        #endregion

        #region Overrides of Slide<TModel>
        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            return new BaseLayoutModelPersistenceParticipant<TModel>(this);
        }

        /// <summary>
        /// Decides what is written for a layout model. It keeps its own typed reference because the
        /// role checks need BaseLayout members.
        /// </summary>
        protected class BaseLayoutModelPersistenceParticipant<TSlideModel> : SlideModelPersistenceParticipant<TSlideModel>
            where TSlideModel : TModel, new()
        {
            private BaseLayout<TSlideModel> BaseLayout { get; }

            #region Overrides of ModelElementParticipant
            /// <summary>
            /// The eight slide-layer properties are persisted only for a feedback master or layout;
            /// every other attribute uses the base rule.
            /// </summary>
            public override bool CanPersistAttribute(ModelElement model, ModelAttribute attribute)
            {
                switch (attribute.LocalName)
                {
                    case "IsModal":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "PauseMainTimeline":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "StopOtherSlideLayers":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "HideAtEndOfTimeline":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "SeekMode":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "PresentAs":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "LabeledBy":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    case "DescribedBy":
                        return BaseLayout.IsFeedbackMasterOrLayout();
                    default:
                        return base.CanPersistAttribute(model, attribute);
                }
            }

            /// <summary>
            /// The feature is added only for feedback masters or layouts that have at least one of
            /// the eight properties set to a non-default value, with null counting as default. For
            /// example, IsModal true adds it, while all values null or default skip it.
            /// </summary>
            public override void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
                base.AddManifestFeatureNames(writerParticipant);

                if (!BaseLayout.IsFeedbackMasterOrLayout())
                    return;

                if ((!BaseLayout.Model.IsModal.HasValue || BaseLayout.Model.IsModal.Value == false) &&
                    (!BaseLayout.Model.PauseMainTimeline.HasValue || BaseLayout.Model.PauseMainTimeline.Value == false) &&
                    (!BaseLayout.Model.StopOtherSlideLayers.HasValue || BaseLayout.Model.StopOtherSlideLayers == false) &&
                    (!BaseLayout.Model.HideAtEndOfTimeline.HasValue || BaseLayout.Model.HideAtEndOfTimeline == false) &&
                    (!BaseLayout.Model.SeekMode.HasValue || BaseLayout.Model.SeekMode == SeekMode.None) &&
                    (!BaseLayout.Model.PresentAs.HasValue || BaseLayout.Model.PresentAs == SlideLayerPresentAs.Layout) &&
                    (!BaseLayout.Model.LabeledBy.HasValue || BaseLayout.Model.LabeledBy.Value == SlideLayerDefaults.LabeledBy) &&
                    (!BaseLayout.Model.DescribedBy.HasValue || BaseLayout.Model.DescribedBy.Value == SlideLayerDefaults.DescribedBy))
                    return;

                writerParticipant.AddManifestFeature(ManifestFeatures.FeedbackMasterProperties.FeatureName);
            }

            public BaseLayoutModelPersistenceParticipant(BaseLayout<TSlideModel> baseLayout)
                : base(baseLayout)
            {
                BaseLayout = baseLayout;
            }
            #endregion
        }
        #endregion

        #region Implementation of IAssetUser

        /// <summary>
        /// The count is stored in the model, so it is persisted and deserialized with it; the
        /// private setter leaves changes to the lock-guarded methods.
        /// </summary>
        public virtual int UseCount { get => (int)Model.UseCount; private set => Model.UseCount = value; }


        public virtual void ResetUseCounts()
        {
            lock (sliderefs)
            {
                UseCount = 0;
                sliderefs.Clear();
            }
        }

        /// <summary>
        /// A non-null slide is counted once: a second AddRef with the same slide leaves the count
        /// as it is. A null slide always increments. The return value is the count read under the
        /// lock, so repeated AddRef(s) returns 1 and then 1 again.
        /// </summary>
        public int AddRef(ISlideBase slide = null)
        {
            int value;
            lock (sliderefs)
            {
                if (slide != null)
                {
                    if (sliderefs.Add(slide))
                        value = ++UseCount;
                }
                else
                    value = ++UseCount;

                value = UseCount;
            }

            return value;
        }


        /// <summary>
        /// Removes the slide from the set and decrements UseCount only if it was registered (a null
        /// slide always decrements), then returns the count read back under the lock.
        /// </summary>
        public virtual int Release(ISlideBase slide = null)
        {
            int value;
            lock (sliderefs)
            {
                // Pair AddRef(slide) with Release of the same slide, and null with null. Calling
                // AddRef(s) and then Release(null) lowers the count but leaves s in the set, so a
                // later AddRef(s) adds nothing.
                if (slide == null || sliderefs.Remove(slide))
                    value = --UseCount;
                value = UseCount;
            }

            return value;
        }

        #endregion

        #region Overrides of Slide<TModel> for custom buttons
        /// <summary>
        /// Layouts always report the navigation buttons and gestures, and these setters ignore
        /// assignments.
        /// </summary>
        public sealed override bool HasNextButton { get => true; set { } }
        public sealed override bool HasPreviousButton { get => true; set { } }
        public sealed override bool HasNextGesture { get => true; set { } }
        public sealed override bool HasPreviousGesture { get => true; set { } }
        public sealed override bool HasSubmitButton { get => true; set { } }

        #endregion

        #region Overrides of Model

        /// <summary>
        /// Because keys derive from InternalGuid, a clone gets a new UniqueKey and a new absolute
        /// key.
        /// </summary>
        protected override Guid UniqueKeyGuid => InternalGuid;



        public abstract Collections.Generic.IThreadSafeList OwnerList { get; }
        public virtual bool SupportsLayouts => false;

        public abstract bool HideAtTimeEnd { get; set; }
        public abstract bool Modal { get; set; }
        public abstract bool PauseMainTimeline { get; set; }
        public abstract SeekMode SeekMode { get; set; }
        public abstract bool StopOtherSubSlides { get; set; }
        public abstract SlideLayerPresentAs PresentAs { get; set; }
        public abstract IShape LabeledBy { get; set; }
        public abstract IShape DescribedBy { get; set; }

        public override bool HasProperties => false;

        /// <summary>
        /// The project, when there is one, is told about the selection after base handling,
        /// treating the layout like a selected shape.
        /// </summary>
        protected override void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            base.OnSelectionChanged(e);
            Project?.NotifyShapeSelected(this, e);
        }
        #endregion

        #region Overrides of Slide<TModel>
        /// <summary>
        /// Layouts create no next or previous navigation triggers.
        /// </summary>
        protected override ITriggerBase CreateNavigationTriggerInstance()
        {
            return null;
        }

        protected override ITriggerBase CreatePreviousTriggerInstance()
        {
            return null;
        }

        /// <summary>
        /// Uses the theme's project when the layout has a theme. Otherwise it uses the current
        /// project, but only while a project file is open.
        /// </summary>
        public override IProject Project
        {
            get => Theme != null ? Theme.Project : (ProjectFile.Current == null ? null : ProjectProvider.Current);
        }

        /// <summary>
        /// Project themes share the project's assets, other themes supply their own, and a layout
        /// with no theme gets null.
        /// </summary>
        public override IAssets Assets => Theme?.Type == ThemeType.Project ? Project.Assets : Theme?.Assets;

        #endregion

        #region Implementation of IBaseLayout

        public Guid CopyGuid { get => Model.CopyGuid; set => Model.CopyGuid = value; }

        public Guid CopyVersionGuid { get => Model.CopyVersionGuid; set => Model.CopyVersionGuid = value; }

        public Guid InternalGuid
        {
            get => Model.InternalGuid;
            // Every GUID change also clears PartId, including the changes made during Clone and
            // clone deserialization.
            set
            {
                Model.InternalGuid = value;
                Model.PartId = null;
            }
        }
        #endregion

        #region Implementation of IBaseLayout

        /// <summary>
        /// A layout is its own layout, whatever project is passed.
        /// </summary>
        public override IBaseLayout GetLayoutCore(IProject project)
        {
            return this;
        }


        /// <summary>
        /// Does nothing without an image context; otherwise it adds DrawFeedback to the context's
        /// paint state when drawing the layer thumbnails.
        /// </summary>
        public virtual void DrawShapes(Graphics g, IImageContext context, ISlideBase slide, DrawingTheme drawingTheme, BitmapPrimitive ippBitmap = null, ILanguage language = null)
        {
            if (context != null)
            {
                var paintState = context.PaintState;
                Shapes.Layers.DrawThumbnail(context, g, slide, drawingTheme, paintState | PaintState.DrawFeedback,
                    language, ippBitmap);
            }
        }

        #endregion

        #region Overrides of Slide<TModel>

        /// <summary>
        /// Left empty so that a layout is never given a default layout of its own.
        /// </summary>
        protected override void AssignDefaultLayout()
        {
        }

        #endregion

        /// <summary>
        /// Call this after PresentAs changes. The background color is updated for the new value
        /// first. Layout mode clears LabeledBy and DescribedBy in the model and turns off Modal and
        /// PauseMainTimeline with SeekMode None. Any other mode turns both flags on with SeekMode
        /// DoNothing.
        /// </summary>
        protected void PresentAsChangedSideAffects()
        {
            SlideLayerHelper.UpdateBackgroundColor(PresentAs, Appearance);
            var isLayout = PresentAs == SlideLayerPresentAs.Layout;
            if (isLayout)
            {
                Model.LabeledBy = Guid.Empty;
                Model.DescribedBy = Guid.Empty;
            }

            Modal = !isLayout;
            PauseMainTimeline = !isLayout;
            SeekMode = isLayout ? SeekMode.None : SeekMode.DoNothing;
        }
    }
}
