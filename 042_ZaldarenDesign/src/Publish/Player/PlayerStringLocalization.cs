/*
 * Stores per-language overrides of player strings, with one item per string id. Each item holds a
 * LocalizedString of values keyed by language. The primary language is never stored, because every
 * write and query first passes IsTranslatable. Customize keeps a value only when it differs from
 * the built-in text, otherwise it clears it, and it records a checksum of the primary-language
 * text; Import applies Customize to every built-in string. Items left with no values are removed.
 * Items persist as `<label>` elements through IXmlSerializable and as ISerializable data for undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
public class PlayerStringLocalization : IXmlSerializable, IHistoryData, ISerializable
{
    private const string ItemsName = "items";
    private const string LabelName = "label";

    #region Private Fields

    /// <summary>
    /// Ids are unique in this list, because Set reuses any item that Find locates; Find compares
    /// ids with ordinal, case-sensitive equality.
    /// </summary>
    private List<PlayerStringLocalizationItem> items = new List<PlayerStringLocalizationItem>();

    #endregion Private Fields

    #region Public Constructors

    public PlayerStringLocalization() { }

    public PlayerStringLocalization(PlayerStringLocalization other, CopyOptions copyOptions)
    {
        items = ObjectCloner.CloneMember(other.items, copyOptions);
    }

    #endregion Public Constructors

    #region Public Properties

    public bool HasAny
    {
        get { return items.Count > 0; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Unlike the other methods, Get does not check IsTranslatable. When no item exists for the id,
    /// it returns defaultValue; otherwise LocalizedString decides, for example for the primary
    /// language.
    /// </summary>
    public string Get(ILanguages languages, ILanguage language, string id, string defaultValue)
    {
        PlayerStringLocalizationItem item = Find(id);
        if (item == null) return defaultValue;

        return item.LocalizedValueString.Get(languages, language, defaultValue);
    }

    /// <summary>
    /// A null value is treated as a request to remove the translation. The item for the id is
    /// created on the first non-null value.
    /// </summary>
    public void Set(ILanguages languages, ILanguage language, string id, string value, string sourceCheckSum)
    {
        if (!IsTranslatable(languages, language)) return;
        if (value == null)
        {
            Clear(languages, language, id);
            return;
        }

        PlayerStringLocalizationItem item = Find(id);
        if (item == null)
        {
            item = new PlayerStringLocalizationItem(id);
            items.Add(item);
        }

        item.LocalizedValueString.Set(language, value, sourceCheckSum);
    }

    /// <summary>
    /// Removing the last language of an item drops the item as well, so HasAny counts only ids that
    /// still hold a translation.
    /// </summary>
    public void Clear(ILanguages languages, ILanguage language, string id)
    {
        if (!IsTranslatable(languages, language)) return;

        PlayerStringLocalizationItem item = Find(id);
        if (item == null) return;

        item.LocalizedValueString.Clear(language);
        if (!item.LocalizedValueString.Values.Any())
        {
            items.Remove(item);
        }
    }

    /// <summary>
    /// With a built-in value of "Next", passing "Next" clears the override, while "Weiter" is
    /// stored with a checksum of primaryValue. Passing "next" is stored too, since the comparison
    /// is ordinal and case-sensitive. A null primaryValue stores a null checksum.
    /// </summary>
    public void Customize(ILanguages languages, ILanguage language, string id, string value, string builtInValue, string primaryValue)
    {
        if (string.Equals(value, builtInValue))
        {
            Clear(languages, language, id);
        }
        else
        {
            var sourceCheckSum = primaryValue == null ? null : LocalizedString.CalculateCheckSumForSourceText(primaryValue);
            Set(languages, language, id, value, sourceCheckSum);
        }
    }

    /// <summary>
    /// Only ids in builtInTable are visited, so strings present only in table are ignored. A
    /// built-in id missing from table falls back to the built-in value, and Customize then clears
    /// any existing override for it.
    /// </summary>
    public void Import(ILanguages languages, ILanguage language, PlayerStringTable table, PlayerStringTable builtInTable, PlayerStringTable primaryTable)
    {
        foreach (PlayerString builtInPlayerString in builtInTable.Strings)
        {
            var id = builtInPlayerString.Id;
            var importedPlayerString = FindImportedString(table, id);
            var importedValue = importedPlayerString != null
                ? importedPlayerString.Value
                : builtInPlayerString.Value;
            Customize(languages, language, id, importedValue, builtInPlayerString.Value, primaryTable.GetPlayerString(id)?.Value);
        }
    }

    public bool HasTranslationForLanguage(ILanguages languages, ILanguage language, string id)
    {
        if (!IsTranslatable(languages, language)) return false;

        PlayerStringLocalizationItem item = Find(id);
        return item?.LocalizedValueString.Contains(language) ?? false;
    }

    #endregion Public Methods

    #region Private Static Methods

    private static bool IsTranslatable(ILanguages languages, ILanguage language)
    {
        // The function returns false for a null language list, a missing primary language, a null
        // language, or the primary language itself. The comparison uses static object Equals, so
        // it depends on how the language type overrides Equals.
        return languages?.PrimaryLanguage != null && language != null && !Equals(language, languages.PrimaryLanguage);
    }

    #endregion Private Static Methods

    #region Private Constructors

    private PlayerStringLocalization(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    #endregion Private Constructors

    #region ISerializable Members

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(ItemsName, items);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // When the entry is missing, the collection becomes an empty list.
        items = Serialization.TryGetValue(info, ItemsName, new List<PlayerStringLocalizationItem>());
    }

    #endregion ISerializable Members

    #region IHistoryData Members

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    #endregion IHistoryData Members

    #region IXmlSerializable Members

    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// An empty container is consumed and leaves the current items untouched. Otherwise each
    /// consecutive `&lt;label&gt;` child is read through the item's own ReadXml. Reading stops at
    /// the first element that is not a label, and ReadEndElement then expects the container's end
    /// tag. The list is replaced as a whole only after every label has been read.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        if (reader.IsEmptyElement)
        {
            reader.Read();
            return;
        }

        reader.Read();

        var items = new List<PlayerStringLocalizationItem>();
        var itemSerializer = new XmlSerializer(typeof(PlayerStringLocalizationItem));
        while (reader.IsStartElement(LabelName))
        {
            items.Add((PlayerStringLocalizationItem)itemSerializer.Deserialize(reader));
        }

        this.items = items;

        reader.ReadEndElement();
    }

    /// <summary>
    /// Only the `&lt;label&gt;` elements are written here; the enclosing element belongs to the
    /// caller.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        var itemSerializer = new XmlSerializer(typeof(PlayerStringLocalizationItem));
        foreach (PlayerStringLocalizationItem item in items)
        {
            itemSerializer.Serialize(writer, item);
        }
    }

    private PlayerStringLocalizationItem Find(string id)
    {
        return items.FirstOrDefault(item => string.Equals(item.Id, id));
    }

    #endregion IXmlSerializable Members

    /// <summary>
    /// An id such as "KnownPlayerString.Foo" is parsed to the enum member Foo and looked up as a
    /// known string. When the suffix does not parse, the whole id is looked up as an ordinary
    /// string.
    /// </summary>
    private static IPlayerString FindImportedString(PlayerStringTable table, string id)
    {
        if (id.StartsWith(PlayerString.KnownPlayerStringPrefix, StringComparison.Ordinal)
            && Enum.TryParse(id.AsSpan(PlayerString.KnownPlayerStringPrefix.Length), out KnownPlayerString knownString))
        {
            return table.GetKnownPlayerString(knownString);
        }

        return table.GetPlayerString(id);
    }
}
