/*
 * Keeps a text box's primary and per-language paragraph collections in step, and reads and writes
 * the box's text and layout settings as XML. Callers ask for paragraphs by language: null or
 * invariant gives the primary collection, and a localized collection is created on first request
 * when the localized text has that language. After loading, MigrateLocalizedParagraphTiming
 * compares each localized collection's stored timings with the primary paragraphs and marks which
 * of them override it. CreateXElement writes the raw fields, which ReadXElement reads back;
 * localized plain text and localized paragraphs are written only when the writer has no language.
 * The copy constructor copies raw fields for localization snapshots and resolved property values
 * for other copies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.Issues.Internal;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using TextDirection = Zaldaren.Enums.TextDirection;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;

namespace Zaldaren.Design.Shapes
{
    public abstract partial class TextBoxBase : Shape,
        ITextBoxBase,
        ITextBoxBasePrivateData,
        ISupportsSearching
    {
        /// <summary>
        /// Bounds is the default here, and also on read when "margCalcType" is absent, and
        /// CreateXElement omits the attribute for Bounds, so the default round-trips.
        /// </summary>
        private MarginCalculationType marginCalcType = MarginCalculationType.Bounds;
        /// <summary>
        /// The four text margins start at -1 and are written and read raw in the "textMargin"
        /// element; the copy constructor uses the TextMargin* properties instead unless it is
        /// making a localization snapshot.
        /// </summary>
        private int _textMarginLeft = -1;
        private int _textMarginRight = -1;
        private int _textMarginTop = -1;
        private int _textMarginBottom = -1;
        /// <summary>
        /// Like the fields around it, this keeps its NotSet/Inherit/Indeterminate value through a
        /// localization snapshot copy; a normal copy stores the other box's resolved property
        /// value.
        /// </summary>
        private VerticalAlign verticalAlign = VerticalAlign.NotSet;
        private HorizontalAlign horizontalAlign = HorizontalAlign.NotSet;
        private TextDirection textDirection = TextDirection.Inherit;
        private BoolState textshadow = BoolState.Indeterminate;
        private TextBoxBase.CacheResizeToFitText _cacheResizeToFitText = TextBoxBase.CacheResizeToFitText.Empty;

        private BoolState wrapText = BoolState.Indeterminate;
        /// <summary>
        /// On read this falls back to Indeterminate when "scrollOverflow" is absent, while "wrap"
        /// is read with no such fallback.
        /// </summary>
        private BoolState scrollOnOverflow = BoolState.Indeterminate;

        /// <summary>
        /// Written and read as the "fontNm" attribute of the "resize" element, next to the last
        /// resized font size.
        /// </summary>
        private string lastResizedDefaultFontName = string.Empty;

        /// <summary>
        /// Stored as left, top, right and bottom edges and rebuilt with RectangleF.FromLTRB, so the
        /// edges round-trip rather than the width and height.
        /// </summary>
        private RectangleF textBounds = RectangleF.Empty;

        /// <summary>
        /// Gets the paragraph list of a specified language.
        /// </summary>
        /// <param name="language">The language of the paragraph list you want to get.</param>
        /// <returns>The paragraph list which matches specified language.</returns>
        public IParagraphs GetParagraphsForLanguage(ILanguage language)
        {
            // Return if language is neutral or invariant
            if (language == null || language.Equals(Language.Invariant))
            {
                return this.PrimaryParagraphs;
            }

            // An existing localized collection is returned as is, so repeated calls for one
            // language share the same instance.
            var paragraph = this.LocalizedParagraphsProperty[language];
            if (paragraph != null)
            {
                return paragraph;
            }

            // Create paragraphs if the text is localized
            if (this.LocalizedTextString.Contains(language))
            {
                return this.LocalizedParagraphsProperty[language] = new ParagraphCollection(this);
            }

            // A language without localized text shares the primary paragraphs.
            return this.PrimaryParagraphs;
        }

        /// <summary>
        /// Unlike GetParagraphsForLanguage, this never creates a collection, so serializing one
        /// language adds no entries to the localized store; it falls back to the primary
        /// paragraphs.
        /// </summary>
        private ParagraphCollection GetSerializableParagraphsForLanguage(ILanguage language)
        {
            if (language == null || language.Equals(Language.Invariant))
            {
                return this.PrimaryParagraphs;
            }

            var paragraph = this.LocalizedParagraphsProperty[language];
            return paragraph ?? this.PrimaryParagraphs;
        }

        /// <summary>
        /// Re-bases any pre-existing per-language paragraph timings against the just-loaded primary paragraphs.
        /// </summary>
        public void MigrateLocalizedParagraphTiming()
        {
            // A box that never had localized paragraphs has nothing to re-base.
            if (this.localizedParagraphs == null)
            {
                return;
            }

            foreach (var entry in this.localizedParagraphs.Values)
            {
                // Each localized entry's Value is that language's paragraph collection and is
                // migrated on its own against the same primary list.
                MigrateVariantParagraphTiming(entry.Value);
            }
        }

        /// <summary>
        /// Picks one of three outcomes: all overridden when the counts differ, all reset to source
        /// when the timings match the primary in reverse order, else a per-index comparison.
        /// </summary>
        private void MigrateVariantParagraphTiming(ParagraphCollection variant)
        {
            var variantParagraphs = variant.AsReadOnly();
            var primaryParagraphs = this.PrimaryParagraphs.AsReadOnly();

            // Example: with three primary paragraphs and two variant paragraphs no index pairing
            // exists, so every variant timing is marked overridden.
            if (variantParagraphs.Count != primaryParagraphs.Count)
            {
                // The structure does not correspond one-to-one; mark every paragraph timing as overridden.
                foreach (var translatedParagraphTiming in variantParagraphs)
                {
                    ((ParagraphTimeLayerContext)translatedParagraphTiming.TimeLayerContext).MarkAllOverridden();
                }
                return;
            }

            // The stored timings match the primary paragraphs in exact reverse order; reset them to the source.
            if (variantParagraphs.Count >= 3 && IsExactIndexReverse(variantParagraphs, primaryParagraphs))
            {
                foreach (var translatedParagraphTiming in variantParagraphs)
                {
                    translatedParagraphTiming.TimeLayerContext.ResetToSourceForLanguage(null);
                }
                return;
            }

            // Counts are equal here, so index i is valid in both lists and each variant paragraph
            // is compared with the primary paragraph in the same place.
            for (int i = 0; i < variantParagraphs.Count; i++)
            {
                ((ParagraphTimeLayerContext)variantParagraphs[i].TimeLayerContext)
                    .MarkOverridesAgainst(primaryParagraphs[i]);
            }
        }

        /// <summary>
        /// Returns true when no variant timing fails to match the primary paragraph at the mirrored
        /// index count - 1 - i; the indexed Where overload supplies i. An empty list gives true,
        /// but the caller only calls this with three or more paragraphs.
        /// </summary>
        private static bool IsExactIndexReverse(
            System.Collections.Generic.IReadOnlyList<IParagraphShape> variant,
            System.Collections.Generic.IReadOnlyList<IParagraphShape> primaryParagraphs)
        {
            return !variant
                .Select(t => (ParagraphTimeLayerContext)t.TimeLayerContext)
                .Where((context, i) => !context.StoredTimingMatches(primaryParagraphs[variant.Count - 1 - i]))
                .Any();
        }

        /// <summary>
        /// Primary paragraphs decide it at once; localized collections count only when the
        /// Localization feature reports itself available.
        /// </summary>
        private bool HasParagraphChildren()
        {
            if (this.PrimaryParagraphs.Count > 0)
            {
                return true;
            }

            if (!Features.Localization.IsAvailable(false))
            {
                return false;
            }

            // Always include locale paragraphs because we might want to remove them for the invariant language.
            return this.LocalizedParagraphsProperty.Values.Any(entry => entry.Value.Count > 0);
        }

        /// <summary>
        /// Marks the primary collection and every localized collection dirty first, then rebuilds
        /// only when a rebuild is not deferred and there are first-level animations or paragraphs
        /// to rebuild.
        /// </summary>
        private void MakeParagraphsDirty()
        {
            this.PrimaryParagraphs?.MakeDirty();

            foreach (var localizedParagraph in this.LocalizedParagraphsProperty.Values)
            {
                localizedParagraph.Value.MakeDirty();
            }

            if (ShouldDeferParagraphRebuild())
            {
                return;
            }

            // With no animations and no paragraphs the dirty flags are left for a later rebuild.
            if (HasFirstLevelAnimations || HasParagraphChildren())
            {
                // Rebuild paragraphs so they don't have dirty flags on them
                RebuildParagraphsIfNecessary();
            }
        }

        /// <summary>
        /// The base initialization runs first; the name, the wrap state and the text are then reset
        /// for a fresh text box.
        /// </summary>
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            this.name = DefaultTypeName;
            this.wrapText = BoolState.Indeterminate;
            this.InternalText = string.Empty;
        }

        /// <summary>
        /// A box whose root slide is a layout takes the setting from that layout's master slide,
        /// falling back to the project when there is no master or the master gives no value; any
        /// other box uses the project setting.
        /// </summary>
        protected bool UseNewAutofitDefaults
        {
            get
            {
                return this.Slide?.RootSlide is IBaseLayout baseLayout
                    ? baseLayout.MasterSlide?.UseNewAutofitDefaults
                        ?? this.Project.UseNewAutofitDefaults
                    : this.Project.UseNewAutofitDefaults;
            }
        }

        public override string PluralTriggerDescription
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.TheTextBoxes;
            }
        }

        protected override string DefaultTypeName
        {
            get { return Zaldaren.Design.Properties.Resources.TextBox; }
        }

        public override IEnumerable<string> AiSubInputText
        {
            get
            {
                // A single item: the box's plain text.
                yield return PlainText;
            }
        }

        protected TextBoxBase()
        {
        }

        protected TextBoxBase(TextBoxBase other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // This flag decides, for most settings below, whether the raw stored value is copied
            // or the value the other box's property resolves.
            var isLocalizationSnapshot = copyOptions.HasFlag(CopyOptions.LocalizationSnapshot);

            this.paragraphs = ObjectCloner.CloneMember(other.paragraphs, copyOptions);
            this.localizedParagraphs = ObjectCloner.CloneMember(other.localizedParagraphs, copyOptions);

            // Example: with wrapText Indeterminate on the source, a snapshot keeps Indeterminate
            // while a normal copy stores the resolved WrapText as a BoolState.
            this.autofit = isLocalizationSnapshot ? other.autofit : other.Autofit;

            this.scrollOnOverflow = isLocalizationSnapshot ? other.scrollOnOverflow : other.ScrollOnOverflow.ToBoolState();
            this.textshadow = isLocalizationSnapshot ? other.textshadow : other.TextShadow.ToBoolState();
            this.wrapText = isLocalizationSnapshot ? other.wrapText : other.WrapText.ToBoolState();

            // Plain text is always copied raw, with no snapshot check.
            this.plaintext = other.plaintext;

            this.localizedPlainTextString = ObjectCloner.CloneMember(other.localizedPlainTextString, copyOptions);

            this.margins = ObjectCloner.CloneMember(other.margins, copyOptions);
            this.marginCalcType = other.marginCalcType;

            this.rightToLeft = other.rightToLeft;

            this._textMarginLeft = isLocalizationSnapshot ? other._textMarginLeft : other.TextMarginLeft;
            this._textMarginRight = isLocalizationSnapshot ? other._textMarginRight : other.TextMarginRight;
            this._textMarginTop = isLocalizationSnapshot ? other._textMarginTop : other.TextMarginTop;
            this._textMarginBottom = isLocalizationSnapshot ? other._textMarginBottom : other.TextMarginBottom;

            this.defHorizontalAlign = isLocalizationSnapshot ? other.defHorizontalAlign : other.DefaultHorizontalAlign;
            // Only placeholders use the snapshot rule for horizontal alignment; any other shape
            // copies the raw field.
            this.horizontalAlign = ((this is IPlaceholderShape)
                ? isLocalizationSnapshot ? other.horizontalAlign : other.HorizontalAlign
                : other.horizontalAlign);
            this.verticalAlign = isLocalizationSnapshot ? other.verticalAlign : other.VerticalAlign;
            this.textDirection = isLocalizationSnapshot ? other.textDirection : other.TextDirection;

            this.lastResizedDefaultFontName = other.lastResizedDefaultFontName;
            this.lastResizedDefaultFontSize = other.lastResizedDefaultFontSize;
            this.textBounds = other.textBounds;

            // The cloned issue finder and paragraph collections are re-pointed at this box below,
            // so they refer to the copy and not to the source.
            this.issueFinder = ObjectCloner.CloneMember(other.issueFinder, copyOptions);

            if (this.issueFinder != null)
            {
                this.issueFinder.TextBox = this;
            }

            if (this.paragraphs != null)
                paragraphs.TextBox = this;

            if (this.localizedParagraphs != null)
            {
                foreach (var translationItem in this.localizedParagraphs.Values)
                {
                    translationItem.Value.TextBox = this;
                }
            }
        }

        /// <summary>
        /// True when the data object offers any of five text formats: Unicode text, RTF without
        /// objects, RTF, plain text or a StringContent object; the checks stop at the first format
        /// found.
        /// </summary>
        public static bool ClipboardContainsTextContent(IDataObject dataObject)
        {
            return dataObject.GetDataPresent(DataFormats.UnicodeText)
                || dataObject.GetDataPresent(RichTextBoxEx.CF_RTFNOOBJS)
                || dataObject.GetDataPresent(DataFormats.Rtf)
                || dataObject.GetDataPresent(DataFormats.Text)
                || dataObject.GetDataPresent(typeof(StringContent));
        }

        protected TextBoxBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Decides whether the localized paragraph collections must be written beside the primary
        /// ones; they are written only when some variant differs from the primary in structure or
        /// timing.
        /// </summary>
        private bool ShouldSerializeLocalizedParagraphs(IXWriter writer)
        {
            if (this.localizedParagraphs == null)
            {
                return false;
            }

            // We are writing the object for the clipboard
            if (writer.Context.State.HasFlag(ModelWriterContextState.Clipboard))
                return true;

            // Empty variants are dropped, and each remaining one is paired with a Language built
            // from its key so timings can be read per language.
            var variantParagraphsList = this.localizedParagraphs.Values
                .Where(localizedParagraph => localizedParagraph.Value.Count > 0)
                .Select(
                    localizedParagraph => new
                    {
                        Language = new Language(localizedParagraph.Key),
                        Paragraphs = localizedParagraph.Value.AsReadOnly()
                    })
                .ToList();

            if (variantParagraphsList.Count == 0)
            {
                // No translated paragraphs to serialize.
                return false;
            }

            var primaryParagraphs = this.PrimaryParagraphs.AsReadOnly();

            // Serialize translated paragraphs if
            // (1) the original text and (at least one) translated text does not have the same number of paragraphs, or
            // (2) the start times, the end (or duration) times of paragraphs, or whether the paragraph children have always-on animations differ.
            if (variantParagraphsList.Any(
                variant => variant.Paragraphs.Count != primaryParagraphs.Count)
                ||
                primaryParagraphs.Where((primaryParagraph, i) =>
                    variantParagraphsList.Any(
                        variant =>
                            {
                                var variantParagraph = variant.Paragraphs[i];
                                var variantParagraphStartTime = variantParagraph.GetStartTimeForLanguage(variant.Language);
                                var variantParagraphEndTime = variantParagraph.GetEndTimeForLanguage(variant.Language);
                                var variantParagraphTimeLayerContext = (ParagraphTimeLayerContext)variantParagraph.TimeLayerContext;

                                return
                                    variantParagraphTimeLayerContext.HasAnyOverride ||
                                    variantParagraphStartTime != primaryParagraph.StartTime ||
                                    variantParagraphEndTime - variantParagraphStartTime != primaryParagraph.Duration ||
                                    !(variantParagraphTimeLayerContext.GetAlwaysShowForLanguage(variant.Language) ==
                                        primaryParagraph.AlwaysShow) ||
                                    !(variantParagraphTimeLayerContext.GetShowUntilEndForLanguage(variant.Language) ==
                                        primaryParagraph.ShowUntilEnd);
                            })
                )
                .Any()
            )
            {
                return true;
            }

            return false;
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);
            // XElement.Add ignores null content, so a null margins value adds nothing.
            element.Add(
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<Autofit>("autoFit", this.autofit),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<BoolState>("shdw", this.textshadow),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<BoolState>("wrap", this.wrapText),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<BoolState>("scrollOverflow", this.scrollOnOverflow),
                new XAttribute("rtl", this.rightToLeft),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<HorizontalAlign>("defHorzAlign", this.defHorizontalAlign),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<HorizontalAlign>("horzAlign", this.horizontalAlign),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<VerticalAlign>("vertAlign", this.verticalAlign),
                Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<TextDirection>("textDir", this.textDirection),
                new XElement("textMargin",
                    new XAttribute("l", this._textMarginLeft),
                    new XAttribute("t", this._textMarginTop),
                    new XAttribute("r", this._textMarginRight),
                    new XAttribute("b", this._textMarginBottom)),
                new XElement("bounds",
                    new XAttribute("l", this.textBounds.Left),
                    new XAttribute("t", this.textBounds.Top),
                    new XAttribute("r", this.textBounds.Right),
                    new XAttribute("b", this.textBounds.Bottom)),
                new XElement("resize",
                    new XAttribute("fontNm", this.lastResizedDefaultFontName),
                    new XAttribute("fontSz", this.lastResizedDefaultFontSize)),
                margins?.CreateXElement(writer, "margins"),
                (writer.Language == null)
                    ? PrimaryParagraphs.CreateXElement(writer, "parLst")
                    : GetSerializableParagraphsForLanguage(writer.Language).CreateXElement(writer, "parLst")
                );

            // Save the text
            if (ShouldSerializePlainText(writer.Language))
            {
                element.Add(new XElement(
                    "plain",
                        (writer.Language == null
                            ? plaintext
                            : this.LocalizedPlainTextString[writer.Language])));
            }

            // Localized plain text and localized paragraphs are written only in the
            // language-neutral pass, never inside a single-language write.
            if (writer.Language == null)
            {
                element.Add(localizedPlainTextString?.CreateXElement(writer, "localizedPlainText"));

                if (this.ShouldSerializeLocalizedParagraphs(writer))
                {
                    element.Add(this.localizedParagraphs.CreateXElement(writer, "localizedParagraphs"));
                    // Output that carries localized paragraphs also records the multi-language
                    // paragraph feature.
                    writer.AddFeatureReference(Zaldaren.Model.ManifestFeatures.MultiLanguageParagraphSupport.FeatureName);
                }
            }

            // Bounds is the default on read, so the attribute is written only when it differs.
            if (this.marginCalcType != MarginCalculationType.Bounds)
            {
                element.Add(Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<MarginCalculationType>("margCalcType", this.marginCalcType));
            }

            // send issues to project file.
            if (this.issueFinder != null)
            {
                element.Add(this.issueFinder.CreateXElement(writer, "issues"));
            }

            // The feature reference is added at most once per writer context, and only for a box
            // on a slide whose text matches the text-styles pattern.
            if (this.Slide != null && !writer.Context.ContainsWrittenFeature(Zaldaren.Model.ManifestFeatures.TextStyles.FeatureName) &&
                TextBoxBase.TextStylesRegex.IsMatch(this.Text))
            {
                writer.AddFeatureReference(Zaldaren.Model.ManifestFeatures.TextStyles.FeatureName);
            }

            // The custom feedback colors feature follows the same rule as text styles: once per
            // context, on a slide, when the text matches.
            if (this.Slide != null
                && !writer.Context.ContainsWrittenFeature(ManifestFeatures.CustomFeedbackColors.FeatureName)
                && TextBoxBase.CustomFeedbackColorsRegex.IsMatch(this.Text))
            {
                writer.AddFeatureReference(ManifestFeatures.CustomFeedbackColors.FeatureName);
            }

            // Only an explicit True asks for toggleable scrolling, and only under the new autofit
            // defaults; Indeterminate adds nothing.
            if (this.UseNewAutofitDefaults
                    && this.scrollOnOverflow == BoolState.True)
            {
                writer.AddFeatureReference(Zaldaren.Model.ManifestFeatures.ToggleableTextScrolling.FeatureName);
            }

            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // These attributes are read without a presence check, unlike "scrollOverflow" on the
            // next line, which falls back to Indeterminate.
            this.autofit = xelement.Attribute<Autofit>("autoFit");
            this.textshadow = xelement.Attribute<BoolState>("shdw");
            this.wrapText = xelement.Attribute<BoolState>("wrap");
            this.scrollOnOverflow = xelement.HasAttribute("scrollOverflow") ? xelement.Attribute<BoolState>("scrollOverflow") : BoolState.Indeterminate;

            // The explicit bool cast of an XAttribute requires the "rtl" attribute to be present.
            this.rightToLeft = (bool)xelement.Attribute("rtl");
            this.defHorizontalAlign = xelement.Attribute<HorizontalAlign>("defHorzAlign");
            this.horizontalAlign = xelement.Attribute<HorizontalAlign>("horzAlign");
            this.verticalAlign = xelement.Attribute<VerticalAlign>("vertAlign");
            this.textDirection = xelement.Attribute<TextDirection>("textDir");
            // A missing "plain" element leaves the text null, while an empty one gives an empty
            // string.
            this.plaintext = (xelement.HasElement("plain")
                ? xelement.Element("plain")?.Value
                : null);

            // The localized plain text and localized paragraphs are replaced only when their
            // elements exist; otherwise the current values stay.
            var localizedPlainTextElement = xelement.Element("localizedPlainText");
            if (localizedPlainTextElement != null)
            {
                this.localizedPlainTextString = new LocalizedString(localizedPlainTextElement, context);
            }

            var localizedParagraphsElement = xelement.Element("localizedParagraphs");
            if (localizedParagraphsElement != null)
            {
                this.localizedParagraphs = new LocalizedCollection<ParagraphCollection>(localizedParagraphsElement, context);
            }

            // When "textMargin" is present all four attributes are read with int casts; without it
            // the margins keep their current values.
            var textMarginElement = xelement.Element("textMargin");
            if (textMarginElement != null)
            {
                this._textMarginLeft = (int)textMarginElement.Attribute("l");
                this._textMarginTop = (int)textMarginElement.Attribute("t");
                this._textMarginRight = (int)textMarginElement.Attribute("r");
                this._textMarginBottom = (int)textMarginElement.Attribute("b");
            }

            var textBoundsElement = xelement.Element("bounds");
            if (textBoundsElement != null)
            {
                // Rebuilt from edges to mirror the write side, which stores Left, Top, Right and
                // Bottom.
                this.textBounds = RectangleF.FromLTRB(
                    (float)textBoundsElement.Attribute("l"),
                    (float)textBoundsElement.Attribute("t"),
                    (float)textBoundsElement.Attribute("r"),
                    (float)textBoundsElement.Attribute("b"));
            }

            var resizeElement = xelement.Element("resize");
            if (resizeElement != null)
            {
                this.lastResizedDefaultFontName = (string)resizeElement.Attribute("fontNm");
                this.lastResizedDefaultFontSize = (float)resizeElement.Attribute("fontSz");
            }

            // Unlike the text margins, margins are set to null when their element is absent.
            this.margins = xelement.HasElement("margins")
                ? new Margins(xelement.Element("margins"), context)
                : null;

            // Missing attribute means Bounds, matching the write side, which omits Bounds.
            marginCalcType = xelement.HasAttribute("margCalcType")
                   ? xelement.Attribute<MarginCalculationType>("margCalcType")
                   : MarginCalculationType.Bounds;

            // The primary paragraphs are always replaced with a new collection built from the
            // "parLst" element.
            this.paragraphs = new ParagraphCollection(xelement.Element("parLst"), context);

            // An issue finder is built only when saved issues exist, and it is bound to this box.
            if (xelement.HasElement("issues"))
            {
                this.issueFinder = new TextBoxBaseIssueFinder(this, xelement.Element("issues"), context);
            }
        }

        /// <summary>
        /// Adds nothing beyond the base serialization constructor.
        /// </summary>
        protected TextBoxBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
