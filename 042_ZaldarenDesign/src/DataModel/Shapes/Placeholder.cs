/*
 * Implements the text-box shape that fills a typed slot on a slide or layout (title, body, picture
 * and so on) and shows a prompt until the user types something. Most default formatting properties
 * are forwarded to a PlaceholderDefaults object that is built lazily over the model's defaults.
 * The explicit IPlaceholderBaseProperties members return base-class values, overridden where set
 * by the linked parent placeholder's explicit defaults or text style, and the defaults object
 * reads them as its baseline. Stored text that matches a known English prompt, including older
 * wordings, is replaced by the localized prompt for the current type and slide kind. Legacy
 * deserialization, OnDeserialization and Clone relink the defaults and the parent placeholder
 * after the base class has run.
 */
using System;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.DataModel.Enums;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Shapes
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.Serialization;
    using PlaceholderShapeModel = Zaldaren.DataModel.Design.Shapes.PlaceholderShapeModel;
    using PlaceholderDefaultsModel = Zaldaren.DataModel.Design.Shapes.PlaceholderDefaultsModel;
    using HorizontalAlign = Zaldaren.DataModel.Enums.HorizontalAlign;
    using TextDirection = Zaldaren.DataModel.Enums.TextDirection;
    using VerticalAlign = Zaldaren.DataModel.Enums.VerticalAlign;

    /// <summary>
    /// Sealed placeholder shape that can be loaded from the model or through the legacy
    /// SerializationInfo constructor further down.
    /// </summary>
    [Serializable]
    public sealed class Placeholder : TextBox<PlaceholderShapeModel>, IPlaceholder, IPlaceholderBaseProperties, IShape
    {
        /// <summary>
        /// Lowercase prompt wordings placed directly in the lookup set, so stored text with these
        /// wordings also counts as an untouched prompt. They must stay lowercase because
        /// IsDefaultEnglishText lowercases and trims before it compares.
        /// </summary>
        private const string ClickToEditDefaultText = "click to edit";
        private const string ClickToEditMasterStyleDefaultText = "click to edit master style";
        private const string ClickToEditTitleStyleDefaultText = "click to edit title style";

        /// <summary>
        /// Built on the first read of Defaults or during legacy deserialization. It is set back to
        /// null when legacy data replaces the model's defaults, so the next read wraps the new
        /// model.
        /// </summary>
        private PlaceholderDefaults defaults;

        /// <summary>
        /// Holds every en-US prompt in lowercase: both the layout and slide forms for each
        /// placeholder type, plus the question, choice and feedback prompts. Each entry is the
        /// English value fetched through the resource manager by resource name, not the name
        /// itself. Stored text whose trimmed lowercase form is in this set is treated as an
        /// untouched prompt and is swapped for the localized prompt when read.
        /// </summary>
        private static readonly HashSet<string> DefaultEnglishTextHashSet = new HashSet<string>
        {
            GetLowerEnglishString(PlaceholderQuestionLayoutText),
            GetLowerEnglishString(PlaceholderFeedbackTitleLayoutText),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderTitleLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderTitleText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderSubtitleLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderSubtitleText)),

            GetLowerEnglishString(PlaceholderFeedbackTextLayoutText),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderBodyLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderBodyText)),

            GetLowerEnglishString(PlaceholderChoiceLayoutText),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderTextLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderTextText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderContentLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderContentText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderPictureLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderPictureText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderCharacterLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderCharacterText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderMovieLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderMovieText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderFlashLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderFlashText)),

            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderWebObjectLayoutText)),
            GetLowerEnglishString(nameof(Resources.Properties.Resources.PlaceholderWebObjectText)),

            ClickToEditDefaultText,
            ClickToEditMasterStyleDefaultText,
            ClickToEditTitleStyleDefaultText,
        };

        /// <summary>
        /// The name always comes from the default prompt for the current type, slide kind, question
        /// and feedback state. It therefore changes when PlaceholderType changes or the shape moves
        /// between a layout and a slide, and assigning it has no effect.
        /// </summary>
        public override string Name
        {
            get => GetDefaultText(this.Slide, this.PlaceholderType, this.IsQuestionPlaceholder, this.IsFeedbackPlaceholder);
            set
            {
                // Do nothing. 
            }
        }

        /// <summary>
        /// Wraps Model.Defaults on the first read and caches the wrapper. Most Default* properties,
        /// font-size scaling and live preview go through this object.
        /// </summary>
        public IPlaceholderDefaults Defaults
        {
            get
            {
                var placeHolderDefaults = this.defaults ?? (this.defaults = new PlaceholderDefaults(this, this.Model.Defaults));

                return placeHolderDefaults;
            }
        }

        /// <summary>
        /// Returns a placeholder to its inherited state. It clears the location and size flags,
        /// clears the placeholder-location flag on each state when the object is a shape with
        /// states, then resets text, autofit, wrap, defaults and appearance. CreateShape calls it
        /// on every placeholder it builds.
        /// </summary>
        public static void ResetAllProperties(IPlaceholder placeHolder)
        {
            placeHolder.Reset();
            placeHolder.UserDefinedLocation = false;
            placeHolder.UserDefinedSize = false;
            placeHolder.UserPlaceholderLocation = false;

            if (placeHolder is IShape shape && shape.HasStates)
            {
                foreach (IShapeState shapeState in shape.States)
                {
                    shapeState.ShapeOnState.UserPlaceholderLocation = false;
                }
            }

            placeHolder.ResetPlaceholderText();
            placeHolder.ResetAutofit();
            placeHolder.ResetWrapText();
            placeHolder.ResetText();
            placeHolder.Defaults.Reset();
            placeHolder.Appearance.Reset();
        }

        /// <summary>
        /// Falls back to the parent placeholder's renderer when this shape has none of its own, so
        /// a linked placeholder draws with the renderer of its parent.
        /// </summary>
        public override IShapeRenderer Renderer
        {
            get
            {
                var renderer = base.Renderer;
                return renderer ?? this.Placeholder?.Renderer;
            }
            set
            {
                // Margins are cleared only on a real change of renderer, because GetMargins lets
                // the renderer adjust them.
                if (base.Renderer != value)
                {
                    base.Renderer = value;
                    this.Margins = null;
                }
            }
        }

        /// <summary>
        /// The effective renderer, own or inherited, adjusts the base margins for the given bounds.
        /// With no renderer at all, the base margins are returned as they are.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds)
        {
            var margins = base.GetMargins(bounds);
            if (Renderer != null)
            {
                return Renderer.GetMargins(bounds, margins);
            }

            return margins;
        }

        /// <summary>
        /// Live preview starts on the base shape first and then on the defaults; OnEndLivePreview
        /// ends it in the same order.
        /// </summary>
        public override void OnBeginLivePreview()
        {
            base.OnBeginLivePreview();

            this.Defaults.BeginLivePreview();
        }

        public override void OnEndLivePreview()
        {
            base.OnEndLivePreview();

            this.Defaults.EndLivePreview();
        }

        /// <summary>
        /// A placeholder is kept when its text is emptied. It also takes no hyperlink, has no
        /// states and draws on the placeholder layer.
        /// </summary>
        public override bool DeleteIfEmpty => false;

        public override bool CanHyperlink => false;

        protected override Type LayerType => typeof(PlaceholderLayer);

        public override bool SupportsStates => false;

        /// <summary>
        /// Only picture placeholders allow their shape type to be changed.
        /// </summary>
        public override bool CanChangeShapeType => this.PlaceholderType == PlaceholderType.Picture;

        /// <summary>
        /// Shrink is the default for legacy content and Off for new content; InitializeShape
        /// chooses between them using UseNewAutofitDefaults.
        /// </summary>
        protected override Autofit LegacyDefaultAutofit => Autofit.Shrink;
        protected override Autofit DefaultAutofit => Autofit.Off;

        /// <summary>
        /// An unset autofit draws as Off on a layout, while on a normal slide Default is passed on
        /// unchanged. For example, Autofit.Default on an IBaseLayout gives Off, and the same value
        /// on a regular slide gives Default.
        /// </summary>
        public override Autofit DrawAutofit
        {
            get
            {
                var autofitOn = this.Autofit;
                if (autofitOn == Autofit.Default
                    && this.Slide is IBaseLayout)
                {
                    return Autofit.Off;
                }

                return autofitOn;
            }
        }

        /// <summary>
        /// Once the base has handled the change, any type outside the inline-editable list (for
        /// example Picture or Movie) has Autofit forced to Off.
        /// </summary>
        protected override void OnPlaceholderTypeChanged(EventArgs e)
        {
            base.OnPlaceholderTypeChanged(e);

            if (!this.CanInlineEdit)
            {
                this.Autofit = Autofit.Off;
            }
        }

        /// <summary>
        /// Deleting a placeholder does not leave another placeholder in its place.
        /// </summary>
        protected override bool AddPlaceholderOnDelete => false;

        /// <summary>
        /// A new placeholder starts with no stored text, so the prompt shows through the PlainText
        /// fallbacks below. It also gets the localized generic name, wrapping on and a user-defined
        /// size.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            // clear placeholder text when first initialized
            this.Model.Text = string.Empty;

            this.Model.Name = Zaldaren.Design.Properties.Resources.Placeholder;

            // set default word wrap.
            this.Autofit = UseNewAutofitDefaults ? Autofit.Off : Autofit.Shrink;
            this.UserDefinedSize = true;
            this.WrapText = true;
        }

        /// <summary>
        /// The slide is attached before the type is set, so Slide is already in place when the type
        /// change runs and when later default-text lookups read it.
        /// </summary>
        public void Initialize(ISlideBase slide, PlaceholderType placeHolderType)
        {
            this.Initialize(slide);
            this.PlaceholderType = placeHolderType;
        }

        /// <summary>
        /// Creates a placeholder over a new, empty model.
        /// </summary>
        public Placeholder()
            : base(new PlaceholderShapeModel())
        {
        }

        public Placeholder(PlaceholderShapeModel model)
            : base(model) {}

        /// <summary>
        /// Builds a fresh placeholder of the same type on the given slide, or on this placeholder's
        /// slide when slide is null. It then resets every property, so the new shape inherits its
        /// settings rather than copying this shape's settings.
        /// </summary>
        IShape IPlaceholder.CreateShape(ISlideBase slide)
        {
            var shape = ShapeFactory.Create<Placeholder>(placeholder =>
            {
                placeholder.Initialize(slide ?? this.Slide, this.PlaceholderType);
            });
            ResetAllProperties(shape);
            return shape;
        }

        /// <summary>
        /// Keeps the appearance's default font name in step with the font name set on the text.
        /// </summary>
        protected override void SetFontName(string value)
        {
            base.SetFontName(value);
            this.Appearance.DefaultFontName = value;
        }

        /// <summary>
        /// Placeholders provide no default-appearance keys, and callers get null rather than an
        /// empty list.
        /// </summary>
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return null;
        }

        /// <summary>
        /// When there is plain text (stored text or the default prompt), it is passed through
        /// GetTextCore. The base edit text is used only when that text is empty.
        /// </summary>
        public override string EditText
        {
            get
            {
                var textCore = this.PlainText;
                if (!string.IsNullOrEmpty(textCore))
                {
                    return this.GetTextCore(textCore);
                }

                return base.EditText;
            }
            set { base.EditText = value; }
        }

        /// <summary>
        /// Raw text prefers PlainText, which may be the default prompt, over the raw text the base
        /// has stored.
        /// </summary>
        protected override string ShapeRawText
        {
            get
            {
                var textCore = this.PlainText;
                if (!string.IsNullOrEmpty(textCore))
                {
                    return textCore;
                }

                return base.ShapeRawText;
            }
        }

        /// <summary>
        /// Empty stored text is replaced by the default prompt, so callers such as EditText and
        /// ShapeRawText see the prompt rather than nothing.
        /// </summary>
        public override string GetPlainTextCore()
        {
            var plainText = base.GetPlainTextCore();
            if (string.IsNullOrEmpty(plainText))
            {
                plainText = this.DefaultText;
            }

            return plainText;
        }

        /// <summary>
        /// Reads are localized, so a stored untouched English prompt comes back in the current
        /// language. Writes store the value exactly as given.
        /// </summary>
        protected override string StatePlainText
        {
            get => this.GetLocalizedPlainText(base.StatePlainText);
            set => base.StatePlainText = value;
        }

        /// <summary>
        /// Maps older English wordings onto current English resource text, then checks the result
        /// against the set of known prompts. For example, a stored "Click to edit Master title
        /// style" maps to the English title-layout text, is found in the set, and so the current
        /// default for this placeholder is returned. Text the user typed is not in the set and
        /// comes back unchanged, in its original case.
        /// </summary>
        private string GetLocalizedPlainText(string basePlainText)
        {
            var lowerText = UpdateLegacyEnglishText(basePlainText);

            if (!IsDefaultEnglishText(lowerText))
            {
                return basePlainText;
            }

            return GetDefaultText(this.Slide, this.PlaceholderType, this.IsQuestionPlaceholder, this.IsFeedbackPlaceholder);
        }

        /// <summary>
        /// These return resource names, not values; GetEnglishString and GetLowerEnglishString look
        /// the values up, including inside the static set initializer above.
        /// </summary>
        private static string PlaceholderQuestionLayoutText => nameof(Resources.Properties.Resources.PlaceholderQuestionLayoutText);
        private static string PlaceholderChoiceLayoutText => nameof(Resources.Properties.Resources.PlaceholderChoiceLayoutText);
        private static string PlaceholderFeedbackTitleLayoutText => nameof(Resources.Properties.Resources.PlaceholderFeedbackTitleLayoutText);
        private static string PlaceholderFeedbackTextLayoutText => nameof(Resources.Properties.Resources.PlaceholderFeedbackTextLayoutText);

        /// <summary>
        /// Matches on the lowercased, trimmed text, so case and surrounding spaces in the stored
        /// text make no difference. A match returns the current en-US resource text for that role,
        /// and anything else is returned exactly as given.
        /// </summary>
        private string UpdateLegacyEnglishText(string basePlainText)
        {
            switch (basePlainText.ToLowerInvariant().Trim())
            {
                case "click to edit master title style":
                    return GetEnglishString(nameof(Resources.Properties.Resources.PlaceholderTitleLayoutText));
                case "click to edit master text styles":
                    return GetEnglishString(nameof(Resources.Properties.Resources.PlaceholderBodyLayoutText));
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

        /// <summary>
        /// Lowercases and trims before the lookup, because the set holds lowercase entries while
        /// the legacy mapping returns resource text in its own case.
        /// </summary>
        private bool IsDefaultEnglishText(string defaultText)
        {
            var lower = defaultText.ToLowerInvariant().Trim();
            return DefaultEnglishTextHashSet.Contains(lower);
        }

        /// <summary>
        /// Reads the base stored text, not the localized StatePlainText. The localized getter
        /// itself calls GetDefaultText with this property, so reading it here would recurse.
        /// </summary>
        private bool IsQuestionPlaceholder => this.StringIsQuestionText(base.StatePlainText);

        /// <summary>
        /// True when the stored text, after the legacy mapping, exactly equals the English question
        /// or choice prompt. This comparison is case-sensitive against the resource value, so only
        /// the legacy wordings are matched regardless of case.
        /// </summary>
        private bool StringIsQuestionText(string basePlainText)
        {
            var lowerText = UpdateLegacyEnglishText(basePlainText);

            return lowerText == GetEnglishString(PlaceholderQuestionLayoutText)
                || lowerText == GetEnglishString(PlaceholderChoiceLayoutText);
        }

        /// <summary>
        /// Feedback placeholders are recognized by the master slide's role string. With no slide,
        /// the comparison is against null and the result is false.
        /// </summary>
        private bool IsFeedbackPlaceholder => this.Slide?.MasterSlide.Role == "Feedback";

        private static string GetLowerEnglishString(string resourceName)
        {
            return GetEnglishString(resourceName).ToLowerInvariant();
        }

        /// <summary>
        /// Always reads the en-US resource whatever the current UI culture is, so prompt
        /// comparisons run against one fixed language.
        /// </summary>
        private static string GetEnglishString(string resourceName)
        {
            return Resources.Properties.Resources.ResourceManager
                .GetString(resourceName, CultureInfoFactory.GetCultureInfo(ZaldarenCultureCodeInfo.GetCode(ZaldarenCultureCode.EnUs), true));
        }

        /// <summary>
        /// Title placeholders are not animated by first-level paragraph, and types that cannot be
        /// edited inline support none of these animations.
        /// </summary>
        public override bool SupportsEntranceAnimationByFirstLevel => this.CanInlineEdit && this.PlaceholderType != PlaceholderType.Title;

        /// <summary>
        /// Slide-number placeholders also opt out of exit by paragraph and, on the next property,
        /// out of exit animation altogether.
        /// </summary>
        public override bool SupportsExitAnimationByFirstLevel => this.CanInlineEdit && this.PlaceholderType != PlaceholderType.Title && this.PlaceholderType != PlaceholderType.SlideNumber;

        public override bool SupportsExitAnimation => this.CanInlineEdit && this.PlaceholderType != PlaceholderType.SlideNumber;

        public override bool SupportsMotionPathAnimation => false;


        /// <summary>
        /// Only these text types can be edited inline. This flag gates the animation properties
        /// above and the autofit reset in OnPlaceholderTypeChanged.
        /// </summary>
        public override bool CanInlineEdit => this.PlaceholderType == PlaceholderType.Body
                                              || this.PlaceholderType == PlaceholderType.Content
                                              || this.PlaceholderType == PlaceholderType.SlideNumber
                                              || this.PlaceholderType == PlaceholderType.Subtitle
                                              || this.PlaceholderType == PlaceholderType.Text
                                              || this.PlaceholderType == PlaceholderType.Title;

        public override bool CanPublish => false;

        /// <summary>
        /// The value is stored on the defaults object, not on the shape itself.
        /// </summary>
        public bool DefaultZoom
        {
            get => this.Defaults.DefaultZoom;
            set => this.Defaults.DefaultZoom = value;
        }

        public override string DefaultFontName
        {
            get => this.Defaults.DefaultFontName;
            set => this.Defaults.DefaultFontName = value;
        }

        /// <summary>
        /// Explicit defaults of the placeholder linked through Placeholder; null when there is no
        /// linked parent.
        /// </summary>
        public IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults => this.Placeholder?.Defaults.ExplicitDefaults;

        /// <summary>
        /// Resolves the parent's explicit default text style reference against this slide's text
        /// styles. Any missing link along the way yields null.
        /// </summary>
        private ITextStyle ParentPlaceholderExplicitTextStyle => this.Slide?.TextStyles?.GetTextStyle(this.ParentPlaceholderExplicitDefaults?.DefaultTextStyle);

        /// <summary>
        /// The explicit IPlaceholderBaseProperties members return base-class values and skip the
        /// Defaults forwarding below. Calling the public overrides instead would route straight
        /// back into Defaults.
        /// </summary>
        string IPlaceholderBaseProperties.GetDefaultFontName()
        {
            return base.GetDefaultFontName();
        }

        /// <summary>
        /// Precedence is the parent's explicit font name, then the font family of the parent's
        /// explicit text style, then the base default.
        /// </summary>
        string IPlaceholderBaseProperties.DefaultFontName => this.ParentPlaceholderExplicitDefaults?.DefaultFontName
                                                             ?? this.ParentPlaceholderExplicitTextStyle?.BlockStyle.BaseSpanStyle.FontFamily
                                                             ?? base.DefaultFontName;

        FontStyle IPlaceholderBaseProperties.DefaultFontStyle => base.DefaultFontStyle;

        /// <summary>
        /// The parent's explicit capitalization wins. Failing that, an uppercase display case in
        /// the parent's text style gives Uppercase, and any other case, or no style, gives the base
        /// value.
        /// </summary>
        CapitalizationType IPlaceholderBaseProperties.DefaultCapitalizationType => this.ParentPlaceholderExplicitDefaults?.DefaultCapitalizationType 
                                                                                    ?? (this.ParentPlaceholderExplicitTextStyle?.BlockStyle.BaseSpanStyle.DisplayCase == TextCase.Uppercase ? CapitalizationType.Uppercase : base.DefaultCapitalizationType);

        ThemeColor IPlaceholderBaseProperties.DefaultForeColor => base.DefaultForeColor;

        VerticalAlign IPlaceholderBaseProperties.DefaultVerticalAlign => base.DefaultVerticalAlign;

        /// <summary>
        /// Uses the same precedence as the font name, with the style's justification converted to a
        /// horizontal alignment.
        /// </summary>
        HorizontalAlign IPlaceholderBaseProperties.DefaultHorizontalAlign => this.ParentPlaceholderExplicitDefaults?.DefaultHorizontalAlign
                                                                             ?? this.ParentPlaceholderExplicitTextStyle?.BlockStyle.Justification?.ToHorizontalAlign()
                                                                             ?? base.DefaultHorizontalAlign;

        TextDirection IPlaceholderBaseProperties.DefaultTextDirection => base.DefaultTextDirection;

        bool IPlaceholderBaseProperties.DefaultTextShadow => base.DefaultTextShadow;

        float IPlaceholderBaseProperties.DefaultLineSpacing => base.DefaultLineSpacing;

        LineSpacingRule IPlaceholderBaseProperties.DefaultLineSpacingRule => base.DefaultLineSpacingRule;

        float IPlaceholderBaseProperties.DefaultFirstLineMargin => base.DefaultFirstLineMargin;

        float IPlaceholderBaseProperties.DefaultLeadingMargin => base.DefaultLeadingMargin;

        float IPlaceholderBaseProperties.DefaultSpacingBefore => base.DefaultSpacingBefore;

        float IPlaceholderBaseProperties.DefaultSpacingAfter => base.DefaultSpacingAfter;

        ITextStyleRef IPlaceholderBaseProperties.DefaultTextStyle => base.DefaultTextStyle;

        /// <summary>
        /// Records history through the base shape; IShape.AddHistory at the end does the same for
        /// the other interface.
        /// </summary>
        void IPlaceholderBaseProperties.AddHistory(string transactionName)
        {
            base.AddHistory(transactionName);
        }

        float IPlaceholderBaseProperties.GetDefaultFontSize()
        {
            return base.GetDefaultFontSize();
        }

        void IPlaceholderBaseProperties.ScaleDefaultFontSize(float scale)
        {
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

        /// <summary>
        /// Placeholder text styles come from the theme text style factory.
        /// </summary>
        protected override bool UseThemeTextStyleFactory => true;

        /// <summary>
        /// True on a layout rather than a regular slide; GetDefaultText uses the same test to
        /// choose layout prompts.
        /// </summary>
        public bool IsLayoutPlaceholder => this.Slide is IBaseLayout;

        public override float GetDefaultFontSize()
        {
            return this.Defaults.GetDefaultFontSize();
        }

        /// <summary>
        /// After scaling, the appearance's font size is written only when the scaled size differs
        /// from the base size by more than 0.00001. With no base properties, the comparison is
        /// against -1, so any real size is written. For example, defaults reporting 27 against a
        /// base of 18 store 27, while 18 against 18 writes nothing.
        /// </summary>
        public override void ScaleDefaultFontSize(float scale)
        {
            this.Defaults.ScaleDefaultFontSize(scale);
            if (FloatingPointHelper.NotEqual(this.Defaults.GetDefaultFontSize(), this.Defaults.BaseProperties?.GetDefaultFontSize() ?? -1f, 0.00001))
            {
                this.Appearance.DefaultFontSize = this.Defaults.GetDefaultFontSize();
            }
        }

        public override void SetDefaultFontSize(float scaledFontSize)
        {
            this.Defaults.SetDefaultFontSize(scaledFontSize);
        }

        public override void ScaleDefaultSpacingBefore(float scale)
        {
            this.Defaults.ScaleDefaultSpacingBefore(scale);
        }

        public override void ScaleDefaultSpacingAfter(float scale)
        {
            this.Defaults.ScaleDefaultSpacingAfter(scale);
        }

        public override void ScaleDefaultLineSpacing(float scale)
        {
            this.Defaults.ScaleDefaultLineSpacing(scale);
        }

        public override void ScaleDefaultFirstLineMargin(float scale)
        {
            this.Defaults.ScaleDefaultFirstLineMargin(scale);
        }

        public override void ScaleDefaultLeadingMargin(float scale)
        {
            this.Defaults.ScaleDefaultLeadingMargin(scale);
        }

        /// <summary>
        /// These overrides make Defaults the store for the default text properties that follow; the
        /// shape's own base values show only through the explicit interface members above.
        /// </summary>
        public override FontStyle DefaultFontStyle
        {
            get => this.Defaults.DefaultFontStyle;
            set => this.Defaults.DefaultFontStyle = value;
        }
        public override CapitalizationType DefaultCapitalizationType
        {
            get => this.Defaults.DefaultCapitalizationType;
            set => this.Defaults.DefaultCapitalizationType = value;
        }

        public override ThemeColor DefaultForeColor
        {
            get => this.Defaults.DefaultForeColor; 
            set => this.Defaults.DefaultForeColor = value;
        }

        /// <summary>
        /// Wrapping is on by default, matching the value InitializeShape sets.
        /// </summary>
        public override bool DefaultWrapText => true;

        public override VerticalAlign DefaultVerticalAlign
        {
            get => this.Defaults.DefaultVerticalAlign; 
            set => this.Defaults.DefaultVerticalAlign = value;
        }
        public override HorizontalAlign DefaultHorizontalAlign
        {
            get => this.Defaults.DefaultHorizontalAlign;
            set => this.Defaults.DefaultHorizontalAlign = value;
        }
        public override TextDirection DefaultTextDirection
        {
            get => this.Defaults.DefaultTextDirection; 
            set => this.Defaults.DefaultTextDirection = value;
        }
        public override bool DefaultTextShadow
        {
            get => this.Defaults.DefaultTextShadow;
            set => this.Defaults.DefaultTextShadow = value;
        }
        public override float DefaultLineSpacing
        {
            get => this.Defaults.DefaultLineSpacing;
            set => this.Defaults.DefaultLineSpacing = value;
        }
        public override LineSpacingRule DefaultLineSpacingRule
        {
            get => this.Defaults.DefaultLineSpacingRule;
            set => this.Defaults.DefaultLineSpacingRule = value;
        }

        public override float DefaultFirstLineMargin
        {
            get => this.Defaults.DefaultFirstLineMargin;
            set => this.Defaults.DefaultFirstLineMargin = value;
        }
        public override float DefaultLeadingMargin
        {
            get => this.Defaults.DefaultLeadingMargin;
            set => this.Defaults.DefaultLeadingMargin = value;
        }
        public override float DefaultSpacingBefore
        {
            get => this.Defaults.DefaultSpacingBefore;
            set => this.Defaults.DefaultSpacingBefore = value;
        }
        public override float DefaultSpacingAfter
        {
            get => this.Defaults.DefaultSpacingAfter;
            set => this.Defaults.DefaultSpacingAfter = value;
        }
        public override ITextStyleRef DefaultTextStyle
        {
            get => this.Defaults.DefaultTextStyle;
            set => this.Defaults.DefaultTextStyle = value;
        }

        /// <summary>
        /// Linking to a new parent clears local text, defaults and appearance, so they are taken
        /// from the new parent.
        /// </summary>
        public override void SetPlaceholder(IPlaceholder placeHolder)
        {
            base.SetPlaceholder(placeHolder);
            this.ResetText();
            this.Defaults.Reset();
            this.Appearance.Reset();
        }

        /// <summary>
        /// When PlainText is empty, the default prompt is written into it, so later reads see the
        /// prompt as stored text. Theme formatting is applied to the result afterwards.
        /// </summary>
        public override string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme, ILanguage language = null)
        {
            var text = this.PlainText;
            if (string.IsNullOrEmpty(text))
            {
                text = this.DefaultText;
                this.PlainText = text;
            }

            return this.FormatText(text, drawingTheme);
        }

        /// <summary>
        /// Chooses the localized prompt from the type and the slide kind. The question flag applies
        /// to Title and Text, and the feedback flag to Title and Body, with question checked first;
        /// otherwise a layout gets the layout wording. Custom has no prompt, and any unlisted type
        /// falls back to the content prompt. For example, Body on a feedback slide gives the
        /// feedback text prompt whether or not the slide is a layout.
        /// </summary>
        public static string GetDefaultText(
            ISlideBase slide,
            PlaceholderType placeHolderType,
            bool isQuestion = false,
            bool isFeedback = false)
        {
            var isLayout = slide is IBaseLayout;

            switch (placeHolderType)
            {
                case PlaceholderType.Title:
                    if (isQuestion) return Resources.Properties.Resources.PlaceholderQuestionLayoutText;
                    if (isFeedback) return Resources.Properties.Resources.PlaceholderFeedbackTitleLayoutText;
                    return isLayout ? Resources.Properties.Resources.PlaceholderTitleLayoutText : Resources.Properties.Resources.PlaceholderTitleText;
                case PlaceholderType.Subtitle:
                    return isLayout ? Resources.Properties.Resources.PlaceholderSubtitleLayoutText : Resources.Properties.Resources.PlaceholderSubtitleText;
                case PlaceholderType.Body:
                    if (isFeedback) return Resources.Properties.Resources.PlaceholderFeedbackTextLayoutText;
                    return isLayout ? Resources.Properties.Resources.PlaceholderBodyLayoutText : Resources.Properties.Resources.PlaceholderBodyText;
                case PlaceholderType.Text:
                    if (isQuestion) return Resources.Properties.Resources.PlaceholderChoiceLayoutText;
                    return isLayout ? Resources.Properties.Resources.PlaceholderTextLayoutText : Resources.Properties.Resources.PlaceholderTextText;
                case PlaceholderType.Content:
                    return isLayout ? Resources.Properties.Resources.PlaceholderContentLayoutText : Resources.Properties.Resources.PlaceholderContentText;
                case PlaceholderType.Picture:
                    return isLayout ? Resources.Properties.Resources.PlaceholderPictureLayoutText : Resources.Properties.Resources.PlaceholderPictureText;
                case PlaceholderType.Character:
                    return isLayout ? Resources.Properties.Resources.PlaceholderCharacterLayoutText : Resources.Properties.Resources.PlaceholderCharacterText;
                case PlaceholderType.Movie:
                    return isLayout ? Resources.Properties.Resources.PlaceholderMovieLayoutText : Resources.Properties.Resources.PlaceholderMovieText;
                case PlaceholderType.Flash:
                    return isLayout ? Resources.Properties.Resources.PlaceholderFlashLayoutText : Resources.Properties.Resources.PlaceholderFlashText;
                case PlaceholderType.WebObject:
                    return isLayout ? Resources.Properties.Resources.PlaceholderWebObjectLayoutText : Resources.Properties.Resources.PlaceholderWebObjectText;
                case PlaceholderType.Custom:
                    return string.Empty;
                default:
                    return isLayout ? Resources.Properties.Resources.PlaceholderContentLayoutText : Resources.Properties.Resources.PlaceholderContentText;
            }
        }

        /// <summary>
        /// When the base has no default text, the slide supplies one for this type. With no slide,
        /// the base value is returned even if it is empty.
        /// </summary>
        public override string DefaultText
        {
            get
            {
                var defaultText = base.DefaultText;
                if (string.IsNullOrEmpty(defaultText)
                    && this.Slide != null)
                {
                    defaultText = this.Slide.GetDefaultPlaceholderText(this.PlaceholderType);
                }

                return defaultText;
            }
        }

        /// <summary>
        /// Every placeholder gets the same basic size, whatever its type.
        /// </summary>
        public override Size DefaultSize => new Size(ShapeDefaults.BasicWidth, ShapeDefaults.BasicHeight);
        public override bool ImmediateEdit => false;

        /// <summary>
        /// Asks the base to keep this shape's GUID.
        /// </summary>
        protected override bool PreserveGuid => true;

        /// <summary>
        /// Legacy binary deserialization constructor; each field entry is then delivered to
        /// LegacySetObjectData.
        /// </summary>
        private Placeholder(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Each entry is offered to the base first. An old "defaults" entry holding a whole
        /// defaults object is converted to XML and stored as the model's defaults, and the cached
        /// wrapper is dropped so it is rebuilt over the new model. Any other entry goes to the
        /// defaults wrapper, created on demand, whose result is returned.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetValue(entry, "defaults") is IPlaceholderDefaults v1v2Defaults)
            {
                this.Model.Defaults = new PlaceholderDefaultsModel
                {
                    InnerElement = v1v2Defaults.CreateXElement(Document.EmptyWriter.Empty, "abc"),
                };
                this.defaults = null;
                return true;
            }

            return (this.defaults ?? (this.defaults = new PlaceholderDefaults(this, this.Model.Defaults)))
                .SetObjectData(entry, c, context);
        }

        /// <summary>
        /// Once the base has finished, the defaults get this shape back as their base properties,
        /// and the margins are cleared so they are recomputed.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            Defaults.BaseProperties = this;
            this.Margins = null;
        }

        /// <summary>
        /// The copy takes the original as its parent placeholder, so it inherits the renderer and
        /// explicit defaults from it.
        /// </summary>
        public override object Clone()
        {
            var clonedPlaceholder = (Placeholder)base.Clone();
            clonedPlaceholder.Placeholder = this;
            return clonedPlaceholder;
        }

        /// <summary>
        /// Writes the font name that GetLegacyFontName gives for the theme into both the appearance
        /// and the defaults.
        /// </summary>
        public override void HardcodeThemeFonts(DrawingTheme drawingTheme)
        {
            base.HardcodeThemeFonts(drawingTheme);
            this.Appearance.DefaultFontName = this.GetLegacyFontName(drawingTheme);
            this.Defaults.DefaultFontName = this.GetLegacyFontName(drawingTheme);
        }

        /// <summary>
        /// Placeholder text is not spell-checked.
        /// </summary>
        public override bool SpellCheck => false;

        /// <summary>
        /// Font name lookups go through the defaults; the explicit interface version above returns
        /// the base value instead.
        /// </summary>
        public override string GetDefaultFontName()
        {
            return this.Defaults.GetDefaultFontName();
        }

        /// <summary>
        /// Explicit IShape history method that forwards straight to the base.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }
    }
}
