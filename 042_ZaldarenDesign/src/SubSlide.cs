/*
 * Models a layer that sits on a parent slide: it takes its size, scale, selection, hidden and
 * locked state, thumbnail suspension and theme colors from that slide, and forwards shape, name
 * and background events to it. Each presentation setting is kept as a legacy field plus a nullable
 * override, and the layout supplies the value when neither decides it. Getters return the override
 * first; setters clear the override when the new value equals the layout's. Copying, XML and
 * binary serialization and ManifestFeatureNames all carry both sets of fields. GetSlideLayerObject
 * turns the settings, triggers and base-layer hiding rules into a player layer, and
 * CreatebwActShowSlideLayer builds the matching show action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Drawing;
using BufferedGraphics = Zaldaren.Drawing.BufferedGraphics;
using BufferedGraphicsContext = Zaldaren.Drawing.BufferedGraphicsContext;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Publishing;

using Encoder = System.Drawing.Imaging.Encoder;

namespace Zaldaren.Design;

[Serializable]
public class SubSlide : SlideBase, ISubSlide, IResizeableProvider, IThumbnailFactory, Zaldaren.Timeline.Interfaces.Model.ITimeManager, Zaldaren.Design.Triggers.ITrigger, ISlidePage, IBranchItem, IPlayerSlideLayer
{
    /// <summary>
    /// Element name returned by XName, so it names the XML element this layer serializes as.
    /// </summary>
    internal const string LocalName = "sldLayer";
        
    #region Presentation Properties
        
    /// <summary>
    /// The labeled-by and described-by Guids use the same scheme as the other settings: a value
    /// equal to its SlideLayerDefaults entry means "take the layout's shape". Any other Guid names
    /// a shape on this layer or its layout.
    /// </summary>
    private Guid labeledByOld = SlideLayerDefaults.LabeledBy;
    private Guid describedByOld = SlideLayerDefaults.DescribedBy;
    /// <summary>
    /// Set only while GetSlideDefaultMaster runs, so ShouldCheckSlideDefault returns false for any
    /// nested default-layout lookup made during that call.
    /// </summary>
    private bool gettingSlideDefaultMaster;
    protected override bool CanLocalizeName => Features.Localization.IsAvailable(false);
    /// <summary>
    /// Each "Inheritable" field is an explicit override and wins in the getter whenever it is
    /// non-null. Its "Old" partner is the legacy value that decides the result when there is no
    /// override.
    /// </summary>
    private SlideLayerPresentAs? presentAsInheritable;
    private SlideLayerPresentAs presentAsOld;
    protected override XName XName => LocalName;
    private Guid? labeledByInheritable;
    private Guid? describedByInheritable;
    private bool? modalInheritable;
    private bool modalOld;
    private bool? pauseMainTimelineInheritable;
    private bool pauseMainTimelineOld;
    private bool? stopOtherSubSlidesInheritable;
    /// <summary>
    /// Defaults to true, which StopOtherSubSlides reads as "defer to the layout".
    /// </summary>
    private bool stopOtherSubSlidesOld = true;
    private bool? hideAtTimeEndInheritable;
    private bool hideAtTimeEndOld;
    private SeekMode? seekModeInheritable;
    private SeekMode seekModeOld;
    private bool? hideAllDuringExtendedTimeInheritable;
    /// <summary>
    /// Not tied to the layout. When false, GetSlideLayerObject gives the published layer an
    /// explicit Depth.
    /// </summary>
    private bool topmost = true;

    protected override void InitializeTimingProperties(ITimeManagerTimingProperties timingProperties)
    {
        // Layers keep their own timing data but are hidden from the time manager view.
        timingProperties.TimeManagerVisible = false;
    }

    protected override void Create()
    {
        base.Create();
        // The appearance is reset after the base has finished creating the layer, so the defaults
        // apply to a fully built object.
        ResetAppearance();
    }
    /// <summary>
    /// Remaps every stored shape reference, legacy and override alike, when a shape's Guid changes.
    /// Without this, LabeledBy and DescribedBy would lose their target after the shape is
    /// re-identified.
    /// </summary>
    public override void UpdateGuids(GuidChangedEventArgs e)
    {
        base.UpdateGuids(e);
        if (labeledByOld == e.OldGuid)
        {
            labeledByOld = e.NewGuid;
        }
        if (describedByOld == e.OldGuid)
        {
            describedByOld = e.NewGuid;
        }
        if (labeledByInheritable == e.OldGuid)
        {
            labeledByInheritable = e.NewGuid;
        }
        if (describedByInheritable == e.OldGuid)
        {
            describedByInheritable = e.NewGuid;
        }
    }
    #endregion

    #region Constructors
        
    public SubSlide(ISubSlides subSlides, string defaultName)
        : this(subSlides)
    {
            
        // The name is assigned after the base constructor has attached the layer to its
        // collection.
        Name = defaultName;
    }
        
    public SubSlide(ISubSlides slides) : base(slides)
    {
            
    }

    /// <summary>
    /// Copies both the legacy and override presentation fields. Hide-all's legacy value lives in
    /// the base class and is copied there.
    /// </summary>
    public SubSlide(SubSlide other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        modalOld = other.modalOld;
        pauseMainTimelineOld = other.pauseMainTimelineOld;
        stopOtherSubSlidesOld = other.stopOtherSubSlidesOld;
        hideAtTimeEndOld = other.hideAtTimeEndOld;
        topmost = other.topmost;
        seekModeOld = other.seekModeOld;
        presentAsOld = other.presentAsOld;
        labeledByOld = other.labeledByOld;
        describedByOld = other.describedByOld;
        modalInheritable = other.modalInheritable;
        pauseMainTimelineInheritable = other.pauseMainTimelineInheritable;
        stopOtherSubSlidesInheritable = other.stopOtherSubSlidesInheritable;
        hideAtTimeEndInheritable = other.hideAtTimeEndInheritable;
        hideAllDuringExtendedTimeInheritable = other.hideAllDuringExtendedTimeInheritable;
        seekModeInheritable = other.seekModeInheritable;
        presentAsInheritable = other.presentAsInheritable;
        labeledByInheritable = other.labeledByInheritable;
        describedByInheritable = other.describedByInheritable;
        // Follow-up updates run only for copies that duplicate their children; ConstructClone
        // always requests this flag.
        if (copyOptions.HasFlag(CopyOptions.CreateDuplicateChildren))
        {
            UpdateAfterCopy();
        }
    }

    public SubSlide(XElement xelement, IXContext context) : base(xelement, context)
        {
    }
    #endregion

    #region Cloning

    /// <summary>
    /// Builds the player action that shows this layer. It targets objectRef when given, otherwise
    /// UniqueKey, and hides other layers at start only if StopOtherSubSlides is true. Duration is
    /// the transition length in milliseconds, or 0 when there is no transition. AnimationId
    /// "enterTransition" matches the animation name created in GetSlideLayerObject.
    /// </summary>
    public bwActShowSlideLayer CreatebwActShowSlideLayer(string objectRef = null)
    {
        string transitionName = HasTransition ? "enterTransition" : null;
        var act = new bwActShowSlideLayer
        {
            ObjectRef = new bwValueRef(eValueType.str, objectRef ?? UniqueKey),
            HideOthers = StopOtherSubSlides ?eSlideLayerHideOthersType.onstart: eSlideLayerHideOthersType.never,
            Duration = transitionName == null? 0: (int)TransitionDuration.TotalMilliseconds,
            AnimationId = transitionName
        };
        return act;
    }

    protected override CollectionItem ConstructClone(CopyOptions copyOptions = CopyOptions.OptimizedForCut)
        {
            // Adds CreateDuplicateChildren to whatever options the caller passes, so clones of a
            // layer always get duplicated children.
            return base.ConstructClone(copyOptions | CopyOptions.CreateDuplicateChildren);
        }
    #endregion

    public override string ToString()
        {
            return DisplayName;
        }
        
    /// <summary>
    /// A layer's root and active slide are both its parent slide. Members below that read RootSlide
    /// or Slide return null or fall back when the layer is detached.
    /// </summary>
    public override ISlide RootSlide => Slide;

    public override string TranslationSectionHeader => string.Format(Zaldaren.Resources.Properties.Resources.SlideLayerSectionHeader, DisplayName);

    /// <summary>
    /// The "Feedback" role is also the role GetDefaultLayout asks the project for when choosing a
    /// default master.
    /// </summary>
    public override string MasterRole => "Feedback";
        
    public override string ConsumerSlideName => Name;

    /// <summary>
    /// The key is the parent slide's absolute key with this layer's UniqueKey appended, so the
    /// parent slide must be set.
    /// </summary>
    public override string GetAbsoluteKey(object context)
    {
        return PlayerUtils.BuildPath(Slide.GetAbsoluteKey(context), UniqueKey);
    }
        
    /// <summary>
    /// Null when the owning collection is not an ISubSlides; Slide and most delegating members then
    /// see no parent.
    /// </summary>
    public ISubSlides SubSlides => Slides as ISubSlides;

    public override ISlideBase ActiveSlide => Slide;

    public ISlide Slide => SubSlides?.Slide;

    public SlideLayerPresentAs PresentAs
    {
        // A stored value of Layer means "use the layout's value". For example, presentAsOld =
        // Layer with no override returns Layout.PresentAs, while presentAsOld = Dialog returns
        // Dialog.
        get => presentAsInheritable ?? (presentAsOld == SlideLayerPresentAs.Layer ? Layout.PresentAs : presentAsOld);
        set
        {
            if (presentAsOld != value || presentAsInheritable == null)
            {
                // PresentAsChangedSideAffects is passed to the undo group and is also called
                // directly below, so the dependent settings are recomputed when the change is
                // first applied.
                using var undoGroup = UndoManager?.BeginUndoGrouping("Present Layer as value", PresentAsChangedSideAffects);
                undoGroup?.Add(this);
                // When the chosen value equals the layout's, the override is cleared and the
                // legacy field goes back to Layer, so later layout changes show through.
                bool old = value == Layout?.PresentAs;
                presentAsOld = old ? SlideLayerPresentAs.Layer : value;
                presentAsInheritable = old ? (SlideLayerPresentAs?) null : value;
                PresentAsChangedSideAffects();
            }
        }
    }

    /// <summary>
    /// Recomputes settings that depend on the presentation. Background color follows PresentAs.
    /// Layer presentation clears both accessibility links. Modal and PauseMainTimeline become true
    /// for any presentation other than Layer. A PresentAsChanged message is dispatched last, after
    /// every property has been updated.
    /// </summary>
    private void PresentAsChangedSideAffects()
    {
        SlideLayerHelper.UpdateBackgroundColor(PresentAs, Appearance);
        bool isTopMost = PresentAs == SlideLayerPresentAs.Layer;
        if (PresentAs == SlideLayerPresentAs.Layer)
        {
            labeledByOld = Guid.Empty;
            describedByOld = Guid.Empty;
            labeledByInheritable = null;
            describedByInheritable = null;
        }
        Modal = !isTopMost;
        PauseMainTimeline = !isTopMost;
        // Topmost maps to SeekMode.Automatically, which makes the getter defer to the layout; any other
        // presentation forces Yes explicitly.
        SeekMode = isTopMost ? SeekMode.Automatically: SeekMode.Yes;
        ApplicationDispatcher.Messages.Dispatch(new SubSlidePropertiesMessages.PresentAsChanged(this));
    }

    /// <summary>
    /// Reads the legacy field only, not PresentAs. It is true for Layer with no fill, or for Dialog
    /// with a solid fill in the dialog background color, since &amp;&amp; binds tighter than ||.
    /// </summary>
    public bool HasDefaultBackground => 
        presentAsOld == SlideLayerPresentAs.Layer 
        && Appearance.FillType == FillType.None || 
        presentAsOld == SlideLayerPresentAs.Dialog 
        && Appearance.FillType == FillType.Solid 
        && Appearance.SolidFill.Color == SlideLayerHelper.DialogBackgroundColor;

    /// <summary>
    /// Looks on this layer first, then on the layout's shapes. It returns null when the Guid is
    /// found in neither, so a dangling reference reads as no shape.
    /// </summary>
    private IShape FindShape(Guid guid)
    {
        var shape = Shapes.FirstOrDefault(shape => shape.Guid == guid);
        return shape ?? GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == guid);
    }

    public IShape LabeledBy
    {
        // Order of lookup: a set override is resolved by FindShape; otherwise a default legacy
        // Guid defers to the layout's shape, and any other legacy Guid is resolved by FindShape.
        get =>labeledByInheritable == null? 
                (labeledByOld == SlideLayerDefaults.LabeledBy ? 
                    Layout?.LabeledBy : 
                    FindShape(labeledByOld)): 
            FindShape(labeledByInheritable.Value);
        set
        {
            // Nothing is recorded only when the legacy Guid already equals the new shape's Guid
            // and an override exists.
            if (labeledByOld != value?.Guid || labeledByInheritable == null)
            {
                if (value == null)
                {
                    AddHistory("Layer description to None");
                    labeledByOld = SlideLayerDefaults.LabeledBy;
                    labeledByInheritable = null;
                }
                else
                {
                    AddHistory("Layer description to " + value.DisplayName);
                    // The shape counts as the layout's own when its Guid, its placeholder Guid or
                    // its placeholder's Guid matches the layout's shape. In that case the
                    // reference resets to "inherit" instead of pinning a Guid.
                    bool old = Layout.LabeledBy != null && (value.Guid == Layout.LabeledBy.Guid
                                                            || value.PlaceholderGuid == Layout.LabeledBy.Guid
                                                            || value.Placeholder?.Guid == Layout.LabeledBy.Guid);
                    labeledByOld = old ? SlideLayerDefaults.LabeledBy : value.Guid;
                    labeledByInheritable = old ? (Guid?) null : value.Guid;
                }
            }
        }
    }
    public IShape DescribedBy
    {
        // Resolves the described-by shape with the same lookup order as LabeledBy.
        get =>describedByInheritable == null? 
            (describedByOld == SlideLayerDefaults.DescribedBy? Layout?.DescribedBy: FindShape(describedByOld)): 
            FindShape(describedByInheritable.Value);
        set
        {
            if (describedByOld != value?.Guid || describedByInheritable == null)
            {
                if (value == null)
                {
                    AddHistory("Layer description to None");
                    describedByOld = SlideLayerDefaults.DescribedBy;
                    describedByInheritable = null;
                }
                else
                {
                    AddHistory("Layer description to " + value.DisplayName);
                    // As in LabeledBy, a shape that is or fills the layout's described-by
                    // placeholder is stored as "inherit".
                    bool old = Layout.DescribedBy != null && (value.Guid == Layout.DescribedBy.Guid 
                                                              || value.PlaceholderGuid == Layout.DescribedBy.Guid 
                                                              || value.Placeholder?.Guid == Layout.DescribedBy.Guid);
                    describedByOld = old ? SlideLayerDefaults.DescribedBy : value.Guid;
                    describedByInheritable = old ? (Guid?)null : value.Guid;
                }
            }
        }
    }
    public override ResetMode ResetMode
    {
        // ResetMode.Automatically stored in resetModeOld means "use the layout's ResetMode"; an explicit
        // inheritable value overrides both.
        get => resetModeInheritable ?? (resetModeOld == ResetMode.Automatically ? Layout.ResetMode : resetModeOld); 
        set
        {
            // When value equals the layout's reset mode, resetModeOld becomes Automatically and
            // the override is cleared. Otherwise both hold value. MakeDirty(false) marks the
            // change without a visual refresh of this layer.
            if (resetModeOld != value || resetModeInheritable == null)
            {
                AddHistory(Zaldaren.Design.Properties.Resources.SlideReset);
                bool inherit = value == Layout?.ResetMode;
                resetModeOld = inherit ? ResetMode.Automatically : value;
                resetModeInheritable = inherit ? (ResetMode?)null : value;
                MakeDirty(false);
            }
        }
    }

    /// <summary>
    /// With no layout, the project's default content master stands in.
    /// </summary>
    public IMasterSlide GetMasterSlideInternal()
    {
        return Layout == null ? ProjectProvider.ProjectDefaultsProvider.DefaultContentMaster : Layout.MasterSlide;
    }

    /// <summary>
    /// Picks a layout from a default master: the slide's default feedback master when
    /// ShouldCheckSlideDefault is true, otherwise the project's "Feedback" default. It prefers the
    /// "Blank" role, then the first layout with no shapes. If none is found, or the theme has no
    /// masters, it falls back to the base choice.
    /// </summary>
    protected override IBaseLayout GetDefaultLayout()
    {
        if (Theme != null && Theme.MasterSlides.Count > 0)
        {
            
            IMasterSlide defaultMaster = ShouldCheckSlideDefault ? GetSlideDefaultMaster() : Project.GetDefaultMasterSlide("Feedback");
            if (defaultMaster != null)
            {
                ILayout layout = defaultMaster.GetLayoutForRole("Blank");
                if (layout != null)
                {
                    return layout;
                }

                foreach (ILayout defaultMasterLayout in defaultMaster.Layouts)
                {
                    if (defaultMasterLayout.Shapes.Count == 0)
                    {
                        return defaultMasterLayout;
                    }

                }
            } 
        }
        return base.GetDefaultLayout();
    }
    /// <summary>
    /// The flag is reset in finally, so an exception thrown by the slide does not leave later
    /// lookups stuck on the project default.
    /// </summary>
    private IMasterSlide GetSlideDefaultMaster()
    {
        gettingSlideDefaultMaster = true;
        try
        {
            return Slide.DefaultFeedbackMaster;
        }
        finally
        {
            gettingSlideDefaultMaster = false;
        }
    }
    /// <summary>
    /// Returns false while GetSlideDefaultMaster is running or when there is no slide. Otherwise it
    /// returns false only if this is the slide's sole layer. For example, layers [this] gives
    /// false, while [this, other] gives true.
    /// </summary>
    private bool ShouldCheckSlideDefault
    {
        get
        {
            if (gettingSlideDefaultMaster || Slide == null)
            {
                return false;
            }
            var subSlides = Slide.SubSlides.AsReadOnly();
            return subSlides.Count != 1 || subSlides[0] != this;
        }
    }
    #region Timing

    /// <summary>
    /// Layers share the parent slide's controller. It is null when there is no slide or when the
    /// slide does not implement ITimeManagerCollectionItem.
    /// </summary>
    public override ITimeManagerController TimeManagerController => ((ITimeManagerCollectionItem)Slide)?.TimeManagerController;
        


    #endregion

    #region Drawing

    /// <summary>
    /// Any change to a layer also marks the parent slide visually dirty, whatever visualChange
    /// says, because the slide's image includes its layers.
    /// </summary>
    public override void MakeDirty(bool visualChange)
        {
            base.MakeDirty(visualChange);
            Slide?.MakeDirty(true);
        }

        /// <summary>
        /// The layer clears nothing before drawing.
        /// </summary>
        protected override void ClearBackground(Graphics g, RectangleF clientRectangle, bool drawPlayerBackground)
        {
            //just do nothing!
        }

        public override void DrawSlideImage(Graphics g, Rectangle bounds, bool hideBackgroundGraphics, IImageContext imageContext, PaintState paintState = PaintState.Default, ILanguage language = null)
        {
            // The root slide is painted first into the same Graphics, then this layer is drawn on
            // top, so the image shows the layer over its base slide.
            RootSlide.DrawSlideImage(g, bounds, hideBackgroundGraphics, imageContext, paintState, language);
            base.DrawSlideImage(g, bounds, hideBackgroundGraphics, imageContext, paintState, language);
        }
        #endregion

        #region Thumbnails

        /// <summary>
        /// Thumbnail suspension is tracked on the parent slide, so suspending or resuming through a
        /// layer affects the slide and all its layers.
        /// </summary>
        public override void SuspendThumbnailUpdate()
        {
            if (Slide != null)
            {
                Slide.SuspendThumbnailUpdate();
            }

        }

        public override void ResumeThumbnailUpdate(bool update)
        {
            if (Slide != null)
            {
                Slide.ResumeThumbnailUpdate(update);
            }

        }

        /// <summary>
        /// Reports suspended when the layer has no parent slide.
        /// </summary>
        public override bool ThumbnailUpdateSuspended => 
            Slide == null || Slide.ThumbnailUpdateSuspended;

        protected override void OnTimeManagerThumbnailChanged(ITimeManager timeManager)
        {
            base.OnTimeManagerThumbnailChanged(timeManager);
            // The slide is told as well, so its own thumbnail can react to the layer's change.
            Slide?.NotifyTimeManagerThumbnailChanged(timeManager);
        }

        IThumbnailFactory ITimeManager.GetThumbnail() => this;

        /// <summary>
        /// Renders under GdiSafeLock and first reuses a cloned display thumbnail that is still
        /// valid. The render state captured first is passed to PublishThumbnail, so the thumbnail
        /// is tied to the revision seen at the start.
        /// </summary>
        public override IThumbnail CreateThumbnail(int maxSize, PaintState paintState)
        {
            using var lck = GdiSafeLock.Enter();
            var (sequence, expectedRevision) = CaptureThumbnailRenderState();

            var clonedThumbnail = CloneValidDisplayThumbnail(maxSize);
            if (clonedThumbnail != null)
            {
                return clonedThumbnail;
            }
            DrawingTheme drawingTheme = DrawingTheme;
            if (Layout != null)
            {
                // The layout's color scheme is applied first and this layer's own scheme last, so
                // the layer's colors win where both set one.
                drawingTheme = drawingTheme.UpdateColorScheme(Layout.ColorScheme).UpdateColorScheme(ColorScheme);
            }
            var bounds = new Rectangle(new Point(0, 0), Size);
            // Rendering the layer over black and over white lets RestoreAlpha compute per-pixel
            // transparency from the difference. The empty area is then cropped away to the
            // bounding rectangle of visible content.
            using var bmpBlack = GetThumbImage(bounds, drawingTheme, Color.Black);
            using var bmpWhite = GetThumbImage(bounds, drawingTheme, Color.White);
            using var alphaBmp = ImagingHelper.RestoreAlpha(bmpWhite, bmpBlack);
            using var croppedBitmap = Zaldaren.Drawing.IntelPrimitives.Imaging.CropTransparent(alphaBmp, out Rectangle rectangle);
            RectangleF boundsNew = rectangle;

            float thumbWidth = boundsNew.Width;
            float thumbHeight = boundsNew.Height;
            Bitmap thumbNail;
            // When nothing visible remains after cropping, the result is an empty
            // maxSize-by-maxSize bitmap.
            if (thumbWidth < 1 || thumbHeight < 1)
            {
                thumbNail = new Bitmap(maxSize, maxSize);
            }
            else
            {
                // The longer side is scaled to maxSize and the other side keeps the aspect ratio.
                // For example, a 400x200 crop with maxSize 100 gives 100x50. A square crop takes
                // the else branch and gives 100x100.
                if (thumbWidth > thumbHeight)
                {
                    thumbWidth = maxSize;
                    thumbHeight = thumbWidth * (thumbHeight / boundsNew.Width);
                }
                else
                {
                    thumbHeight = maxSize;
                    thumbWidth = thumbHeight * (thumbWidth / boundsNew.Height);
                }

                // Each side is clamped to at least one pixel. For example, a 1000x2 crop at
                // maxSize 100 scales to 100x0.2, which becomes 100x1.
                thumbWidth = Math.Max(thumbWidth, 1);
                thumbHeight = Math.Max(thumbHeight, 1);
                thumbNail = new Bitmap((int) thumbWidth, (int) thumbHeight);
                using Graphics thumbGraphics = Graphics.FromImage(thumbNail);
                thumbGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                thumbGraphics.DrawImage(
                    croppedBitmap,
                    new Rectangle(0, 0, thumbNail.Width, thumbNail.Height),
                    new Rectangle(0, 0, croppedBitmap.Width, croppedBitmap.Height),
                    GraphicsUnit.Pixel);
            }

            var thumbnail = new ThumbnailProvider(this, new ImageContainer(thumbNail), maxSize, expectedRevision);
            return PublishThumbnail(thumbnail, sequence);
        }

        /// <summary>
        /// Returns a new opaque 32bpp bitmap of at least 1x1 filled with backColor, with the
        /// background and shape layers drawn on it; the caller disposes it. A BGRA view of the
        /// buffer is created only when the buffer is 32-bit, otherwise null is passed to the
        /// drawing calls.
        /// </summary>
        private Bitmap GetThumbImage(Rectangle clipBounds, DrawingTheme drawingTheme, Color backColor)
        {
            var bmp = new Bitmap(Math.Max(clipBounds.Width, 1), Math.Max(clipBounds.Height, 1), System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            using Graphics g = Graphics.FromImage(bmp);
            using var bufferedGraphicsContext = new Zaldaren.Drawing.BufferedGraphicsContext();
            using var bufferedGraphics = bufferedGraphicsContext.Allocate(g, clipBounds);
            using var bgraBmp = bufferedGraphics.ColorDepth == 32 ? BitmapPrimitive.FromBits(bufferedGraphics.Bits, clipBounds) : null;
            bufferedGraphics.Graphics.Clear(backColor);
            DrawBackground(bufferedGraphics.Graphics, clipBounds, this, drawingTheme, bgraBmp);
            Shapes.Layers.DrawThumbnail(this, 
                bufferedGraphics.Graphics, 
                this, 
                drawingTheme, 
                PaintState.Default,
                null,
                bgraBmp);
            // Copies the buffer into the bitmap's Graphics; without this step the returned bitmap
            // would hold none of the drawing.
            bufferedGraphics.Render(g);
            return bmp;
             
        }
        #endregion

        #region Size and resizing

        /// <summary>
        /// Layers always draw at the parent slide's scale; base.Scale is used only when detached.
        /// </summary>
        public override float Scale
        {
            get
            {
                if (Slide != null)
                {
                    return Slide.Scale; 
                }
                return base.Scale;
            }
        }
        #endregion

        #region Shape def

        /// <summary>
        /// Shape events run the layer's own handling first and are then forwarded to the parent
        /// slide, which must be set.
        /// </summary>
        public override void OnShapeAdding(ShapeEventArgs e)
        {
            base.OnShapeAdding(e);
            Slide.OnShapeAdding(e);
        }

        public override void OnShapeAdded(ShapeEventArgs e)
        {
            base.OnShapeAdded(e);
            Slide.OnShapeAdded(e);
        }

        public override void OnShapeRemoving(ShapeEventArgs e)
        {
            base.OnShapeRemoving(e);
            Slide.OnShapeRemoving(e);
        }

        public override void OnShapeRemoved(ShapeEventArgs e)
        {
            base.OnShapeRemoved(e);
            Slide.OnShapeRemoved(e);
            // When a removed shape is the current labeled-by or described-by target, the reference
            // is reset to None through the setter, which also records history.
            if (e.Shapes.Contains(LabeledBy))
            {
                LabeledBy = null;
            }

            if (e.Shapes.Contains(DescribedBy))
            {
                DescribedBy = null;
            }
        }

        public override void OnShapeZOrderChanging(ShapeEventArgs e)
        {
            base.OnShapeZOrderChanging(e);
            Slide.OnShapeZOrderChanging(e);
        }

        public override void OnShapeZOrderChanged(ShapeEventArgs e)
        {
            base.OnShapeZOrderChanged(e);
            Slide.OnShapeZOrderChanged(e);
        }

        /// <summary>
        /// With a concrete Slide, this layer is serialized to XML in a new DataObject that is
        /// handed directly to the slide's duplicate-paste routine. Any other ISlide duplicates
        /// through its own interface method and then pastes via its time manager controller.
        /// </summary>
        void ITimeManager.Duplicate()
        {
            if (Slide is Slide slide)
            {
                using var data = new SubSlideClipboardData(Project, [this]);
                var dataObject = new DataObject();

                dataObject.SetData(SubSlideClipboardData.XmlDataFormat.Name, false, data.GenerateXmlData());
                slide.PastePreparedSubSlideLayersForDuplicate(dataObject);
            }
            else
            {
                Slide.DuplicateSubSlides([this]);
                Slide.TimeManagerController.PasteTimeManager();
            }
        }
        #endregion

        #region Flash

        /// <summary>
        /// Layers are drawn over the slide, so their Flash background is lossless and the image
        /// converter below keeps alpha.
        /// </summary>
        public override bool LosslessBackground => true;

        protected override Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter GetImageConverter()
        {
            var imageConverter = base.GetImageConverter();
            imageConverter.UseAlpha = true;
            return imageConverter;
        }
        #endregion

        /// <summary>
        /// Returns false as soon as a trigger is this layer itself or a shape on this layer.
        /// Otherwise it returns true only when at least one trigger references the shape, so an
        /// empty trigger list gives false.
        /// </summary>
        public override bool ShouldShowShapeConditionally(IShape shape, bwStageObject stageObj)
        {
            var triggers = Shape.ShapePublishCache.GetReferenceList(stageObj, shape);
            foreach (ITriggerBase triggerSetter in triggers)
            {
                if (ReferenceEquals(triggerSetter.ITrigger as ISubSlide, this))
                {
                    return false;
                }

                if (triggerSetter.ITrigger is IShape trigShape && ReferenceEquals(trigShape.Slide, this))
                {
                    return false;
                }

            }

            return triggers.Count > 0;
        }

        public virtual bool CanEditProperties => true;
        public virtual bool Modal
        {
            // A true legacy value forces modal. A false one defers to the layout unless an
            // override is set.
            get  => modalInheritable ?? (modalOld ? modalOld : Layout.Modal);
            set
            {
                if (modalOld != value || modalInheritable == null)
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.ShowThisLayerModal);
                    bool inherit = value == Layout?.Modal;
                    // The legacy field is true only when value is true and differs from the
                    // layout's. For example, value true with a non-modal layout gives modalOld
                    // true and modalInheritable true.
                    modalOld = !inherit & value;
                    modalInheritable = inherit ? (bool?) null : value;
                    MakeDirty(false);
                }
            }
        }
        public virtual bool PauseMainTimeline
        {
            // Follows the same scheme as Modal: true legacy forces pausing, false defers to the
            // layout.
            get => pauseMainTimelineInheritable ?? (pauseMainTimelineOld ? pauseMainTimelineOld : Layout.PauseMainTimeline);
            set
            {
                if (pauseMainTimelineOld != value || pauseMainTimelineInheritable == null)
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.PauseMainTimelineOnStart);
                    bool inherit = value == Layout?.PauseMainTimeline;
                    pauseMainTimelineOld = !inherit & value;
                    pauseMainTimelineInheritable = inherit ? (bool?) null : value;
                    if (inherit)
                        pauseMainTimelineOld = false;
                    MakeDirty(false);
                }
            }
        }
        public virtual bool StopOtherSubSlides
        {
            // Unlike Modal, a true legacy value here defers to the layout and a false one forces
            // false. The setter stores inherit | value, so inheriting writes true.
            get => stopOtherSubSlidesInheritable ?? (stopOtherSubSlidesOld ? Layout.StopOtherSubSlides : stopOtherSubSlidesOld);
            set
            {
                if (stopOtherSubSlidesOld != value || stopOtherSubSlidesInheritable == null)
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.HideOtherLayersOnStart);
                    bool inherit = value == Layout?.StopOtherSubSlides;
                    stopOtherSubSlidesOld = inherit | value;
                    stopOtherSubSlidesInheritable = inherit ? (bool?) null : value;
                    MakeDirty(false);
                }
            }
        }
        public virtual bool HideAtTimeEnd
        {
            // A true legacy value forces hiding at the end; false defers to the layout.
            get => hideAtTimeEndInheritable ?? (hideAtTimeEndOld ? hideAtTimeEndOld : Layout.HideAtTimeEnd);
            set
            {
                if (hideAtTimeEndOld != value || hideAtTimeEndInheritable == null)
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.HideLayerAtEnd);
                    bool inherit = value == Layout?.HideAtTimeEnd;
                    hideAtTimeEndOld = !inherit & value;
                    hideAtTimeEndInheritable = inherit ? (bool?) null : value;
                    MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// When SeekMode is Automatically, the timeline is sought if the layer pauses the main
        /// timeline, hides base objects or is modal. Otherwise only SeekMode.Yes seeks. For
        /// example, SeekMode.No returns false even for a modal layer.
        /// </summary>
        private bool ShouldSeekTimeline()
        {
            return SeekMode == SeekMode.Automatically
                ? (PauseMainTimeline || HideAllDuringExtendedTime) || Modal
                : SeekMode == SeekMode.Yes;
        }


        public SeekMode SeekMode
        {
            // A legacy value of Automatically defers to the layout's seek mode. Any other value,
            // or a set override, decides directly.
            get => seekModeInheritable ?? (seekModeOld == SeekMode.Automatically ? Layout.SeekMode : seekModeOld); 
            set
            {
                if (seekModeOld != value || seekModeInheritable == null)
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.SeekMode);
                    bool inherit = value == Layout?.SeekMode;
                    seekModeOld = inherit ? SeekMode.Automatically : value;
                    seekModeInheritable = inherit ? (SeekMode?) null : value;
                    MakeDirty(false);
                }
            }
        }

        public override void OnHideBackgroundShapesChanged(Zaldaren.ThreeSixty.Model.EventArgs<bool> e)
        {
            // The slide is notified before the layer's own handlers run.
            Slide.OnHideBackgroundShapesChanged(e);
            base.OnHideBackgroundShapesChanged(e);
        }


        public override bool HideAllDuringExtendedTime
        {
            // The legacy value lives in the base property. As with Modal, true forces hiding and
            // false defers to the layout.
            get => hideAllDuringExtendedTimeInheritable ?? (base.HideAllDuringExtendedTime ? base.HideAllDuringExtendedTime : Layout.HideAllDuringExtendedTime);
            set
            {
                if (base.HideAllDuringExtendedTime != value || hideAllDuringExtendedTimeInheritable == null)
                {

                    AddHistory(Zaldaren.Design.Properties.Resources.HideObjectsOnBaseLayer);
                    bool inherit = value == Layout?.HideAllDuringExtendedTime;
                    base.HideAllDuringExtendedTime = !inherit & value;
                    hideAllDuringExtendedTimeInheritable = inherit ? (bool?)null : value;
                    // Every shape on the parent slide is invalidated, because this setting changes
                    // which base-layer shapes are hidden while the layer is shown. The change
                    // event and a visual MakeDirty follow.
                    foreach (IShape shape in Slide.Shapes)
                    {
                        shape.Invalidate();
                    }
                    OnHideBackgroundShapesChanged(new Zaldaren.ThreeSixty.Model.EventArgs<bool>(value));

                    MakeDirty(true);
                }
            }
        }

        public bool TopMost
        {
            get => topmost;
            set => topmost = value;
        }

        protected override void OnNameChanged(EventArgs e)
        {
            base.OnNameChanged(e);
            Slide.NotifyTimeManagerNameChanged(this);
        }

        /// <summary>
        /// Removes this layer from its slide inside an undo group that first registers the layer,
        /// so the removal can be undone. It always returns true.
        /// </summary>
        public override bool DeleteTimeManager()
        {
            base.DeleteTimeManager();
            using var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.RemoveSlideLayer);
            undoGroup.Add(this);
            Slide.SubSlides.Remove(this);
            return true;
        }

        public virtual ITimeManager MainTimeManager => TimeManagerController;

        /// <summary>
        /// A layer with Id 0 is numbered by position. For example, Index 2 and Id 0 format the
        /// untitled name with 3.
        /// </summary>
        protected override string DefaultName => string.Format(Zaldaren.Design.Properties.Resources.UntitledLayerX, Id == 0 ? Index + 1 : Id);

        protected override string GetDisplayName(string displayName) => displayName;
        
        public override IMasterSlide DefaultMaster => ProjectProvider.Current?.DefaultTheme?.DefaultSlideLayerMaster;

        public override IResizeCalculator ResizeCalculator => Slide.ResizeCalculator;

        /// <summary>
        /// Size is read from and written to the parent slide, so resizing a layer resizes the
        /// slide. The layer's own size is used only when it has no slide.
        /// </summary>
        public override Size Size
        {
            get => Slide?.Size ?? base.Size;
            set
            {
                if (Slide != null)
                {
                    Slide.Size = value;
                }
                else
                {
                    base.Size = value;

                }
            }
        }

        /// <summary>
        /// NoFill is always allowed for layers, in addition to whatever the base supports.
        /// </summary>
        public override bool SupportsEffect(VisualEffect effect) =>
            effect == VisualEffect.NoFill || base.SupportsEffect(effect);

        public override string LmsId => Slide.LmsId;

        /// <summary>
        /// Selection, Hidden and Locked read and write the parent slide, so changing them through a
        /// layer changes the slide.
        /// </summary>
        public override bool Selected => Slide.Selected;

        public override void Select(ulong reason)
        {
            Slide.Select(reason);
        }

        public override void Deselect(ulong reason)
        {
            Slide.Deselect(reason);
        }

        public override bool Hidden
        {
            get => Slide.Hidden;
            set => Slide.Hidden = value;
        }

        public override bool Locked
        {
            get => Slide.Locked;
            set => Slide.Locked = value;
        }

        /// <summary>
        /// The path is the parent slide's path plus this layer's index. For example, slide path [2]
        /// and Index 1 give [2, 1]; without a slide it starts from IndexPath.Empty.
        /// </summary>
        public override IndexPath IndexPath => 
            (Slide?.IndexPath ?? IndexPath.Empty).IndexPathByAddingIndex(Index);


        #region Xml Serialization
        /// <summary>
        /// Legacy fields are always written. Each override is written only when set, since
        /// XContainer.Add skips null content. The thumbnail provider is added only when
        /// ShouldSerializeThumbnail allows it.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(
                new XAttribute("modal", modalOld), 
                new XAttribute("pause", pauseMainTimelineOld),
                new XAttribute("stop", stopOtherSubSlidesOld),
                new XAttribute("hideEnd", hideAtTimeEndOld),
                new XAttribute("top", topmost),
                EnumValue.ToXAttribute("seek", seekModeOld),
                EnumValue.ToXAttribute("presentAs", presentAsOld),
                new XAttribute("labeledBy", labeledByOld),
                new XAttribute("describedBy", describedByOld));
            xelement.Add(
            modalInheritable.HasValue ? new XAttribute("modalInheritable", modalInheritable) : null,
            pauseMainTimelineInheritable.HasValue ? new XAttribute("pauseInheritable", pauseMainTimelineInheritable) : null,
            stopOtherSubSlidesInheritable.HasValue ? new XAttribute("stopInheritable", stopOtherSubSlidesInheritable) : null,
            hideAtTimeEndInheritable.HasValue ? new XAttribute("hideEndInheritable", hideAtTimeEndInheritable) : null,
            seekModeInheritable.HasValue ? EnumValue.ToXAttribute("seekInheritable", seekModeInheritable.Value) : null,
            hideAllDuringExtendedTimeInheritable.HasValue ? new XAttribute("hideAllInheritable", hideAllDuringExtendedTimeInheritable) : null,
            presentAsInheritable.HasValue ? EnumValue.ToXAttribute("presentAsInheritable", presentAsInheritable.Value) : null,
            labeledByInheritable.HasValue ? new XAttribute("labeledByInheritable", labeledByInheritable) : null,
            describedByInheritable.HasValue ? new XAttribute("describedByInheritable", describedByInheritable) : null);

            if (ShouldSerializeThumbnail())
            {
                xelement.Add(SerializeThumbnailProvider(writer, "thumbProv"));
            }
            return xelement;
        }
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // modal, pause, stop, hideEnd, top and seek must be present, since casting a missing
            // XAttribute to bool throws. presentAs, labeledBy and describedBy are optional and
            // default to Layer and Guid.Empty.
            modalOld = (bool)xelement.Attribute("modal");
            pauseMainTimelineOld = (bool) xelement.Attribute("pause");
            stopOtherSubSlidesOld = (bool) xelement.Attribute("stop");
            hideAtTimeEndOld = (bool)xelement.Attribute("hideEnd");
            topmost = (bool)xelement.Attribute("top");
            seekModeOld = xelement.Attribute<SeekMode>("seek");
            presentAsOld = xelement.HasAttribute("presentAs") ? xelement.Attribute<SlideLayerPresentAs>("presentAs") : SlideLayerPresentAs.Layer;
            labeledByOld = xelement.HasAttribute("labeledBy") ? (Guid) xelement.Attribute("labeledBy") : Guid.Empty;
            describedByOld = xelement.HasAttribute("describedBy") ? (Guid) xelement.Attribute("describedBy") : Guid.Empty;
            // Overrides are assigned only when their attribute exists; otherwise the field keeps
            // its current value.
            if (xelement.HasAttribute("modalInheritable"))
            {
                modalInheritable = (bool) xelement.Attribute("modalInheritable");
            }
            if (xelement.HasAttribute("pauseInheritable"))
            {
                pauseMainTimelineInheritable = (bool)xelement.Attribute("pauseInheritable");
            }
            if (xelement.HasAttribute("stopInheritable"))
            {
                stopOtherSubSlidesInheritable = (bool)xelement.Attribute("stopInheritable");
            }
            if (xelement.HasAttribute("hideEndInheritable"))
            {
                hideAtTimeEndInheritable = (bool)xelement.Attribute("hideEndInheritable");
            }
            if (xelement.HasAttribute("hideAllInheritable"))
            {
                hideAllDuringExtendedTimeInheritable = (bool?)xelement.Attribute("hideAllInheritable");
            }
            if (xelement.HasAttribute("seekInheritable"))
            {
                seekModeInheritable = xelement.Attribute<SeekMode>("seekInheritable");
            }
            if (xelement.HasAttribute("presentAsInheritable"))
            {
                presentAsInheritable = xelement.Attribute<SlideLayerPresentAs>("presentAsInheritable");
            }
            if (xelement.HasAttribute("labeledByInheritable"))
            {
                labeledByInheritable = (Guid)xelement.Attribute("labeledByInheritable");
            }
            if (xelement.HasAttribute("describedByInheritable"))
            {
                describedByInheritable = (Guid)xelement.Attribute("describedByInheritable");
            }
            // The stored thumbnail provider replaces the current one, and a null replacement is
            // passed when the element has none.
            ReplacePrimaryThumbnailProvider(xelement.HasElement("thumbProv")
                ? new ThumbnailProvider(xelement.Element("thumbProv"), context)
                : null);
        }
        #endregion

        /// <summary>
        /// Returns true only when a project and master fonts both exist and this layer's theme
        /// fonts differ from the master's.
        /// </summary>
        protected override bool NeedsHardcodedFonts()
        {
            if (Project == null) return false;

            var masterSlide = GetMasterSlideInternal();
            if (masterSlide?.MasterSlidePrivateData.Fonts == null)
            {
                return false;
            }
            return !ThemeFonts.Equals(masterSlide.MasterSlidePrivateData.Fonts);
        }


        #region Serialization
        protected SubSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Binary serialization stores every legacy field and every override under its own key,
        /// with unset overrides stored as null.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("modal", modalOld);
            info.AddValue("pauseMainTimeline", pauseMainTimelineOld);
            info.AddValue("stopOtherSubSlides", stopOtherSubSlidesOld);
            info.AddValue("hideattimeend", hideAtTimeEndOld);
            info.AddValue("topmost", topmost);
            info.AddValue("seekmode", seekModeOld);
            info.AddValue("presentAs", presentAsOld);
            info.AddValue("labeledBy", labeledByOld);
            info.AddValue("describedBy", describedByOld);

            info.AddValue("modalInheritable", modalInheritable);
            info.AddValue("pauseMainTimelineInheritable", pauseMainTimelineInheritable);
            info.AddValue("stopOtherSubSlidesInheritable", stopOtherSubSlidesInheritable);
            info.AddValue("hideattimeendInheritable", hideAtTimeEndInheritable);
            info.AddValue("hideAllInheritable", hideAllDuringExtendedTimeInheritable);
            info.AddValue("seekmodeInheritable", seekModeInheritable);
            info.AddValue("presentAsInheritable", presentAsInheritable);
            info.AddValue("labeledByInheritable", labeledByInheritable);
            info.AddValue("describedByInheritable", describedByInheritable);
        }

        /// <summary>
        /// The dialog feature is added when either field stores Dialog. The feedback-master feature
        /// is added when any set override differs from its legacy partner. For example,
        /// modalInheritable false with modalOld true adds it, while equal or unset pairs do not.
        /// </summary>
        public override ISet<string> ManifestFeatureNames
        {
            get
            {
                var features = base.ManifestFeatureNames;
                if (presentAsOld == SlideLayerPresentAs.Dialog || presentAsInheritable == SlideLayerPresentAs.Dialog)
                {
                    features.Add(ManifestFeatures.LayerPresentAsDialog.FeatureName);
                }
                if ((modalInheritable != null && modalInheritable != modalOld)
                    || (pauseMainTimelineInheritable != null && pauseMainTimelineInheritable != pauseMainTimelineOld)
                    || (stopOtherSubSlidesInheritable != null && stopOtherSubSlidesInheritable != stopOtherSubSlidesOld)
                    || (hideAtTimeEndInheritable != null && hideAtTimeEndInheritable != hideAtTimeEndOld)
                    || (seekModeInheritable != null && seekModeInheritable != seekModeOld)
                    || (presentAsInheritable != null && presentAsInheritable != presentAsOld)
                    || (labeledByInheritable != null && labeledByInheritable != labeledByOld)
                    || (describedByInheritable != null && describedByInheritable != describedByOld)
                    || (hideAllDuringExtendedTimeInheritable != null && hideAllDuringExtendedTimeInheritable != base.HideAllDuringExtendedTime))
                {
                    features.Add(ManifestFeatures.FeedbackMasterProperties.FeatureName);
                }
                return features;
            }
        }
        /// <summary>
        /// Each entry is first offered to the base, then matched by key. The first match stores the
        /// value and returns true, and false means no key here matched. The seek mode and
        /// present-as overrides are not read here but in SetObjectData below.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            object temp;
            if (Serialization.GetBoolean(entry, c, "modal", ref modalOld)) return true;
            if (Serialization.GetBoolean(entry, c, "pauseMainTimeline", ref pauseMainTimelineOld)) return true;
            if (Serialization.GetBoolean(entry, c, "stopOtherSubSlides", ref stopOtherSubSlidesOld)) return true;
            if (Serialization.GetBoolean(entry, c, "hideattimeend", ref hideAtTimeEndOld)) return true;
            if (Serialization.GetBoolean(entry, c, "topmost", ref topmost)) return true;
            if (Serialization.GetGuid(entry, c, "labeledBy", ref labeledByOld)) return true;
            if (Serialization.GetGuid(entry, c, "describedBy", ref describedByOld)) return true;
            if (Serialization.GetBoolean(entry, c, "modalInheritable", ref modalInheritable)) return true;
            if (Serialization.GetBoolean(entry, c, "pauseMainTimelineInheritable", ref pauseMainTimelineInheritable)) return true;
            if (Serialization.GetBoolean(entry, c, "stopOtherSubSlidesInheritable", ref stopOtherSubSlidesInheritable)) return true;
            if (Serialization.GetBoolean(entry, c, "hideattimeendInheritable", ref hideAtTimeEndInheritable)) return true;
            if (Serialization.GetBoolean(entry, c, "hideAllInheritable", ref hideAllDuringExtendedTimeInheritable)) return true;
            if (Serialization.GetGuid(entry, c, "labeledByInheritable", ref labeledByInheritable)) return true;
            if (Serialization.GetGuid(entry, c, "describedByInheritable", ref describedByInheritable)) return true;
            if ((temp = (object)entry.GetValue("seekmode")) != null)
            {
                seekModeOld = (SeekMode)temp;
                return true;
            }
            if ((temp = (object)entry.GetValue("presentAs")) != null)
            {
                presentAsOld = (SlideLayerPresentAs)temp;
                return true;
            }
            return false;

        }
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            // These two overrides are read after base.SetObjectData and stay null when their key
            // is absent.
            seekModeInheritable = info.TryGetValue("seekmodeInheritable", (SeekMode?)null);
            presentAsInheritable = info.TryGetValue("presentAsInheritable", (SlideLayerPresentAs?) null);
        }
        #endregion
        public override IImageContext GetImageContext()
        {
            // The parent slide is the image context; this is null when the slide is not an
            // IImageContext.
            return SubSlides.Slide as IImageContext;
        }

        public override IThemeColors GetColorsCore()
        {
            // With a layout and no colors of its own, the layer uses the root slide's colors,
            // which may be null when detached.
            if (colors == null && Layout != null)
            {
                return RootSlide?.Colors;
            }
            return base.GetColorsCore();
        }

        public override IThemeFonts GetFontsCore()
        {
            // With a layout, fonts always come from the root slide; only a layer without a layout
            // uses its own.
            if (Layout == null)
            {
                return base.GetFontsCore();
            }
            return RootSlide?.Fonts;
        }
        public override ThemeColorScheme DefaultColorScheme
        {
            // Light is the fallback when there is no root slide or it has no scheme.
            get { return RootSlide?.ColorScheme ?? ThemeColorScheme.Light; }
        }

        /// <summary>
        /// The shape list is built as the layer's own shapes, then layout shapes unless background
        /// graphics are hidden, then a SubSlideBackground last when the appearance is visible.
        /// </summary>
        public override List<IPlayerShape> GetShapesCore(IPlayerService service)
        {
            var shapes = base.GetShapesCore(service);
            if (!HideBackgroundGraphics)
            {
                var layout = Layout;
                if (layout != null)
                {
                    shapes.AddRange(layout.GetShapesCore(service));
                }
            }
            if (Appearance.Visible)
            {
                shapes.Add(new SubSlideBackground(this));
            }

            return shapes;
        }

        /// <summary>
        /// Builds the player object for this layer from its resolved settings. The layer pauses its
        /// parent when it pauses the main timeline or hides base objects. Labeled-by and
        /// described-by are empty strings when unset.
        /// </summary>
        public virtual bwSlideLayer GetSlideLayerObject(IPlayerService service, bwSlide slide)
        {
            bwSlideLayer layer = new bwSlideLayer(DrawingTheme);
            layer.ElapsedTimeMode = eElapsedTimeMode.normal;
            layer.FriendlyName = DisplayName;
            layer.Id = UniqueKey;
            layer.Modal = Modal;
            layer.PauseParent = PauseMainTimeline || HideAllDuringExtendedTime;
            layer.Resume = ShouldResume();
            layer.StartTime = -1;
            layer.Tag = this;
            layer.PresentAs = bwSlideLayer.PresentAsMap[PresentAs];
            layer.LabeledById = LabeledBy == null ? string.Empty : LabeledBy?.UniqueKey;
            layer.DescribedById = DescribedBy == null ? string.Empty : DescribedBy.UniqueKey;
            var rect = DisplayRectangle;
            layer.Width = rect.Width;
            layer.Height = rect.Height;

            // Only non-topmost layers get an explicit depth, one more than their index; topmost
            // layers leave Depth unset.
            if (!TopMost)
            {
                layer.Depth = Index + 1;
            }

            if (Appearance.FillType != FillType.None)
            {
                PublishSlideBackground(service, layer);
            }

            SetTimeline(service, layer);

            layer.Objects = new bwStageObjectList();
            layer.Events = new List<bwEvent>();

            // Triggers are published master first, then layout, then the layer's own, and this
            // order is the order of layer.Events.
            if (Layout != null)
            {
                Layout.MasterSlide.Triggers.Publish(service, layer.Events, layer, slide.Tag as ISlideBase);
                Layout.Triggers.Publish(service, layer.Events, layer, slide.Tag as ISlideBase); //layout triggers
            }
            Triggers.Publish(service, layer.Events, layer, slide.Tag as ISlideBase);

            // Hiding at the end is an extra timeline-complete event whose action hides this layer.
            if (HideAtTimeEnd)
            {
                var hideEnd = new bwEvtTimelineComplete();
                layer.Events.Add(hideEnd);
                TriggerPublish.CreateHideSlideLayerAction(hideEnd, service, layer, null, this, slide);
            }

            // Adds an event that makes this layer's timeline active when it becomes the top layer,
            // only when ShouldSeekTimeline says so.
            if (ShouldSeekTimeline())
            {
                var topEvent = new bwEvtTopmostLayer();
                topEvent.AddAction(new bwActSetActiveTimeline("_this"));
                layer.AddEvent(topEvent);
            }

            foreach (IShape slideShape in Slide.Shapes.AsReadOnly())
            {
                if (slideShape is ITextBoxBase textBox && textBox.CanPublishFirstLevelAnimations(service))
                {
                    // Every published language is checked when a multi-language project combines
                    // languages into one folder; otherwise only the current language is checked.
                    // Distinct keeps a paragraph shared by several languages from being hidden
                    // twice.
                    IList<ILanguage> languages = Project.IsMultiLanguageProject && service.PublishSettings.LanguageOutputType == Zaldaren.Windows.Forms.Publishing.LanguageOutputType.CombinedIntoOneFolder ? 
                                 service.PublishSettings.Languages : [service.PublishSettings.Language];
                    foreach (var paragraph in languages
                                 .SelectMany(language => textBox.GetParagraphsForLanguage(language)
                                     .Where(p => p.HasConditionalEndTime && p.GetHiddenDuringConditionalEndTime(this) && p.CanPublish))
                                 .Distinct()) 
                    {
                        var key = GetRelativeKey(paragraph, slide.Tag);
                        layer.HideObject(key);
                    }
                }
                // Each shape on the parent slide also gets the shape-level check, whether or not
                // it is a text box.
                HideBaseLayerShape(slide, slideShape, layer);
            }

            if (HasTransition)
            {
                // The entrance transition is named "enterTransition", the id
                // CreatebwActShowSlideLayer uses when it refers to it.
                AnimatorFactory.CreateAnimator(Transition.CreateTransition("enterTransition", TransitionDuration, this))
                            .Animate(new AnimatableSlide(layer, Transition));
            }
            return layer;
        }

        /// <summary>
        /// Hides a base-slide shape while this layer shows only if that shape is set to hide during
        /// the layer, is published and visible, is not a placeholder, and has a publish path. The
        /// path is prefixed with "_parent" because the shape lives on the slide, not the layer.
        /// </summary>
        private void HideBaseLayerShape(bwObject slide, IShape slideShape, bwSlideLayer subSlide)
        {
            var key = slideShape.GetPublishPath();
            if (slideShape.HasConditionalEndTime && slideShape.GetHiddenDuringConditionalEndTime(this)
                                                 && !slideShape.InternalHidden
                                                 && !slideShape.IsNonVisual // Non visual shape are not published
                                                 && !(slideShape is IPlaceholderShape) // placeholders do not appear on subslide base layers
                                                 && slideShape.CanPublish && !string.IsNullOrEmpty(key))
            {
                subSlide.HideObject(PlayerUtils.BuildPath("_parent", key));
            }
        }

        Guid IBranchItem.Guid => Guid;

        /// <summary>
        /// Layers offer no branch thumbnail image.
        /// </summary>
        Image IBranchItem.Thumbnail => null;

        string IBranchItem.DisplayName => DisplayName;

        /// <summary>
        /// A new list of the layer's shapes, or null when Shapes is null.
        /// </summary>
        IList IBranchList.List => Shapes?.ToList();

        void ITrigger.HighlightShape(IShape shape)
        {
            // Highlighting is delegated to the slide when it supports it, and does nothing
            // otherwise.
            if (Slide is ITrigger t)
            {
                t.HighlightShape(shape);
            }
        }

        bool ITrigger.AssignsValueToVariable => false;

        string ISlidePage.EditName
        {
            get => Name;
            set => Name = value;
        }
        string ISlidePage.DisplayName => DisplayName;
        /// <summary>
        /// Reports the name as not editable here, although EditName still writes Name.
        /// </summary>
        bool ISlidePage.CanEditName => false;
        bool ISlidePage.IsPinned { get; set; }

        public bool IsFavorite { get; set; }

        public override List<Guid> SpecialVariableGuids()
        {
            // Uses the root slide's special variables when attached, the base list otherwise.
            return RootSlide == null? base.SpecialVariableGuids(): RootSlide.SpecialVariableGuids();
        }
}
