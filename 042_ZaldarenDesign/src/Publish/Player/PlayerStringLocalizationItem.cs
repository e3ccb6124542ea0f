/*
 * Pairs a string id with its translations. It is written as `<label id="...">` with an optional
 * `<localizedValue>` child, and as ISerializable data for undo snapshots. LocalizedValueString
 * creates its LocalizedString on first access, so callers can always write to it. Serialization,
 * by contrast, uses the raw field, which may be null.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot(ElementName = "label")]
public class PlayerStringLocalizationItem : IXmlSerializable, IHistoryData, ISerializable
{
    private const string IdName = "id";
    private const string LocalizedValueName = "localizedValue";

    #region Private Fields

    private LocalizedString localizedValueString;

    #endregion Private Fields

    #region Public Constructors

    public PlayerStringLocalizationItem() { }

    public PlayerStringLocalizationItem(string id)
    {
        Id = id;
    }

    public PlayerStringLocalizationItem(PlayerStringLocalizationItem other, CopyOptions copyOptions)
    {
        Id = other.Id;
        localizedValueString = ObjectCloner.CloneMember(other.localizedValueString, copyOptions);
    }

    #endregion Public Constructors

    #region Public Properties

    public LocalizedString LocalizedValueString
    {
        get
        {
            return localizedValueString ?? (localizedValueString = new LocalizedString());
        }
    }

    /// <summary>
    /// The id is set only by the constructors, by ReadXml and by SetObjectData.
    /// </summary>
    public string Id { get; private set; } = string.Empty;

    #endregion Public Properties

    #region Private Constructors

    private PlayerStringLocalizationItem(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    #endregion Private Constructors

    #region ISerializable Members

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(IdName, Id);
        info.AddValue(LocalizedValueName, localizedValueString);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        Id = Serialization.GetString(info, IdName, Id);
        
        // When the entry is missing, the field is left null, and LocalizedValueString creates an
        // empty instance on demand.
        localizedValueString = Serialization.TryGetValue(info, LocalizedValueName, (LocalizedString)null);
    }

    #endregion ISerializable Members

    #region Implementation of IHistoryData

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    #endregion Implementation of IHistoryData

    #region IXmlSerializable Members

    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // The attribute is read before the reader moves, because Read leaves the start tag behind.
        // A missing attribute makes Id null.
        Id = reader.GetAttribute(IdName);

        if (reader.IsEmptyElement)
        {
            reader.Read();
            return;
        }

        reader.Read();

        // The `<localizedValue>` child is optional. Either way, ReadEndElement expects the
        // `</label>` end tag next.
        if (reader.IsStartElement(LocalizedValueName))
        {
            localizedValueString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
        }

        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttribute(IdName, Id);

        PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedValueString, LocalizedValueName);
    }

    #endregion IXmlSerializable Members
}
