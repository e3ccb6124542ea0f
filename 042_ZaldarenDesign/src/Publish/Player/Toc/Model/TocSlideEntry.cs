/*
 * Table-of-contents entry that points to a slide by its Guid and stores no slide reference. Each
 * read of Slide searches the current project's scenes, so a deleted slide makes the entry invalid.
 * The name, hidden state and expanded state come from the slide when it is found and fall back to
 * the base TocEntry values when it is not. The publish names drop the first space-separated word
 * of the display name.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using Zaldaren.Collections;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

[Serializable]
public class TocSlideEntry : TocEntry, ITocSlideEntry
{
    #region Consts

    internal new const string LocalName = "tocSlideEntry";

    #endregion

    protected override XName XName => LocalName;

    #region Constructors

    public TocSlideEntry(ISlide slide, string name = null, LocalizedString localizedString = null)
        : base(name, localizedString)
    {
        // Only the Guid is kept; a null slide throws here.
        ReferenceGuid = slide.Guid;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TocSlideEntry"/> class.
    /// </summary>
    /// <param name="xelement">The xelement.</param>
    /// <param name="context">The context.</param>
    public TocSlideEntry(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public TocSlideEntry(TocSlideEntry other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    #endregion

    #region Serialization

    protected TocSlideEntry(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c,
        System.Runtime.Serialization.StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;
        return false;
    }

    #endregion

    public virtual ISlide Slide
    {
        get
        {
            ISlide slide = null;
            if (ProjectProvider.Current != null)
            {
                // A linear scan that runs on every access, so members that read Slide more than
                // once repeat the search; Id reads it once into a local for this reason.
                foreach (var scene in ProjectProvider.Current.Scenes)
                {
                    foreach (var s in scene.Slides)
                    {
                        if (s.Guid == ReferenceGuid)
                        {
                            slide = s;
                            // The first slide with a matching Guid wins; the outer break below
                            // stops the scene loop as well.
                            break;
                        }
                    }

                    if (slide != null)
                        break;
                }
            }

            return slide;
        }
    }

    /// <summary>
    /// The name counts as overridden only when the base stores a non-empty name; an empty string
    /// counts as no override.
    /// </summary>
    public override bool NameOverridden => !string.IsNullOrEmpty(base.Name);

    #region Overrides of TocEntry

    public override string Name
    {
        get
        {
            // Placeholder used when there is no override and the slide cannot be resolved; every
            // branch then passes through ConvertToSingleLine.
            var name = Zaldaren.Design.Properties.Resources.DeletedOrNotFound;
            if (!NameOverridden)
            {
                if (Slide is not null)
                    name = Slide.DisplayName;
            }
            else
            {
                name = base.Name;
            }

            return ConvertToSingleLine(name);
        }
        set => base.Name = value;
    }

    public override bool Hidden
    {
        get
        {
            // No setter exists here, so while the slide exists its HiddenInToc value always wins
            // over the base value.
            if (Slide is not null)
                return Slide.HiddenInToc;

            return base.Hidden;
        }
    }

    public override bool IsExpanded
    {
        get
        {
            if (Slide is not null)
                return Slide.IsExpanded;

            return base.IsExpanded;
        }
        set
        {
            // While the slide exists, writes go to the slide and the base value stays unchanged.
            if (Slide is not null)
            {
                Slide.IsExpanded = value;
                return;
            }

            base.IsExpanded = value;
        }
    }

    /// <summary>
    /// Unlike !NameOverridden, this also needs the slide to resolve, so the publish names fall back
    /// to Name for a missing slide.
    /// </summary>
    private bool UsingSlideName => string.IsNullOrEmpty(base.Name) && Slide is not null;

    public override string PublishName
    {
        get
        {
            if (UsingSlideName)
                return Slide.Name;

            // Example: the Name "3 Intro slide" splits into three parts; "3" is dropped and "Intro
            // slide" is returned. A one-word Name is returned as it is. The first word is dropped
            // whatever it contains.
            var nameParts = Name.Split(' ');
            if (nameParts.Length > 1)
            {
                var startNumber = nameParts[0];
                var name = Name.Substring(startNumber.Length + 1);
                return name;
            }

            return Name;
        }
    }

    public override string PublishNameForLanguage(ILanguage language)
    {
        if (UsingSlideName)
            return Slide.GetNameForLanguage(language);

        // A localized name is used only when the base allows it; the same first-word stripping
        // follows.
        var name = CanLocalizeName ? GetNameForLanguage(language) : Name;
        var nameParts = name.Split(' ');
        if (nameParts.Length > 1)
        {
            var startNumber = nameParts[0];
            var name2 = name.Substring(startNumber.Length + 1);
            return name2;
        }

        return name;
    }

    public override string Id
    {
        get
        {
            var slide = Slide;
            // A resolved slide gives its key within the project; otherwise a key is built from the
            // stored Guid alone.
            if (slide is not null)
                return ((ICollectionItem)slide).GetAbsoluteKey(slide.Project);

            return CommonUtils.GetUniqueKey(ReferenceGuid);
        }
    }

    public override bool MatchesEntry(ITocEntry entry)
    {
        // Matching compares Guids only, so an entry of any type that points to the same slide
        // matches.
        return entry.ReferenceGuid == ReferenceGuid;
    }

    public override bool IsValid => Slide is not null;

    public override string ToString()
    {
        return
            $"\"tocSlideEntry\": {{ \"name\": \"{Name}\", \"hidden\": \"{Hidden}\", \"usingSlideName\": \"{UsingSlideName}\", \"entries\": {Entries} }}";
    }

    #endregion
}
