/*
 * Carries a text box shape's text into and out of translation, renames variable references inside
 * its text, maps theme font placeholders, checks autofit, runs find/replace, and flags manifest
 * features when the shape is saved. Most members create a short-lived TextEditor inside a using
 * block, load the stored text with LoadRtfOrState, and read back the editor's state, plain text or
 * RTF, so all stored text passes through the same normalisation. Every translation source getter
 * starts from TranslationSource, which formats InternalText with the current drawing theme.
 * Translated values go back through the TranslationTarget setter, which raises a text change only
 * when the stored text really changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using static Zaldaren.Text.Forms.Instances;
using Zaldaren.Text.RichText;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, ITextBoxBase, IShape, ITextFormatter, IImportComplete, IFocus, ITranslationUnit, IFindReplaceTextProvider where TModel : Zaldaren.DataModel.Design.Shapes.TextBoxBaseShapeModel, new()
    {
        /// <summary>
        /// The regular expression used to find TextStyles in the Text/RTF.
        /// </summary>
        [SuppressMessage("Usage", "AC0014:Do not hardcode strings that look like UI text", Justification = "<Pending>")]
        private static readonly Regex TextStylesRegex = new Regex(@"<Style (.*?)StyleKey=", RegexOptions.Compiled);

        /// <summary>
        /// Matches a Style tag in which some attribute value starts with "correct," or
        /// "incorrect,". The persistence participant uses it to decide whether the custom feedback
        /// colors feature must be listed in the manifest.
        /// </summary>
        [SuppressMessage("Usage", "AC0014:Do not hardcode strings that look like UI text", Justification = "Regex pattern for detecting custom feedback colors")]
        private static readonly Regex CustomFeedbackColorsRegex = new Regex(@"<Style.*=""(correct|incorrect),", RegexOptions.Compiled);

        /// <summary>
        /// A static field of a generic class, so each closed TModel type gets its own dictionary,
        /// shared by all shapes of that type.
        /// </summary>
        private static readonly Dictionary<(string, int, int), string> FormatTextCache = new Dictionary<(string, int, int), string>();

        #region End User Serialization constants
        /// <summary>
        /// Key strings for end-user serialization. Each text margin key exists in two spellings,
        /// with and without a leading underscore.
        /// </summary>
        private static class SerializationConstants
        {
            public const string MarginCalculationType = "margCalcType";
            public const string WrapText = "_wraptext";
            public const string ContentAlign = "contentalign";
            public const string Paragraphs = "paragraphs";
            public const string Autofit = "autofit";
            public const string TextShadow = "textshadow";
            public const string PlainText = "plaintext";
            public const string Margins = "margins";

            public const string TextMarginLeft = "textmarginleft";
            public const string TextMarginRight = "textmarginright";
            public const string TextMarginTop = "textmargintop";
            public const string TextMarginBottom = "textmarginbottom";
            public const string LegacyTextMarginLeft = "_textmarginleft";
            public const string LegacyTextMarginRight = "_textmarginright";
            public const string LegacyTextMarginTop = "_textmargintop";
            public const string LegacyTextMarginBottom = "_textmarginbottom";

            public const string DefaultHorizontalAlign = "defhorizalign";
            public const string HorizontalAlign = "horizontalalign";
            public const string VerticalAlign = "verticalalign";
            public const string TextDirection = "textDirection";
            public const string TextBounds = "textbounds";

            public const string LastResizedDefaultFontName = "lastresizeddefaultfontname";
            public const string LastResizedDefaultFontSize = "lastresizeddefaultfontsize";

            public const string RightToLeft = "rtl";
        }
        #endregion

        /// <summary>
        /// Builds a DrawingTheme from the given theme colors and scheme, plus this shape's theme
        /// fonts and the slide's text styles. It formats the text with that theme and stores the
        /// result as EditText.
        /// </summary>
        void ITextFormatter.SetEditText(string text, Color? defaultForeColor, Zaldaren.Drawing.Theme.IThemeColors themeColors, Zaldaren.DataModel.Enums.ThemeColorScheme colorScheme)
        {
            EditText = FormatText(text, new DrawingTheme(themeColors, colorScheme, ThemeFonts, Slide.TextStyles));
        }

        /// <summary>
        /// When AI course translation is available, the project-level HideSpellCheckErrors setting
        /// decides. Otherwise the global SpellChecker.HideErrors setting decides.
        /// </summary>
        public virtual bool SpellCheck => Features.AiCourseTranslation.IsAvailable(false)
            ? !Project.HideSpellCheckErrors
            : !SpellChecker.HideErrors;

        /// <summary>
        /// Starts from the base list. If the project supports variable text, it appends the Guid of
        /// each variable named in PlainText. Names that match no project variable are skipped. A
        /// variable referenced twice is added twice, because each match adds one entry.
        /// </summary>
        public override List<Guid> GetVariableGuids()
        {
            var list = base.GetVariableGuids();

            if (Project.Supports(ProjectFeature.VariableText))
            {
                var text = PlainText;
                var regexMatches = Regex.Matches(text, Variables.VarRefRegex, RegexOptions.Multiline | RegexOptions.CultureInvariant);
                foreach (Match match in regexMatches)
                {
                    // The name is taken from capture group 1. The other branch strips percent
                    // signs from the whole match.
                    var refName = match.Groups.Count > 0 ? match.Groups[1].Value : match.Groups[0].Value.Replace("%", "");
                    var variable = Project.Variables.GetVariableByName(refName);
                    if (variable != null)
                    {
                        list.Add(((ICollectionItem)variable).Guid);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The comparison ignores case, so renaming "Score" to "score" changes nothing here beyond
        /// what the base method does.
        /// </summary>
        public override void RenameVariable(IVariable variable, string oldName, string newName)
        {
            base.RenameVariable(variable, oldName, newName);

            if (String.Compare(oldName, newName, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                if (Project.Supports(ProjectFeature.VariableText))
                {
                    var text = DisplayText;

                    // Checking for a percent sign first avoids building an editor when the text
                    // cannot contain any %name% reference.
                    if (text.Contains("%"))
                    {
                        // References are written as the name wrapped in percent signs. For
                        // example, renaming "Score" to "Points" replaces "%Score%" with
                        // "%Points%".
                        var oldVarText = "%" + oldName + "%";
                        var newVarText = "%" + newName + "%";

                        using (var textEditor = new TextEditor(this))
                        {
                            textEditor.LoadRtfOrState(text, null, null);
                            // Then select it and replace it with the variable name
                            textEditor.Control.SelectAll();
                            // The search ignores case, so "%score%" and "%SCORE%" are replaced as
                            // well.
                            var textIndex = textEditor.Control.Document.Text.IndexOf(oldVarText, 0, StringComparison.CurrentCultureIgnoreCase);
                            // Each replacement changes the document text and its length. The next
                            // search therefore starts again from index 0, in freshly read text.
                            while (textIndex != -1)
                            {
                                // select it
                                textEditor.Control.Select(textIndex, oldVarText.Length);

                                textEditor.Control.Document.Selection.Text = newVarText;

                                textIndex = textEditor.Control.Document.Text.IndexOf(oldVarText, 0, StringComparison.CurrentCultureIgnoreCase);
                            }

                            // Both the rich state and the plain text are written back, so
                            // PlainText matches the edited document.
                            EditText = textEditor.Control.Document.State;
                            PlainText = textEditor.Control.Document.Text;
                        }
                    }
                }
            }
        }

        #region IImportComplete members
        /// <summary>
        /// Forwards to Paragraphs only when it implements IImportComplete. If Paragraphs is null or
        /// another type, nothing happens.
        /// </summary>
        public void OnImportComplete(object sender)
        {
            (Paragraphs as IImportComplete)?.OnImportComplete(sender);
        }
        #endregion

        #region IFocus

        /// <summary>
        /// Adds time layers to the paragraphs whenever the shape gains focus. Losing focus does
        /// nothing.
        /// </summary>
        void IFocus.OnGotFocus()
        {
            this.Paragraphs?.AddTimeLayers();
        }

        void IFocus.OnLostFocus()
        {

        }
        #endregion

        #region ITranslationUnit Members

        #region Basic members -- Identification and Language

        /// <summary>
        /// The parent of the translation unit is the slide this shape sits on.
        /// </summary>
        public string ParentId => TranslationUnitHelper.GetParentId(Slide);

        /// <summary>
        /// The unit's id is derived from the shape's Guid, so it stays the same across exports as
        /// long as the Guid does.
        /// </summary>
        string ITranslationUnit.Id
        {
            get { return CommonUtils.GetUniqueKey(Guid); }
        }

        #endregion

        #region Source Members

        /// <summary>
        /// The common starting point of every Source getter: the internal text formatted with the
        /// shape's current DrawingTheme. Derived types can override it to translate different text.
        /// </summary>
        protected virtual string TranslationSource => FormatText(InternalText, DrawingTheme);

        /// <summary>
        /// Loads the source into a temporary editor and converts its content to RTF. The conversion
        /// uses the concrete editor's theme style, font cache and color factory, so the fonts and
        /// colors come from this shape's editor settings.
        /// </summary>
        string ITranslationUnit.SourceRtf
        {
            get
            {
                var textState = TranslationSource;
                using (var textEditor = new TextEditor(this))
                {
                    textEditor.LoadRtfOrState(textState, null, null);

                    var ourTv = textEditor.Control as TextPane;

                    // The RTF conversion needs the concrete Zaldaren.Text.Editor behind the
                    // TextPane, not just the control.
                    var ourEditor = ourTv?.Editor as Zaldaren.Text.Editor;

                    return RtfConverter.ContentToRtf(ourEditor.Document.Content, ourEditor.ThemeStyle, ourEditor.FontCache, ourEditor.ColorFactory);
                }
            }
        }

        /// <summary>
        /// Sending the source through an editor turns it into document state, even when
        /// TranslationSource held RTF.
        /// </summary>
        string ITranslationUnit.SourceDocument
        {
            get
            {
                var textState = TranslationSource;
                using (var textEditor = new TextEditor(this))
                {
                    textEditor.LoadRtfOrState(textState, null, null);
                    return textEditor.Control.Document.State;
                }
            }
        }

        /// <summary>
        /// Gets the source document with its state flattened using the slide's text styles.
        /// </summary>
        public string FlattenedSourceDocument
        {
            // Flattening with a TextStyleFactory for the slide resolves the slide's text styles
            // into the document state.
            get
            {
                var sourceDocument = TranslationSource;
                using (var textEditor = new TextEditor(this))
                {
                    textEditor.LoadRtfOrState(sourceDocument, null, null);
                    return textEditor.Control.Document.FlattenState(FlattenStateOptions.None, new TextStyleFactory(Slide), false);
                }
            }

        }

        /// <summary>
        /// Returns only the characters of the source; all formatting is dropped.
        /// </summary>
        string ITranslationUnit.SourceText
        {
            get
            {
                var textState = TranslationSource;
                using (var textEditor = new TextEditor(this))
                {
                    textEditor.LoadRtfOrState(textState, null, null);
                    return textEditor.Control.Document.Text;
                }
            }
        }

        #endregion

        #region Target members

        /// <summary>
        /// Sets the internal text to new text.
        /// </summary>
        protected virtual string TranslationTarget
        {
            // Writing only when the value differs avoids a needless NotifyTextChanged, for example
            // when the same translation is imported twice.
            set
            {
                if (InternalText != value)
                {
                    InternalText = value;
                    NotifyTextChanged();
                }
            }
        }

        /// <summary>
        /// A translation for a given culture goes to the localized text store, not to InternalText.
        /// </summary>
        protected virtual void SetTranslationTarget(CultureInfo cultureInfo, string value)
        {
            SetLocalizedText(cultureInfo, value);
        }

        /// <summary>
        /// The incoming RTF or state is turned into editor document state before it is stored, so
        /// InternalText always holds state.
        /// </summary>
        string ITranslationUnit.TargetRtf
        {
            set
            {
                using (var textEditor = new TextEditor(this))
                {
                    textEditor.LoadRtfOrState(value, null, null);
                    value = textEditor.Control.Document.State;
                }
                TranslationTarget = value;
            }
        }

        /// <summary>
        /// The value is taken to be document state already and is stored without conversion.
        /// </summary>
        string ITranslationUnit.TargetDocument
        {
            set
            {
                TranslationTarget = value;
            }
        }

        /// <summary>
        /// Stores only the plain text of the loaded value, so any formatting in the translated
        /// input is lost.
        /// </summary>
        string ITranslationUnit.TargetText
        {
            set
            {
                using (var textEditor = new TextEditor(this))
                {
                    textEditor.LoadRtfOrState(value, null, null);
                    value = textEditor.Control.Document.Text;
                }
                TranslationTarget = value;
            }
        }

        #endregion

        /// <summary>
        /// Backed by a field that the translation import fills in and reads back.
        /// </summary>
        TranslationUnitLoadResult ITranslationUnit.LoadResult
        {
            get { return translationunitloadresult; }
            set { translationunitloadresult = value; }
        }

        /// <summary>
        /// Gets the parent display name.
        /// </summary>
        /// <value>The parent display name.</value>
        string ITranslationUnit.ParentDisplayName
        {
            // Three cases. A shape state whose root differs from the slide shows only the root
            // slide's name. A sub slide shows "Root - Sub", for example "Intro - Layer 1". Any
            // other slide shows its own name.
            get
            {
                if (this.Slide is Zaldaren.Model.IShapeState shapeStateSlide && shapeStateSlide.RootSlide != Slide)
                {
                    return shapeStateSlide.RootSlide.DisplayName;
                }

                return Slide is Zaldaren.Model.ISubSlide
                    ? $"{Slide.RootSlide.DisplayName} - {Slide.DisplayName}"
                    : Slide.DisplayName;
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        string ITranslationUnit.DisplayName
        {
            // For a shape on a state whose root slide differs from Slide, the shape name and the
            // state slide's name are combined through a resource format string. Otherwise the
            // shape's own name is used.
            get
            {
                if (this.Slide is Zaldaren.Model.IShapeState shapeStateSlide && shapeStateSlide.RootSlide != Slide)
                {
                   return string.Format(Properties.Resources.ShapeXOnSlideXstate, DisplayName, Slide.DisplayName);
                }
                return DisplayName;
            }
        }

        /// <summary>
        /// The format is detected from the formatted source text.
        /// </summary>
        public TranslationUnitFormat TranslationUnitFormat
        {
            get { return TranslationUnitFormatHelper.FormatFromText(TranslationSource); }
        }

        /// <summary>
        /// Placeholders, shapes with states, and shapes with empty source text are not translated.
        /// Reading SourceText builds an editor, so this check is not cheap.
        /// </summary>
        public virtual bool ShouldBeTranslated => !(this is IPlaceholder) && !HasStates && !string.IsNullOrEmpty(((ITranslationUnit)this).SourceText);
        
        #endregion

        public TranslationMetaData MetaData { get; }

        /// <summary>
        /// Returns true for every culture and checksum.
        /// </summary>
        bool ITranslationUnit.ShouldBeTranslatedForCulture(CultureInfo cultureInfo, string sourceCheckSum)
        {
            return true;
        }

        /// <summary>
        /// Only text autofit with non-blank text can report overflow. The check lays out
        /// DisplayText with multiline autofit and tests whether the resulting layout bounds still
        /// fit inside the shape's LayoutBounds.
        /// </summary>
        public bool TextOverflowsBounds
        {
            get
            {
                if (Autofit != Zaldaren.DataModel.Enums.Autofit.Text ||
                    String.IsNullOrWhiteSpace(EditingContextPlainText))
                {
                    return false;
                }

                using (var textEditor = CreateTextEditorWith(this.DisplayText, TextAutofit.Multiline))
                {
                    var bounds = LayoutBounds;
                    return !bounds.Contains(textEditor.Control.LayoutBounds);
                }
            }
        }

        /// <summary>
        /// Switches shape autofit to text autofit, but only when the layout did not shrink the text
        /// and the text uses no variables.
        /// </summary>
        public virtual void MakeUpgradable()
        {
            if (Autofit == Zaldaren.DataModel.Enums.Autofit.Shape && !TextIsShrunkByShape && !GetVariablesUsedInText().Any())
            {
                this.Autofit = Zaldaren.DataModel.Enums.Autofit.Text;
            }
        }

        /// <summary>
        /// Lays out the model text with no autofit. If the layout scale differs from 1.0 by more
        /// than 1e-05, the text was shrunk. For example, a scale of 0.8 returns true, while
        /// 0.999999 counts as 1.0 and returns false.
        /// </summary>
        public bool TextIsShrunkByShape
        {
            get
            {
                if (Autofit == Zaldaren.DataModel.Enums.Autofit.Shape && !String.IsNullOrWhiteSpace((string)Model.Text))
                {
                    using (var textEditor = CreateTextEditorWith((string)Model.Text, TextAutofit.None))
                    {
                        if (FloatingPointHelper.NotEqual(textEditor.Control.LayoutScale, 1.0, 1e-05))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false in two cases: shape autofit when the text uses variables, and text autofit
        /// when the text overflows. Every other combination, including other autofit modes, returns
        /// true.
        /// </summary>
        public virtual bool IsAutofitUpgradable
        {
            get
            {
                if (Autofit == Zaldaren.DataModel.Enums.Autofit.Shape && GetVariablesUsedInText().Any())
                {
                    return false;
                }
                if (Autofit == Zaldaren.DataModel.Enums.Autofit.Text && TextOverflowsBounds)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The caller owns the returned editor and must dispose it, as the callers here do with
        /// using. All layout inputs are set before UpdateLayout, so the computed LayoutScale and
        /// LayoutBounds reflect this shape's scale, direction, alignment, wrap and bounds.
        /// </summary>
        private TextEditor CreateTextEditorWith(string text, TextAutofit autofit)
        {
            var textEditor = new TextEditor(this);
            textEditor.LoadRtfOrState(text, null, null);
            textEditor.Control.Document.Scale = DocumentScaleFactor;
            textEditor.Control.TextDirection = TextDirection;
            textEditor.Control.VerticalAlignment = VerticalAlign;
            textEditor.Control.Wrap = WrapText;
            textEditor.Control.Autofit = autofit;
            textEditor.Control.LayoutBounds = LayoutBounds;
            textEditor.Control.UpdateLayout();
            return textEditor;
        }

        /// <summary>
        /// This shape has no Word hyperlinks to report, so an empty list is returned. The matching
        /// FixHyperLinks does nothing.
        /// </summary>
        IList<WordHyperLink> ITranslationUnit.GetWordHyperlinks()
        {
            return new List<WordHyperLink>();
        }

        void ITranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
        {
        }

        /// <summary>
        /// Maps the theme markers "+major" and "+minor" to the font names defined in the theme.
        /// </summary>
        public string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false)
        {
            // The comparison is ordinal, so only the exact lower-case markers are mapped. With the
            // suffix option, the heading or body decoration is added to the theme font name. Any
            // other name is returned unchanged.
            if (StringComparer.Ordinal.Equals(fontName, "+major"))
            {
                fontName = includeThemeFontSuffix ? ThemeFontNames.CreateHeadingFontName(MajorFontName) : MajorFontName;
            }
            else if (StringComparer.Ordinal.Equals(fontName, "+minor"))
            {
                fontName = includeThemeFontSuffix ? ThemeFontNames.CreateBodyFontName(MinorFontName) : MinorFontName;
            }
            return fontName;
        }

        /// <summary>
        /// Maps the font name to a placeholder, when appropriate.
        /// </summary>
        /// <remarks>
        /// A font matching the theme's major or minor font is returned as "+major" or "+minor";
        /// any other font name is returned unchanged.
        /// </remarks>
        public string MapFontNameToPlaceholder(string fontName)
        {
            // A null or empty name is returned as it is.
            if (string.IsNullOrEmpty(fontName))
            {
                return fontName;
            }
            // The theme names are cleaned too, so a suffixed input and the theme font can be
            // compared on their bare names.
            var cleanedMajorFontName = ThemeFontNames.CleanHeadingFontName(MajorFontName);
            var cleanedMinorFontName = ThemeFontNames.CleanBodyFontName(MinorFontName);

            // Figure out if the new font name is a clean font (e.g. no "(Heading)" suffix so we can compare properly.
            if (ThemeFontNames.IsHeadingFontName(fontName))
            {
                // A name with the heading suffix becomes "+major" only when its bare name equals
                // the theme's major font. Otherwise the bare name is returned without the suffix.
                fontName = ThemeFontNames.CleanHeadingFontName(fontName);
                return fontName.Equals(cleanedMajorFontName) ? "+major" : fontName;
            }
            if (ThemeFontNames.IsBodyFontName(fontName))
            {
                // Body-suffixed names are handled the same way against the minor font.
                fontName = ThemeFontNames.CleanBodyFontName(fontName);
                return fontName.Equals(cleanedMinorFontName) ? "+minor" : fontName;
            }

            // A plain name equal to the shape's major font maps to "+major" only if that font
            // differs from the current project theme's major font. For example, with shape major
            // "Arial" and project major "Calibri", "Arial" returns "+major"; if the project major
            // is also "Arial", "Arial" is returned.
            if (fontName.Equals(cleanedMajorFontName) && !cleanedMajorFontName.Equals(ProjectProvider.CurrentThemeFonts.MajorFontName))
            {
                return "+major";
            }
            if (fontName.Equals(cleanedMinorFontName) && !cleanedMinorFontName.Equals(ProjectProvider.CurrentThemeFonts.MinorFontName))
            {
                return "+minor";
            }
            return fontName;
        }

        /// <summary>
        /// Gets the default font name of the text, falling back to the placeholder's or the theme's font.
        /// </summary>
        public virtual string GetDefaultFontName()
        {
            // Fallback order: the shape's own default font, then the placeholder's default font
            // (which may fall back in turn), then "+major" for title placeholders and "+minor" for
            // all others. Each result is cleaned.
            if (!string.IsNullOrEmpty(Appearance.DefaultFontName))
            {
                return PlaceholderDefaults.CleanFont(Appearance.DefaultFontName);
            }
            if (FindPlaceholder() is ITextBoxBase textBase)
            {
                return PlaceholderDefaults.CleanFont(textBase.GetDefaultFontName());
            }

            return PlaceholderDefaults.CleanFont(PlaceholderType == Zaldaren.DataModel.Enums.PlaceholderType.Title
                                                     ? "+major"
                                                     : "+minor");
        }


        /// <summary>
        /// Gets the legacy font name of the text, mapped through the fonts of the given theme.
        /// </summary>
        public string GetLegacyFontName(DrawingTheme drawingTheme)
        {
            // Uses the given theme's fonts when it has any, and the shape's ThemeFonts otherwise.
            // The placeholder fallback passes the same theme. The final markers are cleaned but
            // not mapped to font names.
            if (!string.IsNullOrEmpty(Appearance.DefaultFontName))
            {
                return (drawingTheme.ThemeFonts ?? ThemeFonts).MapPlaceholderToFontName(PlaceholderDefaults.CleanFont(Appearance.DefaultFontName));
            }
            if (FindPlaceholder() is ITextBoxBase textBase)
            {
                return PlaceholderDefaults.CleanFont(textBase.GetLegacyFontName(drawingTheme));
            }

            return PlaceholderDefaults.CleanFont(PlaceholderType == Zaldaren.DataModel.Enums.PlaceholderType.Title
                                                     ? "+major"
                                                     : "+minor");
        }

        #region IAdvancedTextSupport Members

        /// <summary>
        /// Gets related <see cref="IFindReplaceTextTarget" /> instances.
        /// </summary>
        /// <returns>An enumeration of <see cref="IFindReplaceTextTarget" /> instances.</returns>
        protected virtual IEnumerable<IFindReplaceTextTarget> GetFindReplaceTextTargets()
        {
            // By default only the shape itself is searched. Derived types can return more targets.
            return new List<IFindReplaceTextTarget>() { new FindReplaceTextTarget(this) };
        }

        #endregion

        /// <summary>
        /// Clears the allocated text variables cache so it will be update next time <see cref="GetVariablesUsedInText" /> is called.
        /// </summary>
        protected void ClearTextVariablesCache()
        {
            // Setting the cache to null makes the next read rebuild the variable list from the
            // current text.
            textVariablesCache = null;
        }

        #region IFindReplaceTextProvider Members
        /// <summary>
        /// Begins a find/replace operation.
        /// </summary>
        /// <returns>An <see cref="IFindReplaceTextOperation"/> implementation representing the currently active find/replace operation.</returns>
        IFindReplaceTextOperation IFindReplaceTextProvider.Begin()
        {
            // Targets that are not valid are left out of the operation.
            var targets = GetFindReplaceTextTargets().Where(target => target.Valid);
            return new FindReplaceTextOperation(targets);
        }
        #endregion

        #region IAdvancedTextSupport Members
        /// <summary>
        /// All replacements form one undo step. Each target's history object is added to the group
        /// once, before the first SetText, so undo restores the text as it was before the
        /// replacement. The return value is the sum of the replacement counts of all targets.
        /// </summary>
        int IFindReplaceTextProvider.ReplaceAll(string pattern, string replacement,
                                                RichTextBoxFinds options)
        {
            var capturedShapes = new List<object>();
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.Replace))
            {
                var targets = GetFindReplaceTextTargets().Where(target => target.Valid);
                // The target query is evaluated lazily inside Sum, so every callback runs while
                // the undo group is still open.
                return targets.Sum(target => target.DocumentState.Replace(target.PlainText, pattern, replacement, options, document =>
                {
                    // capturedShapes keeps a target that shares a history object with another from
                    // being added to the undo group twice.
                    if (!capturedShapes.Contains(target.HistoryTarget))
                    {
                        undoGroup.Add(target.HistoryTarget);
                        capturedShapes.Add(target.HistoryTarget);
                    }
                    target.SetText(document);
                }));
            }
        }
        #endregion

        #region Autofit Support Methods (not part of IXAdvancedTextSupport)

        /// <summary>
        /// Overrides the base downgrade with no action for text boxes.
        /// </summary>
        public override void DowngradeAutofit()
        {
        }

        #endregion

        #region ISettableText Members

        /// <summary>
        /// The default-spacing and margin scaling hooks do nothing here. Derived types override the
        /// ones they support.
        /// </summary>
        public virtual void ScaleDefaultSpacingBefore(float scale)
        {
        }

        public virtual void ScaleDefaultSpacingAfter(float scale)
        {
        }

        public virtual void ScaleDefaultLineSpacing(float scale)
        {
        }

        public virtual void ScaleDefaultFirstLineMargin(float scale)
        {
        }

        public virtual void ScaleDefaultLeadingMargin(float scale)
        {
        }

        #endregion

        /// <summary>
        /// Saving goes through the participant below, which adds feature references based on the
        /// text.
        /// </summary>
        protected override Zaldaren.DataModel.IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            return new TextBoxBaseShapeModelPersistenceParticipant<TModel>(this);
        }

        /// <summary>
        /// The explicit interface member forwards to the base AddHistory.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

        /// <summary>
        /// Holds the inputs of a fit-to-text calculation so that a later call with the same values can be recognised.
        /// </summary>
        /// <remarks>
        /// <para>This struct is immutable by design, so it is inherently thread-safe.</para>
        /// </remarks>
        internal struct CacheResizeToFitText
        {
            #region Private State

            /// <summary>
            /// The inputs of the last fit-to-text calculation, kept so an identical later request
            /// can be recognised.
            /// </summary>
            private readonly Rectangle _bounds;
            private readonly IMargins _margins;
            private readonly IMargins _textmargins;
            /// <summary>
            /// A null _rtf marks the empty cache, and IsEmpty reads only this field.
            /// </summary>
            private readonly string _rtf;
            private readonly bool _wraptext;
            private readonly Zaldaren.DataModel.Enums.TextDirection _textDirection;
            private readonly Zaldaren.DataModel.Enums.RenderingEngineType _renderingEngine;

            #endregion

            #region Public Properties

            /// <summary>
            /// Gets a flag indicating whether the cache is empty.
            /// </summary>
            public bool IsEmpty => _rtf == null;

            #endregion

            #region Public Methods
            /// <summary>
            /// Answers whether the specified values match the cached values.
            /// </summary>
            /// <param name="bounds">The bounds to compare with the cached value.</param>
            /// <param name="margins">The margins to compare with the cached value.</param>
            /// <param name="textMargins">The margins to compare with the cached value.</param>
            /// <param name="rtf">The RTF content to compare with the content of the cached value.</param>
            /// <param name="wrapText">The wrapText setting to compare with the cached value.</param>
            /// <param name="textDirection">The text direction to compare with the cached value.</param>
            /// <param name="renderingEngine">The text rendering engine to compare with the cached value.</param>
            /// <returns><c>true</c> if the cache contains the specified values, <c>false</c> if not.</returns>
            public bool Equals(Rectangle bounds, IMargins margins, IMargins textMargins, string rtf, bool wrapText, Zaldaren.DataModel.Enums.TextDirection textDirection, Zaldaren.DataModel.Enums.RenderingEngineType renderingEngine)
            {
                // An empty cache never matches, even against null or empty inputs.
                if (IsEmpty)
                {
                    return false;
                }

                // Margins are compared with their own Equals on the stored copies. The rendering
                // engine is compared against the value the caller passes in, not the current
                // global one.
                if (_bounds.Equals(bounds) && _margins.Equals(margins) && _textmargins.Equals(textMargins) && _rtf.Equals(rtf) && _wraptext == wrapText && _textDirection == textDirection && _renderingEngine == renderingEngine)
                {
                    return true;
                }

                return false;
            }

            #endregion

            #region Public Constructors

            /// <summary>
            /// Builds the empty value. The bounds argument only gives this constructor its own
            /// signature; every field gets a fixed default, and _rtf stays null so IsEmpty is true.
            /// </summary>
            private CacheResizeToFitText(Rectangle bounds)
            {
                _bounds = Rectangle.Empty;
                _margins = null;
                _textmargins = null;
                _rtf = null;
                _wraptext = true;
                _textDirection = Zaldaren.DataModel.Enums.TextDirection.LeftToRight;
                _renderingEngine = TextRenderingEngine.EngineType;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CacheResizeToFitText"/> struct.
            /// </summary>
            /// <param name="bounds">The text bounds.</param>
            /// <param name="margins">The margins within the text bounds.</param>
            /// <param name="textMargins">The margins within the shape bounds.</param>
            /// <param name="rtf">The rich text for the shape's text.</param>
            /// <param name="wrapText">The wrap text value for text on the shape.</param>
            /// <param name="textDirection">The text direction value for text on the shape.</param>
            public CacheResizeToFitText(Rectangle bounds, IMargins margins, IMargins textMargins, string rtf, bool wrapText, Zaldaren.DataModel.Enums.TextDirection textDirection)
            {
                // The margins are cloned, so later changes to the caller's margin objects do not
                // alter what this cache compares against.
                _margins = (IMargins)margins.Clone();
                _bounds = bounds;
                _textmargins = (IMargins)textMargins.Clone();
                _rtf = rtf;
                _wraptext = wrapText;
                _textDirection = textDirection;
                // The rendering engine is read from TextRenderingEngine when the cache entry is
                // created.
                _renderingEngine = TextRenderingEngine.EngineType;
            }

            #endregion

            /// <summary>
            /// Gets the value of the empty cache.
            /// </summary>
            public static CacheResizeToFitText Empty = new CacheResizeToFitText(Rectangle.Empty);
        }

        #region Nested type: TextRestoreState

        /// <summary>
        /// Adds the text and its autofit, direction and vertical alignment to the base restore
        /// state.
        /// </summary>
        internal sealed class TextRestoreState : ShapeRestoreState
        {
            public string Text { get; set; }
            public Zaldaren.DataModel.Enums.Autofit Autofit { get; set; }
            public Zaldaren.DataModel.Enums.TextDirection TextDirection { get; set; }
            public Zaldaren.DataModel.Enums.VerticalAlign VerticalAlign { get; set; }
        }

        #endregion

        /// <summary>
        /// Hooks into saving so the writer learns which manifest features this shape's text needs.
        /// </summary>
        private sealed class TextBoxBaseShapeModelPersistenceParticipant<TShapeModel> : ShapeModelPersistenceParticipant<TShapeModel> where TShapeModel : TModel, new()
        {
            #region Private/Internal Properties

            private TextBoxBase<TShapeModel> TextBox { get; }

            #endregion

            #region Public Methods

            /// <summary>
            /// With no writer the method returns before even the base preparation runs.
            /// </summary>
            public override void Prepare(Zaldaren.DataModel.ModelElement model, Zaldaren.DataModel.IModelWriter writer)
            {
                if (writer == null)
                {
                    return;
                }

                base.Prepare(model, writer);

                var textBoxBaseShapeModel = model as Zaldaren.DataModel.Design.Shapes.TextBoxBaseShapeModel;
                if (textBoxBaseShapeModel != null)
                {
                    // A feature reference is added at most once per writing context: the check is
                    // skipped once the context already records the feature, and it applies only to
                    // shapes on a slide.
                    if (TextBox.Slide != null && !writer.Context.ContainsWrittenFeature(ManifestFeatures.TextStyles.FeatureName) && TextStylesRegex.IsMatch(TextBox.Text))
                    {
                        writer.AddFeatureReference(ManifestFeatures.TextStyles.FeatureName);
                    }

                    // Text containing correct or incorrect feedback styles needs the custom
                    // feedback colors feature.
                    if (TextBox.Slide != null && !writer.Context.ContainsWrittenFeature(ManifestFeatures.CustomFeedbackColors.FeatureName) && CustomFeedbackColorsRegex.IsMatch(TextBox.Text))
                    {
                        writer.AddFeatureReference(ManifestFeatures.CustomFeedbackColors.FeatureName);
                    }
                }
            }

            #endregion

            #region Constructors/Destructors

            /// <summary>
            /// The typed text box is kept so Prepare can read its Slide and Text.
            /// </summary>
            public TextBoxBaseShapeModelPersistenceParticipant(TextBoxBase<TShapeModel> textBox) : base(textBox)
            {
                TextBox = textBox;
            }

            #endregion
        }
    }
}
