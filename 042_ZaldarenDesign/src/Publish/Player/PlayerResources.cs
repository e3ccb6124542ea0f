/*
 * Keeps the player's list of resource items together with a description that can be localized, and
 * moves that state through three channels: XML via ReadXml/WriteXml, runtime serialization via
 * GetObjectData and the private constructor, and undo history via Save/Restore. Restore and the
 * serialization constructor both funnel into SetObjectData. The description text is split between
 * a plain fallback string and a LocalizedDescriptionString, and Description reads and writes
 * through both. Asset replacement and usage counting are passed on to each item. BlockGuid is
 * created lazily and appears only in the XML form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("resources")]
public sealed class PlayerResources : IXmlSerializable, IHistoryData, ISerializable, IAssetUser, IAssetConsumer, IGenericTextBlockClient, ICloneable
{
    [Zaldaren.Runtime.Serialization.SerializationTestIgnore]
    private string description = string.Empty;

    [XmlAttribute("description")]
    public string XmlDescription
    {
        // Looks up the default resource text for the culture CultureInfoFactory supplies; if the
        // stored text equals that exact string, the value of the Resources property is returned
        // instead of the stored copy.
        get
        {
            var useFullLinksAndDocuments = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(
                nameof(Zaldaren.Design.Properties.Resources.UseFullLinksAndDocuments),
                    CultureInfoFactory.GetCultureInfo());

            if (string.CompareOrdinal(description, useFullLinksAndDocuments) == 0)
            {
                return Zaldaren.Design.Properties.Resources.UseFullLinksAndDocuments;
            }

            return description;
        }

        set
        {
            description = value;
        }
    }

    [XmlIgnore]
    public string Description
    {
        get
        {
            // Passes the current project's languages (null when there is no current project) and
            // uses XmlDescription as the fallback text.
            return LocalizedDescriptionString[((IProjectBase)ProjectProvider.Current)?.Languages, XmlDescription];
        }

        set
        {
            // Set may rewrite the fallback through the ref argument, so the current value is read
            // first and the possibly changed value is stored back afterwards.
            var original = XmlDescription;
            LocalizedDescriptionString.Set(((IProjectBase)ProjectProvider.Current)?.Languages, value, ref original);
            XmlDescription = original;
        }
    }

    private Design.Localization.Properties.LocalizedString localizedDescriptionString;

    [XmlElement("localizedDescription")]
    public Design.Localization.Properties.LocalizedString LocalizedDescriptionString
    {
        // Lazily creates an empty instance so callers never see null, but the backing field itself
        // may still be null, and GetObjectData and WriteXml use the field directly.
        get { return localizedDescriptionString ?? (localizedDescriptionString = new Design.Localization.Properties.LocalizedString()); }

        set { localizedDescriptionString = value; }
    }

    public string GetDescriptionForLanguage(ILanguage language)
    {
        // Unlike Description, this has no null-conditional, so it needs a current project to be
        // set.
        var languages = ((IProjectBase)ProjectProvider.Current).Languages;
        return LocalizedDescriptionString.Get(languages, language, XmlDescription);
    }

    private List<PlayerResourceItem> items;

    [XmlArray("items")]
    [XmlArrayItem(typeof(PlayerResourceItem), ElementName = "item")]
    public List<PlayerResourceItem> Items => items;

    public PlayerResourceItem AddResource(Uri uri)
    {
        var item = new PlayerResourceItem();
        // File URIs are loaded from their local path; for any other URI the title is only the host
        // name and the URL is the string exactly as given.
        if (uri.IsFile)
        {
            item.LoadFromFile(uri.LocalPath);
        }
        else
        {
            item.Title = uri.Host;
            item.Url = uri.OriginalString;
            item.OriginalUrl = string.Empty;
        }

        items.Add(item);
        return item;
    }

    public PlayerResources()
    {
        items = new List<PlayerResourceItem>();
        description = Zaldaren.Design.Properties.Resources.UseFullLinksAndDocuments;
    }

    /// <summary>
    /// BlockGuid is not copied, so the copy starts with Guid.Empty and gets a fresh value the first
    /// time it is read.
    /// </summary>
    public PlayerResources(PlayerResources other, CopyOptions copyOptions)
    {
        this.description = other.description;
        this.items = ObjectCloner.CloneMember(other.items, copyOptions);
        this.localizedDescriptionString = ObjectCloner.CloneMember(other.localizedDescriptionString, copyOptions);
    }

    public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        foreach (var item in Items)
        {
            item.ReplaceAsset(replacementAssetInfo);
        }
    }

    public void AddAssetReference(IAssetUsageCalculator calculator)
    {
        foreach (var item in Items)
        {
            item.AddAssetReference(calculator);
        }
    }

    /// <summary>
    /// The asset-consumer members report no name, an empty index path, no slide and no containment,
    /// and Navigate does nothing.
    /// </summary>
    public string ConsumerName => null;

    public IndexPath IndexPath => IndexPath.Empty;

    public IAssetConsumerSlide ConsumerSlide => null;

    public bool IsContainedWithinScene(object scene)
    {
        return false;
    }

    public bool IsContainedWithinSlide(object slide)
    {
        return false;
    }

    void IAssetConsumer.Navigate()
    {
    }

    private PlayerResources(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    /// <summary>
    /// These binary keys have to stay stable to read existing saved states; note that the localized
    /// key differs from its XML element name.
    /// </summary>
    private static class SerializationConstants
    {
        public const string Description = "description";
        public const string Items = "items";
        public const string LocalizedDescription = "langDescriptionString";
    }

    private static class XmlSerializationConstants
    {
        public const string Description = "description";
        public const string Items = "items";
        public const string Item = "item";
        public const string LocalizedDescription = "localizedDescription";
        public const string BlockGuid = "BlockGuid";
    }

    /// <summary>
    /// BlockGuid is not stored here, so history snapshots and binary copies do not keep it.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.Description, description);
        info.AddValue(SerializationConstants.Items, this.items);
        info.AddValue(SerializationConstants.LocalizedDescription, localizedDescriptionString);
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        var info = state.Info;
        // The history state is passed as the streaming context so that SetObjectData receives it.
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(info, context);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // A missing description key keeps the current value, while a missing localized key sets
        // the field to null.
        this.description = info.GetString(SerializationConstants.Description, this.description);
        this.items = (List<PlayerResourceItem>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Items, typeof(List<PlayerResourceItem>));
        this.localizedDescriptionString = info.TryGetValue(SerializationConstants.LocalizedDescription, (Zaldaren.Design.Localization.Properties.LocalizedString)null);
    }

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // GetAttribute returns null when the attribute is absent, so description can become null
        // here.
        this.description = reader.GetAttribute(XmlSerializationConstants.Description);

        // Moves past the root start tag. The children are then expected in the order items,
        // BlockGuid, localizedDescription, because each check only looks at the current element.
        reader.Read();
        if (reader.IsStartElement(XmlSerializationConstants.Items))
        {
            var items = new List<PlayerResourceItem>();

            // If there is no items element, the existing list is kept instead of being cleared.
            reader.ReadStartElement(XmlSerializationConstants.Items);
            var serializer = new XmlSerializer(typeof(PlayerResourceItem));
            while (reader.IsStartElement(XmlSerializationConstants.Item))
            {
                items.Add((PlayerResourceItem)serializer.Deserialize(reader));
            }
            reader.ReadEndIfNode(XmlSerializationConstants.Items, XmlNodeType.EndElement);
            this.items = items;
        }

        if (reader.IsStartElement(XmlSerializationConstants.BlockGuid))
        {
            reader.ReadStartElement(XmlSerializationConstants.BlockGuid);
            var rev = reader.ReadContentAsString();
            // The Guid constructor throws if the text is not a valid GUID.
            this.BlockGuid = new Guid(rev);
            reader.ReadEndElement();
        }

        if (reader.IsStartElement(XmlSerializationConstants.LocalizedDescription))
        {
            this.localizedDescriptionString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
        }

        // Consumes the root end tag so that the reader is left after this element.
        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        // A language-aware writer gets the description translated into its language and no
        // localizedDescription element; any other writer gets the stored fallback text plus the
        // full localized data.
        var languageWriter = writer as XmlTextLanguageWriter;
        ILanguage language = languageWriter != null ? languageWriter.Language : null;

        writer.WriteAttribute(XmlSerializationConstants.Description, language == null ? description : GetDescriptionForLanguage(language));

        writer.WriteStartElement(XmlSerializationConstants.Items);
        var serializer = new XmlSerializer(typeof(PlayerResourceItem));
        foreach (var item in Items)
        {
            serializer.Serialize(writer, item);
        }
        writer.WriteEndElement();

        writer.WriteStartElement(XmlSerializationConstants.BlockGuid);
        // Reading BlockGuid here creates one when it is still empty, so the written value is never
        // Guid.Empty.
        writer.WriteString(this.BlockGuid.ToString());
        writer.WriteEndElement();

        if (language == null)
        {
            PlayerLocalizedStringXmlSerializer.Serialize(writer, this.localizedDescriptionString,
                XmlSerializationConstants.LocalizedDescription);
        }
    }

    Guid guid = Guid.Empty;

    public Guid BlockGuid
    {
        get
        {
            // Setting Guid.Empty therefore leads to a new random GUID on the next read.
            if (guid == Guid.Empty)
            {
                guid = Guid.NewGuid();
            }
            return guid;
        }
        set
        {
            guid = value;
        }
    }

    /// <summary>
    /// No spelling link is offered, and clicking one does nothing.
    /// </summary>
    public string SpellingLink => string.Empty;

    public void SpellingLinkClicked(Zaldaren.Windows.Forms.Spelling.SpellingLinkClickedEventArgs e)
    {
    }

    public Zaldaren.Undo.IUndoManager UndoManager => ProjectFile.Current.UndoManager;

    /// <summary>
    /// Unlike the copy constructor, this takes no CopyOptions and leaves the deep copy to
    /// ObjectCloner.
    /// </summary>
    public object Clone()
    {
        return ObjectCloner.Clone(this);
    }
}
