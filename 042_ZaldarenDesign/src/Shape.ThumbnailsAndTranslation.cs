/*
 * Renders, caches and hands out shape thumbnails, lists a shape's translatable text, alt text and
 * triggers for translation, and exposes its trigger collection, with nested message, argument and
 * publish-cache types. CreateThumbnail checks thumbnailCache, renders through GetThumbnailImage
 * only on a miss, and publishes the scaled bitmap back into the cache. The IThumbnailFactory
 * members forward to the shared ThumbnailFactory.Instance, and the synchronous call is built from
 * the Begin/End pair. The translation members pick between States, InternalTriggers and Triggers
 * depending on whether the shape has states, is a placeholder or is a state shape.
 * ShapePublishCache hangs lazily computed values off a stage object's Cache slot so they are
 * computed once per stage object.
 */
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design
{
    public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider, IThumbnailFactory, ITranslationItemsProvider
    {
        #region Static members

        private static readonly DataFormats.Format format = ClipboardEx.GetVersionSpecificDataFormat(typeof(IShape));
        /// <summary>
        /// The name of the default group where the <see cref="T:Zaldaren.Design.Shape"/> without its own group is placed in the Designer.
        /// </summary>
        public static string DefaultGroupID = Properties.Resources.DefaultGroupID;

        #endregion

        #region Events

        /// <summary>
        /// Private object in event table used for event handlers.
        /// </summary>
        private static readonly object EventChanged = new object();
        /// <summary>
        /// Each key below is its own object instance, so every event gets a separate entry in the
        /// event table and no two events share a handler list.
        /// </summary>
        private static readonly object EventGotFocus = new object();
        private static readonly object EventLostFocus = new object();
        private static readonly object EventSizeChanged = new object();
        private static readonly object EventLocationChanging = new object();
        private static readonly object EventLocationChanged = new object();
        private static readonly object EventMoved = new object();
        private static readonly object EventChildAdded = new object();
        private static readonly object EventChildRemoved = new object();
        private static readonly object EventChildMoved = new object();
        private static readonly object EventAssetChanged = new object();
        private static readonly object EventAppearanceChanging = new object();
        private static readonly object EventAppearanceChanged = new object();
        private static readonly object EventTextChanged = new object();
        private static readonly object EventNameChanged = new object();
        private static readonly object EventEditing = new object();
        private static readonly object EventEdited = new object();
        private static readonly object EventPainting = new object();
        private static readonly object EventPainted = new object();
        private static readonly object EventLayout = new object();
        private static readonly object EventThumbnailChanged = new object();
        private static readonly object EventEditingContextStateChanging = new object();
        private static readonly object EventEditingContextStateChanged = new object();
        private static readonly object EventRestored = new object();

        #endregion

        #region Methods

        /// <summary>
        /// Returns a thumbnail whose longer side is maxSize. The cache is checked once without a
        /// lock and again inside GdiSafeLock, so a thumbnail published by another caller while this
        /// one waited is reused instead of rendered twice. Only on a second miss is the shape
        /// drawn, scaled and handed to thumbnailCache.Publish, whose result is what the caller
        /// gets.
        /// </summary>
        public IThumbnail CreateThumbnail(int maxSize)
        {
            // Lock-free fast path; a valid cached entry for this maxSize is returned as a clone
            // without touching GDI.
            IThumbnail? cached = thumbnailCache.CloneValid(null, maxSize);
            if (cached != null)
            {
                return cached;
            }

            using (GdiSafeLock.Enter())
            {
                // Repeated under the lock because another thread may have published a thumbnail
                // between the first check and acquiring the lock.
                cached = thumbnailCache.CloneValid(null, maxSize);
                if (cached != null)
                {
                    return cached;
                }

            // Captured before GetThumbnailImage runs, so the generation and context version
            // describe the state the image is drawn from, not any change made while rendering.
            var renderState = thumbnailCache.CaptureRenderState();
            int generation = renderState.Item1;
            int contextVersion = renderState.Item2;
            // The image covers the drawn content, and bounds receives its extent. The image is
            // disposed in the finally block whichever branch runs.
            Image image = GetThumbnailImage(out RectangleF bounds, maxSize);
            try
            {
                // Normalized before the size tests below, which read Width and Height as extents.
                bounds = bounds.NormalizeRectangle();

                float width = bounds.Width;
                float height = bounds.Height;
                Bitmap bmp;
                // Content smaller than one pixel in either direction is not scaled; a new maxSize
                // by maxSize bitmap with nothing drawn on it is used instead.
                if (width < 1 || height < 1)
                {
                    bmp = new Bitmap(maxSize, maxSize, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                }
                else
                {
                    // The longer side becomes maxSize and the other keeps the aspect ratio. For
                    // example, bounds 200x100 with maxSize 64 give 64x32, and bounds 50x200 give
                    // 16x64. A square takes the else branch and becomes maxSize by maxSize.
                    if (width > height)
                    {
                        width = maxSize;
                        height = width * (height / bounds.Width);
                    }
                    else
                    {
                        height = maxSize;
                        width = height * (width / bounds.Height);
                    }

                    // Math.Max keeps each side at least one pixel. For example, a 1000x1 extent
                    // with maxSize 64 would give a height of 0.064, which is raised to 1.
                    bmp = ShapeThumbnailRenderer.RenderThumbnail(image, bounds, GraphicsUnit.Pixel, Math.Max(width, 1), Math.Max(height, 1));
                }

                // The bitmap now belongs to the thumbnail; only the source image is disposed
                // below. contextVersion is stored with it, taken from the state captured before
                // rendering.
                var thumb = new ThumbnailProvider(this, new ImageContainer(bmp), maxSize, contextVersion);
                // Publish receives the generation captured before rendering and a check that the
                // shape is not disposing or disposed; what it returns is the result of this call.
                return thumbnailCache.Publish(thumb, null, generation, () => !IsDisposing && !IsDisposed);
            }
            finally
            {
                image?.Dispose();
            }
        }
        }

        /// <summary>
        /// Drops the cached thumbnail through thumbnailCache, so the next CreateThumbnail call
        /// finds no cached entry for it.
        /// </summary>
        public void DisposeThumbnail()
        {
            thumbnailCache.Discard();
        }

        /// <summary>
        /// Gets an image of this <see cref="Shape"/> and all the <see cref="SlideComponent"/> on it.
        /// </summary>
        /// <param name="bounds">Bounding rectangle containing union of all the layers on the shape.</param>
        protected virtual Image GetThumbnailImage(out RectangleF bounds, int maxSize)
        {
            // The absolute value and the minimum of 1 guard the divisions below against zero and
            // negative (flipped) sizes. A 0x0 shape is treated as 1x1 and so scaled by maxSize.
            SizeF size = Size;
            size.Width = Math.Max(1, Math.Abs(size.Width));
            size.Height = Math.Max(1, Math.Abs(size.Height));
            // Uniform scale that fits both sides into maxSize. For example, size 400x200 with
            // maxSize 100 gives min(0.25, 0.5) = 0.25, so the drawing is 100x50.
            float x = Math.Min(maxSize / size.Width, maxSize / size.Height);

            // PaintToImage runs the drawing delegate and reports the bounds of what was drawn
            // through the out parameter; those bounds are what CreateThumbnail scales from.
            return ImagePainter.PaintToImage((graphics) =>
             {
                 graphics.ScaleTransform(x, x);
                 // The scale transform is set first, so the layers draw already reduced. The slide
                 // is passed only as an IImageContext, and the as-cast yields null when the slide
                 // is not one.
                 Shapes.Layers.DrawThumbnail(Slide as IImageContext, graphics, this, DrawingTheme);
             }, out bounds);
        }

        /// <summary>
        /// Synchronous form built from the Begin/End pair. A cancellation surfacing as
        /// OperationCanceledException from EndGetThumbnail becomes a null thumbnail rather than an
        /// exception.
        /// </summary>
        IThumbnail IThumbnailFactory.GetThumbnail(int maxSize, Guid contextId)
        {
            var asyncResult = ((IThumbnailFactory)this).BeginGetThumbnail(null, maxSize, contextId);
            try
            {
                return ((IThumbnailFactory)this).EndGetThumbnail(asyncResult);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Overload without caller state; it forwards with a null asyncState.
        /// </summary>
        IAsyncResult IThumbnailFactory.BeginGetThumbnail(AsyncCallback callBack, int maxSize, Guid contextId)
        {
            return ((IThumbnailFactory)this).BeginGetThumbnail(callBack, maxSize, null, contextId);
        }

        IAsyncResult IThumbnailFactory.BeginGetThumbnail(AsyncCallback callBack, int maxSize, object asyncState, Guid contextId)
        {
            // The work is delegated to the shared ThumbnailFactory.Instance, which receives this
            // shape, the callback, the state, the size and the context id.
            return ThumbnailFactory.Instance.GetThumbnailAsync(this, callBack, asyncState, maxSize, contextId);
        }

        IThumbnail IThumbnailFactory.EndGetThumbnail(IAsyncResult asyncResult)
        {
            // The factory's EndInvoke result is cast to IThumbnail; an object of another type
            // would throw InvalidCastException here.
            return (IThumbnail)ThumbnailFactory.Instance.EndInvoke(asyncResult);
        }

        void IThumbnailFactory.Cancel(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// Clears the thumbnails of all the states of this shape.
        /// </summary>
        protected void ClearStateThumbnails()
        {
            // Each state is cast to ISlideBase, so a state that does not implement it throws
            // InvalidCastException. The loop runs over a read-only view of States.
            if (HasStates)
            {
                foreach (IShapeState state in States.AsReadOnly())
                {
                    ((ISlideBase) state).ClearThumbnail();
                }
            }
        }
        #endregion

        #region ITranslationTextUnitsProvider Members

        /// <summary>
        /// The translation node is identified by the shape's own Guid.
        /// </summary>
        public Guid TranslationNodeGuid => Guid;

        public virtual void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units)
        {
            // A shape with any non-empty text counts as exactly one translatable unit of course
            // text, whatever the text's length.
            if (!string.IsNullOrEmpty(_text))
            {
                units.CourseText.Translatable++;
            }
        }

        public virtual bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
        {
            // Empty or null text short-circuits to false without consulting LocalizedTextString.
            return !string.IsNullOrEmpty(_text) && LocalizedTextString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
        }

        public virtual string GetLocalizedTextForLanguage(ILanguage language)
        {
            // The lookup uses the shape's raw _text together with the project's language list.
            return LocalizedTextString.Get(Project.Languages, language, _text);
        }

        /// <summary>
        /// Yields the project nodes beneath this shape. With states, States is yielded; without
        /// them, Triggers is yielded unless the shape is a placeholder. A non-placeholder with alt
        /// text then adds one alt-text entry targeted at TranslationTarget.Standard.
        /// </summary>
        public virtual IEnumerable<IProjectNode> GetNodes()
        {
            if (HasStates)
            {
                yield return States;
            }
            else
            {
                if (!(this is Shapes.IPlaceholder))
                {
                    yield return Triggers;
                }
            }

            if (!(this is Shapes.IPlaceholder) && !string.IsNullOrEmpty(AltText))
            {
                var state = Slide as IShapeState;
                // A shape sitting on a state other than the root is labelled with the root slide's
                // name and a format naming both the shape and the state; otherwise only the slide
                // name and shape name are used.
                if (state != null && state.RootSlide != Slide)
                {
                    yield return TranslatableStringFactory.Create(this, UniqueKey, nameof(AltText),
                        GetAltTextForLanguage(Project.Languages.PrimaryLanguage), state.RootSlide.DisplayName,
                        string.Format(Properties.Resources.AltTextForXDashXState, DisplayName, Slide.DisplayName), TranslationTarget.Standard, LocalizedAltTextString, translationsPath: TranslationsPathFactory.Create(PlayerObjectType.AltText, Slide, UniqueKey));
                }
                else
                {
                    yield return TranslatableStringFactory.Create(this, UniqueKey, nameof(AltText),
                        GetAltTextForLanguage(Project.Languages.PrimaryLanguage), Slide.DisplayName,
                        string.Format(Properties.Resources.AltTextForFormatString, DisplayName), TranslationTarget.Standard, LocalizedAltTextString, translationsPath: TranslationsPathFactory.Create(PlayerObjectType.AltText, Slide, UniqueKey));
                }
            }
        }

        /// <summary>
        /// Explicit interface member forwarding to the protected virtual method, so subclasses
        /// change the behaviour by overriding that method.
        /// </summary>
        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            return GetTranslationTextItemsForTarget(target, language);
        }
        
        /// <summary>
        /// With states, the nested units of all states come first, then the shape's own
        /// translatable triggers if it is a non-placeholder text unit. Without states, the shape
        /// itself is yielded, followed by its triggers unless it is a state shape. In both cases an
        /// alt-text entry is added when alt text exists and is not inherited from an asset for this
        /// target.
        /// </summary>
        protected virtual IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            if (HasStates)
            {
                foreach (var translationUnit in States.GetNestedTranslationUnits(target,  language))
                {
                    yield return translationUnit;
                }

                if (this is ITranslationTextUnit && !(this is Shapes.IPlaceholder))
                {
                    // InternalTriggers is used here, not Triggers, so only this shape's own
                    // triggers are read even when the Triggers property would redirect to another
                    // shape.
                    foreach (var translationUnit in InternalTriggers.Where(trigger => trigger.ShouldTranslate).GetNestedTranslationUnits(target, language))
                    {
                        yield return translationUnit;
                    }
                }
            }
            else
            {
                if (this is ITranslationTextUnit && !(this is Shapes.IPlaceholder))
                {
                    yield return (ITranslationTextUnit) this;

                    if (!IsStateShape)
                    {
                        // Localization-platform targets read the shape's own collection. Other
                        // targets read Triggers, which for a default state shape is the owning
                        // shape's collection.
                        var triggers = target.IsLocalizationPlatformTarget() ? InternalTriggers : Triggers;
                        foreach (var translationUnit in triggers.Where(trigger => trigger.ShouldTranslate).GetNestedTranslationUnits(target, language))
                        {
                            yield return translationUnit;
                        }
                    }
                }
            }

            // Placeholders never contribute alt text, and neither does alt text inherited from an
            // asset for this target.
            if (!(this is Shapes.IPlaceholder) &&  !IsAltTextInheritedFromAssetForTranslationExport(target))
            {
                // In a multi-language project, the primary language's alt text decides whether an
                // entry is produced; otherwise the AltText property does.
                if (!string.IsNullOrEmpty(Project.IsMultiLanguageProject
                    ? GetAltTextForLanguage(Project.Languages.PrimaryLanguage) : AltText))
                {
                    var state = Slide as IShapeState;
                    if (state != null && state.RootSlide != Slide)
                    {
                        // Unlike the nodes from GetNodes, the translation path here includes the
                        // AltText property name, the target is the requested one, and the metadata
                        // is tagged with the type "altText".
                        yield return TranslatableStringFactory.Create(this, UniqueKey, nameof(AltText),
                            GetAltTextForLanguage(Project.Languages.PrimaryLanguage), state.RootSlide.DisplayName,
                            string.Format(Properties.Resources.AltTextForXDashXState, DisplayName, Slide.DisplayName), target, LocalizedAltTextString, translationsPath: TranslationsPathFactory.Create(PlayerObjectType.AltText, Slide, UniqueKey, nameof(AltText)), metaData: new TranslationMetaData(this) { Type = "altText" });
                    }
                    else
                    {
                        yield return TranslatableStringFactory.Create(this, UniqueKey, nameof(AltText),
                            GetAltTextForLanguage(Project.Languages.PrimaryLanguage), Slide.DisplayName,
                            string.Format(Properties.Resources.AltTextForFormatString, DisplayName), target, LocalizedAltTextString, translationsPath: TranslationsPathFactory.Create(PlayerObjectType.AltText, Slide, UniqueKey, nameof(AltText)), metaData: new TranslationMetaData(this) { Type = "altText" });
                    }
                }
            }
        }

        /// <summary>
        /// Returns nothing for targets that are not localization-platform targets. For those
        /// targets, it returns the nested units of this shape's own triggers that have
        /// ShouldTranslate set.
        /// </summary>
        protected IEnumerable<ITranslationTextUnit> GetTranslatableTriggerUnits(TranslationTarget target, ILanguage language)
        {
            if (!target.IsLocalizationPlatformTarget())
            {
                return Enumerable.Empty<ITranslationTextUnit>();
            }

            return InternalTriggers.Where(trigger => trigger.ShouldTranslate).GetNestedTranslationUnits(target, language);
        }
        #endregion

        #region ITrigger Members

        /// <summary>
        /// Returns <c>true</c> if the <see cref="P:Zaldaren.Design.Shape.Triggers"/> contains a trigger of type <see cref="T:Zaldaren.Enums.TriggerType"/> Click or Over.
        /// </summary>
        /// <seealso cref="P:Zaldaren.Design.Shape.ITrigger.Triggers"/>
        public bool HasTriggers
        {
            // Reads the Triggers property, so a default state shape reports the owning shape's
            // triggers. Only Click or Over triggers count; an empty collection, or one holding
            // only other types, gives false.
            get
            {
                foreach (ITriggerBase trigger in Triggers)
                {
                    if (trigger.TriggerType == TriggerType.Click || trigger.TriggerType == TriggerType.Over)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The raw collection of this instance, without the default-shape redirection the Triggers
        /// property applies.
        /// </summary>
        protected ITriggerCollection InternalTriggers => _triggers;
        /// <summary>
        /// Gets a collection of triggers added to this shape.
        /// </summary>
        /// <seealso cref="P:Zaldaren.Design.Shape.ITrigger.HasTriggers"/>
        public ITriggerCollection Triggers
        {
            get
            {
                // If this is the "default" shape, we want to
                // delegate trigger actions to the base shape
                if (Slide is IShapeState state && state.IsThisShapeTheDefaultShape(this))
                {
                    return state.Shape.Triggers;
                }

                // Every shape that is not the default shape of its state gets its own collection.
                return _triggers;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The shape is invalidated before the slide is told about the trigger change.
        /// </summary>
        public void NotifyTriggerChanged()
        {
            Invalidate();
            Slide.NotifyTriggerChanged(this);
        }
        #endregion

        /// <summary>
        /// A reference comparison: only this exact instance returns false.
        /// </summary>
        private bool IsOtherShape(IShape s)
        {
            return s != this;
        }

        /// <summary>
        /// Yields the shape first, then its parent, grandparent and so on up to the top, closest
        /// first. A null shape yields nothing. Each level adds a nested iterator, so the work of
        /// enumerating grows with the square of the nesting depth.
        /// </summary>
        internal static IEnumerable<IShape> GetShapeAndAncestors(IShape shape)
        {
            if (shape != null)
            {
                yield return shape;
                foreach (IShape s in GetShapeAndAncestors(shape.Parent))
                {
                    yield return s;
                }
            }
        }

        #region Messages

        /// <summary>
        /// Contains all the shape notification messages.
        /// </summary>
        public static class Messages
        {
            /// <summary>
            /// A common interface of any shape message.
            /// </summary>
            public interface IShapeMessage
            {
                /// <summary>
                /// Gets the shape that issued the message.
                /// </summary>
                IShape Shape { get; }
            }

            /// <summary>
            /// Abstract base class for shape-related messages.
            /// </summary>            
            public abstract class ShapeMessage : IShapeMessage
            {
                /// <summary>
                /// Gets the shape that issued the message.
                /// </summary>
                public IShape Shape { get; private set; }

                /// <summary>
                /// Initializes a new instance of the <see cref="ShapeMessage"/> class with the specified shape.
                /// </summary>
                /// <param name="shape">The shape that issued the message.</param>
                protected ShapeMessage(IShape shape)
                {
                    Shape = shape;
                }
            }

            #region Messages

            /// <summary>
            /// Each message carries only the issuing shape; the message's type alone tells which
            /// change happened.
            /// </summary>
            public sealed class NameChanged : ShapeMessage { public NameChanged(IShape shape) : base(shape) { } }
            public sealed class OwnerChanged : ShapeMessage { public OwnerChanged(IShape shape) : base(shape) { } }
            public sealed class Removed : ShapeMessage { public Removed(IShape shape) : base(shape) { } }
            public sealed class ReportIssues : ShapeMessage { public ReportIssues(IShape shape) : base(shape) { } }
            public sealed class SizeChanged : ShapeMessage { public SizeChanged(IShape shape) : base(shape) { } }
            public sealed class TextChanged : ShapeMessage { public TextChanged(IShape shape) : base(shape) { } }
            public sealed class AltTextChanged : ShapeMessage { public AltTextChanged(IShape shape) : base(shape) { } }
            public sealed class ClosedCaptionsChanged : ShapeMessage { public ClosedCaptionsChanged(IShape shape) : base(shape) { } }
            public sealed class AppearanceChanged : ShapeMessage { public AppearanceChanged(IShape shape) : base(shape) { } }
            /// <summary>
            /// Does not derive from ShapeMessage and carries no single shape. It stores the given
            /// list reference as received, together with a source string.
            /// </summary>
            public sealed class ShapesRequiringAltTextAdded
            {
                public System.Collections.Generic.List<IThumbnailFactory> ThumbnailFactories { get; }
                
                public string Source { get; }
                
                public ShapesRequiringAltTextAdded(System.Collections.Generic.List<IThumbnailFactory> thumbnailFactories, string source)
                {
                    ThumbnailFactories = thumbnailFactories;
                    Source = source;
                }
            }
            #endregion
        }

        #endregion

        #region Class: MetaInfo

        /// <summary>
        /// Stores the metafiles and metafile sources of a shape along with its bounds.
        /// </summary>
        public sealed class MetaInfo : DisposableBase
        {
            /// <summary>
            /// Gets source metafiles of this shape states.
            /// </summary>
            public System.Collections.Generic.IList<EnhMetafile> Metafiles { get; private set; }

            /// <summary>
            /// Gets the sources of the metafiles.
            /// </summary>
            public System.Collections.Generic.IList<MetaSource> Sources { get; private set; }

            /// <summary>
            /// Gets size and location of the shape the <see cref="P:Design.Shape.MetaInfo.Sources"/> and <see cref="P:Design.Shape.MetaInfo.Metafiles"/> collection belong to.
            /// </summary>            
            public RectangleF Bounds { get; private set; }

            /// <summary>
            /// The lists are stored as the references received, not copied. The same MetaInfo later
            /// disposes the metafiles in its list.
            /// </summary>
            public MetaInfo(System.Collections.Generic.IList<MetaSource> sources, System.Collections.Generic.IList<EnhMetafile> metaFiles, RectangleF bounds)
            {
                Metafiles = metaFiles;
                Sources = sources;
                Bounds = bounds;
            }

            protected override void DisposeManagedResources()
            {
                // Null entries in the list are skipped. The Sources list is not disposed, and a
                // null Metafiles list would throw here.
                foreach (EnhMetafile meta in Metafiles)
                {
                    meta?.Dispose();
                }
            }

            /// <summary>
            /// No unmanaged resources are held directly; the metafiles are released on the managed
            /// path above.
            /// </summary>
            protected override void DisposeUnmanagedResources() { }
        }
        #endregion

        #region Class: MetaInfoArgs

        /// <summary>
        /// Contains the information used to create the metafiles of a shape state.
        /// </summary>
        public sealed class MetaInfoArgs
        {
            public Zaldaren.Player.IPlayerService Service { get; private set; }
            public IShapeStateInfo ShapeState { get; private set; }
            public ShapeStateAdornment Adornment { get; private set; }
            public string Text { get; private set; }
            public string LinkId { get; private set; }
            public ITextHyperlink Link { get; private set; }
            public string Filename { get; private set; }
            public Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject StageObject { get; private set; }
            public string CacheKey { get; private set; }
            public bool IncludeText { get; set; }
            public string AltImage { get; set; }
            public bool OpaqueMask { get; set; }

            /// <summary>
            /// Gets the drawing theme to be used for drawing this shape. 
            /// </summary>
            public global::Zaldaren.Drawing.Theme.DrawingTheme DrawingTheme { get; private set; }

            /// <summary>
            /// Only drawingTheme is checked for null; every other argument may be null and is
            /// stored as given. IncludeText starts as true, while AltImage and OpaqueMask keep
            /// their defaults until set.
            /// </summary>
            public MetaInfoArgs(Player.IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, ITextHyperlink link, string fileName, Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj, string cacheKey, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
            {
                if (drawingTheme == null)
                {
                    throw new ArgumentNullException(nameof(drawingTheme));
                }
                Service = service;
                ShapeState = shapeState;
                Adornment = adornment;
                Text = text;
                LinkId = linkId;
                Link = link;
                Filename = fileName;
                StageObject = stageObj;
                CacheKey = cacheKey;
                IncludeText = true;
                DrawingTheme = drawingTheme;
            }
        }
        #endregion

        #region Class: SetStateArgs

        /// <summary>
        /// Stores information about a shape state to be set.
        /// </summary>
        public sealed class SetStateArgs
        {
            public string StateName { get; }
            public string StateVar { get; }
            public ShapeStateAdornment Adornment { get; }

            public SetStateArgs(string stateName, ShapeStateAdornment adornment, string stateVar)
            {
                StateName = stateName;
                Adornment = adornment;
                StateVar = stateVar;
            }

            /// <summary>
            /// For example, a state named "Down" with a null StateVar gives "StateName=Down,
            /// Adornment=…, StateVar=", because a null value interpolates as an empty string.
            /// </summary>
            public override string ToString()
            {
                return $"StateName={StateName}, Adornment={Adornment}, StateVar={StateVar}";
            }
        }

        #endregion

        /// <summary>
        /// Stores referencelists and shouldshowconditionally values
        /// </summary>
        public sealed class ShapePublishCache
        {
            /// <summary>
            /// Built on first request and then reused for the same stage object.
            /// </summary>
            private List<ITriggerBase> _referencelist;

            /// <summary>
            /// Gets a new or existing reflist from the cache of the given stage object
            /// </summary>
            /// <param name="stageObj">stage object holding the cache</param>
            /// <param name="shape">shape for which the reference list is built</param>
            static public List<ITriggerBase> GetReferenceList(bwStageObject stageObj, IShape shape)
            {
                // Without a stage object, nothing is cached and no list is built; null is
                // returned.
                if (stageObj == null)
                {
                    return null;
                }
                // Any Cache value that is not a ShapePublishCache, including null, is replaced by
                // a fresh cache attached to the stage object.
                var cache = stageObj.Cache as ShapePublishCache;
                if (cache == null)
                {
                    cache = new ShapePublishCache();
                    stageObj.Cache = cache;
                }
                // The list is computed from the first shape passed in; later calls return the
                // stored list whatever shape they pass.
                return cache._referencelist ?? (cache._referencelist = TriggerCollection.GetReferenceList(shape));
            }

            /// <summary>
            /// Gets a new or cached value indicating whether the shape should show conditionally
            /// </summary>
            static public bool GetShouldShowConditionally(bwStageObject stageObj, IShape shape)
            {
                // Without a stage object, the answer is false and nothing is cached.
                if (stageObj == null)
                {
                    return false;
                }
                var cache = stageObj.Cache as ShapePublishCache;
                if (cache == null)
                {
                    cache = new ShapePublishCache();
                    stageObj.Cache = cache;
                }
                // Indeterminate marks "not yet computed", so ShouldShowConditionally runs at most
                // once per stage object and its result is stored as True or False.
                if (cache._shouldshowconditionally == BoolState.Indeterminate)
                {
                    cache._shouldshowconditionally = shape.ShouldShowConditionally(stageObj).ToBoolState();
                }

                return cache._shouldshowconditionally == BoolState.True;
            }

            /// <summary>
            /// Starts as Indeterminate, so the first GetShouldShowConditionally call computes the
            /// value.
            /// </summary>
            private BoolState _shouldshowconditionally = BoolState.Indeterminate;
        }
    }
}
