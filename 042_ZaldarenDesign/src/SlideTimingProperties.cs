/*
 * Gives a slide's total duration a separate value for each non-primary language on top of the base
 * timing properties, while the primary language keeps the base value. Reads and writes of
 * TotalDuration are routed by whether the project is showing a non-primary language. The
 * per-language values live in one lazily created LocalizedInt, which is shared by the accessors,
 * recalculation, copying and both XML and binary serialization. Recalculation derives a language's
 * duration from its children's time layer contexts and stores it through
 * SetTotalDurationForLanguage. The per-language values are written only when the writer has no
 * language, and writing flags a manifest feature when a stored value exceeds the derived timing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Translation;

using Zaldaren.Design.Localization.Properties;
namespace Zaldaren.Design;

[Serializable]
internal class SlideTimingProperties : TimeManagerTimingProperties
{
    private LocalizedInt localizedTotalDuration;

    private IProject Project => ProjectProvider.Current;

    private Zaldaren.Translation.ILanguage DisplayLanguage => Project?.Languages.DisplayLanguage;

    /// <summary>
    /// True only for a multi-language project currently displaying a non-primary language; a null
    /// project gives false.
    /// </summary>
    private bool IsVariant => Project is { IsMultiLanguageProject: true } &&
                              !Project.Languages.IsDisplayingPrimaryLanguage();

    /// <summary>
    /// Created on first access, so callers going through this property never see null, while the
    /// raw field can stay null until then.
    /// </summary>
    protected LocalizedInt LocalizedTotalDuration => localizedTotalDuration ??= new();

    public override int TotalDuration
    {
        get => !IsVariant ? base.TotalDuration : GetTotalDurationForLanguage(DisplayLanguage);
        set
        {
            if (IsVariant)
            {
                // Stores the value against the display language, and passes the primary duration
                // so that SetVariantValue can tell when the two match.
                SetVariantValue(LocalizedTotalDuration, value, base.TotalDuration);
            }
            else
            {
                base.TotalDuration = value;
            }
        }
    }

    public override int GetTotalDurationForLanguage(Zaldaren.Translation.ILanguage language)
    {
        // A null language means the primary value; otherwise the localized table is indexed with
        // the language together with the primary duration.
        return language == null ? base.TotalDuration : LocalizedTotalDuration[language, base.TotalDuration];
    }

    public override void SetTotalDurationForLanguage(Zaldaren.Translation.ILanguage language, int value)
    {
        // Unlike the TotalDuration setter, a non-primary value is stored here even when it equals
        // the primary duration.
        if (language == null || Project.Languages.IsPrimary(language))
        {
            base.SetTotalDurationForLanguage(language, value);
        }
        else
        {
            LocalizedTotalDuration[language] = value;
        }
    }

    public override void ResetTimingToSourceForLanguage(Zaldaren.Translation.ILanguage language)
    {
        base.ResetTimingToSourceForLanguage(language);
        // After the base reset, this language's stored duration is dropped as well.
        LocalizedTotalDuration.Clear(language);
    }

    private void SetVariantValue<T>(LocalizedProperty<T> property, T value, T primaryValue)
    {
        // A value equal to the primary one clears the display language's entry instead of storing
        // a copy; for example, primary 5000 with a new value of 5000 leaves no entry for that
        // language.
        if (Equals(primaryValue, value))
        {
            property.Clear(DisplayLanguage);
        }
        else
        {
            property[Project.Languages.DisplayLanguage] = value;
        }
    }

    public SlideTimingProperties()
        : base() {}

    public SlideTimingProperties(XElement xelement, IXContext context)
        : base(xelement, context) {}

    public SlideTimingProperties(SlideTimingProperties other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // The localized durations are cloned with the same copy options rather than shared with
        // the source object.
        localizedTotalDuration = ObjectCloner.CloneMember(other.localizedTotalDuration, copyOptions);
    }


#region Duration/Timing Related Methods

    /// <summary>
    /// Without an ITimeManager item, this returns the language's current duration unchanged.
    /// </summary>
    private int CalculateTimingForLanguage(Zaldaren.Translation.ILanguage language, ITimeManagerCollectionItem item)
    {
        var newTimingInMilliseconds = GetTotalDurationForLanguage(language);
        if (item is ITimeManager itemTimeManager)
        {
            IList<ITime> allchildren = TimeManagerCollectionItem.GetChildrenForITimeManager(itemTimeManager, true, false, true);

            // The derived timing starts from the primary duration, not from the language's own
            // value, so the result is never below the primary duration.
            newTimingInMilliseconds = GetTotalDurationForLanguage(null);
            // For each child context that is not always shown, a show-until-end context
            // contributes its start time and any other context its end time, and the largest of
            // these and the starting value wins. For example, primary 4000, one context ending at
            // 6000 and one show-until-end context starting at 7000 give 7000.
            newTimingInMilliseconds = allchildren.Where(child => child.HasTimeLayerContext).Aggregate(newTimingInMilliseconds, (current, child) => child.TimeLayerContexts
                .Where(context => !context.GetAlwaysShowForLanguage(language))
                .Select(context => context.GetShowUntilEndForLanguage(language) ? context.GetStartTimeForLanguage(language) : context.GetEndTimeForLanguage(language))
                .Prepend(current).Max());
        }

        return newTimingInMilliseconds;
    }

    public override void RecalculateTimingForLanguage(Zaldaren.Translation.ILanguage language, ITimeManagerCollectionItem item)
    {
        var newTimingInMilliseconds = CalculateTimingForLanguage(language, item);
        SetTotalDurationForLanguage(language, newTimingInMilliseconds);
    }

    private bool ShouldSerializeLocalizedTotalDuration(IXWriter writer)
    {
        // Localized values are written only by a writer without a language, and only when at least
        // one is stored.
        return writer.Language == null && (LocalizedTotalDuration?.Values.Any() ?? false);
    }

#endregion

    public override XElement CreateXElement(ITimeManagerCollectionItem item, IXWriter writer, XName name)
    {
        if (ShouldSerializeLocalizedTotalDuration(writer))
        {
            // Flags the multi-language timeline feature when some language's stored duration is
            // longer than what its children would give, comparing against a Language built from
            // each key.
            if (LocalizedTotalDuration.Values.Any(value =>
                    value.Value > CalculateTimingForLanguage(new Language(value.Key), item)))
            {
                ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.MultiLanguageTimelineSupport.FeatureName);
            }
        }

        return base.CreateXElement(item, writer, name);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);

        // If we are writing a blank string (which means the primary language)
        // then serialize the values
        // dont serialize otherwise as it will do the merging during CreateXelement
        if (ShouldSerializeLocalizedTotalDuration(writer))
        {
            xelement.Add(localizedTotalDuration.CreateXElement(writer, SerializationConstants.LocalizedTotalDuration));
        }
        
        return xelement;
    }


    protected override ITimelineCuePoints CreateTimelineCuePoints()
    {
        return new SlideTimelineCuePoints();
    }

    protected override ITimelineCuePoints CreateTimelineCuePoints(XElement element, IXContext context)
    {
        return new SlideTimelineCuePoints(element, context);
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        XElement e;
        // When the element is absent, the field is left as it was.
        if ((e = xelement.Element(SerializationConstants.LocalizedTotalDuration)) != null)
        {
            localizedTotalDuration = new LocalizedInt(e, context);
        }
    }


    private static class SerializationConstants
    {
        /// <summary>
        /// One name is shared by the XML child element and the binary serialization entry.
        /// </summary>
        internal const string LocalizedTotalDuration = "localizedTotalDuration";
    }

#region Serialization

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The field is written as it stands, without forcing creation of an empty table.
        info.AddValue(SerializationConstants.LocalizedTotalDuration, localizedTotalDuration);
    }

    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)

    {
        // Entries the base class handles are not checked against the localized duration.
        if (base.SetObjectData(entry, c, context)) return true;
        object value;
        if ((value = entry.GetValue(SerializationConstants.LocalizedTotalDuration)) != null)
        {
            localizedTotalDuration = (LocalizedInt)value;
            return true;
        }
        
        return false;
    }  
    
    private SlideTimingProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#endregion
}
