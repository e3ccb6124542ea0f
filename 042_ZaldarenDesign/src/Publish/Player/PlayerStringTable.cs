/*
 * Keeps one language's player strings in two collections that must stay in step: a sorted list
 * keyed by the whole string and ordered by PlayerStringComparer, and an index from id to string.
 * Strings are replaced rather than edited: changing a value or description builds a new
 * PlayerString, removes the old key from the sorted list and adds the new one, because the sort
 * key includes those fields. Every loading path (XML, the XmlSerializer array, a copy, a
 * PlayerStrings model) ends in SetStringsFromList; binary deserialization and history restore
 * reach it only through OnDeserialization. AppendKnownStrings adds or refreshes one entry per
 * KnownPlayerString member, and lookups fall back from exact ids to case-insensitive ones.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Enum = System.Enum;
using Guid = System.Guid;
using StreamingContext = System.Runtime.Serialization.StreamingContext;
using IXmlSerializable = System.Xml.Serialization.IXmlSerializable;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Drawing;
using System.Text;
using Zaldaren.Enums;
using Zaldaren.Xml;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player
{
    [XmlRoot("frame_strings")]
    [System.Serializable]
    public sealed class PlayerStringTable : IPlayerStringTable, IHistoryData, ISerializable, IPlayerStrings, IObjectComboBoxItem, IDeserializationCallback
    {
        /// <summary>
        /// Set on the first AppendKnownStrings call that gets past the null check, so known strings
        /// are merged at most once per instance; nothing in this class resets it.
        /// </summary>
        private bool appendedKnownStrings;
        /// <summary>
        /// Key and value are the same instance; because the comparer looks at every field, two
        /// entries collide only when all compared fields match.
        /// </summary>
        private SortedList<PlayerString, PlayerString> strings;
        /// <summary>
        /// Id index, exact case; for a repeated id it holds the last string stored under it.
        /// </summary>
        private Dictionary<string, PlayerString> stringsById;
        /// <summary>
        /// Strings read by SetObjectData and held until OnDeserialization loads them and sets this
        /// back to null.
        /// </summary>
        private List<PlayerString> deserializationPlayerStringList;
        /// <summary>
        /// Set only by the constructors that take a KnownPlayerStrings, directly or through the
        /// default one; when null, AppendKnownStrings returns without doing anything.
        /// </summary>
        private readonly KnownPlayerStrings knownStrings;

        /// <summary>
        /// Cleared by a successful SaveToFile; while set, ToString wraps the name in the modified
        /// format.
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// Marks a built-in table: DisplayName then shows the culture name, and
        /// PlayerStringTables.ReplaceTable never replaces such a table.
        /// </summary>
        public bool IsMaster { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Older form of the language; the LanguageCode getter converts it with V1StringToV2String
        /// only when no code is stored.
        /// </summary>
        [XmlAttribute("language")]
        public string Language { get; set; } = string.Empty;

        public string DisplayName
        {
            get
            {
                // Built-in tables show the display name of the culture for LanguageCode; all
                // others show Name.
                if (this.IsMaster)
                {
                    return CultureInfoFactory.GetCultureInfo(this.LanguageCode, true).DisplayName;
                }
                return this.Name;
            }
        }

        private string languageCode = string.Empty;

        [XmlAttribute("code")]
        public string LanguageCode
        {
            // The getter writes its result back to the field: an empty code is filled from
            // Language, then from the workspace culture, and the result is always passed through
            // UpdateV2String, so GetObjectData and CreateXElement write the normalized value once
            // this getter has run.
            get
            {
                if (string.IsNullOrEmpty(this.languageCode) && !string.IsNullOrEmpty(this.Language))
                {
                    this.languageCode = FrameCultureCodeUpdater.V1StringToV2String(this.Language);
                }
                if (string.IsNullOrEmpty(this.languageCode))
                {
                    this.languageCode = ZaldarenCultureCodeInfo.GetCode(Workspace.ZaldarenCulture);
                }
                this.languageCode = FrameCultureCodeUpdater.UpdateV2String(this.languageCode);
                return this.languageCode;
            }
            set
            {
                this.languageCode = value;
            }
        }

        /// <summary>
        /// Adds to the sorted list only when no entry compares equal on all fields, and always
        /// points the id index at the new string, replacing any earlier string with that id.
        /// </summary>
        internal void AddString(PlayerString stringToAdd)
        {
            if (!this.strings.ContainsKey(stringToAdd))
            {
                this.strings.Add(stringToAdd, stringToAdd);
            }
            if (this.stringsById.ContainsKey(stringToAdd.Id))
            {
                this.stringsById[stringToAdd.Id] = stringToAdd;
                return;
            }

            this.stringsById.Add(stringToAdd.Id, stringToAdd);
        }

        /// <summary>
        /// Matches by exact-case id only; value and description are ignored.
        /// </summary>
        internal bool HasPlayerString(PlayerString value)
        {
            return this.stringsById.ContainsKey(value.Id);
        }

        /// <summary>
        /// Returns the same instance when nothing changes; otherwise builds a new string with the
        /// same id, description and products, points the id index at it and swaps it into the
        /// sorted list. The unchanged check reads both collections through their indexers, so when
        /// playerString.Value already equals newValue the string is expected to be stored in both.
        /// </summary>
        public IPlayerString UpdateStringValue(PlayerString playerString, string newValue)
        {
            if (playerString.Value == newValue && this.stringsById[playerString.Id].Value == newValue &&
                this.strings[playerString].Value == newValue)
            {
                return playerString;
            }

            var newPlayerString = new PlayerString(playerString.Id, newValue, playerString.Description,
                                                   playerString.Products);
            this.stringsById[playerString.Id] = newPlayerString;
            // Remove comes before Add because Value is part of the sort key, so the old entry
            // cannot be changed in place.
            this.strings.Remove(playerString);
            this.strings.Add(newPlayerString, newPlayerString);

            return newPlayerString;
        }

        public IPlayerString UpdateStringDescription(PlayerString playerStringToUpdate, string newDescription)
        {
            // Unlike UpdateStringValue, each collection is checked with ContainsKey before its
            // indexer, so a string absent from either is added rather than looked up.
            if (this.strings.ContainsKey(playerStringToUpdate) &&
                this.stringsById.ContainsKey(playerStringToUpdate.Id) &&
                this.strings[playerStringToUpdate].Description == newDescription &&
                this.stringsById[playerStringToUpdate.Id].Description == newDescription)
            {
                return playerStringToUpdate;
            }

            if (this.strings.ContainsKey(playerStringToUpdate))
            {
                this.strings.Remove(playerStringToUpdate);
            }
            // Description is the first sort field, so the rebuilt string is inserted at a new
            // sorted position; the id index gets it by add or overwrite.
            var updatedString = new PlayerString(playerStringToUpdate.Id, playerStringToUpdate.Value, newDescription,
                                                  playerStringToUpdate.Products);
            if (!this.strings.ContainsKey(updatedString))
            {
                this.strings.Add(updatedString, updatedString);
            }
            this.stringsById[updatedString.Id] = updatedString;
            return updatedString;
        }

        /// <summary>
        /// Discards both collections and rebuilds them, so this replaces the content rather than
        /// merging; for duplicate ids in the input the id index keeps the last one.
        /// </summary>
        private void SetStringsFromList(IList<PlayerString> inputStrings)
        {
            this.strings = new SortedList<PlayerString, PlayerString>(inputStrings.Count, new PlayerStringComparer());
            this.stringsById = new Dictionary<string, PlayerString>();

            foreach (var playerString in inputStrings)
            {
                this.AddString(playerString);
            }
        }

        /// <summary>
        /// Gets or Sets the strings to XML serialize.
        /// </summary>
        /// <value>The strings.</value>
        [XmlArray("strings")]
        [XmlArrayItem(typeof(PlayerString), ElementName = "string")]
        public PlayerString[] XmlSerializationStrings
        {
            get
            {
                // Returns a new array in sorted order, so changes to it do not reach the table;
                // the setter replaces the whole content.
                return this.strings.Values.ToArray();
            }
            set
            {
                this.SetStringsFromList(value.ToList());
            }
        }

        public IList<PlayerString> Strings
        {
            get
            {
                // A live view of the sorted list's values: read-only, it reflects later changes,
                // and enumerating it while strings are updated throws, which is why updating
                // callers take a ToList snapshot first.
                return this.strings.Values;
            }
        }

        private sealed class PlayerStringComparer : IComparer<PlayerString>
        {
            /// <summary>
            /// Null sorts before any string. Otherwise orders by Description (culture-aware), then
            /// Id (ordinal), Value (culture-aware), Products (ordinal) and BlockGuid, returning 0
            /// only when all five match; for example, descriptions Back and Next put Back first
            /// whatever the ids.
            /// </summary>
            public int Compare(PlayerString x, PlayerString y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x != null && y == null)
                {
                    return 1;
                }
                if (x == null)
                {
                    return -1;
                }
                var descriptionCompare = string.Compare(x.Description, y.Description, System.StringComparison.CurrentCulture);
                if (descriptionCompare != 0)
                {
                    return descriptionCompare;
                }
                var idCompare = string.Compare(x.Id, y.Id, System.StringComparison.Ordinal);
                if (idCompare != 0)
                {
                    return idCompare;
                }
                var valueCompare = string.Compare(x.Value, y.Value, System.StringComparison.CurrentCulture);
                if (valueCompare != 0)
                {
                    return valueCompare;
                }
                var productsCompare = string.Compare(x.Products, y.Products, System.StringComparison.Ordinal);
                if (productsCompare != 0)
                {
                    return productsCompare;
                }
                // BlockGuid is the last tie-breaker, so two strings with identical texts but
                // different guids are separate keys.
                return x.BlockGuid.CompareTo(y.BlockGuid);
            }
        }

        /// <summary>
        /// Uses the shared KnownPlayerStrings.Instance as the source of known strings.
        /// </summary>
        public PlayerStringTable() : this(KnownPlayerStrings.Instance)
        {
        }

        public PlayerStringTable(KnownPlayerStrings knownPlayerStrings)
        {
            this.knownStrings = knownPlayerStrings;
            this.strings = new SortedList<PlayerString, PlayerString>(new PlayerStringComparer());
            this.stringsById = new Dictionary<string, PlayerString>();
        }

        public PlayerStringTable(PlayerStringTable other, CopyOptions copyOptions)
        {
            // Copies Name, the raw languageCode field rather than the derived LanguageCode, and
            // strings cloned with copyOptions; knownStrings is left null, so AppendKnownStrings
            // returns early on the copy.
            this.Name = other.Name;
            this.languageCode = other.languageCode;
            this.SetStringsFromList(ObjectCloner.CloneMember(other.Strings.ToList(), copyOptions));
        }

        private PlayerStringTable(SerializationInfo info, StreamingContext context)
        {
            // Used by binary deserialization; both string collections stay unset until
            // OnDeserialization loads the kept list.
            this.SetObjectData(info, context);
        }

        public PlayerStringTable(XElement xelement, IXContext context)
        {
            // Reads an element in the layout CreateXElement writes.
            this.ReadXElement(xelement, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only name, the raw languageCode field and a new list of the strings are stored;
            // Language, IsMaster and Modified are not in the snapshot, so Save and Restore leave
            // them as they are.
            info.AddValue("name", this.Name);
            info.AddValue("languagecode", this.languageCode);
            info.AddValue("strings", this.Strings.ToList());
        }

        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The current Name and languageCode are passed as the fallback arguments for these
            // reads.
            this.Name = Zaldaren.Runtime.Serialization.Serialization.GetString(info, "name", this.Name);
            // Strings are only kept aside here. OnDeserialization loads them into the collections,
            // and Restore calls it right after this, so history restore also brings back the strings.
            this.languageCode = Zaldaren.Runtime.Serialization.Serialization.TryGetString(info, "languagecode", this.languageCode);
            var strings = Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "strings", typeof(List<PlayerString>)) as List<PlayerString>;
            // Without a stored list the field keeps its previous value, which is null once
            // OnDeserialization has run.
            if (strings != null)
            {
                this.deserializationPlayerStringList = strings;
            }
        }

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            // Writes the same three items as GetObjectData: name and languagecode attributes from
            // the raw fields, and a strings element with one str child per string in sorted order.
            return new XElement(name,
                new XAttribute("name", this.Name),
                new XAttribute("languagecode", this.languageCode),
                this.Strings.ToList().CreateXElement("strings", item => item.CreateXElement(writer, "str")));
        }

        /// <summary>
        /// Read from XML element.
        /// </summary>
        /// <param name="xelement">The xelement.</param>
        /// <param name="context"></param>
        public void ReadXElement(XElement xelement, IXContext context)
        {
            // The explicit string casts give null for a missing attribute; a null languageCode is
            // later filled by the LanguageCode getter.
            this.Name = (string)xelement.Attribute("name");
            this.languageCode = (string)xelement.Attribute("languagecode");
            // Each child of the strings element becomes a PlayerString read with the same context,
            // replacing the current content.
            this.SetStringsFromList(xelement.Element("strings").ToList(item => new PlayerString(item, context)));
        }

        /// <summary>
        /// Fills out the missing descriptors, based on the list defined in the <see cref="PlayerFrameDefinition"/>.
        /// Any matching values are set appropriately.
        /// </summary>
        /// <param name="source">The source.</param>
        public void FillMissingDescriptors(IPlayerFrameDefinition source)
        {
            // ToList takes a snapshot because UpdateStringDescription removes and re-adds entries
            // behind the live Strings view.
            foreach (var item in this.Strings.ToList())
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    // Only strings with an empty description are looked up in source; an empty
                    // answer leaves the string unchanged.
                    var description = source.GetPlayerStringDescription(item);
                    if (!string.IsNullOrEmpty(description))
                    {
                        this.UpdateStringDescription(item, description);
                    }
                }
            }
        }

        public void OnDeserialization(object sender)
        {
            // Also invoked by the binary formatter through IDeserializationCallback; clearing the
            // kept list afterwards makes a repeated call do nothing.
            if (this.deserializationPlayerStringList != null)
            {
                this.SetStringsFromList(this.deserializationPlayerStringList);
                this.deserializationPlayerStringList = null;
            }
        }

        /// <summary>
        /// Appends the known strings.
        /// </summary>
        public void AppendKnownStrings()
        {
            if (this.appendedKnownStrings)
            {
                return;
            }
            if (knownStrings == null)
            {
                return;
            }

            this.appendedKnownStrings = true;

            // The known-string data for this table's language, whose entries are keyed by the bare
            // enum name.
            var temp = this.knownStrings.FindLanguageByCode(this.LanguageCode);

            // For every member X of KnownPlayerString the table entry id is KnownPlayerString.X
            // while the language data is searched for X; text and products come from that data
            // when found, otherwise from the member's localized description and the description of
            // KnownProducts.All.
            foreach (KnownPlayerString knownString in Enum.GetValues(typeof(KnownPlayerString)))
            {
                var k = "KnownPlayerString." + knownString.ToString();
                var value = temp.Strings.FindFromId(knownString.ToString());
                var text = knownString.GetLocalizedDescription();
                var products = KnownProducts.All.GetDescriptionAttribute();
                if (value != null)
                {
                    text = value.Value;
                    products = value.Products;
                }

                var str = new PlayerString(k, text, knownString.GetLocalizedDescription(), products);

                // An existing entry is found under the bare name X in any case, or else under
                // KnownPlayerString.X; new entries are added, while existing ones only get the
                // localized description and keep their value and id.
                var storedPlayerString = this.GetPlayerString(str, knownString.ToString());
                if (storedPlayerString == null)
                {
                    this.AddString(str);
                    continue;
                }
                this.UpdateStringDescription(storedPlayerString, str.Description);
            }
        }

        public IPlayerString GetKnownPlayerString(KnownPlayerString knownString)
        {
            // Tries the prefixed id KnownPlayerString.X exactly, then the bare name X exactly and
            // then ignoring case; null when none matches.
            var id = "KnownPlayerString." + knownString;
            PlayerString playerString;
            if (!stringsById.TryGetValue(id, out playerString))
            {
                return GetStringIgnoreCase(knownString.ToString());
            }
            return playerString;
        }

        public string GetKnownString(KnownPlayerString knownString)
        {
            var knownPlayerString = this.GetKnownPlayerString(knownString);
            // Gives an empty string instead of null when the string is absent or its value is
            // null.
            return knownPlayerString?.Value ?? string.Empty;
        }

        public string GetString(string id)
        {
            // Returns the id itself for a null, empty or unknown id, so callers always have text
            // to show; the lookup is case-sensitive.
            if (string.IsNullOrEmpty(id) || !this.stringsById.ContainsKey(id))
            {
                return id;
            }
            return this.stringsById[id].Value;
        }

        /// <summary>
        /// Saves to file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public bool SaveToFile(string fileName)
        {
            // Writes through a PlayerStrings model named after the file name without extension,
            // e.g. a path ending in fr.xml gives fr; the saved copies carry empty descriptions.
            var playerStrings = new PlayerStrings();
            playerStrings.Name = Path.GetFileNameWithoutExtension(fileName);
            var newStrings = new List<PlayerString>(this.Strings.Count);
            foreach (var item in this.Strings)
            {
                var playerStringNoDescription = new PlayerString(item.Id, item.Value, string.Empty, item.Products);
                newStrings.Add(playerStringNoDescription);
            }
            playerStrings.Strings = newStrings;
            // Uses the normalized LanguageCode, which may be filled from Language or the workspace
            // culture.
            playerStrings.LanguageCode = this.LanguageCode;
            if (playerStrings.SaveToFile(fileName))
            {
                // Modified is cleared only when the file save reports success.
                this.Modified = false;
                return true;
            }
            return false;
        }

        public string AsPreviewXML()
        {
            var b = new StringBuilder();
            // The root name is a fresh Guid on each call, so two previews of the same table never
            // produce identical text.
            b.Append($"<string_table name=\"{Guid.NewGuid().ToString()}\">");
            foreach (var item in this.Strings)
            {
                var id = item.Id.Encode();
                var value = item.Value.Encode();
                b.Append($"<string id=\"{id}\">{value}</string>");
            }
            b.Append("</string_table>");

            return b.ToString();
        }

        public string AsPreviewJson()
        {
            // One object with a member per string, id to value, in sorted order; id and value both
            // pass through Encode.
            var b = new StringBuilder();
            b.Append("{");
            foreach (var item in this.Strings)
            {
                var id = item.Id.Encode();
                var value = item.Value.Encode();
                b.Append($"\"{id}\":\"{value}\",");
            }
            // The buffer always holds at least the opening brace, so the last character exists;
            // with no strings nothing is removed and the result is {}.
            if (b[b.Length - 1] == ',')
            {
                b.Remove(b.Length - 1, 1);
            }
            b.Append("}");

            return b.ToString();
        }

        /// <summary>
        /// Saves this instance
        /// </summary>
        /// <returns></returns>
        public IHistoryState Save()
        {
            // The snapshot is built from GetObjectData, so it holds only name, language code and
            // strings.
            return HistoryState.FromISerializable(this);
        }

        /// <summary>
        /// Restores the specified state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Restore(IHistoryState state)
        {
            // The history state is passed as the additional object of the streaming context.
            var streamingContext = new StreamingContext(StreamingContextStates.Other, state);
            this.SetObjectData(state.Info, streamingContext);
            this.OnDeserialization(this);
        }

        /// <summary>
        /// Gets the player string.
        /// </summary>
        /// <param name="existingStringId">The frame string.</param>
        /// <returns></returns>
        public IPlayerString GetPlayerString(string existingStringId)
        {
            // Exact-case id lookup returning null when absent; the id must not be null, since the
            // dictionary rejects null keys.
            PlayerString result;
            this.stringsById.TryGetValue(existingStringId, out result);
            return result;
        }

        public override string ToString()
        {
            // Modified tables are shown through the XBModifiedB resource format around
            // DisplayName.
            if (this.Modified)
            {
                return string.Format(Zaldaren.Design.Properties.Resources.XBModifiedB, this.DisplayName);
            }
            return this.DisplayName;
        }

        /// <summary>
        /// The combo-box view has no guid, image or thumbnail; the Image and ThumbnailId setters
        /// ignore their values.
        /// </summary>
        Guid IObjectComboBoxItem.Guid => Guid.Empty;

        object IObjectComboBoxItem.Object => this;

        Image IObjectComboBoxItem.Image
        {
            get => null;
            set { }
        }

        Guid IObjectComboBoxItem.ThumbnailId
        {
            get => Guid.Empty;
            set { }
        }

        bool IObjectComboBoxItem.CanSelect => true;

        /// <summary>
        /// Always the culture name, also for tables that are not built-in, unlike the public
        /// DisplayName.
        /// </summary>
        string IObjectComboBoxItem.DisplayName => CultureInfoFactory.GetCultureInfo(this.LanguageCode, true).DisplayName;

        string IObjectComboBoxItem.TypeName => "StringTable";

        bool IPlayerStrings.SaveToFile(string fileName)
        {
            return this.SaveToFile(fileName);
        }

        /// <summary>
        /// Both interface Strings properties build a new list on each read, so adding to the result
        /// does not change the table.
        /// </summary>
        IList<IPlayerString> IPlayerStrings.Strings => this.Strings.Cast<IPlayerString>().ToList();

        bool IPlayerStringTable.IsMaster { get => this.IsMaster; set => this.IsMaster = value; }

        [XmlIgnore]
        IList<IPlayerString> IPlayerStringTable.Strings => this.Strings.Cast<IPlayerString>().ToList();

        private PlayerString GetPlayerString(PlayerString value, string knownPlayerStringId)
        {
            // Used by AppendKnownStrings: the bare known id in any case comes first, then the full
            // id of value exactly; null when neither exists.
            var playerString = this.GetStringIgnoreCase(knownPlayerStringId);
            if (playerString == null)
            {
                if (!stringsById.ContainsKey(value.Id))
                {
                    return null;
                }
                playerString = stringsById[value.Id];
            }
            return playerString;
        }

        private PlayerString GetStringIgnoreCase(string id)
        {
            PlayerString playerString;
            // Exact lookup first; otherwise a linear scan of the id index with ordinal
            // case-insensitive comparison, returning the first match the enumeration yields, or
            // null because the default pair has a null Value.
            if (!stringsById.TryGetValue(id, out playerString))
            {
                return
                    stringsById.FirstOrDefault(
                        playerString => playerString.Value.Id.Equals(id, System.StringComparison.OrdinalIgnoreCase)).Value;
            }

            return playerString;
        }

        public static PlayerStringTable FromStrings(PlayerStrings frameStrings)
        {
            // The default constructor attaches the shared known strings, so AppendKnownStrings
            // works on this table; LanguageCode is set through the property, whose setter stores
            // the raw value.
            var table = new PlayerStringTable();

            table.Name = frameStrings.Name;
            table.LanguageCode = frameStrings.LanguageCode;
            table.SetStringsFromList(frameStrings.Strings);

            return table;
        }
    }
}
