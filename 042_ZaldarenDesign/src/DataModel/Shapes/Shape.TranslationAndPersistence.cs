/*
 * Gathers the translatable content and issue providers of a shape, checks trigger branching,
 * pushes theme colors and fonts into states and child shapes, can run a shape experiment when
 * writing XML, and prepares the model before it is persisted. Many members share one pattern: when
 * HasStates is true, the work goes to each state and its child shapes, in place of the shape's own
 * triggers or on top of the shape itself. Nested types carry state-change arguments, a cache kept
 * on a stage object, rendered metafiles with their bounds, and the inputs for rendering them. The
 * serialization key names are kept together as constants.
 */
using Zaldaren.Animations;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Links;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Document;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using static Zaldaren.Runtime.Serialization.Serialization;

using Bitmap = System.Drawing.Bitmap;
using Font = System.Drawing.Font;
using LanguageDirection = Zaldaren.DataModel.Enums.LanguageDirection;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Zaldaren.Design.DataModel.Shapes
{
    using D = Zaldaren.DataModel.Design.Shapes;

    public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape
        where TModel : D.ShapeModel, new()
    {
        #region Translation
        /// <summary>
        /// When the shape has states, only the States node is yielded and the shape's own Triggers
        /// are left out. Triggers are yielded only for a shape with no states that is not a
        /// placeholder. Alt text is added for any shape that is not a placeholder and has non-empty
        /// AltText, with or without states.
        /// </summary>
        public virtual IEnumerable<ITranslationNode> GetNodes()
        {
            if (HasStates)
            {
                yield return States;
            }
            else if (!(this is IPlaceholder))
            {
                yield return Triggers;
            }

            if (!(this is IPlaceholder) && !string.IsNullOrEmpty(AltText))
            {
                // The cast yields null when Slide is an ordinary slide, and then the else branch
                // labels the alt text with that slide's name.
                var parentState = (Slide as IShapeState);
                // check to see if shape is nested in state (which is then nested in slide) and display slide name of actual slide
                if (parentState != null && parentState.RootSlide != Slide)
                    yield return new TranslatableString(this, UniqueKey, "AltText", AltText, parentState.RootSlide.DisplayName, string.Format(Properties.Resources.AltTextForXDashXState, DisplayName, Slide.DisplayName));
                else
                    yield return new TranslatableString(this, UniqueKey, "AltText", AltText, Slide.DisplayName, string.Format(Properties.Resources.AltTextForFormatString, DisplayName));
            }

        }

        /// <summary>
        /// Base shapes report no issues, and overrides supply their own.
        /// </summary>
        public virtual IEnumerable<IPotentialIssue> GetIssues() => Enumerable.Empty<IPotentialIssue>();
        /// <summary>
        /// Yields the shape itself first, then flattens each state's providers with SelectMany, so
        /// a state's nested states are reached by recursion.
        /// </summary>
        IEnumerable<IIssueProvider> IIssueProviders.GetIssueProviders()
        {
            yield return this;

            if (HasStates)
                foreach (var childIssueProvider in States.AsReadOnly().SelectMany(state => state.GetIssueProviders()))
                    yield return childIssueProvider;
        }

        /// <summary>
        /// The explicit interface member forwards to the protected virtual method so that
        /// subclasses can override it.
        /// </summary>
        IEnumerable<ITranslationUnit> ITranslationItemsProvider.GetTranslationItemsForTarget(TranslationTarget target) => GetTranslationItemsForTarget(target);
        /// <summary>
        /// Follows the same branches as GetNodes but yields units for a target. With states, all
        /// units come from States. Without states, the shape yields itself and then the units
        /// nested in the triggers flagged ShouldTranslate, but only if it implements
        /// ITranslationUnit. Otherwise it yields no trigger units at all. The alt text block
        /// repeats the one in GetNodes, so a change to one should be made in both.
        /// </summary>
        protected virtual IEnumerable<ITranslationUnit> GetTranslationItemsForTarget(TranslationTarget target)
        {
            if (HasStates)
            {
                foreach (var translationItem in States.GetNestedTranslationUnits(target))
                    yield return translationItem;
            }
            else if (this is ITranslationUnit && !(this is IPlaceholder))
            {
                yield return (ITranslationUnit)this;

                foreach (var translationItem in Triggers.Where(trigger => trigger.ShouldTranslate).GetNestedTranslationUnits(target))
                    yield return translationItem;
            }

            if (!(this is IPlaceholder) && !string.IsNullOrEmpty(AltText))
            {
                var parentState = (Slide as IShapeState);
                // check to see if shape is nested in state (which is then nested in slide) and display slide name of actual slide
                if (parentState != null && parentState.RootSlide != Slide)
                    yield return new TranslatableString(this, UniqueKey, "AltText", AltText, parentState.RootSlide.DisplayName, string.Format(Properties.Resources.AltTextForXDashXState, DisplayName, Slide.DisplayName));
                else
                    yield return new TranslatableString(this, UniqueKey, "AltText", AltText, Slide.DisplayName, string.Format(Properties.Resources.AltTextForFormatString, DisplayName));
            }
        }

        #region Branching

        /// <summary>
        /// Returns true at the first state whose trigger collection is non-null and has branching
        /// of the requested type. If no state matches, the shape's own Triggers are still checked,
        /// so a shape with states is tested on both levels.
        /// </summary>
        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
        {
            if (HasStates)
                foreach (var state in States)
                    if (state.Triggers != null && state.Triggers.HasBranching(triggerBranchingType))
                        return true;

            return Triggers.HasBranching(triggerBranchingType);
        }

        #endregion

        #endregion Translation
        #region Events

        /// <summary>
        /// Each key is a distinct object instance, so a key can only match itself by reference.
        /// </summary>
        private static readonly Object EventCreated = new Object();
        private static readonly Object EventChanged = new Object();
        private static readonly Object EventGotFocus = new Object();
        private static readonly Object EventLostFocus = new Object();
        private static readonly Object EventSizeChanged = new Object();
        private static readonly Object EventLocationChanging = new Object();
        private static readonly Object EventLocationChanged = new Object();
        private static readonly Object EventMoved = new Object();
        private static readonly Object EventChildAdded = new Object();
        private static readonly Object EventChildRemoved = new Object();
        private static readonly Object EventChildMoved = new Object();
        private static readonly Object EventAssetChanged = new Object();
        private static readonly Object EventAppearanceChanging = new Object();
        private static readonly Object EventAppearanceChanged = new Object();
        private static readonly Object EventTextChanged = new Object();
        private static readonly Object EventNameChanged = new Object();
        private static readonly Object EventEditing = new Object();
        private static readonly Object EventEdited = new Object();
        private static readonly Object EventPainting = new Object();
        private static readonly Object EventPainted = new Object();
        private static readonly Object EventLayout = new Object();
        private static readonly Object EventThumbnailChanged = new Object();
        private static readonly Object EventEditingContextStateChanging = new Object();
        private static readonly Object EventEditingContextStateChanged = new Object();
        /// <summary>
        /// Lowercase object is the same type as Object, so this key works like the others.
        /// </summary>
        private static readonly object EventRestored = new object();

        #endregion
        #region HitTestLineWidth

        /// <summary>
        /// Explicit IShapeItem bounds are the Location rectangle.
        /// </summary>
        RectangleF IShapeItem.Bounds => Location;

        /// <summary>
        /// Hit testing uses the width of the appearance line by default, and overrides can widen or
        /// narrow the hit area.
        /// </summary>
        public virtual float HitTestLineWidth => Appearance.LineStyle.LineWidth;

        #endregion
        #region Themes

        /// <summary>
        /// Replaces theme-based colors with fixed ones in the shape's appearance and, when present,
        /// its internal appearance. It then does the same for each state's appearance and, by
        /// recursion, for every child shape inside each state.
        /// </summary>
        public virtual void HardcodeThemeColors(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            Appearance.HardcodeThemeColors(drawingTheme);
            InternalAppearance?.HardcodeThemeColors(drawingTheme);

            if (HasStates)
                foreach (IShapeState state in States)
                {
                    state.Appearance.HardcodeThemeColors(drawingTheme);
                    foreach (IShape child in state.Shapes)
                        child.HardcodeThemeColors(drawingTheme);
                }
        }

        /// <summary>
        /// At this level only the child shapes inside states are visited, and the shape's own
        /// appearance is left unchanged. Subclasses that hold fonts override this method.
        /// </summary>
        public virtual void HardcodeThemeFonts(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            if (HasStates)
                foreach (IShapeState state in States)
                    foreach (IShape child in state.Shapes)
                        child.HardcodeThemeFonts(drawingTheme);
        }

        #endregion
        #region CreateExperimentCandidate
        /// <summary>
        /// A null feature turns the experiment off, which is the default.
        /// </summary>
        protected virtual Zaldaren.Configuration.IFeature ScientistFeature => null;

        /// <summary>
        /// The default candidate is null, and RunShapeExperiment receives that null.
        /// </summary>
        protected virtual IShape CreateExperimentCandidate(XElement xelement, IXContext context) => null;

        /// <summary>
        /// The element is built by the base call first. Only when a feature is set and the writer
        /// allows it is a candidate shape rebuilt from that element and given to RunShapeExperiment
        /// together with the shape and the element. The method returns the element from the base
        /// call.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var result = base.CreateXElement(writer, name);

            if (ScientistFeature != null && writer.CanRunExperiment(ScientistFeature))
            {
                IShape otheRootShape;

                // The streaming context is disposed as soon as the candidate has been built.
                using (var context = new EmptyStreamingContext())
                {
                    otheRootShape = CreateExperimentCandidate(result, context);
                }

                ShapeExperiment<IShape>.RunShapeExperiment(this, otheRootShape, result);
            }


            return result;
        }

        /// <summary>
        /// The base shape has no text of its own to convert, so it only forwards the call to each
        /// state.
        /// </summary>
        public virtual void ConvertRtfTextToDocumentState()
        {
            if (HasStates)
                foreach (IShapeState state in States)
                    state.ConvertRtfTextToDocumentState();
        }

        #endregion

        /// <summary>
        /// Each shape gets its own participant, bound to this shape instance.
        /// </summary>
        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant() => new ShapeModelPersistenceParticipant<TModel>(this);

        /// <summary>
        /// The base shape always reports a valid state, and overrides add real checks.
        /// </summary>
        public virtual bool ValidateInternalState() => true;

        /// <summary>
        /// The value is read from resources when the class is initialised. Static fields in a
        /// generic class exist once for each constructed type.
        /// </summary>
        public static string DefaultGroupID = Zaldaren.Design.Properties.Resources.DefaultGroupID;

        /// <summary>
        /// The clipboard format is computed once for each constructed Shape type.
        /// </summary>
        private static readonly DataFormats.Format format = ClipboardEx.GetVersionSpecificDataFormat(typeof(IShape), null);
        
        /// <summary>
        /// Describes a requested state change. The values are set only through the constructor.
        /// </summary>
        public sealed class SetStateArgs
        {
            public string StateName { get; private set; }
            public string StateVar { get; private set; }
            public ShapeStateAdornment Adornment { get; private set; }

            public SetStateArgs(string stateName, ShapeStateAdornment adornment, string stateVar)
            {
                StateName = stateName;
                Adornment = adornment;
                StateVar = stateVar;
            }

            /// <summary>
            /// Yields text of the form "StateName=Hover, Adornment=..., StateVar=..." for logs and
            /// debugging.
            /// </summary>
            public override string ToString() => "StateName=" + StateName + ", Adornment=" + Adornment.ToString() + ", StateVar=" + StateVar;
        }

        /// <summary>
        /// Keeps values for one stage object in the stage object's Cache slot, computing each value
        /// once. The cache is created on first use, and it replaces any other object held in that
        /// slot.
        /// </summary>
        public sealed class ShapePublishCache
        {
            /// <summary>
            /// The three-valued state tells "not computed yet" apart from a computed false.
            /// </summary>
            private BoolState _shouldshowconditionally = BoolState.Uninitialized;
            private List<ITriggerBase> _referencelist;

            public static List<ITriggerBase> GetReferenceList(Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj, IShape shape)
            {
                // A null stage object gives null and creates no cache.
                if (stageObj == null)
                    return null;

                if (!(stageObj.Cache is ShapePublishCache cache))
                {
                    cache = new ShapePublishCache();
                    stageObj.Cache = cache;
                }

                // The list is computed on the first call and reused after that. If the trigger
                // collection returns null, it is computed again on the next call.
                return cache._referencelist ?? (cache._referencelist = TriggerCollection.GetReferenceList(shape));
            }

            public static bool GetShouldShowConditionally(Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj, IShape shape)
            {
                // A null stage object gives false and nothing is cached.
                if (stageObj == null)
                    return false;

                if (!(stageObj.Cache is ShapePublishCache cache))
                {
                    cache = new ShapePublishCache();
                    stageObj.Cache = cache;
                }

                // Only the first call evaluates the shape. Later calls for the same stage object
                // return the stored answer even when a different shape is passed.
                if (cache._shouldshowconditionally == BoolState.Uninitialized)
                    cache._shouldshowconditionally = shape.ShouldShowConditionally(stageObj) ? BoolState.True : BoolState.False;

                return cache._shouldshowconditionally == BoolState.True;
            }
        }

        /// <summary>
        /// Holds rendered metafiles together with their sources and bounds. Disposing it disposes
        /// each non-null metafile but leaves the sources alone.
        /// </summary>
        public sealed class MetaInfo : DisposableBase
        {
            public IList<Zaldaren.Drawing.Imaging.EnhMetafile> Metafiles { get; private set; }
            public IList<Zaldaren.Drawing.Imaging.MetaSource> Sources { get; private set; }
            public RectangleF Bounds { get; private set; }

            public MetaInfo(IList<Zaldaren.Drawing.Imaging.MetaSource> sources, IList<Zaldaren.Drawing.Imaging.EnhMetafile> metaFiles, RectangleF bounds)
            {
                Metafiles = metaFiles;
                Sources = sources;
                Bounds = bounds;
            }

            protected override void DisposeManagedResources()
            {
                foreach (var meta in Metafiles)
                    meta?.Dispose();
            }

            /// <summary>
            /// There are no unmanaged resources to release.
            /// </summary>
            protected override void DisposeUnmanagedResources()
            {
            }
        }

        /// <summary>
        /// Bundles the inputs for rendering a shape state. IncludeText starts as true, and AltImage
        /// and OpaqueMask can be set after construction.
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

            public Zaldaren.Drawing.Theme.DrawingTheme DrawingTheme { get; private set; }

            public MetaInfoArgs(Zaldaren.Player.IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, ITextHyperlink link, string fileName, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj, string cacheKey, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
            {
                // Only the theme is checked, so the other arguments may be null.
                if (drawingTheme == null)
                    throw new ArgumentNullException(nameof(drawingTheme));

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

        #region IShape Members

        /// <summary>
        /// The explicit IShape member forwards to the base history method.
        /// </summary>
        void IShape.AddHistory(string actionName) => base.AddHistory(actionName);

        /// <summary>
        /// Yields the shape and then, by recursion, each parent until a parent is null. For shape C
        /// in group B in group A it yields C, B, A. Each level adds a nested iterator.
        /// </summary>
        static internal IEnumerable<IShape> GetShapeAndAncestors(IShape shape)
        {
            if (shape == null)
                yield break;

            yield return shape;

            foreach (var shapeItem in GetShapeAndAncestors(shape.Parent))
                yield return shapeItem;
        }

        #endregion IShape Members

        /// <summary>
        /// Holds the rectangles before and after a location update.
        /// </summary>
        private class UpdateLocationUndoValues
        {
            public RectangleF OldLocation { get; set; }
            public RectangleF NewLocation { get; set; }
        }

        #region ShapeModelPersistenceParticipant
        /// <summary>
        /// Allows every model, attribute and child to be persisted. The real work is in Prepare and
        /// AddManifestFeatureNames.
        /// </summary>
        protected class ShapeModelPersistenceParticipant<TShapeModel> : IModelElementPersistenceParticipant
            where TShapeModel : TModel, new()
        {
            private Shape<TShapeModel> Shape { get; }

            public bool CanPersist(ModelElement model) => true;

            public bool CanPersistAttribute(ModelElement model, ModelAttribute attribute) => true;

            public virtual bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant) => true;

            /// <summary>
            /// Does nothing when there is no writer. For a shape model it first converts RTF text
            /// to the document state, only when Text is non-empty. It then sets InitialState from
            /// the shape using the writer's context, so the initial state is worked out after the
            /// text conversion.
            /// </summary>
            public virtual void Prepare(ModelElement model, IModelWriter writer)
            {
                if (writer == null)
                    return;

                if (model is D.ShapeModel dataModel)
                {
                    if (!string.IsNullOrEmpty(dataModel.Text))
                        Shape.ConvertRtfTextToDocumentState();

                    dataModel.InitialState = Shape.GetInitialStateToPersist(writer.Context);
                }

            }

            /// <summary>
            /// Adds no extra XML content for shapes.
            /// </summary>
            public void AddContent(ModelElement model, XElement element, IModelWriter writer)
            {
            }

            /// <summary>
            /// Adds the asset's manifest features when the asset provides them. Features from the
            /// shape's own triggers are always added, but triggers inside states are not visited
            /// here.
            /// </summary>
            public virtual void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
                if (Shape.Asset is IManifestFeatureData manifestfeatureData)
                    writerParticipant.AddManifestFeatures(manifestfeatureData.ManifestFeatureNames);

                // now add features from triggers
                writerParticipant.AddManifestFeatures(Shape.Triggers.SelectMany(trigger => trigger.ManifestFeatureNames));
            }

            public ShapeModelPersistenceParticipant(Shape<TShapeModel> shape)
            {
                Shape = shape;
            }
        }
        #endregion

        #region SerializationConstants

        /// <summary>
        /// These strings are the names written into persisted data, so changing one changes the
        /// stored format.
        /// </summary>
        private static class SerializationConstants
        {
            public const string ModelRenderer = "model-renderer";
            public const string Id = "id";
            public const string State = "_state";
            public const string Animations = "animations";
            public const string Children = "children";
            public const string ZOrder = "zorder";
            public const string Triggers = "triggers";
            public const string Hyperlink = "hyperlink";
            public const string EditingContext = "editingcontext";
            public const string ShapeStates = "_shapestates";
            public const string InitialState = "initialstate";
            public const string Appearance = "appearance";
            public const string SpecializedHotLinkId = "specializedHotLinkID";
            public const string SlideSize = "slidesize";
            public const string Location = "location";
            public const string Rotation = "rotation";
            public const string Name = "name";
            public const string UseHandCursor = "useHandCursor";
            public const string ColorKey = "colorkey";
            public const string Opacity = "opacity";
            public const string GroupId = "groupid";
            public const string Text = "text";
            public const string FormattedText = "formattedtext";
            public const string AssetGuid = "assetguid";
            public const string CustomName = "customName";
            public const string PlaceholderGuid = "placeholderguid";
            public const string PlaceholderType = "placeholdertype";
            public const string PlaceholderSubType = "placeholdersubtype";
            public const string AdditionalProperties = "additionalProperties";
            public const string PropertyBag = "propertyBag";
            public const string AltText = "alttext";
            public const string Accessible = "accessible";
            public const string ScoringData = "scoringdata";
            public const string Padding = "padding";
            public const string SerializedParentGuid = "serializedparentguid";
            public const string DragDropProperties = "dragDropProperties";
            public const string DialData = "dialData";
            public const string ThemeColorsOverride = "themecolorsoverride";
            public const string ThemeFontsOverride = "themefontsoverride";
            public const string ColorSchemeOverride = "colorschemeoverride";
            public const string BuiltInDefaultTextScaleFactor = "builtInDefaultTextScaleFactor";
        }
        #endregion
    }
}
