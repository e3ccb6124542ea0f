/*
 * Holds the set of player string tables and decides which table a load, reload, name lookup or
 * language request yields. Files go through ReadTable, which skips English and fills names and
 * known strings, and the result goes either to AddTable, which keeps an equal table already held,
 * or to ReplaceTable, which swaps a same-named table in place but never displaces a built-in one.
 * Reading Tables sorts the shared list by display name, which also sets the order the private
 * lookups walk. History stores only the table list, and Validate checks a file's variable tokens,
 * letting the user confirm each gap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using StreamingContext = System.Runtime.Serialization.StreamingContext;
using Zaldaren.History;
using Zaldaren.Player;
using Zaldaren.Resources.Properties;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player
{
    [Serializable]
    public sealed class PlayerStringTables : IPlayerStringTables, IHistoryData, ISerializable
    {
        /// <summary>
        /// Serves as the *.xml search pattern in GetCustomStringTablesFromFolder and as the
        /// interface's extension.
        /// </summary>
        public const string DefaultExt = ".xml";

        private List<PlayerStringTable> tables;

        public PlayerStringTables()
        {
            this.tables = new List<PlayerStringTable>();
        }

        /// <summary>
        /// Gets or sets the folder.
        /// </summary>
        /// <value>The folder.</value>
        public string Folder { get; set; }

        /// <summary>
        /// Gets the tables.
        /// </summary>
        /// <value>The tables.</value>
        public List<PlayerStringTable> Tables
        {
            get
            {
                if (this.tables == null)
                {
                    this.tables = new List<PlayerStringTable>();
                }
                // Sorts the stored list in place on every read, by DisplayName with the current
                // culture, and returns that same list, so callers see and can change the live
                // collection.
                tables.Sort((x, y) => String.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCulture));
                return this.tables;
            }
        }

        /// <summary>
        /// Folder name under PlayerFrameFactory.UserPath used by GetNewTextLabelFolder.
        /// </summary>
        public string DefaultFrameName { get; set; }

        public string GetNewTextLabelFolder()
        {
            // Ends with a separator so that GetCustomStringTablesFromFolder, which applies
            // Path.GetDirectoryName, searches the TextLabels folder itself: for a path ending
            // Frame\TextLabels\ it yields the path ending Frame\TextLabels.
            return Path.Combine(PlayerFrameFactory.UserPath, DefaultFrameName + "\\TextLabels\\");
        }

        /// <summary>
        /// Gets the custom string tables in.
        /// </summary>
        /// <param name="folder">the folder where the string tables store</param>
        /// <returns></returns>
        public static List<string> GetCustomStringTablesFromFolder(string folder)
        {
            var result = new List<string>();

            // GetDirectoryName drops the last segment, so a folder path without a trailing
            // separator searches its parent; it returns null for a root or null path, which leaves
            // the list empty.
            var strStringsPath = Path.GetDirectoryName(folder);
            if (strStringsPath != null)
            {
                var directory = new DirectoryInfo(strStringsPath);
                if (Directory.Exists(strStringsPath))
                {
                    // All subfolders are searched and full paths are returned.
                    result.AddRange(directory.GetFiles(string.Format("*{0}", DefaultExt), SearchOption.AllDirectories).Select(fi => fi.FullName));
                }
            }
            return result;
        }

        string IPlayerStringTables.DefaultExt => PlayerStringTables.DefaultExt;
        /// <summary>
        /// The interface Folder gives the text label folder, not the Folder property.
        /// </summary>
        string IPlayerStringTables.Folder => this.GetNewTextLabelFolder();

        public PlayerStringTable LoadFromFile(string fileName, FrameDefaultData data)
        {
            // Null when ReadTable rejects the file; otherwise the added table or an equal one
            // already held.
            var table = ReadTable(fileName, data);
            if (table != null)
            {
                return this.AddTable(table);
            }
            return null;
        }

        public PlayerStringTable ReloadFromFile(string fileName, FrameDefaultData data)
        {
            // Like LoadFromFile, but a table with the same name is replaced.
            var table = ReadTable(fileName, data);
            if (table != null)
            {
                return this.ReplaceTable(table);
            }
            return null;
        }

        internal PlayerStringTable ReplaceTable(PlayerStringTable stringtable)
        {
            // Names match ignoring case. A built-in table with that name is returned and the new
            // one dropped; with no match the table is added, which may still return an equal
            // existing one; otherwise the new table takes the old one's index.
            var table = this.FindTableIgnoringCase(stringtable.Name);
            if (table != null && table.IsMaster)
            {
                return table;
            }
            if (table == null)
            {
                return this.AddTable(stringtable);
            }
            this.tables[this.tables.IndexOf(table)] = stringtable;
            return stringtable;
        }

        private PlayerStringTable FindTableIgnoringCase(string name)
        {
            return this.tables.FirstOrDefault(
                    table => table.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        private static PlayerStringTable ReadTable(string fileName, FrameDefaultData data)
        {
            var frameStrings = PlayerStrings.LoadFromFile(fileName);
            // Rejects files that fail to load and English files, comparing with the V2 form of the
            // V1 English code ignoring case.
            if (frameStrings == null || frameStrings.LanguageCode.EqualsIgnoreCase(FrameCultureCodeUpdater.GetV2Code(FrameCultureCodesV1.English)))
            {
                return null;
            }
            var table = PlayerStringTable.FromStrings(frameStrings);
            // Only a null name falls back to the file name; an empty name is kept.
            if (table.Name == null)
            {
                table.Name = Path.GetFileNameWithoutExtension(fileName);
            }
            // Names are updated from the frame data first, then the known strings are merged in.
            data.UpdatePlayerStringNames(table);
            table.AppendKnownStrings();
            return table;
        }

        private PlayerStringTable AddTable(PlayerStringTable stringtable)
        {
            // Equality is whatever StringTableControl.IsEqual decides; the held table is returned
            // and the new one dropped.
            var existingTable = this.tables.FirstOrDefault(
                    table => StringTableControl.IsEqual(table, stringtable));
            if (existingTable != null)
            {
                return existingTable;
            }

            this.tables.Add(stringtable);
            return stringtable;
        }

        /// <summary>
        /// Sorts through Tables and returns a new list, so changes to the result do not reach this
        /// collection.
        /// </summary>
        IList<IPlayerStringTable> IPlayerStringTables.Items => this.Tables.Cast<IPlayerStringTable>().ToList();

        private PlayerStringTables(SerializationInfo info, StreamingContext context)
        {
            this.SetObjectData(info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the table list is stored; Folder and DefaultFrameName are not part of the
            // snapshot.
            info.AddValue("tables", this.tables);
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this);
        }

        public void Restore(IHistoryState state)
        {
            var streamingContext = new StreamingContext(StreamingContextStates.Other, state);
            // Replaces the whole list with the one held in the state.
            this.SetObjectData(state.Info, streamingContext);
        }

        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            this.tables = (List<PlayerStringTable>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "tables", typeof(List<PlayerStringTable>));
        }

        public bool Validate(string fileName)
        {
            // A file that fails to load or has no strings is refused with a warning. For each
            // string whose id takes variables but lacks expected tokens the user is asked: any
            // answer other than Yes returns false at once, and Yes moves on to the next string.
            var playerStrings = PlayerStrings.LoadFromFile(fileName);
            if (playerStrings?.Strings == null || playerStrings.Strings.Count == 0)
            {
                MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.PlayerStringsNotSupportedWarning);
                return false;
            }

            foreach (var stringRecord in playerStrings.Strings)
            {
                if (Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.SupportsVariables(stringRecord.Id) && !Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.ContainsExpectedVariableTokens(stringRecord.Id, stringRecord.Value, out var missingTokens))
                {
                    var result = MessageBoxEx.ShowWarning(string.Format(Zaldaren.Design.Properties.Resources.PlayerLabelExpectedVariablesImportFormatString, Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.StringToEnum(stringRecord.Id), stringRecord.Id, string.Join(Environment.NewLine, missingTokens)), MessageBoxButtons.YesNo);
                    if (result != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public PlayerStringTable BestLanguageMatch(ILanguage language)
        {
            // The full name goes through the legacy mapping, and the two-letter name serves as the
            // primary subtag.
            var name = LanguageCodeMatchingHelper.ApplyLegacyMapping(language.Name);
            return PlayerStringTables.BestLanguageCodeMatch(tables, name, language.TwoLetterName);
        }

        public PlayerStringTable BestBuiltInLanguageMatch(ILanguage language)
        {
            var name = LanguageCodeMatchingHelper.ApplyLegacyMapping(language.Name);
            // Same matching, limited to built-in tables.
            return PlayerStringTables.BestLanguageCodeMatch(tables.Where(table => table.IsMaster), name, language.TwoLetterName);
        }

        public PlayerStringTable BestLanguageCodeMatch(string languageCode)
        {
            languageCode = LanguageCodeMatchingHelper.ApplyLegacyMapping(languageCode);
            // The primary subtag is the text before the first hyphen, e.g. pt-BR gives pt; a code
            // without a hyphen is its own subtag.
            var primarySubtag = languageCode.Split('-')[0];
            return PlayerStringTables.BestLanguageCodeMatch(tables, languageCode, primarySubtag);
        }

        public PlayerStringTable FindTableByName(string name)
        {
            // Exact-case ordinal match, unlike HasTableNamed and ReplaceTable, which ignore case.
            return this.tables.FirstOrDefault(table => String.CompareOrdinal(table.Name, name) == 0);
        }

        public bool HasBuiltInNamed(string name)
        {
            return this.tables.Any(table => table.IsMaster && table.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public bool HasTableNamed(string name)
        {
            return this.tables.Any(table => table.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        private static PlayerStringTable BestLanguageCodeMatch(IEnumerable<PlayerStringTable> candidates, string languageCode, string primarySubtag)
        {
            // An exact code match ignoring case returns at once. Otherwise, among tables sharing
            // the primary subtag, one whose code has no further subtag is preferred (the last such
            // seen), then the first with more subtags; null when none share it. Example: for pt-BR
            // with tables pt-PT then pt, pt-PT is kept as fallback and pt is returned. Ties follow
            // the current list order.
            PlayerStringTable exactCountryMatch = null;
            PlayerStringTable scriptOrExactLanguageMatch = null;
            foreach (var table in candidates)
            {
                if (table.LanguageCode.Equals(languageCode, StringComparison.OrdinalIgnoreCase))
                {
                    return table;
                }
                var subtags = table.LanguageCode.Split('-');
                if (subtags[0].Equals(primarySubtag, StringComparison.OrdinalIgnoreCase))
                {
                    if (subtags.Length < 2)
                    {
                        exactCountryMatch = table;
                    }
                    else if (scriptOrExactLanguageMatch == null)
                    {
                        scriptOrExactLanguageMatch = table;
                    }
                }
            }
            return exactCountryMatch ?? scriptOrExactLanguageMatch;
        }
    }
}
