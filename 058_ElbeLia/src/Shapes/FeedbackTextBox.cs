/*
 * Implements a feedback-slide text box that shows generated default title or body text for its
 * slide type until the user enters their own. A "text set" flag decides whether reads build RTF
 * from that default or return stored text. The flag is isTextSet for single-language projects and
 * the primary language, and an entry in localizedIsTextSet for any other language. SetText clears
 * the flag when the typed text equals the unformatted default, and placeholder resets leave it
 * alone, while translation sets it. The primary flag also gates whether the box is offered for
 * translation. Slide type, title flag, text-set flags and an optional font style persist through
 * XML and SerializationInfo.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using W = System.Windows;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using Color = System.Drawing.Color;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Ai;

using Bwp = Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using En = Zaldaren.Bridgewater.Player.Actions;
using Eo = Zaldaren.Bridgewater.Player.Events.Object;

namespace ElbeLia.Shapes
{
    [Serializable()]
    public sealed class FeedbackTextBox : TextBox, IFeedbackTextBoxShape
    {
        public const string LocalName = "feedbackTextBox";
        /// <summary>
        /// Selects whether the default string is the feedback title or the feedback text for
        /// SlideType.
        /// </summary>
        private bool istitle;
        /// <summary>
        /// Null means no style is written to XML; the value is passed into GetRTF when building
        /// default text.
        /// </summary>
        private FontStyle? fontStyle;
        /// <summary>
        /// Text-set flag for single-language projects and for the primary language.
        /// </summary>
        bool isTextSet;
        /// <summary>
        /// True only while ResetPlaceholderText runs, so SetText does not mark placeholder text as
        /// custom.
        /// </summary>
        bool settingplaceholder;

        protected override XName XName
        {
            get { return LocalName; }
        }

        private FeedbackSlideType slidetype = FeedbackSlideType.Correct;
        /// <summary>
        /// Per-language text-set flags for languages other than the primary one.
        /// </summary>
        private LocalizedBool localizedIsTextSet = new LocalizedBool();

        public FeedbackTextBox() { }
        public FeedbackTextBox(FeedbackTextBox other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.slidetype = other.slidetype;
            this.istitle = other.istitle;
            this.isTextSet = other.isTextSet;
            localizedIsTextSet = ObjectCloner.CloneMember(other.localizedIsTextSet, copyOptions);
            this.fontStyle = other.fontStyle;
        }

        public FeedbackTextBox(XElement xelement, IXContext context) : base(xelement, context) { }

        /// <summary>
        /// Reports false regardless of the box's content.
        /// </summary>
        public override bool DeleteIfEmpty { get { return false; } }

        public FeedbackSlideType SlideType { get { return slidetype; } set { slidetype = value; } }
        public bool IsTitle { get { return istitle; } set { istitle = value; } }

        void AssignTextSet(bool value)
        {
            // For example, in a multi-language project showing French with English as primary, the
            // flag goes to localizedIsTextSet[French]; showing English, or in a single-language
            // project, it goes to isTextSet.
            if (Project.IsMultiLanguageProject && !Equals(Project.Languages.DisplayLanguage, Project.Languages.PrimaryLanguage))
                localizedIsTextSet[Project.Languages.DisplayLanguage] = value;
            else
                isTextSet = value;
        }

        bool GetTextSet()
        {
            if (Project.IsMultiLanguageProject)
                return GetTextSet(Project.Languages.DisplayLanguage);
            
            return isTextSet;
        }
        
        bool GetTextSet(ILanguage language)
        {
            // Mirrors AssignTextSet so that a read and a write for the same language touch the
            // same flag.
            if (Project.IsMultiLanguageProject && !Equals(language, Project.Languages.PrimaryLanguage))
                return localizedIsTextSet[language];
            
            return isTextSet;
        }
        
        protected override string GetText(DrawingTheme drawingTheme)
        {
            // Unset text is never stored; it is regenerated from the slide type on each read.
            if (!GetTextSet())
                {
                var language = Project.Languages.DisplayLanguage;
                
                // Multi-language projects take the per-language path, which repeats the same
                // alignment mapping.
                if (Project.IsMultiLanguageProject)
                    return GetTextForLanguage(language, drawingTheme);
                
                HorizontalAlignment align;
                // Center and Right map directly; Left, Justify and any other value fall back to
                // Left.
                switch (HorizontalAlign)
                {
                    case Zaldaren.Enums.HorizontalAlign.Center:
                        align = HorizontalAlignment.Center;
                        break;
                    case Zaldaren.Enums.HorizontalAlign.Right:
                        align = HorizontalAlignment.Right;
                        break;
                    default:
                        align = HorizontalAlignment.Left;
                        break;

                }

                // The result is RTF built from the default string, the base text, the mapped
                // alignment, the language's right-to-left setting and fontStyle.
                return InteractionBase.GetRTF(IsTitle ? InteractionBase.GetFeedbackTitle(SlideType) : InteractionBase.GetFeedbackText(SlideType), base.GetText(drawingTheme), Color.Empty, align, true, Project.PlayerData.GetRightToLeft(language), fontStyle);
            }

            return base.GetText(drawingTheme);
        }
        protected override void SetText(string value)
        {
            // This is how slide object known it has changed
            if (this.Text != value)
                {
                var txt = GetTextCore(value);

                // The box is registered with the undo group before any flag or text changes, so
                // both are undone together.
                using (var a = UndoManager.BeginUndoGrouping(CaptureResources.Resources.Typing))
                {
                    a.Add(this);

                    // this means the value contains just the format of the deafualt, so if toggling back
                    // to ORIGINAL, i.e it returns the default and is NOT set.
                    if (IsDefaultPlainText(txt) && !HasAlignment(txt) &&  RtfMatches(txt, Text))
                        {
                        AssignTextSet(false);
                        }
                    else
                        {
                        // mark as custom text
                        if (!settingplaceholder)
                            AssignTextSet(true);
                        // Placeholder resets reach this line without marking the text as custom.
                        base.SetText(value);
                        }
                    }
                }
            }
        public override string GetTextForLanguage(ILanguage language, DrawingTheme drawingTheme = null)
        {
            if (!GetTextSet(language))
            {
                HorizontalAlignment align = HorizontalAlignment.Left;
                switch (HorizontalAlign)
                {
                    case Zaldaren.Enums.HorizontalAlign.Center:
                        align = HorizontalAlignment.Center;
                        break;
                    case Zaldaren.Enums.HorizontalAlign.Right:
                        align = HorizontalAlignment.Right;
                        break;


                }

                // Same construction as the single-language branch of GetText, but using the
                // language-specific default string.
                return InteractionBase.GetRTF(IsTitle ? InteractionBase.GetFeedbackTitleForLanguage(language, SlideType) : InteractionBase.GetFeedbackTextForLanguage(language, SlideType), base.GetText(drawingTheme), Color.Empty, align, true, Project.PlayerData.GetRightToLeft(language), fontStyle);
                
            }

            return base.GetTextForLanguage(language, drawingTheme);
        }
        public override string GetNameForAltTextForLanguage(ILanguage language)
        {
            // Alt text for an unset box is the plain default string, not RTF.
            if (!GetTextSet(language))
                return IsTitle ? InteractionBase.GetFeedbackTitleForLanguage(language, SlideType) : InteractionBase.GetFeedbackTextForLanguage(language, SlideType);

            return base.GetNameForAltTextForLanguage(language);
        }
        /// <summary>
        /// Issue #250 - pgrade to translate.
        /// </summary>
        protected override void SetTranslationTarget(TranslationArgs args)
        {
            base.SetTranslationTarget(args);

            // Translated text counts as custom, so the target language stops showing the generated
            // default.
            if (!Equals(args.Language, Project.Languages.PrimaryLanguage))
                localizedIsTextSet[args.Language] = true;
            else
                isTextSet = true;

        }

        public override bool  ShouldBeTranslated
        {
            get
            {
                // Only the primary flag is checked, so boxes whose primary text is still the
                // default are not offered for translation.
                return base.ShouldBeTranslated && isTextSet;
            }
        }
        public override bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
        {
            return isTextSet && base.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
        }

        protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            // Default text yields no translation units.
            if (! ShouldBeTranslated)
                return Array.Empty<ITranslationTextUnit>();
            return base.GetTranslationTextItemsForTarget(target, language);
        }

        public override void ResetPlaceholderText()
        {
            // The finally block clears the flag even if the base reset throws, so later typing is
            // still marked custom.
            settingplaceholder = true;
            try
            {
                base.ResetPlaceholderText();
            }
            finally
            {
                settingplaceholder = false;
            }
           
        }
        #region Helpers

        /// <summary>
        /// Detects the RTF center, justify and right paragraph codes; left-aligned text has none of
        /// these, so it can count as the default.
        /// </summary>
        private static bool HasAlignment(string rtf) => rtf.Contains(@"\qc") || rtf.Contains(@"\qj") || rtf.Contains(@"\qr");
        bool IsDefaultPlainText(string rtfOrPlainText)
        {
            var placeholder = IsTitle  ? InteractionBase.GetFeedbackTitle(SlideType) : InteractionBase.GetFeedbackText(SlideType);
            // Exact, case-sensitive comparison of the extracted plain text with the default
            // string.
            if (TextEditor.GetPlainText(rtfOrPlainText) == placeholder)
                return true;
            return false;
        }

        private static bool RtfMatches(string rtf1, string rtf2) => rtf1 == rtf2;

        #endregion
        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);

            element.Add(EnumValue.ToXAttribute("slideType", slidetype),
                        new XAttribute("title", istitle),
                        new XAttribute("textSet", writer.Language != null ? localizedIsTextSet[writer.Language, isTextSet] : isTextSet));
                 
            // The full localized flag set is written only for language-neutral output.
            if (localizedIsTextSet != null && writer.Language == null)
                element.Add(localizedIsTextSet.CreateXElement(writer, "localizedIsTextSet"));

          
            // The attribute is omitted for a null style, and ReadXElement restores null when it is
            // absent.
            if (fontStyle.HasValue)
                element.Add(EnumValue.ToXAttribute("fontStyle", fontStyle.Value));
               
            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            slidetype = xelement.Attribute<FeedbackSlideType>("slideType");
            // Explicit bool conversions throw if the "title" or "textSet" attribute is missing.
            istitle = (bool)xelement.Attribute("title");
          
            isTextSet = (bool)xelement.Attribute("textSet");

            // The localized flags element is optional; when it is absent, the existing
            // localizedIsTextSet is kept.
            var e2 = xelement.Element("localizedIsTextSet");
            if (e2 != null)
                localizedIsTextSet.ReadXElement(e2, context);

            fontStyle = xelement.HasAttribute("fontStyle") ? xelement.Attribute<FontStyle>("fontStyle") : default(FontStyle?);

        }

        public FeedbackTextBox(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("slidetype", slidetype);
            info.AddValue("istitle", istitle);
            // These keys must match the names tested in the entry-based SetObjectData.
            info.AddValue("textset", isTextSet);
          
          
            info.AddValue("localizedIsTextSet", localizedIsTextSet);
          
            info.AddValue("fontStyle", fontStyle);
        }


        // 2024-11-11 : No longe read anythign from project - as the 'Language' is always current - to minimise diferences between single and multi.
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {

            // The font style is read here rather than per entry, falling back to Regular when
            // absent.
            base.SetObjectData(info, context);
          
            this.fontStyle = info.TryGetValue<FontStyle?>("fontStyle", FontStyle.Regular);
            
        }
        
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            // The first matching handler consumes the entry; "fontStyle" is not handled here, so
            // it returns false and is left to the overload above.
            if (entry.GetBoolean(c, "textset", ref isTextSet))
                return true;
            if (entry.GetBoolean(c, "istitle", ref istitle))
                return true;

            object value;
            if ((value = entry.GetValue("slidetype")) != null)
            {
                slidetype = (FeedbackSlideType)value;
                return true;
            }
           
            if ((value = entry.GetValue("localizedIsTextSet")) != null)
            {
                localizedIsTextSet = (LocalizedBool)value;
                return true;
            }

           
            return false;
        }

        
    }



}
