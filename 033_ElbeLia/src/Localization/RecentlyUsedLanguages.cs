/*
 * Keeps up to 15 recently used target language names with last-use timestamps, stored as one
 * workspace setting string. The list is loaded lazily from that setting on the first read through
 * RecentlyUsed and cached in a static field. AddLanguages puts the given languages first, stamped
 * with the current time, fills the remaining slots from earlier entries, then writes the cache and
 * the setting together. Clear empties the setting and drops the cache, so the next read reloads an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Translation;

namespace ElbeLia.Localization
{

    public static class RecentlyUsedLanguages
    {
        /// <summary>
        /// Stored in this format: name:usage,name:usage,...
        /// </summary>
        private static readonly string SettingName = "RecentlyUsedLanguagesTargetCodes";
        private static readonly char Delimiter = ',';

        private static readonly int RecentlyUsedLanguagesLimit = 15; // Max number of recently used languages to track.

        #region State
        private static IEnumerable<RecentlyUsedLanguage> recentlyUsedLanguages;

        private static IEnumerable<RecentlyUsedLanguage> RecentlyUsed
        {
            get
            {
                if (recentlyUsedLanguages == null)
                {
                    InitializeRecentlyUsedLanguages();
                }
                return recentlyUsedLanguages;
            }
        }

        private static void InitializeRecentlyUsedLanguages()
        {
            var setting = Workspace.GetSetting<string>(SettingName, "");
            if (String.IsNullOrEmpty(setting))
            {
                recentlyUsedLanguages = new List<RecentlyUsedLanguage>();
                return;
            }
            // Select is deferred, so the setting text is parsed again on every enumeration. For
            // example, "en:123,fr" yields en dated at tick 123 and fr dated just before the moment
            // of parsing, both with lowercased names.
            recentlyUsedLanguages = setting.Split(Delimiter).Select(RecentlyUsedLanguage.FromTextEntry);
        }
        #endregion

        public static bool CheckLanguageCode(string languageCode)
        {
            // The comparison is exact and case-sensitive, while stored names are lowercase, so a
            // mixed-case code finds no match.
            return RecentlyUsed.Any(l => l.name == languageCode);
        }

        public static void AddLanguages(IEnumerable<ILanguage> languages)
        {
            // Input order is kept, and anything past the first 15 is dropped. For example, passing
            // de and fr gives two entries stamped now and leaves 13 slots for older entries.
            var newList = languages.Select(l => RecentlyUsedLanguage.FromLanguage(l)).Take(RecentlyUsedLanguagesLimit).ToList();

            var differenceInCount = RecentlyUsedLanguagesLimit - newList.Count;

            if (differenceInCount > 0)
            {
                // If we didn't reach the limit, add the next most recently used until we do
                var extraLanguages = RecentlyUsed
                    .Where(r => !newList.Any(l => l.name.Equals(r.name)))
                    .OrderByDescending(r => r.usage)
                    .Take(differenceInCount);
                newList.AddRange(extraLanguages);
            }
            SaveRecentlyUsedLanguages(newList);
        }

        private static void SaveRecentlyUsedLanguages(IEnumerable<RecentlyUsedLanguage> languages)
        {
            // The cache is set before joining, so RecentlyUsed returns this list instead of
            // reloading the old setting.
            recentlyUsedLanguages = languages;
            // Each entry is written as name:ticks, and entries are joined with commas, which is
            // the form FromTextEntry parses.
            var db = string.Join(Delimiter.ToString(), RecentlyUsed.Select(l => l.ToTextEntry()));
            Workspace.SetSetting(SettingName, db);
        }

        public static void Clear()
        {
            // Setting the cache to null forces a reload on the next read, and that reload finds
            // the empty setting.
            recentlyUsedLanguages = null;
            Workspace.SetSetting(SettingName, "");
        }
    }

    internal record RecentlyUsedLanguage
    {
        public static readonly char TimeDelimiter = ':';
        public String name;
        public DateTime usage;

        public static RecentlyUsedLanguage FromTextEntry(string entry)
        {
            // Format is name:usage
            var parts = entry.Split(TimeDelimiter);
            // An entry with no timestamp, or an empty one, is dated 10 ticks before the time of
            // parsing.
            if (parts.Length == 1 || String.IsNullOrEmpty(parts[1]))
            {
                return new RecentlyUsedLanguage()
                {
                    name = parts[0].ToLowerInvariant(),
                    usage = DateTime.UtcNow.Subtract(TimeSpan.FromTicks(10L))
                };
            }
            // Non-numeric text makes long.Parse throw, and the ticks are read back as DateTime
            // ticks.
            var ticks = long.Parse(parts[1]);
            return new RecentlyUsedLanguage()
            {
                name = parts[0].ToLowerInvariant(),
                usage = new DateTime(ticks)
            };
        }

        public string ToTextEntry()
        {
            return $"{name}{TimeDelimiter}{usage.Ticks}";
        }

        public static RecentlyUsedLanguage FromLanguage(ILanguage language)
        {
            return new RecentlyUsedLanguage() { name = language.Name.ToLowerInvariant(), usage = DateTime.UtcNow };
        }
    }
}
