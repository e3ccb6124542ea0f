/*
 * Timeline cue point whose Time and PaintTime can differ per language. When a multi-language
 * project is displaying a non-primary language, the getters and setters route through per-language
 * LocalizedInt tables keyed by the display language. Otherwise they use the base values directly.
 * Both tables are created lazily and are cloned by the copy constructor. XML output holds only the
 * time table, and on reading both tables are rebuilt from that one element. Binary serialization
 * carries the two tables under separate names.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Design.Localization.Properties;
using TimelineCuePoint = Zaldaren.Timeline.Model.TimelineCuePoint;

// ReSharper disable CheckNamespace

namespace Zaldaren.Design;

[Serializable]
internal sealed class SlideTimelineCuePoint : TimelineCuePoint
{
    /// <summary>
    /// Keys matched in SetObjectData; GetObjectData writes the same two names as string literals.
    /// </summary>
    private static class SerializationConstants
    {
        public const string LocalizedTime = "localizedTime";
        public const string LocalizedPaintTime = "localizedPaintTime";
    }
    
    #region localizedTime

    private LocalizedInt localizedTime;
    private LocalizedInt localizedPaintTime;

    public SlideTimelineCuePoint(int time, int id, string name) : base(time, id, name)
    {
    }

    public SlideTimelineCuePoint(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public SlideTimelineCuePoint(SlideTimelineCuePoint other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        localizedTime = ObjectCloner.CloneMember(other.localizedTime, copyOptions);
        localizedPaintTime = ObjectCloner.CloneMember(other.localizedPaintTime, copyOptions);
    }

    private SlideTimelineCuePoint(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
    
    #region Time

    /// <summary>
    /// Read only after IsVariant has confirmed that a current project exists.
    /// </summary>
    private static ILanguage DisplayLanguage => ProjectProvider.Current.Languages.DisplayLanguage;

    /// <summary>
    /// True only for a current multi-language project that is not displaying its primary language.
    /// This single check decides whether Time and PaintTime use the localized tables or the base
    /// values.
    /// </summary>
    private static bool IsVariant
    {
        get
        {
            var project = ProjectProvider.Current;
            return (project != null && project.IsMultiLanguageProject && !ProjectProvider.Current.Languages.IsDisplayingPrimaryLanguage());
        }
    }

    public override int Time
    {
        get
        {
            if (!IsVariant)
                return base.Time;
            return GetTimeForLanguage(DisplayLanguage);
        }
        set
        {
            if (IsVariant)
            {
                SetTimeForLanguage(DisplayLanguage, value);
                return;
            }
            base.Time = value;
        }
    }

    /// <summary>
    /// Created on first access, so even a read through GetTimeForLanguage with a non-null language
    /// allocates an empty table.
    /// </summary>
    private LocalizedInt LocalizedTime => localizedTime ??= new LocalizedInt();

    public override int GetTimeForLanguage(ILanguage language)
    {
        if (language == null)
            return base.Time;
        // The language lookup also receives the current base time; a null language bypasses the
        // table entirely.
        return LocalizedTime[language, base.Time];
    }

    public void SetTimeForLanguage(ILanguage language, int value)
    {
        // With a null language the base time is set, and the indexer is still called with null as
        // well.
        if (language == null)
            base.Time = value;
        LocalizedTime[language] = value;
    }

    /// <summary>
    /// Clears this language's entries in both tables only if the tables already exist, without
    /// creating them; the base values are untouched.
    /// </summary>
    public override void ResetTimeForLanguage(ILanguage language)
    {
        localizedTime?.Clear(language);
        localizedPaintTime?.Clear(language);
    }

    #endregion
    
    #region Paint Time

    public override int PaintTime
    {
        get
        {
            if (!IsVariant)
                return base.PaintTime;
            return GetPaintTimeForLanguage(DisplayLanguage);
        }
        set
        {
            if (IsVariant)
            {
                SetPaintTimeForLanguage(DisplayLanguage, value);
                return;
            }
            base.PaintTime = value;
        }
    }

    /// <summary>
    /// Follows the same pattern as the time table: created lazily, and a null language reads or
    /// writes the base paint time.
    /// </summary>
    private LocalizedInt LocalizedPaintTime => localizedPaintTime ??= new LocalizedInt();

    public int GetPaintTimeForLanguage(ILanguage language)
    {
        if (language == null)
            return base.PaintTime;
        return LocalizedPaintTime[language, base.PaintTime];
    }

    public void SetPaintTimeForLanguage(ILanguage language, int value)
    {
        if (language == null)
            base.PaintTime = value;
        LocalizedPaintTime[language] = value;
    }

    #endregion
    
    #region Serialization

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        // The time table is written only if some entry differs from the base time; for example,
        // entries all equal to 500 with a base time of 500 add nothing. Writing it also records
        // the multi-language timeline feature reference.
        if (localizedTime != null && localizedTime.Values.Any(value => value.Value != base.Time))
        {
            element.Add(localizedTime.CreateXElement(writer, "localizedTime"));
            writer.AddFeatureReference(ManifestFeatures.MultiLanguageTimelineSupport.FeatureName);
        }
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        var localizedTimeElement = xelement.Element("localizedTime");
        // Both tables are rebuilt from the single localizedTime element, because CreateXElement
        // writes no separate paint-time element. Without that element, the existing tables stay as
        // they are.
        if (localizedTimeElement != null)
        {
            localizedTime = new LocalizedInt(localizedTimeElement, context);
            localizedPaintTime = new LocalizedInt(localizedTimeElement, context);
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // A table that was never created is written as a null value.
        info.AddValue("localizedTime", localizedTime);
        info.AddValue("localizedPaintTime", localizedPaintTime);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Entries claimed by the base class stop here. Otherwise the two localized keys are tried
        // in turn, and false reports that neither matched.
        if (base.SetObjectData(entry, c, context))
            return true;

        object value;
        if ((value = entry.GetValue(SerializationConstants.LocalizedTime)) != null)
        {
            localizedTime = (LocalizedInt)value;
            return true;
        }
        if ((value = entry.GetValue(SerializationConstants.LocalizedPaintTime)) != null)
        {
            localizedPaintTime = (LocalizedInt)value;
            return true;
        }
        return false;
    }
    
    #endregion
}
