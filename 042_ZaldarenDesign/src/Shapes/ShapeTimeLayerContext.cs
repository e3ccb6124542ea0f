using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;
using System;
using System.Linq;
using System.Runtime.Serialization;


namespace Zaldaren.Design.Shapes
{
	[Serializable]
    public class ShapeTimeLayerContext : TimeLayerContext
    {
		/// <summary>
		/// The shape that owns this context, or null when the context is used standalone.
		/// </summary>
		private IShape Shape => Time as Shape;

		/// <summary>
		/// A standalone context without a shape uses the current project instead.
		/// </summary>
		private IProject Project => Shape?.Project ?? ProjectProvider.Current;

		private ILanguage DisplayLanguage => Project?.Languages.DisplayLanguage;

        /// <summary>
        /// True when the value belongs to an object within the path of a language variant.
        /// This always operates on the Shape itself, as a language variant can only be
        /// created when the Shape is initialized.
        /// </summary>
        private bool IsVariant
        {
            get
            {
                var project = Project;
                // Language overrides apply only when a non-primary language is displayed in a
                // multi-language project, and only to leaf layers. A layer with children takes its
                // values from the group calculations instead.
                return project is not null
                    && project.IsMultiLanguageProject
                    && project.Languages.IsDisplayingPrimaryLanguage() is false
                    && HasChildren is false
                    && (Shape is null || Shape.IsInitialized);
            }
        }

        #region Start Time And Duration

        private LocalizedInt localizedStartTime;

        protected LocalizedInt LocalizedStartTime => localizedStartTime ?? (localizedStartTime = new LocalizedInt());

        /// <summary>
        /// Gets the start time of this time layer.
        /// </summary>
        public override int StartTime
        {
            get 
            {
                if (IsVariant is false)
                {
                    return base.StartTime;
                }

                // A variant does not always include an override for every value, e.g. only the title was
                // changed, meaning the start time can come from the primary language.
                return GetStartTimeForLanguage(DisplayLanguage);
            }
            set => base.StartTime = value;
        }

        /// <summary>
        /// Gets the start time of this time layer for the given <paramref name="language"/>.
        /// </summary>
        /// <param name="language">The language.</param>
        public override int GetStartTimeForLanguage(ILanguage language)
        {
            // Start times for children are done using the properties of a child layer directly inside a shape.
            if(HasChildren)
            {
                return GetGroupStartTimeForLanguage(language);
            }

            // Null or primary language always reads the stored base value; only translated
            // languages look up the override table.
            if (language is null || Project.Languages.IsPrimary(language))
            {
                return base.StartTime;
            }

            // Falls back to the primary start time when this language has no override.
            return LocalizedStartTime[language, base.StartTime];
        }

        protected override void SetStartTimeValue(int value)
        {
            if (IsVariant)
            {
                SetVariantValue(LocalizedStartTime, value, base.StartTime);
                return;
            }

            base.SetStartTimeValue(value);
        }

        private LocalizedInt localizedDuration;

        protected LocalizedInt LocalizedDuration => localizedDuration ?? (localizedDuration = new LocalizedInt());

        /// <summary>
        /// Gets/sets the duration of this the layer in milliseconds.
        /// </summary>
        public override int Duration
        {
            get 
            {
                if (IsVariant is false)
                {
                    return base.Duration;
                }

                // A variant does not always include an override for every value, e.g. only the title was
                // changed, meaning the duration can come from the primary language.
                return GetDurationForLanguage(DisplayLanguage);
            }
            set => base.Duration = value;
        }

        /// <summary>
        /// Gets the duration for a language.
        /// </summary>
        /// <param name="language">The language.</param>
        public override int GetDurationForLanguage(ILanguage language)
        {
            // Durations for children are done using the properties of a child layer directly inside a shape.
            if(HasChildren)
            {
                return GetGroupDurationForLanguage(language);
            }

            if (language is null || Project.Languages.IsPrimary(language))
            {
                return base.Duration;
            }

            // each language can have a specific default duration, e.g. narration audio length for that language.
            int defaultDuration = GetDefaultDurationForLanguage(language);

            return LocalizedDuration[language, defaultDuration];
        }

        /// <summary>
        /// Gets the default duration for a language.
        /// </summary>
        /// <param name="language">The language.</param>
        protected virtual int GetDefaultDurationForLanguage(ILanguage language) => base.Duration;

        protected override int GetDurationValue()
        {
            if (IsVariant is false)
            {
                return base.GetDurationValue();
            }

            return GetDurationForLanguage(DisplayLanguage);
        }

        protected override void SetDurationValue(int value)
        {
            if (IsVariant)
            {
                SetVariantValue(LocalizedDuration, value, base.Duration);
                return;
            }

            base.SetDurationValue(value);
        }

        protected override void SetDurationForLanguageValue(ILanguage language, int value)
        {
            // Writes an override only for translated languages. The comparison uses the primary
            // duration, so a value equal to it removes the override.
            if (language != null && Project.Languages.IsTranslated(language))
            {
                SetVariantValue(LocalizedDuration, value,
                    base.GetDurationForLanguage(null),
                    language);
                return;
            }

            base.SetDurationForLanguageValue(language, value);
        }

        #endregion

        #region Always Show

        private LocalizedBool localizedAlwaysShow;

        protected LocalizedBool LocalizedAlwaysShow => localizedAlwaysShow ?? (localizedAlwaysShow = new LocalizedBool());

        public override bool AlwaysShow
        {
            get 
            {
                if (IsVariant is false)
                {
                    return base.AlwaysShow;
                }

                // A variant does not always include an override for every value, e.g. only the title was
                // changed, meaning this can come from the primary language.
                return GetAlwaysShowForLanguage(DisplayLanguage);
            }
            set => base.AlwaysShow = value;
        }

        public override bool GetAlwaysShowForLanguage(ILanguage language)
        {
            if (HasChildren)
            {
                return GetGroupAlwaysShowForLanguage(language) == BoolState.True;
            }

            if (language is null || Project.Languages.IsPrimary(language))
            {
                return base.AlwaysShow;
            }

            return LocalizedAlwaysShow[language, base.AlwaysShow];
        }

        protected override void SetAlwaysShowValue(bool value)
        {
            if (IsVariant)
            {
                SetVariantValue(LocalizedAlwaysShow, value, base.AlwaysShow);
                return;
            }

            base.SetAlwaysShowValue(value);
        }

        #endregion

        #region Show Until End

        private LocalizedBool localizedShowUntilEnd;

        protected LocalizedBool LocalizedShowUntilEnd => localizedShowUntilEnd ?? (localizedShowUntilEnd = new LocalizedBool());

        public override bool ShowUntilEnd
        {
            get 
            {
                if (IsVariant is false)
                {
                    return base.ShowUntilEnd;
                }

                // A variant does not always include an override for every value, e.g. only the title was
                // changed, meaning this can come from the primary language.
                return GetShowUntilEndForLanguage(DisplayLanguage);
            }
            set => base.ShowUntilEnd = value;
        }

        public override bool GetShowUntilEndForLanguage(ILanguage language)
        {
            if (HasChildren)
            {
                return GetGroupShowUntilEndForLanguage(language) == BoolState.True;
            }

            if (language is null || Project.Languages.IsPrimary(language))
            {
                return base.ShowUntilEnd;
            }

            return LocalizedShowUntilEnd[language, base.ShowUntilEnd];
        }

        protected override void SetShowUntilEndValue(bool value)
        {
            if (IsVariant)
            {
                SetVariantValue(LocalizedShowUntilEnd, value, base.ShowUntilEnd);
                return;
            }

            base.SetShowUntilEndValue(value);
        }

        #endregion

        /// <summary>
        /// Sets a value held in a language variant. When the value matches the primary language the
        /// localized entry is deleted so the variant stays a true delta, which means a translated XML
        /// library does not need to contain a copy of the whole time layer context.
        /// </summary>
        private void SetVariantValue<T>(LocalizedProperty<T> property, T value, T primaryValue, ILanguage language = null)
        {
            language ??= DisplayLanguage;

            // Storing a value equal to the primary one clears the entry, so overrides exist only
            // where they differ.
            if (Equals(primaryValue, value))
            {
                property.Clear(language);
                return;
            }

            property[language] = value;
        }

        /// <summary>
        /// Removes any language variant value for the given language, restoring the primary value.
        /// </summary>
        public override void ResetToSourceForLanguage(ILanguage language)
        {
            LocalizedStartTime.Clear(language);

            // Duration and show flags are cleared only when the layer supports them; start time is
            // always cleared.
            if (CanResize)
            {
                LocalizedDuration.Clear(language);
            }

            if (CanShowAlways)
            {
                LocalizedAlwaysShow.Clear(language);
            }
            if (CanShowUntilEnd)
            {
                LocalizedShowUntilEnd.Clear(language);
            }
        }

        #region Constructor + Copy

        public ShapeTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts) { }
        public ShapeTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration) : base(contexts, startTime, duration) { }
        public ShapeTimeLayerContext() { }
        public ShapeTimeLayerContext(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {

        }

        protected ShapeTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public ShapeTimeLayerContext(ShapeTimeLayerContext other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            localizedStartTime = ObjectCloner.CloneMember(other.localizedStartTime, copyOptions);
            // When export settings change, durations from media of deleted languages are dropped
            // from the copy.
            localizedDuration = ObjectCloner.CloneMember(copyOptions.HasFlag(CopyOptions.ChangeProjectExportSettings) ?
                other.GetLocalizedDurationToWrite() : other.localizedDuration, copyOptions);
            localizedAlwaysShow = ObjectCloner.CloneMember(other.localizedAlwaysShow, copyOptions);
            localizedShowUntilEnd = ObjectCloner.CloneMember(other.localizedShowUntilEnd, copyOptions);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// True when a language variant duration that is still longer than the primary language's duration
        /// gets stale when the language is deleted. Media or audio narration linked to a specific language is
        /// represented by a varying duration per language, as represented by the SourceTime model - only those
        /// specific languages are effected - all other languages do not have a orphaned/stale media duration when
        /// the language is removed, e.g. all other language variants can still use the previous, primary duration on export.
        /// </summary>
        protected virtual bool IsDurationFromMedia => false;

        private LocalizedInt GetLocalizedDurationToWrite()
        {
            // Returns the original table, not a copy, when nothing has to be filtered.
            if (localizedDuration is null || localizedDuration.Values.Any(value => IsDurationFromDeletedLanguageMedia(value.Key)) is false)
            {
                return localizedDuration;
            }

            var localizedCopy = new LocalizedInt();
            foreach (var value in localizedDuration.Values.Where(value => IsDurationFromDeletedLanguageMedia(value.Key) is false))
            {
                localizedCopy[new Language(value.Key)] = value.Value;
            }
            return localizedCopy;
        }

        private bool IsDurationFromDeletedLanguageMedia(string languageName)
        {
            var languages = Project?.Languages;
            // Only media-driven durations count, and only for languages no longer in the project
            // that still have an asset on the shape.
            return IsDurationFromMedia
                && languages is not null
                && languages.GetLanguage(languageName) is null
                && Time is IShape shape
                && shape.HasAssetForLanguage(new Language(languageName));
        }

        /// <summary>
        /// True when a localized start time differs from the primary start time for a language that is not always shown.
        /// </summary>
        protected bool HasLocalizedStartTime
        {
            get
            {
                // Overrides for languages marked always-show are compared to themselves, so they
                // never count as differing.
                return localizedStartTime is not null && localizedStartTime.Values
                    .Select(value => new { Language = new Language(value.Key), value.Value })
                    .Any(v => v.Value != (GetAlwaysShowForLanguage(v.Language) ? v.Value : base.StartTime));
            }
        }

        /// <summary>
        /// True when the render context has localized properties so requires the Multi Language Timeline feature.
        /// </summary>
        protected virtual bool ShouldAddFeatureReference
        {
            get
            {
                if (HasChildren)
                {
                    return false;
                }

                if (HasLocalizedStartTime)
                {
                    return true;
                }

                if (localizedAlwaysShow?.Values.Any(value => value.Value != base.AlwaysShow) == true)
                {
                    return true;
                }

                if (localizedShowUntilEnd?.Values.Any(value => value.Value != base.ShowUntilEnd) == true)
                {
                    return true;
                }

                // Layers that cannot resize have no duration of their own to report.
                if (CanResize is false)
                {
                    return false;
                }

                // a localized duration only matters when the duration can actually be changed - it can not when
                // the layer is shown always or until the end
                if (localizedDuration is not null)
                {
                    // Duration overrides only count when the language is neither always-shown nor
                    // shown until the end.
                    if (localizedDuration.Values
                        .Select(value => new { Language = new Language(value.Key), value.Value })
                        .Any(v => v.Value != (GetAlwaysShowForLanguage(v.Language) || GetShowUntilEndForLanguage(v.Language) ? v.Value : base.Duration)))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override System.Xml.Linq.XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            if (writer.Language is not null)
            {
                // A writer for a non-primary language flattens the effective values into the
                // normal attributes instead of writing override elements. Attributes missing from
                // the base output stay absent.
                if(object.Equals(writer.Language, Project?.Languages.PrimaryLanguage) is false)
                {
                    // localize the relevant properties to the language of the writer
                    xelement.Attribute("start")?.SetValue(GetStartTimeForLanguage(writer.Language));
                    xelement.Attribute("dur")?.SetValue(GetDurationForLanguage(writer.Language));
                    xelement.Attribute("alwysShw")?.SetValue(GetAlwaysShowForLanguage(writer.Language));
                    xelement.Attribute("untilEnd")?.SetValue(GetShowUntilEndForLanguage(writer.Language));
                }
            }
            else
            {
                // add localized properties - each element has a localized sub-element.
                xelement.Add(localizedStartTime?.CreateXElement(writer, SerializationConstants.LocalizedStartTime));
                // XElement.Add ignores null, so absent tables write no sub-element.
                xelement.Add(GetLocalizedDurationToWrite()?.CreateXElement(writer, SerializationConstants.LocalizedDuration));
                xelement.Add(localizedAlwaysShow?.CreateXElement(writer, SerializationConstants.LocalizedAlwaysShow));
                xelement.Add(localizedShowUntilEnd?.CreateXElement(writer, SerializationConstants.LocalizedShowUntilEnd));

                // The feature reference is added only for the full multi-language form, not for
                // per-language output.
                if (ShouldAddFeatureReference)
                {
                    writer.AddFeatureReference(Zaldaren.Model.ManifestFeatures.MultiLanguageTimelineSupport.FeatureName);
                }
            }
            return xelement;
        }
        public override void ReadXElement(System.Xml.Linq.XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // Missing elements leave the existing tables untouched, and the lazy getters create
            // empty ones on demand.
            var localizedStartTimeElement = xelement.Element(SerializationConstants.LocalizedStartTime);
            if (localizedStartTimeElement != null)
            {
                localizedStartTime = new LocalizedInt(localizedStartTimeElement, context);
            }

            var localizedDurationElement = xelement.Element(SerializationConstants.LocalizedDuration);
            if (localizedDurationElement != null)
            {
                localizedDuration = new LocalizedInt(localizedDurationElement, context);
            }

            var localizedAlwaysShowElement = xelement.Element(SerializationConstants.LocalizedAlwaysShow);
            if (localizedAlwaysShowElement != null)
            {
                localizedAlwaysShow = new LocalizedBool(localizedAlwaysShowElement, context);
            }

            var localizedShowUntilEndElement = xelement.Element(SerializationConstants.LocalizedShowUntilEnd);
            if (localizedShowUntilEndElement != null)
            {
                localizedShowUntilEnd = new LocalizedBool(localizedShowUntilEndElement, context);
            }
        }

        private static class SerializationConstants
        {
            /// <summary>
            /// These names are shared by the XML elements and binary entries, so renaming them
            /// breaks reading of saved files.
            /// </summary>
            internal const string LocalizedStartTime = "localizedStartTime";
            internal const string LocalizedDuration = "localizedDuration";
            internal const string LocalizedAlwaysShow = "localizedAlwaysShow";
            internal const string LocalizedShowUntilEnd = "localizedShowUntilEnd";
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Null tables are stored as null and ignored on read by the type checks in
            // SetObjectData.
            info.AddValue(SerializationConstants.LocalizedStartTime, localizedStartTime);
            info.AddValue(SerializationConstants.LocalizedDuration, localizedDuration);
            info.AddValue(SerializationConstants.LocalizedAlwaysShow, localizedAlwaysShow);
            info.AddValue(SerializationConstants.LocalizedShowUntilEnd, localizedShowUntilEnd);
        }
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each entry is claimed by the first matching name and type; anything else goes to the
            // base class.
            if (Serialization.GetValue(entry, SerializationConstants.LocalizedStartTime) is LocalizedInt localizedStartTime)
            {
                this.localizedStartTime = localizedStartTime;
                return true;
            }
            if (Serialization.GetValue(entry, SerializationConstants.LocalizedDuration) is LocalizedInt localizedDuration)
            {
                this.localizedDuration = localizedDuration;
                return true;
            }
            if (Serialization.GetValue(entry, SerializationConstants.LocalizedAlwaysShow) is LocalizedBool localizedAlwaysShow)
            {
                this.localizedAlwaysShow = localizedAlwaysShow;
                return true;
            }
            if (Serialization.GetValue(entry, SerializationConstants.LocalizedShowUntilEnd) is LocalizedBool localizedShowUntilEnd)
            {
                this.localizedShowUntilEnd = localizedShowUntilEnd;
                return true;
            }

            return base.SetObjectData(entry, c, context);
        }

        #endregion

        public override Type LayerType => typeof(TimeLayer);
    }
}
