/*
 * Holds a paragraph's timing (start time, duration, always-show and show-until-end) and lets a
 * translated variant either inherit each value from the paragraph at the same index in the
 * primary-language collection or keep its own. Four flags record which values the variant
 * overrides. Each getter returns the stored value only when its flag is set and the language is
 * non-primary, and otherwise returns the primary paragraph's value. The flags are set by setters
 * while a variant is displayed, by comparison against a primary paragraph, or all at once, and a
 * reset clears them. They travel with the context through XML, binary serialization and copying.
 */
using System;
using Zaldaren.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Collections;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using System.Linq;

namespace Zaldaren.Design.Shapes
{
    [Serializable]
    public sealed class ParagraphTimeLayerContext : TimeLayerContext
    {
        /// <summary>
        /// Per-field override flags. True means the variant's own stored value wins over the
        /// primary paragraph's for non-primary languages.
        /// </summary>
        private bool startTimeCustomized;
        private bool durationCustomized;
        private bool alwaysShowCustomized;
        private bool showUntilEndCustomized;

        /// <summary>
        /// Entry names for binary serialization; the XML methods write the same strings as
        /// literals.
        /// </summary>
        private static class SerializationConstants
        {
            public const string StartTimeCustomized = "tmStartCustom";
            public const string DurationCustomized = "tmDurCustom";
            public const string AlwaysShowCustomized = "tmAlwaysCustom";
            public const string ShowUntilEndCustomized = "tmUntilEndCustom";
        }

        /// <summary>
        /// Element name used for this context in XML.
        /// </summary>
        protected override XName XName => "paraTmCtx";

        public override Type LayerType => typeof(ParagraphTimeLayer);

        /// <summary>
        /// Gets the paragraph this context belongs to.
        /// </summary>
        private IParagraphShape Paragraph => Time as IParagraphShape;

        /// <summary>
        /// Gets the source (primary) paragraphs for this paragraph's text box.
        /// </summary>
        private IParagraphs SourceParagraphs => Paragraph?.TextBox?.GetParagraphsForLanguage(null);

        /// <summary>
        /// Gets the project this context belongs to.
        /// </summary>
        private IProject Project => Paragraph?.TextBox?.Project ?? ProjectProvider.Current;

        /// <summary>
        /// Gets the language currently being displayed in the editor.
        /// </summary>
        private Zaldaren.Translation.ILanguage DisplayLanguage => Project?.Languages.DisplayLanguage;

        /// <summary>
        /// Gets a value indicating whether the paragraph is a variant of its primary counterpart.
        /// </summary>
        private bool IsVariant
        {
            get
            {
                // Only a multi-language project showing a non-primary language can have variants,
                // and a paragraph with a negative index is treated as non-variant.
                if (Project != null && Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
                {
                    var paragraph = Paragraph;
                    if (paragraph != null && paragraph.Index >= 0)
                    {
                        // Reference comparison: the paragraph is a variant when its owning
                        // collection is not the text box's primary collection.
                        return paragraph.Paragraphs != SourceParagraphs;
                    }
                }
                return false;
            }
        }

        public override int StartTime
        {
            // While a variant is displayed, reads resolve through the display language so
            // inherited values show; otherwise the stored value is returned directly.
            get => IsVariant ? GetStartTimeForLanguage(DisplayLanguage) : base.StartTime;
            set => base.StartTime = value;
        }

        public override int GetStartTimeForLanguage(Zaldaren.Translation.ILanguage language)
        {
            // Example: if the flag is false, or the language is null or primary, the inherited
            // path is taken; if the flag is true and the language is non-primary, this paragraph's
            // own stored start time is returned.
            if (IsCustomizedForLanguage(language, startTimeCustomized))
            {
                return base.StartTime;
            }
            // When no matching primary paragraph exists, the stored value is the fallback.
            return TryGetInheritedParagraph(out var inherited) ? inherited.StartTime : base.StartTime;
        }

        protected override void SetStartTimeValue(int value)
        {
            // Editing while a variant is displayed marks the start time as overridden; edits made
            // while the primary is shown leave the flag unchanged.
            if (IsVariant)
            {
                startTimeCustomized = true;
            }
            base.SetStartTimeValue(value);
        }

        public override int Duration
        {
            get => IsVariant ? GetDurationForLanguage(DisplayLanguage) : base.Duration;
            set => base.Duration = value;
        }

        public override int GetDurationForLanguage(Zaldaren.Translation.ILanguage language)
        {
            if (IsCustomizedForLanguage(language, durationCustomized))
            {
                return base.Duration;
            }
            return TryGetInheritedParagraph(out var inherited) ? inherited.Duration : base.Duration;
        }

        /// <summary>
        /// When a variant is displayed, duration value lookups follow the same inherit-or-own rule
        /// as the Duration property.
        /// </summary>
        protected override int GetDurationValue()
        {
            if (!IsVariant)
            {
                return base.GetDurationValue();
            }

            return GetDurationForLanguage(DisplayLanguage);
        }

        protected override void SetDurationValue(int value)
        {
            if (IsVariant)
            {
                durationCustomized = true;
            }
            base.SetDurationValue(value);
        }

        public override bool AlwaysShow
        {
            get => IsVariant ? GetAlwaysShowForLanguage(DisplayLanguage) : base.AlwaysShow;
            set => base.AlwaysShow = value;
        }

        public override bool GetAlwaysShowForLanguage(Zaldaren.Translation.ILanguage language)
        {
            if (IsCustomizedForLanguage(language, alwaysShowCustomized))
            {
                return base.AlwaysShow;
            }
            return TryGetInheritedParagraph(out var inherited) ? inherited.AlwaysShow : base.AlwaysShow;
        }

        protected override void SetAlwaysShowValue(bool value)
        {
            if (IsVariant)
            {
                alwaysShowCustomized = true;
            }
            base.SetAlwaysShowValue(value);
        }

        public override bool ShowUntilEnd
        {
            get => IsVariant ? GetShowUntilEndForLanguage(DisplayLanguage) : base.ShowUntilEnd;
            set => base.ShowUntilEnd = value;
        }

        public override bool GetShowUntilEndForLanguage(Zaldaren.Translation.ILanguage language)
        {
            if (IsCustomizedForLanguage(language, showUntilEndCustomized))
            {
                return base.ShowUntilEnd;
            }
            return TryGetInheritedParagraph(out var inherited) ? inherited.ShowUntilEnd : base.ShowUntilEnd;
        }

        protected override void SetShowUntilEndValue(bool value)
        {
            if (IsVariant)
            {
                showUntilEndCustomized = true;
            }
            base.SetShowUntilEndValue(value);
        }

        /// <summary>
        /// Clears all four flags so every getter goes back to the primary paragraph's values. The
        /// flags are single fields shared by all non-primary languages, so the reset affects each
        /// of them.
        /// </summary>
        public override void ResetToSourceForLanguage(Zaldaren.Translation.ILanguage language)
        {
            startTimeCustomized = false;
            durationCustomized = false;
            alwaysShowCustomized = false;
            showUntilEndCustomized = false;
        }

        private bool IsCustomizedForLanguage(Zaldaren.Translation.ILanguage language, bool customized)
        {
            // The flag takes effect only for a non-null, non-primary language, so asking for the
            // primary language always takes the inherited path.
            return customized && language != null && !Project.Languages.IsPrimary(language);
        }

        /// <summary>
        /// Gets the inherited paragraph for this variant paragraph.
        /// </summary>
        private bool TryGetInheritedParagraph(out IParagraphShape inherited)
        {
            inherited = null;

            var paragraph = Paragraph;
            if (paragraph == null)
            {
                return false;
            }

            var sourceParagraphs = SourceParagraphs;
            if (sourceParagraphs == null)
            {
                return false;
            }

            // Paragraphs are matched by position, so a match is trusted only when both collections
            // have the same count. Example: variant index 2 in a 4-paragraph collection with a
            // 4-paragraph source returns source[2]; if the source has 5 paragraphs, nothing is
            // inherited and callers use their stored value.
            var source = sourceParagraphs.AsReadOnly();
            int index = paragraph.Index;

            if (source.Count != paragraph.Paragraphs.Count || index < 0 || index >= source.Count)
            {
                return false;
            }

            inherited = source[index];
            return true;
        }

        private bool CanCompareStoredDuration(IParagraphShape primary)
        {
            // Duration is computed (not stored) whenever this layer or the primary paragraph
            // resolves it from another layer, so persisted values can only be compared when both
            // resolve it from their own StartTime/Duration.
            return !base.ShowUntilEnd
                && !base.AlwaysShow
                && !primary.ShowUntilEnd
                && !primary.AlwaysShow;
        }

        /// <summary>
        /// Gets a value indicating whether this paragraph's stored timing matches the primary's.
        /// </summary>
        /// <remarks>
        /// Display-time overrides are marked from comparable storage, which survives save/reload,
        /// instead of inheritance so that normalized timing and legacy document diagnostics do not
        /// reappear as language overrides.
        /// </remarks>
        internal bool StoredTimingMatches(IParagraphShape primary)
        {
            // Start times are always compared on their stored values.
            if (base.StartTime != primary.StartTime)
            {
                return false;
            }

            // When the duration is computed on either side, equality rests on the two display
            // flags instead. Example: both sides with AlwaysShow true and ShowUntilEnd false match
            // even if their stored durations differ.
            if (CanCompareStoredDuration(primary))
            {
                return base.Duration == primary.Duration;
            }

            return base.ShowUntilEnd == primary.ShowUntilEnd
                && base.AlwaysShow == primary.AlwaysShow;
        }

        /// <summary>
        /// Flags display-time overrides from stored timing equality with the primary.
        /// </summary>
        internal void MarkOverridesAgainst(IParagraphShape primary)
        {
            // Each flag becomes true only where the stored value differs. Example: a stored start
            // of 500 against a primary start of 0 marks the start time, while equal display flags
            // stay unmarked.
            startTimeCustomized = base.StartTime != primary.StartTime;
            alwaysShowCustomized = base.AlwaysShow != primary.AlwaysShow;
            showUntilEndCustomized = base.ShowUntilEnd != primary.ShowUntilEnd;
            // Duration is marked only when both sides store it, so a computed duration never
            // counts as an override.
            durationCustomized = CanCompareStoredDuration(primary) && base.Duration != primary.Duration;
        }

        /// <summary>
        /// Marks every timing field as overridden so that the stored variant timing is kept.
        /// </summary>
        internal void MarkAllOverridden()
        {
            startTimeCustomized = true;
            durationCustomized = true;
            alwaysShowCustomized = true;
            showUntilEndCustomized = true;
        }

        /// <summary>
        /// True when at least one timing field keeps its own value.
        /// </summary>
        internal bool HasAnyOverride =>
            startTimeCustomized || durationCustomized || alwaysShowCustomized || showUntilEndCustomized;

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement element = base.CreateXElement(writer);

            // For a non-primary target language, the attributes the base already wrote are
            // replaced by the values resolved for that language. Because of the null-conditional,
            // attributes the base omitted are not added.
            if (writer.Language != null)
            {
                if (!Equals(writer.Language, Project?.Languages.PrimaryLanguage))
                {
                    element.Attribute("start")?.SetValue(GetStartTimeForLanguage(writer.Language));
                    element.Attribute("dur")?.SetValue(GetDurationForLanguage(writer.Language));
                    element.Attribute("alwysShw")?.SetValue(GetAlwaysShowForLanguage(writer.Language));
                    element.Attribute("untilEnd")?.SetValue(GetShowUntilEndForLanguage(writer.Language));
                }
            }

            // Flags are written for every language, so a reload restores which fields are
            // overridden.
            element.SetAttributeValue("tmStartCustom", startTimeCustomized);
            element.SetAttributeValue("tmDurCustom", durationCustomized);
            element.SetAttributeValue("tmAlwaysCustom", alwaysShowCustomized);
            element.SetAttributeValue("tmUntilEndCustom", showUntilEndCustomized);
            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // An absent attribute casts to null and reads as false, so documents without these
            // attributes load with no overrides.
            startTimeCustomized = (bool?)xelement.Attribute("tmStartCustom") ?? false;
            durationCustomized = (bool?)xelement.Attribute("tmDurCustom") ?? false;
            alwaysShowCustomized = (bool?)xelement.Attribute("tmAlwaysCustom") ?? false;
            showUntilEndCustomized = (bool?)xelement.Attribute("tmUntilEndCustom") ?? false;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Entry names match those read in SetObjectData through SerializationConstants.
            base.GetObjectData(info, context);
            info.AddValue("tmStartCustom", startTimeCustomized);
            info.AddValue("tmDurCustom", durationCustomized);
            info.AddValue("tmAlwaysCustom", alwaysShowCustomized);
            info.AddValue("tmUntilEndCustom", showUntilEndCustomized);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Handling stops at the first helper that reports true; any entry that none of them
            // report goes to the base class.
            if (Serialization.GetBoolean(entry, c, SerializationConstants.StartTimeCustomized, ref startTimeCustomized)) return true;
            if (Serialization.GetBoolean(entry, c, SerializationConstants.DurationCustomized, ref durationCustomized)) return true;
            if (Serialization.GetBoolean(entry, c, SerializationConstants.AlwaysShowCustomized, ref alwaysShowCustomized)) return true;
            if (Serialization.GetBoolean(entry, c, SerializationConstants.ShowUntilEndCustomized, ref showUntilEndCustomized)) return true;
            return base.SetObjectData(entry, c, context);
        }

        public ParagraphTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts) { }

        /// <summary>
        /// Copies carry the override flags, so a copied variant keeps track of which fields it
        /// owns.
        /// </summary>
        public ParagraphTimeLayerContext(ParagraphTimeLayerContext other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            startTimeCustomized = other.startTimeCustomized;
            durationCustomized = other.durationCustomized;
            alwaysShowCustomized = other.alwaysShowCustomized;
            showUntilEndCustomized = other.showUntilEndCustomized;
        }

        public ParagraphTimeLayerContext(XElement xelement, IXContext context) : base(xelement, context) { }

        private ParagraphTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
