using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.XPath;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design
{
    [Serializable]
    public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider,
        Zaldaren.Timeline.Interfaces.Model.ITime, Zaldaren.Timeline.Interfaces.Model.ITimeManager,
        Zaldaren.Model.IHistoryData, System.Runtime.Serialization.ISerializable, IAssetReferenceDataSource,
        Zaldaren.Model.IAssetConsumer, Zaldaren.Design.Triggers.ITriggerProvider,
        Zaldaren.Design.Shapes.Layout.IArrangedElement, System.IDisposable, Zaldaren.Design.Triggers.ITrigger,
        IResizeable, IResizeableProvider, IAccessibleShape, IShape, Zaldaren.Model.IShapeItem,
        Zaldaren.Collections.ICollectionItem, System.ICloneable, Zaldaren.Runtime.Serialization.IXSerializable,
        Zaldaren.Runtime.Serialization.IXElementCreator, System.Runtime.Serialization.IDeserializationCallback,
        Zaldaren.Timeline.Model.ITimeCollectionItem, Zaldaren.Timeline.Model.ITimeManagerCollectionItem,
        IAssetUser, Zaldaren.Globalization.ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData,
        Zaldaren.Design.Ai.IAiSubInputProvider, Zaldaren.Design.ErrorList.Issues.IIssueProviders,
        Zaldaren.Design.ErrorList.Issues.IIssueProvider, IShapePrivateData,
        Zaldaren.Runtime.Serialization.IDeserializationComplete, Zaldaren.Design.Triggers.ITriggerBranching,
        Zaldaren.Design.Triggers.IVariableUser, Zaldaren.Globalization.ITranslationNode,
        Zaldaren.ProjectVisitor.IProjectNode, Zaldaren.Design.Ai.IAiSubInput, IRequireUpdatesAfterCopy,
        Zaldaren.Player.IPlayerShape, IShapeStateInfo, Zaldaren.Model.IThumbnailFactory,
        Zaldaren.Model.IThumbnailSource
    {
        private LocalizedString localizedAltTextString;
        private static bool inAccessibleStatePropagation;
        private static IUndoGroup accessibilityToolsSharedUndoGroup;

        private const string MorphKeyProp = "morphKey";
        private IShapeAnimations animations;
        IAppearance _appearance;
        IAssetReference assetReference;
        private static readonly ILogger logger = Log.ForContext<Shape>();

        #region Constants
        private const string ResumeVariableName = "_resume";

        protected const int STATE_OWNSCHILDREN = 0x0001;
        protected const int STATE_INTERACTIVE = 0x0002;
        protected const int STATE_SHOWINTIMELINE = 0x0004;
        protected const int STATE_PAUSE = 0x0008;
        protected const int STATE_LOCKED = 0x0010;
        protected const int STATE_HIDDEN = 0x0020;
        protected const int STATE_LOCKASPECTRATIO = 0x0040;
        protected const int STATE_TRANSPARENT = 0x0080;
        protected const int STATE_USERDEFINEDSIZE = 0x0100;
        protected const int STATE_USERDEFINEDLOCATION = 0x0200;
        protected const int STATE_EDITING = 0x0400;
        protected const int STATE_RESIZINGTEXT = 0x0800;
        protected const int STATE_RESIZED = 0x1000;
        protected const int STATE_USERPLACEHOLDERLOCATION = 0x2000;
        protected const int STATE_LAYOUTSHAPE = 0x4000;
        protected const int STATE_THUMBNAILDIRTY = 0x8000;
        protected const int STATE_INITIALIZED = 0x10000;
        #endregion

        private string customName;

        private int id;
        // Flag specific to Layer management, on when apply effects
        private bool inheritedopacitycheck = false;
        private bool inheritedcolorkeycheck = false;
        private ShapeLayer layer;
        private bool updatinglocation;
        private bool inheritedrotationcheck;
        private bool adjusted;
        private IPropertyBag propertyBag;
        internal IShape parent;
        private IChildCollection children;
        private int updateDirtyCount;
        private int layoutsuspendcount;
        private bool performinglayout;
        private LayoutEngineEventArgs cachedLayoutEventArgs;
        private IThemeColors legacyThemeColorsOverride;
        private IThemeFonts legacyThemeFontsOverride;
        private ThemeColorScheme legacyColorSchemeOverride;
        private ITimeManager cachedTimeParent;
        private ITimeManager cachedRootTimeParent;
        private IDialData dialData;
        private DialShapeManager dialShapeManager;
        private IHistoryState livestate;
        private int livepreviewcount;
        private IPlaceholder placeholder;
        private PlaceholderType placeholdertype;
        private TabOrderIndexPublishCache tabIndexesToPubilsh;
        private int cachedExitDuration;
        private IShapeRenderer renderer;
        private RoundedCorners roundedCorners;
        private bool notifyingRoundedCornersChanged;
        private RoundedCorners defaultRoundedCorners;
        private IScoringData scoringData;
        private bool isLegacy;
        private IShapeStateInfo editingcontextstate;
        private IShapeStates _shapestates;
        protected internal const float DefaultBaseFontSize = 12f;
        private const float DefaultTitleFontSize = 24f;
        private const float DefaultSubtitleFontSize = 18f;
        private const float DefaultBodyFontSize = 14f;
        private GdiFont defaultfont;
        private LocalizedString localizedTextString;
        [SerializationTestIgnore]
        private bool thumbnailchangedcalled;
        private int thumbnailupdatecount;
        private ITriggerCollection _triggers;

        protected const float IMAGERENDER_UPSCALE_FACTOR = 2.0f;

        IAccessibleShape IAccessibleShape.ShapeStateShape => (Slide as IShapeState)?.Shape as IAccessibleShape;

        bool IAccessibleShape.HasButtonEventTrigger => Triggers.HasButtonEventTrigger;

        bool IAccessibleShape.HasDoubleClickEventTrigger => Triggers.HasDoubleClickEventTrigger;

        public abstract string PluralTriggerDescription { get; }

        protected abstract override string DefaultTypeName { get; }

        /// <summary>
        /// Gets the name used for alt text: the asset's alt text when it has one, otherwise the shape name.
        /// </summary>
        public virtual string NameForAltText
        {
            get
            {
                string assetAltText = Asset?.AltText;
                if (!string.IsNullOrWhiteSpace(assetAltText))
                    return assetAltText;
                return Name;
            }
        }

        /// <summary>
        /// Gets the name used for alt text in the specified language: the asset's alt text when it has one,
        /// otherwise the shape name.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public virtual string GetNameForAltTextForLanguage(ILanguage language)
        {
            string assetAltText = Asset?.GetAltTextForLanguage(language);
            if (!string.IsNullOrWhiteSpace(assetAltText))
                return assetAltText;
            return Name;
        }

        /// <summary>
        /// Gets or sets the alt text of the shape.
        /// </summary>
        /// <remarks>
        /// This belongs on the Shape to avoid inheriting from the Shape immediately.
        /// Shapes can override this method and call the base if they do not want to inherit from shape
        /// </remarks>
        public virtual string AltText
        {
            get
            {
                IShape systemShape = this.EditingContextShape();
                if (systemShape == this)
                    return LocalizedAltTextString[this.Project?.Languages, alttext];
                return systemShape.AltText;
            }
            set
            {
                SetAltText(value);
            }
        }

        public AiAltTextGenerationData AltTextGenerationData { get; protected set; }

        protected LocalizedString LocalizedAltTextString => localizedAltTextString ??= new LocalizedString();

        /// <summary>
        /// Gets the alt text with the specified language.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public virtual string GetAltTextForLanguage(ILanguage language)
        {
            IShape systemShape = this.EditingContextShape();
            if (systemShape == this)
                return LocalizedAltTextString[language, alttext];
            return systemShape.GetAltTextForLanguage(language);
        }

        /// <summary>
        /// Returns true when the shape's localized alt text is still the shell-inherited copy of its asset's
        /// primary-language alt text rather than an explicit shape override.
        /// </summary>
        protected bool IsAltTextInheritedFromAssetForTranslationExport(TranslationTarget target)
        {
            if (!target.IsLocalizationPlatformTarget())
                return false;

            IAsset asset = AssetReference.PrimaryAsset;
            if (asset == null || !asset.HasAltText)
                return false;

            ILanguage primaryLanguage = this.Project?.Languages?.PrimaryLanguage;
            if (primaryLanguage == null)
                return false;

            return string.Equals(
                GetAltTextForLanguage(primaryLanguage),
                asset.GetAltTextForLanguage(primaryLanguage),
                StringComparison.Ordinal);
        }

        /// <summary>
        /// Sets the alt text value with the specified language.
        /// </summary>
        /// <param name="language"></param>
        /// <param name="value"></param>
        public void SetAltTextForLanguage(ILanguage language, string value)
        {
            IShape s = this.EditingContextShape();
            if (s != this)
            {
                s.SetAltTextForLanguage(language, value);
                return;
            }

            LocalizedAltTextString.Set(language, value);
        }

        /// <summary>
        /// Tells all interested parties that alt text has changed for this shape.
        /// </summary>
        protected void NotifyAltTextChanged()
        {
            ApplicationDispatcher.Messages.Dispatch(new Messages.AltTextChanged(this));
        }
        
        /// <summary>
        /// Gets the alt text for the specified asset.
        /// </summary>
        /// <param name="assetGuid"></param>
        /// <returns></returns>
        public virtual string GetAltText(Guid assetGuid)
        {
            return AltText;
        }

        /// <summary>
        /// Gets the alt text with the specified language.
        /// </summary>
        /// <param name="language"></param>
        /// <param name="assetGuid"></param>
        /// <returns></returns>
        public virtual string GetAltTextForLanguage(ILanguage language, Guid assetGuid)
        {
            return GetAltTextForLanguage(language);
        }

        /// <summary>
        /// Sets the alt text for the shape.
        /// </summary>
        /// <param name="altText"></param>
        /// <param name="assetGuid"></param>
        public virtual void SetAltText(string altText, Guid assetGuid)
        {
            SetAltText(altText);
        }

        /// <summary>
        /// Sets the alt text for the shape.
        /// </summary>
        /// <param name="altText"></param>
        public virtual void SetAltText(string altText)
        {
            // An empty stored value never short-circuits, so setting an empty string over an empty
            // one still records history and notifies.
            string existing = LocalizedAltTextString[this.Project?.Languages, alttext];
            if (existing != string.Empty && existing == altText)
                return;

            // Alt text lives on the editing-context shape; a state shape forwards the write so all
            // states read one value.
            IShape s = this.EditingContextShape();
            if (s != this)
            {
                s.AltText = altText;
                return;
            }

            // History is recorded before the value changes so undo can restore the previous text.
            AddHistory(Properties.Resources.AltTextChangeTransactionName);
            ApplyAltTextValue(altText);
            MakeDirty();
            NotifyAltTextChanged();
        }

        /// <summary>
        /// Applies the language-aware alt text value to this shape, and to the root shape when this
        /// shape is the root shape's default shape.
        /// </summary>
        private void ApplyAltTextValue(string altText)
        {
            // The stored value is language-aware, so the write goes to the project's current
            // language slot and updates the alttext field.
            LocalizedAltTextString.Set(this.Project?.Languages, altText, ref alttext);

            //lets keep the root shape's alt text in sync
            if (this.RootShape is Shape root && !ReferenceEquals(root, this)
                && ReferenceEquals(root.GetDefaultShape(), this))
            {
                root.LocalizedAltTextString.Set(this.Project?.Languages, altText, ref root.alttext);
            }
        }

        /// <summary>
        /// Ai alt text data to include when setting alt text.
        /// </summary>
        /// <param name="aiData"></param>
        public virtual void SetAiAltTextData(AiAltTextGenerationData aiData = null)
        {
            // A null argument or data with the same original text is ignored, so repeating the
            // call does not mark the project dirty.
            if (aiData == null || AltTextGenerationData?.OriginalText == aiData.OriginalText)
                return;

            MakeDirty();
            AltTextGenerationData = aiData;
        }

        /// <summary>
        /// Gets the Alt Text builder.
        /// </summary>
        /// <returns></returns>
        protected virtual ShapeAltTextBuilder GetAltTextBuilder()
        {
            if (DialData.DialType is DialType.List)
                return new DialShapeAltTextBuilder(this, Project.Variables);
            return new ShapeAltTextBuilder(this, Project.Variables);
        }

        /// <summary>
        /// Virtual for shape derived types.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This means to be visible to the screen reader auto tools. Decorative shapes
        /// should set this property to False. Shapes that are part of an interaction like 
        /// buttons should be True.
        /// </para>
        /// <para>
        /// For shapes with states the value is shared by the shape and its state shapes.
        /// </para>
        /// </remarks>
        public virtual bool IsAccessible
        {
            get
            {
                return accessible;
            }
            set
            {
                if (accessible == value)
                    return;

                // The propagation root is the shape that owns the states, found either from this
                // shape or from its root shape.
                IShape propagationRoot = TryGetAccessiblePropagationRoot();

                // Re-entrant guard: our own state-shape walk re-enters this setter; apply locally only.
                // Also falls back to a plain local set when propagation isn't possible.
                if (inAccessibleStatePropagation || propagationRoot == null)
                {
                    ApplyLocalIsAccessibleValue(value);
                    NotifyAltTextChanged();
                    return;
                }

                PropagateIsAccessibleThroughStateShapes(value, propagationRoot);
            }
        }

        public override bool VisibleToAccessibilityTools
        {
            get => IsAccessible;
            set => IsAccessible = value;
        }

        public override bool CanSetVisibleToAccessibilityTools => true;

        /// <summary>
        /// The state shape whose level a VisibleToAccessibilityTools toggle should be walked from, if any.
        /// Covers both shapes that have states of their own and state shapes whose root shape has states.
        /// </summary>
        private IShape TryGetAccessiblePropagationRoot()
        {
            // A shape with states is its own root; a state shape defers to its root shape only
            // when that root has states.
            if (HasStates)
                return this;
            if (IsStateShape && RootShape is Shape root && root.HasStates)
                return RootShape;
            return null;
        }

        /// <summary>
        /// All shapes that should share one VisibleToAccessibilityTools value. If the shape state
        /// currently in the editing panel isn't the one these belong to, only the propagation root
        /// and its state shapes are covered.
        /// </summary>
        private static IEnumerable<IShape> EnumerateAccessibilityPropagationTargets(IShape propagationRoot)
        {
            // When the editing panel shows the propagation root's state, every shape in that state
            // is covered together with its state shapes; otherwise only the root's own state
            // shapes are walked.
            IShapeState current = ProjectProvider.CurrentShapeState;
            if (current?.Shape == propagationRoot)
            {
                foreach (IShape shape in current.Shapes)
                {
                    foreach (IShape childAndState in shape.GetShapeWithStateShapes())
                    {
                        yield return childAndState;
                    }
                }
            }
            else
            {
                // Fallback: only the propagation root and its own state shapes.
                foreach (IShape shape in propagationRoot.GetShapeWithStateShapes())
                    yield return shape;
            }
        }

        private void ApplyLocalIsAccessibleValue(bool value)
        {
            // During propagation all changes join the shared undo group so one undo reverts the
            // whole toggle; outside of it each change records its own history entry.
            IUndoGroup sharedGroup = accessibilityToolsSharedUndoGroup;
            if (sharedGroup != null)
                sharedGroup.Add(new SimpleHistoryData(this));
            else
                AddSimpleHistory(Zaldaren.Resources.Properties.Resources.VisibleToAccessibilityToolsChange);
            accessible = value;
            MakeDirty();
        }

        private void PropagateIsAccessibleThroughStateShapes(bool value, IShape propagationRoot)
        {
            // The target list is built before any value changes, and excludes this shape, which is
            // set directly below.
            var others = EnumerateAccessibilityPropagationTargets(propagationRoot)
                .Where(s => s != this)
                .ToList();
            
            using (IUndoGroup group = UndoManager?.BeginUndoGrouping(Zaldaren.Resources.Properties.Resources.VisibleToAccessibilityToolsChange))
            {
                // The group is published through a static field because the nested setter calls
                // reach ApplyLocalIsAccessibleValue on other instances.
                accessibilityToolsSharedUndoGroup = group;
                ApplyLocalIsAccessibleValue(value);
                // The flag is set only after this shape's own value is applied, so the nested
                // setters see it and apply locally without walking again.
                inAccessibleStatePropagation = true;
                try
                {
                    foreach (IShape shape in others)
                        shape.IsAccessible = value;
                }
                finally
                {
                    inAccessibleStatePropagation = false;
                    accessibilityToolsSharedUndoGroup = null;
                    NotifyAltTextChanged();
                }
            }
        }

        public virtual IShapeAnimations DefaultAnimations
        {
            get
            {
                var slide = Slide;
                if (slide != null)
                {
                    // On a master slide only an ungrouped child inherits, taking its parent's
                    // animations; nothing else has defaults.
                    if (slide is IMasterSlide)
                    {
                        // use the parent if part of group
                        if (HasParent && !IsGrouped)
                            return Parent.Animations;
                        return null;
                    }

                    if (slide is ILayout)
                    {
                        // A layout without a master has no source for defaults.
                        if (slide.MasterSlide == null)
                            return null;

                        // On a layout, the defaults come from the master's placeholder of the same
                        // type; shapes that are not placeholders fall back to the parent rule.
                        IPlaceholder placeholder = slide.MasterSlide.GetPlaceholder(PlaceholderType);
                        if (placeholder == null)
                        {
                            if (HasParent && !IsGrouped)
                                return Parent.Animations;
                            return null; // not a placeholder, no need to check for a parent.
                        }

                        return placeholder.Animations;
                    }

                    // On an ordinary slide a placeholder's animations win over a parent's.
                    if (Placeholder != null)
                        return Placeholder.Animations;

                    if (HasParent && !IsGrouped)
                        return Parent.Animations;
                }

                return null;
            }
        }


        // Created lazily on first access, so this never returns null.
        public IShapeAnimations Animations => animations ??= new ShapeAnimations(this);


        /// <summary>
        /// Where to store the animations - the owning shape when this is the default shape
        /// of a shape state, otherwise this shape.
        /// </summary>
        private IShapeAnimations ToplevelAnimations
        {
            get
            {
                // The default shape of a shape state stores its animations on the owning shape, so
                // every state shares one set.
                if ((Slide as IShapeState) is IShapeState state && state.DefaultShape == this)
                {
                    return state.Shape.Animations;
                }

                return Animations;
            }
        }

        #region Morph Key
        public string MorphKey
        {
            get
            {

                // A stored key is returned as is; a missing key is created here, so older projects
                // receive a key on first read.
                if (AdditionalProperties.Contains(MorphKeyProp))
                {
                    return (string)AdditionalProperties[MorphKeyProp];
                }
                // Migration helper
                return UpdateMorphKey();
            }
            set
            {
                AdditionalProperties[MorphKeyProp] = value;
            }
        }

        private void ResetMorphKey()
        {
            MorphKey = UniqueKey;
        }

        private string UpdateMorphKey()
        {
            string morphKey = (string)AdditionalProperties[MorphKeyProp];
            // Shapes on a layer slide always take their unique key, replacing any stored value.
            if (string.IsNullOrEmpty(morphKey) || (Slide?.IsLayer ?? false))
            {
                morphKey = UniqueKey;
                MorphKey = morphKey;
            }
            return morphKey;
        }
        #endregion

        #region First Level Animation

        /// <summary>
        /// Indicates if this shape has a first level animation.
        /// </summary>
        public bool HasFirstLevelAnimations
        {
            get { return EntersByFirstLevel || ExitsByFirstLevel; }
        }

        public bool CanPublishFirstLevelAnimations(IPlayerService service)
        {
            return HasFirstLevelAnimations && CanPublish;
        }
        #endregion




        /// <summary>
        /// Gets the id for publish entrance.
        /// </summary>
        /// <value>The entrance id.</value>
        private string EntranceAnimationId
        {
            get
            {
                if (!HasEntranceAnimation)
                    return string.Empty;
                return "Entrance";
            }
        }

        /// <summary>
        /// Gets the id for publish exit.
        /// </summary>
        /// <value>The exit id.</value>
        private string ExitAnimationId
        {
            get
            {
                if (!HasExitAnimation)
                    return string.Empty;
                return "Exit";
            }
        }


        #region Entrance Animation
        /// <summary>
        /// Gets a value indicating whether this instance has entrance animation.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has an entrance animation; otherwise, <c>false</c>.
        /// </value>
        public bool HasEntranceAnimation
        {
            // Both the animation setting and the shape's support are required, so a shape that
            // doesn't support entrance never reports one even if a value is set.
            get { return ((Animations.EntranceShapeAnimation != EntranceShapeAnimation.None) && SupportsEntranceAnimation); }
        }

        public bool EntersByFirstLevel
        {
            get
            {
                // Animating by first level needs child items, so with no children this is false
                // whatever EntranceLevel holds.
                if (HasEntranceAnimation && SupportsEntranceAnimationByFirstLevel)
                    return Animations.EntranceLevel == AnimateByLevel.AnimateTextByFirstLevel;

                return false;
            }
        }

        #endregion

        #region Exit Animation
        /// <summary>
        /// Gets a value indicating whether this instance has exit animation.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has an exit animation; otherwise, <c>false</c>.
        /// </value>
        public bool HasExitAnimation
        {
            get { return ((Animations.ExitShapeAnimation != ExitShapeAnimation.None) && SupportsExitAnimation); }
        }

        public bool ExitsByFirstLevel
        {
            get
            {
                // Same rule as for entrance: first-level exit needs support and children.
                if (HasExitAnimation && SupportsExitAnimationByFirstLevel)
                    return Animations.ExitLevel == AnimateByLevel.AnimateTextByFirstLevel;

                return false;
            }
        }
        #endregion


        /// <summary>
        /// Gets a value indicating whether this instance supports entrance animation by first level.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance supports entrance animation by first level; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsEntranceAnimationByFirstLevel
        {
            // First-level animation needs at least one child to animate; a null or empty Children
            // collection rules it out.
            get { return Children != null && Children.Count > 0 && SupportsFirstLevelAnimation; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports exit animation by first level.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance supports exit animation by first level; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsExitAnimationByFirstLevel
        {
            get { return Children != null && Children.Count > 0 && SupportsFirstLevelAnimation; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports first level animation.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance supports first level animation; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsFirstLevelAnimation
        {
            // Without a slide the shape counts as supporting it.
            get { return Slide?.ShapeSupportsFirstLevelAnimation(this) ?? true; }
        }

        /// <summary>
        /// Gets a value indicating whether this shape supports entrance animation.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this shape supports entrance animation; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsEntranceAnimation
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this shape supports exit animation.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this shape supports exit animation; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsExitAnimation
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this shape supports motion path animation.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this shape supports motion path animation; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsMotionPathAnimation
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this shape supports emphasis animation.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this shape supports emphasis animation; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsEmphasisAnimation
        {
            get { return true; }
        }

        public virtual PainterState GetPainterState(bool includeText = true)
        {
            return new PainterState(this, includeText);
        }

        /// <summary>
        /// Sets the animation state.
        /// </summary>
        /// <param name="animationState">State of the animation.</param>
        public void SetAnimationState(PainterState animationState)
        {
            Animations.SetAnimationState(animationState);
        }

        public virtual void SetPainterState(PainterState pstate)
        {
            // History is recorded before the batch so the format copy undoes as one step.
            AddHistory(Properties.Resources.ApplyObjectFormatTransactionName);

            using (new BatchOperation("SetPaintState.States", this.Project, true,
                "SetPainterState"))
            {
                // need to store this before clearing
                var editTexts = new Dictionary<string, string>();
                foreach (IShapeState s in States)
                {
                    if (s.DefaultShape is ITextBoxBase tb)
                    {
                        string text = tb.InternalText;
                        if (!string.IsNullOrEmpty(text))
                        {
                            editTexts[s.Name] = text;
                        }
                    }
                }

                // A stateless shape keeps its own text under the key "Normal".
                if (States.Count == 0 && !string.IsNullOrEmpty(InternalText))
                {
                    editTexts["Normal"] = InternalText;
                }

                // The old states are kept so existing state objects, and the data they hold, can
                // be reused by name rather than recreated.
                var oldStates = new System.Collections.Generic.List<IShapeState>(States);
                States.Clear();


                InternalAppearance = (IAppearance)pstate.Appearance.DeepClone();
                Opacity = pstate.Opacity;
                ColorKey = pstate.ColorKey;
                // Corners are copied only when both the source and this shape support them.
                if (SupportsRoundedCorners && pstate.Shape.SupportsRoundedCorners)
                {
                    RoundedCorners = new RoundedCorners(pstate.Shape.RoundedCorners);
                }
                // If the shape has state, and doesn't support state, then we need to invoke the default
                // state state and use that (this is for TextBox vs Simple Text etc)
                if (pstate.Shape.HasStates && !SupportsStates)
                {
                    IShapeStateInfo state = pstate.Shape.GetDefaultState();
                    if (state != null)
                    {
                        IShape shape = state.ShapeOnState;
                        if (shape != null)
                        {
                            InternalAppearance = (IAppearance)shape.Appearance.DeepClone();
                            Opacity = shape.Opacity;
                            ColorKey = shape.ColorKey;
                        }
                    }
                }
                else
                {
                    InternalAppearance = (IAppearance)pstate.Appearance.DeepClone();
                    Opacity = pstate.Opacity;
                    ColorKey = pstate.ColorKey;
                }

                // Insert states
                if (SupportsStates)
                {
                    var pstates = pstate.Shape.States.AsReadOnly();
                    foreach (IShapeState shapeState in pstates)
                    {
                        // Find the matching state
                        IShapeState newState = this.States.FirstOrDefault(
                            state =>
                                state.Name.Equals(shapeState.Name, StringComparison.OrdinalIgnoreCase));

                        if (newState != null)
                        {
                            States.Remove(newState);
                        }

                        bool isnew = false;
                        // Matching ignores case, so "Hover" reuses an old "hover" state.
                        IShapeState livestate = oldStates.Find(s => string.Compare(s.Name, shapeState.Name, StringComparison.CurrentCultureIgnoreCase) == 0);
                        if (livestate == null)
                        {
                            livestate = States.Add(shapeState.Name);
                            // A new state is reset to defaults; unless it is the default state it
                            // is flagged as new, which CopyFromState receives.
                            livestate.ResetDefault();
                            isnew = !livestate.IsDefault;
                        }
                        else
                        {
                            States.Add(livestate);
                        }

                        livestate.CopyFromState(shapeState, isnew);
                    }

                    // If we have state data, but the matching state no longer exists
                    // we need to re-add the data at the end.
                    foreach (var state in oldStates)
                    {
                        if (!States.Contains(state.Name))
                        {
                            States.Add(state);

                            // A kept default state takes a copy of the new appearance so the
                            // normal look matches what was just applied.
                            if (state.IsDefault)
                            {
                                IShape defaultShape = state.DefaultShape;
                                if (defaultShape != null)
                                {
                                    defaultShape.InternalAppearance =
                                        (IAppearance)InternalAppearance.DeepClone();
                                }
                            }
                        }
                    }

                    foreach (var state in States)
                    {
                        if (state.DefaultShape is ITextBoxBase tb)
                        {
                            var s = pstates.FirstOrDefault(
                                source =>
                                    source.Name.Equals(state.Name, StringComparison.OrdinalIgnoreCase));
                            if (s != null)
                            {
                                IShape newShape = s.DefaultShape;
                                if (newShape != null)
                                {
                                    // With text included, each state's text box gets its saved
                                    // text back, or an empty string when that state had none.
                                    if (pstate.IncludeText)
                                    {
                                        tb.InternalText = editTexts.ContainsKey(state.Name)
                                            ? editTexts[state.Name]
                                            : string.Empty;
                                    }

                                    tb.SetPainterState(newShape, GetPainterStateText(tb), pstate.IncludeText);
                                }
                            }
                        }

                        state.ClearThumbnail(false);
                    }
                }
            }


            // Thumbnails are cleared for the shape and then the whole slide, because the copied
            // format changes how both are drawn.
            ClearThumbnail();

            // The editing context is reset, since the state it pointed at may have been replaced.
            if (HasStates)
            {
                EditingContextState = States.Default as IShapeStateInfo;
            }
            else
            {
                EditingContextState = this;
            }

            this.Slide.ClearThumbnail(true);
        }

        private string GetPainterStateText(ITextBoxBase newShape)
        {
            // get the current internal text - this as been set if we had state and we've applying to a new shape
            // that doesn't have state. If so return it.  Otherwise check if have no state and use our layer
            // internal text
            if (!string.IsNullOrEmpty(((IShape)newShape).InternalText))
            {
                return ((IShape)newShape).InternalText;
            }
            // if edit text was null or empty, get the internal text and if that is empty, use the entire text from
            // the new format
            if (string.IsNullOrEmpty(TextEditor.GetPlainText(EditText)))
            {
                return InternalText;
            }

            return EditText;
        }

        #region Default Shape Appearance
        /// <summary>
        /// Gets the keys for all the default shape appearances managed by this shape.
        /// </summary>
        /// <returns>An array of appearance keys, if this shape does not contain appearances, or none are supported, it returns null.</returns>
        public virtual System.Collections.Generic.IList<object> GetDefaultShapeAppearanceKeys()
        {
            return null;
        }

        protected virtual IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            return new Appearance();
        }

        /// <summary>
        /// Retreives the default shape appearance based on the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual IAppearance GetDefaultShapeAppearance(object key)
        {
            // State shapes and shapes with states both read the default state's default shape, so
            // all states share one default look.
            if (IsStateShape)
            {
                if (Slide is IShapeState state)
                {
                    IShape shape = state.Shape.States.Default.DefaultShape;
                    if (shape != null)
                        return shape.InternalAppearance;
                }
            }

            if (HasStates)
            {
                IShape sshape = States.Default.DefaultShape;
                if (sshape != null)
                    return sshape.InternalAppearance;
            }

            return Appearance;
        }

        /// <summary>
        /// Sets the default appearance for this shape
        /// </summary>
        public virtual void SetDefaultShapeAppearance()
        {
            // Without a project there is nowhere to store defaults, so nothing is done.
            if (Project != null)
            {
                System.Collections.Generic.IList<object> defaultAppearanceKeys = GetDefaultShapeAppearanceKeys();
                if (defaultAppearanceKeys != null && defaultAppearanceKeys.Count > 0)
                {
                    // All keys update inside one undo group so a single undo reverts every default
                    // appearance.
                    using (IUndoGroup group = UndoManager?.BeginUndoGrouping(Properties.Resources.Appearance))
                    {
                        foreach (var key in defaultAppearanceKeys)
                        {
                            // get or create default appearance
                            IAppearance a = Project.GetDefaultShapeAppearance(key);
                            // A missing project default is created and registered first, so the
                            // values below always have a target.
                            if (a == null)
                            {
                                a = CreateDefaultShapeAppearanceInstance(key);
                                Project.SetDefaultShapeAppearance(key, a);
                            }

                            // assigned appearance values to default appearance
                            var clone = GetAppearanceFromKey(key);
                            // The shape's current appearance values are assigned onto the
                            // project's default appearance.
                            History.History.Assign(a, clone);

                            // Update attributes
                            UpdateDefaultShapeAppearance(key, clone);

                            if (group != null)
                                group.Add(clone);
                        }
                    }
                }
            }
        }

        protected virtual IAppearance GetAppearanceFromKey(object key)
        {
            if (IsStateShape)
            {
                if (Slide is IShapeState state)
                {
                    IShape shape = state.Shape.States.Default.DefaultShape;
                    if (shape != null) return shape.InternalAppearance;
                }
            }

            if (HasStates)
            {
                IShape sshape = States.Default.DefaultShape;
                if (sshape != null) return sshape.InternalAppearance;
            }

            return Appearance;
        }

        protected virtual void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
        }
        #endregion

        #region Animations

        public virtual bool CanScrollView
        {
            get { return !IsNonVisual; }
        }

        public virtual bool IsNonVisual
        {
            get { return false; }
        }
        #endregion

        #region Apply Effects
        
        /// <summary>
        /// Returns true if any of the effects apply (shadow, glow, reflection).
        /// </summary>
        protected virtual bool HasEffects(IShapeStateInfo shapeState)
        {
            IAppearance yappearance = shapeState.Appearance;

            return (SupportsEffect(VisualEffect.Shadow) && yappearance.Shadow.Visible) ||
                   (SupportsEffect(VisualEffect.Reflection) && (yappearance.ReflectionType != ReflectionType.None)) ||
                   (SupportsEffect(VisualEffect.Glow) && (yappearance.GlowType != GlowType.None));
        }

        /// <summary>
        /// Overridden when a shape does not support an effect (glow,shadow,reflection)
        /// </summary>
        /// <param name="effect">The effect to evaluate.</param>
        /// <returns>True if the shape supports the effect.</returns>
        public virtual bool SupportsEffect(VisualEffect effect)
        {
            return true;
        }
        #endregion


        #region Font Style Buttons
        public virtual bool SupportsFontStyle(EditorFontStyle fstyle)
        {
            return false;
        }

        public virtual bool SupportsParagraphStyle(EditorParagraphStyle pstyle)
        {
            return false;

        }
        #endregion

        /// <summary>
        /// Gets or sets the appearance.
        /// </summary>
        /// <value>The appearance.</value>
        public IAppearance InternalAppearance
        {
            get { return _appearance; }
            set
            {
                // The setter does nothing while no appearance is assigned yet, so this cannot set
                // the first appearance; a new value also has its callback pointed back at this
                // shape.
                if (_appearance != null)
                {
                    _appearance = value;
                    _appearance.Callback = this;
                }
            }
        }



        /// <summary>
        /// Gets the current shape appearance
        /// </summary>
        /// <param name="reason">The reason for the call</param>
        /// <returns>Appearance</returns>
        public virtual IAppearance GetAppearance(AppearanceReason reason)
        {
            return Appearance;
        }

       
        /// <summary>
        /// Gets the appearance of the shape, this is used by the shape editor dialog to make sure that the current visual settings, such as background color and border color are up to date
        /// in the dialog as a user changes the animation state.
        /// </summary>
        /// <remarks>
        /// If this shape only offers one set of appearances the Appearance and EditorAppearance properties should return the same data.
        /// </remarks>
        public virtual IAppearance Appearance
        {
            get
            {
                //Critical that we return the edit context state over the default state, otherwise shapes
                //with states will get effects removed when rendering to otel

                if (EditingContextState == this)
                {
                    return _appearance;
                }

                // Pressed/Hover/Disabled shapes are first level stuff and need to be rendered through the
                // primary states
                if (IsStateShape || (Project != null && Project.Supports(ProjectFeature.ShapeStates)))
                {
                    return EditingContextState.Appearance;
                }

                // A shape with states and a default shape uses the default shape's appearance;
                // without one it falls through to the editing context state.
                if (HasStates)
                {
                    if (States.Default.DefaultShape != null)
                        return States.Default.DefaultShape.Appearance;
                }

                // Use the editing state instead of default state since the editing state is always set
                // this fixes a problem where a shape state designer has a trigger that references a pressed state
                // it fixes it because the internal shape no longer exists for the first level default shape
                // Issue: Colors don't change when you switch context states in editing panel
                return EditingContextState.Appearance;
            }

        }

        public virtual IAppearance GetAppearanceFromPaintState(PaintState pstate)
        {
            IAppearance appearance = Appearance;
            // Pressed painting on a shape with states uses the default state's appearance.
            if ((pstate & PaintState.ShowDefaultState) == PaintState.ShowDefaultState && HasStates)
                appearance = GetDefaultState().Appearance;
            return appearance;
        }

        public virtual RectangleF GetBoundsFromVectorData(VectorDataArgs args)
        {
            return GetBoundsFromPaintState(args.PaintState, args.Bounds);
        }

        public virtual RectangleF GetBoundsFromPaintState(PaintState pstate, RectangleF defaultBounds)
        {
            return defaultBounds;
        }

        #region ScrollView
        /// <summary>
        /// Gets a value indicating whether this instance draws flush appearance.
        /// Return true if this shape makes use of the appearance object to render, otherwise 
        /// appearance details are ignored.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance draws flush appearance; otherwise, <c>false</c>.
        /// </value>
        public virtual bool DrawAppearance
        {
            get { return true; }
        }


        /// <summary>
        /// The location in pixels relative to the slide size that the shape uses to draw
        /// </summary>
        public RectangleF DrawLocation => Layer.DrawLocation;

        /// <summary>
        /// Gets the display rectangle based on its appearance object.  Location takes into account padding, gradient, etc.
        /// </summary>
        /// <value>The display rectangle.</value>
        public virtual RectangleF DisplayRectangle
        {
            get
            {
                RectangleF bounds = DrawLocation;
                if (Appearance != null)
                    bounds = Appearance.DisplayRectangle(bounds, true);
                return bounds;
            }
        }

        #endregion

        public IAssets Assets
        {
            get
            {
                // A shape not yet on a slide that belongs to a project falls back to the current
                // project's assets; with no current project this is null.
                if (Slide == null || Slide.Project == null)
                {
                    if (ProjectProvider.Current == null)
                        return null;
                    return ProjectProvider.Current.Assets;
                }

                return Slide.Project.Assets;
            }
        }

        protected virtual bool IncludeMasterPlaceholders => true;
    }
}
