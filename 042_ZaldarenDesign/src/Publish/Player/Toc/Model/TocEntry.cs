using System.Linq;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Player;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

/// <summary>
/// Base table-of-contents node. Identity for duplicate checks comes from MatchesEntry.
/// CorrelationGuid identifies the entry itself, while ReferenceGuid points to the slide or scene it
/// stands for.
/// </summary>
[Serializable]
public class TocEntry
    : HistoryCollectionItem, ITocEntry
{
    internal const string LocalName = "tocEntry";
    private ITableOfContents toc;
    private bool isExpanded = true;
    private ITocEntries entries;
    private Guid correlationGuid;
    private Guid referenceGuid;
    private string name;
    private LocalizedString localizedNameString;

    protected override XName XName => LocalName;

    public TocEntry()
    {
        correlationGuid = Guid.NewGuid();
        Entries = new TocEntries();
    }

    /// <summary>
    /// create a new TocEntry
    /// </summary>
    public TocEntry(string name, LocalizedString localizedNameString)
    {
        this.name = name;
        correlationGuid = Guid.NewGuid();
        Entries = new TocEntries();
        this.localizedNameString = localizedNameString;
    }

    /// <summary>
    /// deserialization ctor
    /// </summary>
    public TocEntry(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// copy constructor
    /// </summary>
    public TocEntry(TocEntry other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        name = other.name;
        referenceGuid = other.referenceGuid;
        correlationGuid = other.correlationGuid;
        isExpanded = other.isExpanded;

        localizedNameString = ObjectCloner.CloneMember(other.localizedNameString, copyOptions);
        entries = ObjectCloner.CloneMember(other.entries, copyOptions);
    }

    #region ITocEntry Members

    public bool CanLocalizeName => true;

    public virtual bool NameOverridden => false;

    /// <summary>
    /// Changing the owner takes the entry out of the previous list and adds it to the new one,
    /// unless the new list already holds this entry or one that matches it.
    /// </summary>
    public override IThreadSafeList Owner
    {
        get => owner;
        set
        {
            if (owner != value)
            {
                // The previous list is captured before owner is reassigned, so the old list can
                // still be found and the entry removed from it.
                var previousList = (IList)owner;
                owner = value;

                previousList?.Remove(this);

                if (owner != null && !ThisIsContained(owner))
                {
                    ((IList)owner).Add(this);
                }
            }
        }
    }

    private bool ThisIsContained(IThreadSafeList list)
    {
        // if any all ITocEntries Match
        if (list.Cast<object>().Select(item => item as ITocEntry)
            .Any(tocItem => tocItem != null && MatchesEntry(tocItem)))
            return true;

        return ((IList)list).Contains(this);
    }

    /// <summary>
    /// By default this is plain Equals; subclasses may widen it. Duplicate checks, RemoveEntry and
    /// Owner all depend on it.
    /// </summary>
    public virtual bool MatchesEntry(ITocEntry entry)
    {
        return this.Equals(entry);
    }

    public ITableOfContents TableOfContents
    {
        get => toc;
        set
        {
            toc = value;
            if (Entries.Count > 0)
            {
                foreach (var entry in Entries)
                {
                    entry.TableOfContents = toc;
                }
            }
        }
    }

    public virtual bool IsExpanded
    {
        get => isExpanded;
        set => isExpanded = value;
    }

    public ITocEntries Entries
    {
        get => entries;
        set => entries = value;
    }

    public Guid CorrelationGuid
    {
        get
        {
            if (correlationGuid == Guid.Empty)
            {
                //correlation guid wasn't being set properly for proxy clones, so do it here to avoid further problems
                correlationGuid = Guid.NewGuid();
            }
            return correlationGuid;
        }
        set => correlationGuid = value;
    }

    public Guid ReferenceGuid
    {
        get => referenceGuid;
        set => referenceGuid = value;
    }

    public virtual string Name
    {
        get
        {
            if (CanLocalizeName)
            {
                // The display-language text is used, falling back to the base name, and flattened
                // to one line.
                return ConvertToSingleLine(LocalizedNameString[ProjectProvider.Current.Languages, name] ?? string.Empty);
            }
            else
            {
                string defaultVal = name ?? string.Empty;
                return ConvertToSingleLine(defaultVal);
            }
        }
        set
        {
            // When a non-primary language is being displayed, only that language's text changes,
            // and null clears it. The base name is changed only in the primary language.
            if (CanLocalizeName && !ProjectProvider.Current.Languages.IsDisplayingPrimaryLanguage())
            {
                // if value is null then remove localized content
                if (value == null)
                {
                    LocalizedNameString.Clear(ProjectProvider.Current.Languages.DisplayLanguage);
                }
                else
                {
                    LocalizedNameString[ProjectProvider.Current.Languages.DisplayLanguage] = value;
                }
            }
            else
            {
                name = value;
            }
        }
    }

    /// <summary>
    /// Returns the name of the Toc Entry for the specific language
    /// or the default name if no translation exists
    /// </summary>
    public string GetNameForLanguage(ILanguage language)
    {
        return ConvertToSingleLine(LocalizedNameString.Get(ProjectProvider.Current.Languages, language, name));
    }


    public LocalizedString LocalizedNameString => localizedNameString ??= new LocalizedString();

    string IPlayerOutlineItem.TextForLanguage(ILanguage language)
    {
        return PublishNameForLanguage(language);
    }

    /// <summary>
    /// convert tocEntry delimiters name from a single line breaks or carriage return and line break
    /// to actual spaces
    /// </summary>
    /// <remarks>
    /// dialog boxes etc do not understand this single line input
    /// </remarks>
    protected string ConvertToSingleLine(string value)
    {
        // if the value is null, that's ok, just set it to empty
        // and return it
        if (value == null)
        {
            value = string.Empty;
        }

        // ok, we have a value, so get rid of line breaks
        value = value.Replace(" \r\n", " ", StringComparison.Ordinal);
        value = value.Replace(" \n", " ", StringComparison.Ordinal);
        value = value.Replace("\r\n", " ", StringComparison.Ordinal);
        value = value.Replace("\n", " ", StringComparison.Ordinal);

        return value;
    }

    /// <summary>
    /// get the presentation name. This includes all the work to get the name associated with the content 
    /// for use in context
    /// </summary>
    /// <remarks>        
    /// its used by the book print manager to get the complete scene name for proper content tracking
    /// </remarks>
    public virtual string PublishName => Name;

    /// <summary>
    /// Gets the name as localized for the specific language or the default language if specified.
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public virtual string PublishNameForLanguage(ILanguage language)
    {
        if (CanLocalizeName)
        {
            // An empty or missing translation falls back to the display Name rather than returning
            // an empty string.
            string baseName = LocalizedNameString.Get(ProjectProvider.Current.Languages, language, name);
            if (string.IsNullOrEmpty(baseName))
            {
                return Name;
            }
            return baseName;
        }
        else
        {
            return Name;
        }
    }

    public virtual bool Hidden => false;

    public virtual bool IsValid => true;

    public TranslationsPath TranslationsPath => new()
    {
        PlayerObjectType = PlayerObjectType.MenuItem,
        JumpToContextId = "menu",
        Id = CommonUtils.GetUniqueKey(CorrelationGuid),
        PropertyName = nameof(Name)
    };

    #endregion

    public override string ToString()
    {
        return $"\"tocEntry\": {{ \"name\": \"{Name}\", \"hidden\": \"{Hidden}\", \"entries\": {Entries}}}";
    }

    #region Save Methods

    public override XElement CreateXElement(IXWriter writer)
    {
        var cresult = base.CreateXElement(writer);
        cresult.Add(

            // name
            name != null ? new XAttribute("name", writer.Language == null ? name : GetNameForLanguage(writer.Language)) : null,

            // reference guid
            new XAttribute("refG", referenceGuid),

            // correlation guid
            new XAttribute("corG", correlationGuid),

            // is expanded
            new XAttribute("expanded", isExpanded),

            // add the entries xml
            entries.CreateXElement(writer, "entryLst"));

        if (localizedNameString != null && writer.Language == null)
        {
            cresult.Add(localizedNameString.CreateXElement(writer, "localizedName"));
        }

        return cresult;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // A missing name attribute stays null, which Name later presents as an empty string. The
        // refG, corG and expanded attributes are required; the explicit casts throw if any of them
        // is absent.
        name = xelement.HasAttribute("name") ? (string)xelement.Attribute("name") : null;
        referenceGuid = (Guid)xelement.Attribute("refG");
        correlationGuid = (Guid)xelement.Attribute("corG");
        isExpanded = (bool)xelement.Attribute("expanded");
        entries = new TocEntries(xelement.Element("entryLst"), context);

        var localizedNameStringXElement = xelement.Element("localizedName");
        if (localizedNameStringXElement != null)
        {
            localizedNameString = new LocalizedString(localizedNameStringXElement, context);
        }
    }

    #endregion

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    #region Serialization Methods

    protected TocEntry(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("entries", entries);
        info.AddValue("name", name);
        info.AddValue("referenceGuid", referenceGuid);
        info.AddValue("correlationGuid", correlationGuid);
        info.AddValue("isExpanded", isExpanded);
        info.AddValue("localizedNameString", localizedNameString);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (entry.GetString(c, "name", ref name))
        {
            return true;
        }

        if (entry.GetGuid(c, "referenceGuid", ref referenceGuid))
        {
            return true;
        }

        if (entry.GetGuid(c, "correlationGuid", ref correlationGuid))
        {
            return true;
        }

        if (entry.GetBoolean(c, "isExpanded", ref isExpanded))
        {
            return true;
        }

        object @object;
        if ((@object = entry.GetValue("entries")) != null)
        {
            entries = (ITocEntries)@object;
            return true;
        }
        if ((@object = entry.GetValue("localizedNameString")) != null)
        {
            localizedNameString = (LocalizedString)@object;
            return true;
        }

        return false;
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete

    #endregion

    #region IPlayerOutlineItem

    public virtual string Id => string.Empty;

    public bool Expand => IsExpanded;

    public string Text => PublishName;

    public virtual bool IsGroup => Entries.Count > 0;

    public IPlayerOutline SubItems
    {
        get
        {
            // create unique instances of these entries, so that if they are sorted
            // then we don't be mofifing the main entries
            var newentries = new TocEntries();
            newentries.AddRange(Entries.FindAll(entry => !entry.Hidden && CanPublish(entry)));
            return newentries;
        }
    }

    public PlayerLinkType PlayerLinkType => PlayerLinkType.None;

    /// <summary>
    /// A draw-slide entry is published only when its draw has slides; every other entry type always
    /// passes.
    /// </summary>
    private static bool CanPublish(ITocEntry entry)
    {
        // only if it is a draw slide and it has slides
        return entry is not ITocSlideDrawEntry ts
               || (ts.SlideDraw != null && ts.SlideDraw.HasSlides);
    }

    #endregion
}
