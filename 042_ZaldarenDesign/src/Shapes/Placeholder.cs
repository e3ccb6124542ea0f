/*
 * Defines a slide placeholder shape: a text box whose name, prompt text and formatting defaults
 * come from its placeholder type, its slide and an optional parent placeholder. Most Default*
 * formatting members are routed through a PlaceholderDefaults object. That object is created in
 * the constructor, cloned in the copy constructor, or rebuilt by the XML and binary serialization
 * paths, and the copy, XML and deserialization paths set its BaseProperties back to this shape.
 * The explicit IPlaceholderBaseProperties members expose the underlying TextBox values; for font
 * name, capitalization and horizontal alignment they first consult the parent placeholder's
 * explicit settings. Stored English prompt text, including older phrasings, is recognized and
 * replaced with the text GetDefaultText returns for the current slide and type.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    [Serializable]
    public sealed class Placeholder : TextBox, IPlaceholderShape, IPlaceholder, IPlaceholderBaseProperties
    {
        /// <summary>
        /// These three lowercase literals go straight into DefaultEnglishTextHashSet next to the
        /// resource-based entries, so stored text equal to them, ignoring case and surrounding
        /// spaces, is treated as untouched prompt text.
        /// </summary>
        const string ClickToEditDefaultText = "click to edit";
        const string ClickToEditMasterStyleDefaultText = "click to edit master style";
        const string ClickToEditTitleStyleDefaultText = "click to edit title style";

        #region Public Const Variables

        public new const string LocalName = "ph";

        #endregion Public Const Variables

        #region Private Static Fields

        /// <summary>
        /// Lowercased English texts that count as untouched placeholder text; IsDefaultEnglishText
        /// compares trimmed, lowercased stored text against this set. The arguments are either
        /// nameof constants or static expression-bodied properties returning nameof constants, so
        /// they are usable while this static field is being initialized.
        /// </summary>
        static readonly HashSet<string> DefaultEnglishTextHashSet = new HashSet<string>
        {
            GetLowerEnglishString(PlaceholderQuestionLayoutText),
            GetLowerEnglishString(PlaceholderFeedbackTitleLayoutText),
            GetLowerEnglishString("PlaceholderTitleLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderTitleText)),
            GetLowerEnglishString("PlaceholderSubtitleLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderSubtitleText)),
            GetLowerEnglishString(PlaceholderFeedbackTextLayoutText),
            GetLowerEnglishString("PlaceholderBodyLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderBodyText)),
            GetLowerEnglishString(PlaceholderChoiceLayoutText),
            GetLowerEnglishString("PlaceholderTextLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderTextText)),
            GetLowerEnglishString("PlaceholderContentLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderContentText)),
            GetLowerEnglishString("PlaceholderPictureLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderPictureText)),
            GetLowerEnglishString("PlaceholderCharacterLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderCharacterText)),
            GetLowerEnglishString("PlaceholderMovieLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderMovieText)),
            GetLowerEnglishString("PlaceholderFlashLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderFlashText)),
            GetLowerEnglishString("PlaceholderWebObjectLayoutText"),
            GetLowerEnglishString(nameof(Resources.PlaceholderWebObjectText)),
            ClickToEditDefaultText,
            ClickToEditMasterStyleDefaultText,
            ClickToEditTitleStyleDefaultText
        };

        #endregion Private Static Fields

        #region Private Fields

        /// <summary>
        /// Formatting defaults that most Default* properties read and write. ManifestFeatureNames
        /// tolerates this being null, while most other members use it through Defaults without a
        /// check.
        /// </summary>
        PlaceholderDefaults defaults;

        #endregion Private Fields

        #region Public Override Properties

        /// <summary>
        /// The name is recomputed on every read from the slide, the placeholder type and the
        /// question and feedback checks, so it always matches the current default prompt text;
        /// assigned values are not stored.
        /// </summary>
        public override string Name
        {
            get
            {
                return GetDefaultText(Slide, PlaceholderType, IsQuestionPlaceholder, IsFeedbackPlaceholder);
            }
            set
            {
            }
        }

        protected override XName XName
        {
            get { return LocalName; }
        }

        #endregion Public Override Properties

        #region Public Properties

        public IPlaceholderDefaults Defaults
        {
            get { return defaults; }
        }

        /// <summary>
        /// Adds the defaults' feature names to the set returned by the base class; when defaults is
        /// null the base set is returned unchanged.
        /// </summary>
        public override ISet<string> ManifestFeatureNames
        {
            get
            {
                ISet<string> result = base.ManifestFeatureNames;

                if (defaults != null)
                    result.UnionWith(defaults.ManifestFeatureNames);

                return result;
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units)
        {
            // No unlocalizable translation units.
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Creates a defaults object tied to this shape; used by the parameterless constructor and
        /// by SetObjectData when no defaults exist yet.
        /// </summary>
        private PlaceholderDefaults CreateDefaults()
        {
            return new PlaceholderDefaults(this);
        }

        // Reset all properties, intended to be used when actiavting a placeholder in the designer. E.g, when using the add placeholder dialog.
        public static void ResetAllProperties(IPlaceholder placeHolder)
        {
            // The general Reset runs first, then the flags marking location and size as
            // user-chosen are cleared, including the per-state location flags; text, autofit,
            // wrapping, defaults and appearance are reset last.
            placeHolder.Reset();
            placeHolder.UserDefinedLocation = false;
            placeHolder.UserDefinedSize = false;
            placeHolder.UserPlaceholderLocation = false;
            // Per-state location flags exist only on IShape instances that have states; other
            // IPlaceholder implementations skip this step.
            if (placeHolder is IShape placeHolderShape)
            {
                if (placeHolderShape.HasStates)
                {
                    foreach (IShapeState state in placeHolderShape.States)
                        state.ShapeOnState.UserPlaceholderLocation = false;
                }
            }
            placeHolder.ResetPlaceholderText();
            placeHolder.ResetAutofit();
            placeHolder.ResetWrapText();
            placeHolder.ResetText();
            placeHolder.Defaults.Reset();
            placeHolder.Appearance.Reset();
        }

        #endregion Private Methods

        #region Explicit Interface Methods

        /// <summary>
        /// Builds a fresh Placeholder of the same PlaceholderType on the given slide, or on this
        /// shape's slide when slide is null, then passes it through ResetAllProperties so it starts
        /// from a fully reset state.
        /// </summary>
        IShape IPlaceholder.CreateShape(ISlideBase slide)
        {
            Placeholder result = ShapeFactory.Create<Placeholder>(shape =>
            {
                shape.Initialize(slide ?? Slide, PlaceholderType);
            });

            ResetAllProperties(result);

            return result;
        }

        #endregion Explicit Interface Methods

        #region Public Overrides

        public override IShapeRenderer Renderer
        {
            get
            {
                // Falls back to the parent placeholder's renderer when none is set on this shape;
                // with neither a local renderer nor a parent, null is returned.
                IShapeRenderer result = base.Renderer;

                if (result == null && Placeholder != null)
                    return Placeholder.Renderer;

                return result;
            }
            set
            {
                // Only a different renderer instance counts as a change. Margins is set to null
                // because GetMargins lets the renderer adjust the margins, so margins shaped by
                // the previous renderer no longer apply.
                if (!ReferenceEquals(base.Renderer, value))
                {
                    base.Renderer = value;
                    Margins = null;
                }
            }
        }

        #endregion Public Overrides

        #region Public Overridden Methods

        public override IMargins GetMargins(RectangleF bounds)
        {
            // Base margins are computed first and then handed to the renderer for adjustment; the
            // Renderer getter means an inherited parent renderer also takes part.
            IMargins result = base.GetMargins(bounds);

            if (Renderer != null)
            {
                result = Renderer.GetMargins(bounds, result);
            }

            return result;
        }

        public override void OnBeginLivePreview()
        {
            // The base live preview starts before the defaults object's; OnEndLivePreview ends
            // them in the same order.
            base.OnBeginLivePreview();

            Defaults.BeginLivePreview();
        }

        public override void OnEndLivePreview()
        {
            base.OnEndLivePreview();

            Defaults.EndLivePreview();
        }

        public override bool DeleteIfEmpty
        {
            get { return false; }
        }

        public override bool CanHyperlink
        {
            get { return false; }
        }

        protected override Type LayerType
        {
            get { return typeof(PlaceholderLayer); }
        }

        public override bool SupportsStates
        {
            get { return false; }
        }

        public override bool CanChangeShapeType
        {
            get
            {
                // Without the AiAssistantSubscription feature only Image placeholders can change
                // shape type; with it, the six text and image types listed below can, and every
                // other type cannot.
                if (!Configuration.FeatureExtensions.IsAvailable(Configuration.Features.AiAssistantSubscription))
                    return PlaceholderType == Enums.PlaceholderType.Image;

                switch (PlaceholderType)
                {
                    case Enums.PlaceholderType.Body:
                    case Enums.PlaceholderType.Title:
                    case Enums.PlaceholderType.Content:
                    case Enums.PlaceholderType.CenteredTitle:
                    case Enums.PlaceholderType.Text:
                    case Enums.PlaceholderType.Image:
                        return true;

                    default:
                        return false;
                }
            }
        }

        protected override Enums.Autofit LegacyDefaultAutofit
        {
            get { return Enums.Autofit.Off; }
        }

        protected override Enums.Autofit DefaultAutofit
        {
            get { return Enums.Autofit.Grow; }
        }

        public override Enums.Autofit DrawAutofit
        {
            get
            {
                // Example: Autofit Resize on a layout slide is drawn as Grow; on any other slide,
                // and for every other autofit value, the stored value is drawn unchanged.
                Enums.Autofit drawAutofit = Autofit;

                if (drawAutofit == Enums.Autofit.Resize && Slide is IBaseLayout)
                    return Enums.Autofit.Grow;

                return drawAutofit;
            }
        }

        protected override void OnPlaceholderTypeChanged(EventArgs e)
        {
            // After the base handles the type change, placeholders whose new type cannot be edited
            // inline are forced to Grow autofit.
            base.OnPlaceholderTypeChanged(e);

            if (!CanInlineEdit)
            {
                Autofit = Enums.Autofit.Grow;
            }
        }

        protected override bool AddPlaceholderOnDelete
        {
            get { return false; }
        }

        public override void Initialize(ISlideBase slide)
        {
            // Each placeholder starts with empty text, the Placeholder resource string in its name
            // field, size marked user-defined and wrapping on. Autofit is Grow or Off depending on
            // UseNewAutofitDefaults, matching DefaultAutofit and LegacyDefaultAutofit.
            base.Initialize(slide);

            InternalText = string.Empty;
            name = Zaldaren.Design.Properties.Resources.Placeholder;
            Autofit = UseNewAutofitDefaults ? Enums.Autofit.Grow : Enums.Autofit.Off;
            UserDefinedSize = true;
            WrapText = true;
        }

        public void Initialize(ISlideBase slide, Enums.PlaceholderType placeHolderType)
        {
            // The type is assigned last, after the shape has its slide and basic text settings.
            Initialize(slide);

            PlaceholderType = placeHolderType;
        }

        #endregion Public Overridden Methods

        #region Constructors

        public Placeholder()
        {
            defaults = CreateDefaults();
        }

        public Placeholder(Placeholder other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // The cloned defaults are bound to this copy through BaseProperties; if the source had
            // no defaults, the copy has none either.
            defaults = ObjectCloner.CloneMember(other.defaults, copyOptions);

            if (defaults != null)
                defaults.BaseProperties = this;
        }

        /// <summary>
        /// No defaults are created here; ReadXElement builds them from the defaults child element
        /// and binds them to this shape.
        /// </summary>
        public Placeholder(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion Constructors

        #region Public Overridden Properties

        protected override void SetFontName(string value)
        {
            base.SetFontName(value);

            // Keeps the appearance's default font name in step with the font set on the text.
            Appearance.DefaultFontName = value;
        }

        #endregion Public Overridden Properties

        #region IShapeItem Members

        /// <summary>
        /// Placeholders offer no default appearance keys.
        /// </summary>
        public override IList<object> GetDefaultShapeAppearanceKeys() { return null; }

        #endregion IShapeItem Members

        #region ITextBox Members

        public override string EditText
        {
            get
            {
                // When plain text is present it is passed through GetTextCore; null or empty plain
                // text falls back to the base edit text.
                string plainText = PlainText;
                return string.IsNullOrEmpty(plainText) ? base.EditText : GetTextCore(plainText);
            }
            set
            {
                base.EditText = value;
            }
        }

        public override string GetEditTextForLanguage(ILanguage language)
        {
            // Same rule as EditText, using the plain text for the given language.
            string plainText = GetPlainTextForLanguage(language);
            return string.IsNullOrEmpty(plainText) ? base.GetEditTextForLanguage(language) : GetTextCore(plainText);
        }

        protected override string ShapeRawText
        {
            get
            {
                string plainText = PlainText;
                // Non-empty plain text is returned as is; otherwise the base raw text is used.
                return string.IsNullOrEmpty(plainText) ? base.ShapeRawText : plainText;
            }
        }

        public override string GetPlainTextCore(ILanguage language = null)
        {
            // Empty base text is replaced by DefaultText, so a placeholder with nothing typed
            // reports its prompt text.
            string result = base.GetPlainTextCore(language);

            if (string.IsNullOrEmpty(result))
                result = DefaultText;

            return result;
        }

        protected override string StatePlainText
        {
            get
            {
                // The stored state text goes through GetLocalizedPlainText, so an untouched
                // English prompt is shown as the default text from Resources; the setter writes
                // straight to the base.
                return GetLocalizedPlainText(base.StatePlainText);
            }
            set
            {
                base.StatePlainText = value;
            }
        }

        protected override string StatePlainTextForLanguage(ILanguage language)
        {
            // Same localization step as StatePlainText, applied to the text stored for the given
            // language.
            return GetLocalizedPlainText(base.StatePlainTextForLanguage(language));
        }

        private string GetLocalizedPlainText(string basePlainText)
        {
            // Example: stored "Click to edit Master title style" is lowercased and trimmed, mapped
            // to the English title layout resource text, found in DefaultEnglishTextHashSet, and
            // replaced by GetDefaultText for this slide and type. Text that is not in the set,
            // such as anything the user typed, is returned unchanged.
            string defaultText = UpdateLegacyEnglishText(basePlainText);

            return IsDefaultEnglishText(defaultText) ?
                GetDefaultText(Slide, PlaceholderType, IsQuestionPlaceholder, IsFeedbackPlaceholder) :
                basePlainText;
        }

        /// <summary>
        /// Resource names used for English lookups and for the hash set entries; each property
        /// returns a nameof constant.
        /// </summary>
        private static string PlaceholderQuestionLayoutText => nameof(Resources.PlaceholderQuestionLayoutText);
        private static string PlaceholderChoiceLayoutText => nameof(Resources.PlaceholderChoiceLayoutText);
        private static string PlaceholderFeedbackTitleLayoutText => nameof(Resources.PlaceholderFeedbackTitleLayoutText);
        private static string PlaceholderFeedbackTextLayoutText => nameof(Resources.PlaceholderFeedbackTextLayoutText);

        private string UpdateLegacyEnglishText(string basePlainText)
        {
            // Matching uses the lowercased, trimmed text, so case and surrounding spaces are
            // ignored; the input must be non-null. Recognized older phrasings map to the current
            // English resource text, and anything else comes back as the original, unlowered
            // input.
            string defaultTextEnglishText = basePlainText.ToLowerInvariant().Trim();

            switch (defaultTextEnglishText)
            {
                case "click to edit master title style":
                    return GetEnglishString(nameof(Resources.PlaceholderTitleLayoutText));

                case "click to edit master text styles":
                    return GetEnglishString(nameof(Resources.PlaceholderBodyLayoutText));

                case "click to edit question title style":
                    return GetEnglishString(PlaceholderQuestionLayoutText);

                case "click to edit choice text styles":
                    return GetEnglishString(PlaceholderChoiceLayoutText);

                case "click to edit feedback title style":
                    return GetEnglishString(PlaceholderFeedbackTitleLayoutText);

                case "click to edit feedback text styles":
                    return GetEnglishString(PlaceholderFeedbackTextLayoutText);

                default:
                    return basePlainText;
            }
        }

        private bool IsDefaultEnglishText(string defaultText)
        {
            // Lowercases and trims before the lookup because every entry in the set is lowercase.
            return DefaultEnglishTextHashSet.Contains(defaultText.ToLowerInvariant().Trim());
        }

        bool IsQuestionPlaceholder
        {
            get
            {
                // Reads base.StatePlainText rather than the override: the override calls
                // GetDefaultText with this property as an argument, so reading the override here
                // would recurse.
                return StringIsQuestionText(base.StatePlainText);
            }
        }

        bool StringIsQuestionText(string basePlainText)
        {
            string defaultText = UpdateLegacyEnglishText(basePlainText);

            // Unlike IsDefaultEnglishText, this comparison is case-sensitive and untrimmed; only
            // exact English question or choice text, or one of the legacy phrasings mapped to
            // them, counts.
            return defaultText == GetEnglishString(PlaceholderQuestionLayoutText) ||
                   defaultText == GetEnglishString(PlaceholderChoiceLayoutText);
        }

        bool IsFeedbackPlaceholder
        {
            get
            {
                // True only when the slide's master has the role "Feedback"; a null slide gives
                // false.
                return Slide?.MasterSlide.Role == "Feedback";
            }
        }

        private static string GetLowerEnglishString(string resourceName)
        {
            return GetEnglishString(resourceName).ToLowerInvariant();
        }

        private static string GetEnglishString(string resourceName)
        {
            // Looks the resource up under the English culture whatever the current culture is, so
            // comparisons with stored English text give the same result in every language.
            return Resources.ResourceManager.GetString(resourceName, CultureInfoFactory.GetCultureInfo(ZaldarenCultureCodeInfo.GetCode(ZaldarenCultureCode.English), true));
        }

        #endregion

        #region Public Override Properties

        public override bool SupportsEntranceAnimationByFirstLevel
        {
            get
            {
                // Title placeholders can be edited inline but are excluded from first-level
                // entrance animation; the exit variant also excludes Question, and
                // SupportsExitAnimation excludes only Question.
                return CanInlineEdit && PlaceholderType != Enums.PlaceholderType.Title;
            }
        }

        public override bool SupportsExitAnimationByFirstLevel
        {
            get
            {
                return CanInlineEdit
                    && PlaceholderType != Enums.PlaceholderType.Title
                    && PlaceholderType != Enums.PlaceholderType.Question;
            }
        }

        public override bool SupportsExitAnimation
        {
            get
            {
                return CanInlineEdit && PlaceholderType != Enums.PlaceholderType.Question;
            }
        }

        public override bool SupportsMotionPathAnimation
        {
            get { return false; }
        }

        public override bool CanInlineEdit
        {
            get
            {
                // Six text-bearing types can be edited in place; every other type, such as Image,
                // Movie or Action, cannot.
                switch (PlaceholderType)
                {
                    case Enums.PlaceholderType.Body:
                    case Enums.PlaceholderType.Content:
                    case Enums.PlaceholderType.Text:
                    case Enums.PlaceholderType.Question:
                    case Enums.PlaceholderType.CenteredTitle:
                    case Enums.PlaceholderType.Title:
                        return true;
                }

                return false;
            }
        }

        public override bool CanPublish
        {
            get { return false; }
        }

        /// <summary>
        /// The Default* members from here on forward to PlaceholderDefaults; the base TextBox
        /// values stay reachable through the explicit IPlaceholderBaseProperties members further
        /// down.
        /// </summary>
        public bool DefaultZoom
        {
            get { return Defaults.DefaultZoom; }
            set { Defaults.DefaultZoom = value; }
        }

        public override string DefaultFontName
        {
            get { return Defaults.DefaultFontName; }
            set { Defaults.DefaultFontName = value; }
        }

        #region Placeholder

        public IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults
        {
            // Null when the shape has no parent placeholder.
            get { return Placeholder?.Defaults.ExplicitDefaults; }
        }

        private Model.Text.TextStyles.ITextStyle ParentPlaceholderExplicitTextStyle
        {
            get
            {
                // Resolves the parent's explicit default text style through this slide's text
                // styles; null when the slide or its text styles are missing.
                return Slide?.TextStyles?.GetTextStyle(ParentPlaceholderExplicitDefaults?.DefaultTextStyle);
            }
        }

        public override ITextStyleRef DefaultTextStyle
        {
            get { return Defaults.DefaultTextStyle; }
            set { Defaults.DefaultTextStyle = value; }
        }

        protected override bool UseThemeTextStyleFactory
        {
            get { return true; }
        }

        public bool IsLayoutPlaceholder
        {
            get
            {
                return Slide is IBaseLayout;
            }
        }

        public override float GetDefaultFontSize()
        {
            return Defaults.GetDefaultFontSize();
        }

        public override void ScaleDefaultFontSize(float scale)
        {
            Defaults.ScaleDefaultFontSize(scale);

            // After the defaults are scaled, the scaled size is compared with the base size read
            // through BaseProperties, and the appearance's default size is updated only when they
            // differ beyond the 1e-05 tolerance. Example: a scaled default of 12 against a base of
            // 24 writes 12 to Appearance; equal sizes, or a null BaseProperties, leave Appearance
            // unchanged.
            float? oldBaseDefaultFontSize = Defaults.BaseProperties?.GetDefaultFontSize();
            if (oldBaseDefaultFontSize != null)
            {
                if (Utility.FloatingPointHelper.NotEqual(Defaults.GetDefaultFontSize(), oldBaseDefaultFontSize.Value, 1e-05))
                {
                    Appearance.DefaultFontSize = Defaults.GetDefaultFontSize();
                }
            }
        }

        public override void ScaleDefaultSpacingBefore(float scale)
        {
            Defaults.ScaleDefaultSpacingBefore(scale);
        }

        public override void ScaleDefaultSpacingAfter(float scale)
        {
            Defaults.ScaleDefaultSpacingAfter(scale);
        }

        public override void ScaleDefaultLineSpacing(float scale)
        {
            Defaults.ScaleDefaultLineSpacing(scale);
        }

        public override void ScaleDefaultFirstLineMargin(float scale)
        {
            Defaults.ScaleDefaultFirstLineMargin(scale);
        }

        public override void ScaleDefaultLeadingMargin(float scale)
        {
            Defaults.ScaleDefaultLeadingMargin(scale);
        }

        public override void SetDefaultFontSize(float scaledFontSize)
        {
            Defaults.SetDefaultFontSize(scaledFontSize);
        }

        public override FontStyle DefaultFontStyle
        {
            get { return Defaults.DefaultFontStyle; }
            set { Defaults.DefaultFontStyle = value; }
        }

        public override Enums.CapitalizationType DefaultCapitalizationType
        {
            get { return Defaults.DefaultCapitalizationType; }
            set { Defaults.DefaultCapitalizationType = value; }
        }

        public override ThemeColor DefaultForeColor
        {
            get { return Defaults.DefaultForeColor; }
            set { Defaults.DefaultForeColor = value; }
        }

        /// <summary>
        /// Placeholders always report wrapping as the default, and this value cannot be changed.
        /// </summary>
        public override bool DefaultWrapText
        {
            get { return true; }
        }

        public override Enums.VerticalAlign DefaultVerticalAlign
        {
            get { return Defaults.DefaultVerticalAlign; }
            set { Defaults.DefaultVerticalAlign = value; }
        }

        public override Enums.HorizontalAlign DefaultHorizontalAlign
        {
            get { return Defaults.DefaultHorizontalAlign; }
            set { Defaults.DefaultHorizontalAlign = value; }
        }

        public override Enums.TextDirection DefaultTextDirection
        {
            get { return Defaults.DefaultTextDirection; }
            set { Defaults.DefaultTextDirection = value; }
        }

        public override bool DefaultTextShadow
        {
            get { return Defaults.DefaultTextShadow; }
            set { Defaults.DefaultTextShadow = value; }
        }

        public override float DefaultLineSpacing
        {
            get { return Defaults.DefaultLineSpacing; }
            set { Defaults.DefaultLineSpacing = value; }
        }

        public override Enums.LineSpacingRule DefaultLineSpacingRule
        {
            get { return Defaults.DefaultLineSpacingRule; }
            set { Defaults.DefaultLineSpacingRule = value; }
        }

        public override float DefaultFirstLineMargin
        {
            get { return Defaults.DefaultFirstLineMargin; }
            set { Defaults.DefaultFirstLineMargin = value; }
        }

        public override float DefaultLeadingMargin
        {
            get { return Defaults.DefaultLeadingMargin; }
            set { Defaults.DefaultLeadingMargin = value; }
        }

        public override float DefaultSpacingBefore
        {
            get { return Defaults.DefaultSpacingBefore; }
            set { Defaults.DefaultSpacingBefore = value; }
        }

        public override float DefaultSpacingAfter
        {
            get { return Defaults.DefaultSpacingAfter; }
            set { Defaults.DefaultSpacingAfter = value; }
        }

        #endregion

        public override void SetPlaceholder(IPlaceholder placeHolder)
        {
            // After linking to the new parent, the local text, defaults and appearance are reset,
            // so values set under the previous parent are discarded.
            base.SetPlaceholder(placeHolder);

            ResetText();
            Defaults.Reset();
            Appearance.Reset();
        }

        public override string GetDisplayText(IShapeStateInfo shapeState, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, ILanguage language = null)
        {
            // Empty text is replaced by DefaultText and written back to PlainText, so after the
            // first display the shape holds the prompt text; the result is then formatted with the
            // drawing theme.
            string result = PlainText;

            if (string.IsNullOrEmpty(result))
            {
                result = DefaultText;
                PlainText = result;
            }

            return FormatText(result, drawingTheme);
        }

        public static string GetDefaultText(ISlideBase slide, Enums.PlaceholderType placeHolderType, bool isQuestion = false, bool isFeedback = false)
        {
            // Each type picks the layout or slide variant of its resource text depending on
            // whether the slide is a layout. For Title, question takes priority over feedback;
            // Body uses only the feedback flag and Text only the question flag. Example: a Title
            // on a layout with both flags false returns PlaceholderTitleLayoutText. Action gets an
            // empty string, and unlisted types get the content text.
            bool isInLayout = slide is IBaseLayout;

            switch (placeHolderType)
            {
                case Enums.PlaceholderType.Title:

                    if (isQuestion)
                        return Resources.PlaceholderQuestionLayoutText;

                    if (isFeedback)
                        return Resources.PlaceholderFeedbackTitleLayoutText;

                    return isInLayout ? Resources.PlaceholderTitleLayoutText : Resources.PlaceholderTitleText;
                case Enums.PlaceholderType.CenteredTitle:
                    return isInLayout ? Resources.PlaceholderSubtitleLayoutText : Resources.PlaceholderSubtitleText;
                case Enums.PlaceholderType.Body:
                    if (isFeedback)
                        return Resources.PlaceholderFeedbackTextLayoutText;

                    return isInLayout ? Resources.PlaceholderBodyLayoutText : Resources.PlaceholderBodyText;
                case Enums.PlaceholderType.Text:

                    if (isQuestion)
                        return Resources.PlaceholderChoiceLayoutText;

                    return isInLayout ? Resources.PlaceholderTextLayoutText : Resources.PlaceholderTextText;
                case Enums.PlaceholderType.Content:
                    return isInLayout ? Resources.PlaceholderContentLayoutText : Resources.PlaceholderContentText;
                case Enums.PlaceholderType.Image:
                    return isInLayout ? Resources.PlaceholderPictureLayoutText : Resources.PlaceholderPictureText;
                case Enums.PlaceholderType.Character:
                    return isInLayout ? Resources.PlaceholderCharacterLayoutText : Resources.PlaceholderCharacterText;
                case Enums.PlaceholderType.Movie:
                    return isInLayout ? Resources.PlaceholderMovieLayoutText : Resources.PlaceholderMovieText;
                case Enums.PlaceholderType.FlashObject:
                    return isInLayout ? Resources.PlaceholderFlashLayoutText : Resources.PlaceholderFlashText;
                case Enums.PlaceholderType.WebObject:
                    return isInLayout ? Resources.PlaceholderWebObjectLayoutText : Resources.PlaceholderWebObjectText;
                case Enums.PlaceholderType.Action:
                    return string.Empty;
                default:
                    return isInLayout ? Resources.PlaceholderContentLayoutText : Resources.PlaceholderContentText;
            }
        }

        #endregion Public Override Properties

        #region IShape Members

        public override string DefaultText
        {
            get
            {
                // When the base has no default text, the slide supplies the default text for this
                // placeholder type.
                string result = base.DefaultText;

                // Check for null slide, e.g. when importing a slide.. (See Bug 746).
                if (string.IsNullOrEmpty(result) && Slide != null)
                    result = Slide.GetDefaultPlaceholderText(PlaceholderType);

                return result;
            }
        }

        public override Size DefaultSize
        {
            // Default size comes from the basic shape width and height.
            get { return new Size(ShapeDefaults.BasicWidth, ShapeDefaults.BasicHeight); }
        }

        public override bool ImmediateEdit
        {
            get { return false; }
        }

        protected override bool PreserveGuid
        {
            get { return true; }
        }

        /// <summary>
        /// The same name is used for the XML child element and for the binary serialization entry
        /// that hold the defaults.
        /// </summary>
        private const string DefaultsElementName = "defaults";

        /// <summary>
        /// Deserialization constructor; the defaults arrive through SetObjectData and are bound in
        /// OnDeserialization.
        /// </summary>
        private Placeholder(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            // The defaults are written as a child element after the base content, and ReadXElement
            // reads them back from it; defaults must not be null here.
            var result = base.CreateXElement(writer);
            result.Add(defaults.CreateXElement(writer, DefaultsElementName));
            return result;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The defaults are rebuilt from the child element on every read and then bound to this
            // shape.
            defaults = new PlaceholderDefaults(xelement.Element(DefaultsElementName), context);
            defaults.BaseProperties = this;
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Entries the base class accepts stop here. A whole defaults entry replaces the field;
            // any other entry is offered to the defaults object, which is created when missing,
            // and its result is returned.
            if (base.SetObjectData(entry, c, context))
                return true;

            object defaultsObject = Serialization.GetValue(entry, DefaultsElementName);

            if (defaultsObject != null)
            {
                defaults = (PlaceholderDefaults)defaultsObject;
                return true;
            }

            if (Defaults == null)
                defaults = CreateDefaults();

            return defaults.SetObjectData(entry, c, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Defaults are stored as one entry under the name SetObjectData looks for.
            info.AddValue(DefaultsElementName, defaults);
            base.GetObjectData(info, context);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // Binds the defaults, which SetObjectData may have assigned, to this instance; Margins
            // is set to null, as in the Renderer setter.
            defaults.BaseProperties = this;
            Margins = null;
        }

        public override object Clone()
        {
            // The clone takes this shape as its parent placeholder.
            var result = (Placeholder)base.Clone();
            result.Placeholder = this;
            return result;
        }

        public override void HardcodeThemeFonts(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            // The appearance and the defaults both get the legacy font name derived from the
            // theme, so neither keeps resolving its font through the theme.
            base.HardcodeThemeFonts(drawingTheme);

            Appearance.DefaultFontName = GetLegacyFontName(drawingTheme);
            Defaults.DefaultFontName = GetLegacyFontName(drawingTheme);
        }

        public override bool SpellCheck
        {
            get { return false; }
        }

        /// <summary>
        /// Answers from the defaults object; the explicit IPlaceholderBaseProperties version below
        /// returns the base value instead.
        /// </summary>
        public override string GetDefaultFontName()
        {
            return Defaults.GetDefaultFontName();
        }

        #endregion IShape Members

        #region IPlaceholder Members

        /// <summary>
        /// The explicit interface members expose the TextBox base values, not the Defaults-routed
        /// overrides, to code that holds this shape as IPlaceholderBaseProperties.
        /// </summary>
        string IPlaceholderBaseProperties.GetDefaultFontName()
        {
            return base.GetDefaultFontName();
        }

        string IPlaceholderBaseProperties.DefaultFontName
        {
            // Uses the parent's explicit font name first, then the font family of the parent's
            // explicit text style, then the base value.
            get { return ParentPlaceholderExplicitDefaults?.DefaultFontName ?? ParentPlaceholderExplicitTextStyle?.BlockStyle.BaseSpanStyle.FontFamily ?? base.DefaultFontName; }
        }

        FontStyle IPlaceholderBaseProperties.DefaultFontStyle
        {
            get { return base.DefaultFontStyle; }
        }

        Enums.CapitalizationType IPlaceholderBaseProperties.DefaultCapitalizationType
        {
            get
            {
                // The parent's explicit capitalization takes priority. Otherwise an Upper display
                // case in the parent's text style gives AllCaps, and anything else, including
                // having no style, gives the base value.
                return ParentPlaceholderExplicitDefaults?.DefaultCapitalizationType
                    ?? (ParentPlaceholderExplicitTextStyle?.BlockStyle.BaseSpanStyle.DisplayCase == Enums.TextCase.Upper ?
                    Enums.CapitalizationType.AllCaps : base.DefaultCapitalizationType);
            }
        }

        ThemeColor IPlaceholderBaseProperties.DefaultForeColor
        {
            get { return base.DefaultForeColor; }
        }

        Enums.VerticalAlign IPlaceholderBaseProperties.DefaultVerticalAlign
        {
            get { return base.DefaultVerticalAlign; }
        }

        Enums.HorizontalAlign IPlaceholderBaseProperties.DefaultHorizontalAlign
        {
            get
            {
                // Uses the parent's explicit alignment first, then the justification of the
                // parent's text style converted to a horizontal alignment, then the base value.
                return ParentPlaceholderExplicitDefaults?.DefaultHorizontalAlign
                    ?? ParentPlaceholderExplicitTextStyle?.BlockStyle.Justification?.ToHorizontalAlign()
                    ?? base.DefaultHorizontalAlign;
            }
        }

        Enums.TextDirection IPlaceholderBaseProperties.DefaultTextDirection
        {
            get { return base.DefaultTextDirection; }
        }

        bool IPlaceholderBaseProperties.DefaultTextShadow
        {
            get { return base.DefaultTextShadow; }
        }

        float IPlaceholderBaseProperties.DefaultLineSpacing
        {
            get { return base.DefaultLineSpacing; }
        }

        Enums.LineSpacingRule IPlaceholderBaseProperties.DefaultLineSpacingRule
        {
            get { return base.DefaultLineSpacingRule; }
        }

        float IPlaceholderBaseProperties.DefaultFirstLineMargin
        {
            get { return base.DefaultFirstLineMargin; }
        }

        float IPlaceholderBaseProperties.DefaultLeadingMargin
        {
            get { return base.DefaultLeadingMargin; }
        }

        float IPlaceholderBaseProperties.DefaultSpacingBefore
        {
            get { return base.DefaultSpacingBefore; }
        }

        float IPlaceholderBaseProperties.DefaultSpacingAfter
        {
            get { return base.DefaultSpacingAfter; }
        }

        ITextStyleRef IPlaceholderBaseProperties.DefaultTextStyle
        {
            get { return base.DefaultTextStyle; }
        }

        void IPlaceholderBaseProperties.AddHistory(string transactionName)
        {
            // Forwards history recording to this shape's AddHistory.
            AddHistory(transactionName);
        }

        float IPlaceholderBaseProperties.GetDefaultFontSize()
        {
            return base.GetDefaultFontSize();
        }

        void IPlaceholderBaseProperties.ScaleDefaultFontSize(float scale)
        {
            // The scale members call the base implementations directly, whereas the public
            // overrides of the same names scale the defaults object.
            base.ScaleDefaultFontSize(scale);
        }

        void IPlaceholderBaseProperties.ScaleDefaultSpacingBefore(float scale)
        {
            base.ScaleDefaultSpacingBefore(scale);
        }

        void IPlaceholderBaseProperties.ScaleDefaultSpacingAfter(float scale)
        {
            base.ScaleDefaultSpacingAfter(scale);
        }

        void IPlaceholderBaseProperties.ScaleDefaultLineSpacing(float scale)
        {
            base.ScaleDefaultLineSpacing(scale);
        }

        void IPlaceholderBaseProperties.ScaleDefaultFirstLineMargin(float scale)
        {
            base.ScaleDefaultFirstLineMargin(scale);
        }

        void IPlaceholderBaseProperties.ScaleDefaultLeadingMargin(float scale)
        {
            base.ScaleDefaultLeadingMargin(scale);
        }

        #endregion IPlaceholder Members
    }
}
