/*
 * Holds one glossary entry for the published player: a term, its definition, per-language
 * overrides of each kept in LocalizedString objects that are created on first use, and a
 * translation GUID that links the entry to its translations. The same data travels four ways:
 * XElement read and write, IXmlSerializable read and write for XmlSerializer, SerializationInfo
 * for serialization and undo history, and a copy constructor. When a writer carries a language,
 * only that language's text is written. With no language, the base strings and any localized
 * strings are written so the project file keeps every translation.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;
using Zaldaren.History;
using Zaldaren.Model;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Undo;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("term")]
public sealed class PlayerGlossaryTerm : IXmlSerializable, IHistoryData, ISerializable,
    IGenericTextBlockClient
{
    public PlayerGlossaryTerm() { }

    /// <summary>
    /// The plain strings and the GUID are assigned directly, while the two localized strings go
    /// through ObjectCloner with the given options; the block GUID is not copied, so the copy gets
    /// its own on first read.
    /// </summary>
    public PlayerGlossaryTerm(PlayerGlossaryTerm other, CopyOptions copyOptions)
    {
        term = other.term;
        definition = other.definition;
        translationguid = other.translationguid;

        localizedTermString = ObjectCloner.CloneMember(other.localizedTermString, copyOptions);
        localizedDefinitionString = ObjectCloner.CloneMember(other.localizedDefinitionString, copyOptions);
    }

    /// <summary>
    /// Reads the element layout that CreateXElement produces.
    /// </summary>
    public PlayerGlossaryTerm(XElement xelement, IXContext context) => ReadXElement(xelement, context);

    /// <summary>
    /// Built from the raw field rather than the TranslationGuid property, so reading it never
    /// creates a GUID and reflects Guid.Empty until one has been assigned.
    /// </summary>
    public string TranslationId => CommonUtils.GetUniqueKey(translationguid);

    private string term = string.Empty;
    /// <summary>
    /// Accessor for XmlSerializer that bypasses localization and exposes the base term that Term
    /// falls back on.
    /// </summary>
    [XmlAttribute("name")] public string XmlTerm { get => term; set => term = value; }

    [XmlIgnore]
    public string Term { get => LocalizedTermString[ProjectProvider.Current?.Languages, term];
        set => LocalizedTermString.Set(ProjectProvider.Current?.Languages, value, ref term); }

    private LocalizedString localizedTermString;
    [XmlElement("localizedTerm")]
    public LocalizedString LocalizedTermString {
        // The getter creates the object on first access, so callers never see null, but the field
        // stays null until then; CreateXElement checks the field to skip localized output that was
        // never used.
        get => localizedTermString ?? (localizedTermString = new LocalizedString());
        set => localizedTermString = value; }

    /// <summary>
    /// Unlike Term, this dereferences ProjectProvider.Current without a null check, so a current
    /// project is required.
    /// </summary>
    public string GetTermForLanguage(ILanguage language)
        => LocalizedTermString.Get(ProjectProvider.Current.Languages, language, term);

    private string definition = string.Empty;
    [XmlAttribute("definition")] public string XmlDefinition { get => definition; set => definition = value; }

    [XmlIgnore]
    public string Definition { get => LocalizedDefinitionString[ProjectProvider.Current?.Languages, definition];
        set => LocalizedDefinitionString.Set(ProjectProvider.Current?.Languages, value, ref definition); }

    private LocalizedString localizedDefinitionString;
    [XmlElement("localizedDefinition")]
    public LocalizedString LocalizedDefinitionString {
        get => localizedDefinitionString ?? (localizedDefinitionString = new LocalizedString());
        set => localizedDefinitionString = value; }

    public string GetDefinitionForLanguage(ILanguage language)
        => LocalizedDefinitionString.Get(ProjectProvider.Current.Languages, language, definition);
    /// <summary>
    /// Returns the localized term, so the text depends on the current project's languages.
    /// </summary>
    public override string ToString() => Term;

    /// <summary>
    /// With writer.Language set, "val" and "def" hold that language's text and no localized
    /// elements follow; with null, they hold the base strings and the localized elements are
    /// appended. "transG" is written from the field, so it can be Guid.Empty.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var xElement = new XElement(name, new XAttribute("val", writer.Language == null ? term : GetTermForLanguage(writer.Language)),
            new XElement("def", writer.Language == null ? definition : GetDefinitionForLanguage(writer.Language)),
            new XAttribute("transG", translationguid));

        // Write all transalatable value if we are formatting for the project file.
        if (writer.Language == null)
        {
            // Only written if the localized string was ever created (through the getter, a copy or
            // a read), so untouched terms produce no empty localized elements.
            if (localizedTermString != null)
            {
                xElement.Add(localizedTermString.CreateXElement(writer, "localizedTerm"));
            }
            if (localizedDefinitionString != null)
            {
                xElement.Add(localizedDefinitionString.CreateXElement(writer, "localizedDefinition"));
            }
        }

        return xElement;
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // The string casts yield null when the attribute or element is missing, whereas the Guid
        // cast needs "transG" to be present.
        term = (string)xelement.Attribute("val");
        definition = (string)xelement.Element("def");
        translationguid = (Guid)xelement.Attribute("transG");

        // Read in project file; other translations have no use for these and have been stripped before compiled.
        var localizedTermElement = xelement.Element("localizedTerm");
        // A missing localized element leaves the existing field as it was instead of clearing it.
        if (localizedTermElement != null)
        {
            localizedTermString = new LocalizedString(localizedTermElement, context);
        }

        var localizedDefinitionElement = xelement.Element("localizedDefinition");
        if (localizedDefinitionElement != null)
        {
            localizedDefinitionString = new LocalizedString(localizedDefinitionElement, context);
        }
    }

    public XmlSchema GetSchema() => null;

    /// <summary>
    /// Names used by WriteXml and by the XmlElement attribute on TranslationGuid; Term is "name" to
    /// match the XmlTerm attribute.
    /// </summary>
    private static class XmlSerializationConstants
    {
        public const string Term = "name";
        public const string Definition = "definition";
        public const string TranslationGuid = "TranslationGuid";
        public const string LocalizedTerm = "localizedTerm";
        public const string LocalizedDefinition = "localizedDefinition";
    }

    /// <summary>
    /// Keys for GetObjectData and SetObjectData, which must stay in step with each other; they are
    /// separate from the XML names.
    /// </summary>
    private static class SerializationConstants
    {
        public const string Term = "term";
        public const string Definition = "definition";
        public const string TranslationGuid = "translationguid";
        public const string LocalizedTerm = "localizedTerm";
        public const string LocalizedDefinition = "localizedDefinition";
    }

    /// <summary>
    /// Reads the two attributes, then steps into the content. The optional children are tested in
    /// the fixed order localizedTerm, localizedDefinition, TranslationGuid, the order WriteXml
    /// emits, so a child out of that order is not picked up. The closing tag is consumed last.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        term = reader.GetAttribute("name");
        definition = reader.GetAttribute("definition");
        reader.Read(); //move pass attributes

        if (reader.IsStartElement("localizedTerm"))
        {
            localizedTermString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
        }
        if (reader.IsStartElement("localizedDefinition"))
        {
            localizedDefinitionString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
        }
        if (reader.IsStartElement("TranslationGuid"))
        {
            reader.ReadStartElement(); // StartElement  
            // The Guid constructor throws a FormatException if the element text is not a valid
            // GUID.
            translationguid = new Guid(reader.ReadContentAsString());
            reader.ReadEndElement(); // EndElement
        }

        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        // The language comes only from an XmlTextLanguageWriter; any other writer is treated as
        // project output with no language.
        ILanguage language = (writer as XmlTextLanguageWriter)?.Language;
        writer.WriteAttribute(XmlSerializationConstants.Term, language == null ? term    : GetTermForLanguage(language));
        writer.WriteAttribute(XmlSerializationConstants.Definition, language == null ? definition : GetDefinitionForLanguage(language));
        // The GUID is written both as this attribute and as the child element below; ReadXml reads
        // only the element.
        writer.WriteAttribute(XmlSerializationConstants.TranslationGuid, translationguid);

        // Write all transalatable value if we are formatting for the project file.
        if (language == null)
        {
            PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedTermString, XmlSerializationConstants.LocalizedTerm);
            PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedDefinitionString, XmlSerializationConstants.LocalizedDefinition);
        }

        writer.WriteStartElement("TranslationGuid");
        writer.WriteString(translationguid.ToString());
        writer.WriteEndElement();
    }


    /// <summary>
    /// Deserialization constructor for ISerializable, sharing SetObjectData with undo restore.
    /// </summary>
    private PlayerGlossaryTerm(SerializationInfo info, StreamingContext context) => SetObjectData(info, context);
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.Term, term);
        info.AddValue(SerializationConstants.Definition, definition);

        info.AddValue(SerializationConstants.TranslationGuid, translationguid);
        info.AddValue(SerializationConstants.LocalizedTerm, localizedTermString);
        info.AddValue(SerializationConstants.LocalizedDefinition, localizedDefinitionString);
    }

    public IHistoryState Save() => HistoryState.FromISerializable(this);

    public void Restore(IHistoryState state)
    {
        // The history state travels as the StreamingContext's additional data.
        StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    /// <summary>
    /// The base strings and GUID fall back to their current values when a key is missing, but the
    /// localized strings fall back to null, so a state without them clears any existing localized
    /// text.
    /// </summary>
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        term = info.GetString(SerializationConstants.Term, term);
        definition = info.GetString(SerializationConstants.Definition, definition);

        translationguid = info.TryGetGuid(SerializationConstants.TranslationGuid, translationguid);
        localizedTermString = info.TryGetValue<LocalizedString>(SerializationConstants.LocalizedTerm, null);
        localizedDefinitionString = info.TryGetValue<LocalizedString>(SerializationConstants.LocalizedDefinition, null);
    }

    private Guid translationguid = Guid.Empty;
    [XmlElement(XmlSerializationConstants.TranslationGuid)]
    public Guid TranslationGuid
    {
        // The first read of an empty GUID assigns a new one, so this getter changes state. The
        // setter can store Guid.Empty again, and the next read then generates a fresh GUID.
        get
        {
            if (translationguid == Guid.Empty)
            {
                translationguid = Guid.NewGuid();
            }
            return translationguid;
        }
        set => translationguid = value;
    }

    /// <summary>
    /// Exists only in memory: it is neither serialized nor copied, so each instance, including
    /// restored or copied ones, gets its own GUID on first read.
    /// </summary>
    Guid guid = Guid.Empty;
    public Guid BlockGuid
    {
        get
        {
            if (guid == Guid.Empty)
            {
                guid = Guid.NewGuid();
            }

            return guid;
        }
    }

    /// <summary>
    /// Spelling support gives no link text, ignores clicks, and routes undo to the current project
    /// file's manager.
    /// </summary>
    public string SpellingLink => string.Empty;

    public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
    {

    }

    public IUndoManager UndoManager => ProjectFile.Current.UndoManager;
}
