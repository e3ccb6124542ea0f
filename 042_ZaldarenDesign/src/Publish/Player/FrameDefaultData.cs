/*
 * Loads the default player frame named "StoryFrame" and keeps the data a publish needs from it.
 * This covers color schemes from the frame folder plus custom ones on disk, a copy of its control
 * options, its color groups, and string tables from the frame plus custom ones. Construction runs
 * under a static lock and fills everything at once. If the frame is not found, the schemes,
 * options and tables stay null. The public methods then pick schemes and string tables with
 * fallbacks, compute margins, or reread a named color scheme from disk.
 */
using System.Linq;
using System;
using System.IO;
using Zaldaren.Enums;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

    public sealed class FrameDefaultData
    {
        public PlayerColorSchemes ColorSchemes => colorSchemes;

        public List<PlayerColorGroupDef>? ColorGroupDefinitions { get; set; }

        public PlayerControlOptions ControlOptions => controlOptions;

        public PlayerStringTables StringTables => stringTables;

        private const string Unknown = "Unknown";

        /// <summary>
        /// Set only in the constructor; it is null when no frame named "StoryFrame" is found, a
        /// case Margins and ReloadBuiltInColorScheme check for.
        /// </summary>
        private readonly IPlayerFrameDefinition? playerFrameDefinition;

        private readonly PlayerStringTables stringTables;

        private readonly PlayerControlOptions controlOptions;

        private readonly PlayerColorSchemes colorSchemes;

        /// <summary>
        /// Constructor
        /// </summary>
        public FrameDefaultData()
        {
            // The static SyncRoot lets only one constructor body run at a time across all
            // instances.
            lock (SyncRoot)
            {
                playerFrameDefinition ??= PlayerFrameFactory.FindFrameByName("StoryFrame");

                // When the frame is missing, colorSchemes, controlOptions, stringTables and
                // ColorGroupDefinitions are left null, and so are the properties that return them.
                if (playerFrameDefinition != null)
                {
                    colorSchemes = PopulateColorSchemes(playerFrameDefinition);

                    controlOptions = LoadControlOptions(playerFrameDefinition);

                    ColorGroupDefinitions = playerFrameDefinition.ColorGroups;

                    // String tables are loaded last and receive this instance, by which point its
                    // colors and control options are already set.
                    stringTables = PopulateStringTables(playerFrameDefinition, this);
                }
            }
        }

        static PlayerColorSchemes PopulateColorSchemes(IPlayerFrameDefinition frameDefinition)
        {
            var colorSchemes = new PlayerColorSchemes();

            colorSchemes.Schemes.Clear();
            colorSchemes.DefaultFrameName = frameDefinition.Name;

            foreach (var colorScheme in frameDefinition.Schemes)
            {
                // Each built-in scheme file is read from the frame folder with no base scheme, and
                // a file that yields null is skipped.
                var colorSchemeInstance = PlayerColorScheme.LoadFromFile(Path.Combine(frameDefinition.Folder, colorScheme.Filename), null);

                if (colorSchemeInstance != null)
                {
                    colorSchemeInstance.IsMaster = true;
                    colorSchemes.Add(colorSchemeInstance);
                }
            }

            // Custom schemes are loaded after the built-in ones, so the built-in "Default" scheme
            // can serve as their base.
            LoadCustomColorSchemes(colorSchemes);

            return colorSchemes;
        }

        static void LoadCustomColorSchemes(PlayerColorSchemes colorSchemes)
        {
            // This is an exact, case-sensitive match on "Default" and may be null; it is passed to
            // every custom scheme load.
            var defaultColorScheme = colorSchemes.Schemes.Find(colorScheme => colorScheme.Name == "Default");

            var schemes = PlayerColorSchemes.GetCustomSchemesFromFolder(colorSchemes.GetNewSchemeFolder());

            foreach (var scheme in schemes)
            {
                var colorScheme = PlayerColorScheme.LoadFromFile(scheme, defaultColorScheme);
                if (colorScheme != null)
                {
                    colorScheme.IsMaster = false;
                    colorSchemes.Add(colorScheme);
                }
            }
        }

        static PlayerStringTables PopulateStringTables(IPlayerFrameDefinition frameDefinition, FrameDefaultData frameDefaultData)
        {
            var stringTables = new PlayerStringTables();

            // The constructor only calls this with a frame, but a null frame would return an empty
            // table set.
            if (frameDefinition == null)
            {
                return stringTables;
            }

            stringTables.Tables.Clear();
            stringTables.DefaultFrameName = frameDefinition.Name;

            foreach (var frametable in frameDefinition.Languages)
            {
                // Each frame language file is loaded against this data object, and a table it
                // returns is marked master and given the known strings.
                var stringTable = stringTables.LoadFromFile(Path.Combine(frameDefinition.Folder, frametable.Filename), frameDefaultData);

                if (stringTable != null)
                {
                    stringTable.IsMaster = true;
                    stringTable.AppendKnownStrings();
                }
            }

            // Load any new custom string tables on hard drive.
            var customStringTableFilenames = PlayerStringTables.GetCustomStringTablesFromFolder(stringTables.GetNewTextLabelFolder());
            if (customStringTableFilenames != null)
            {
                foreach (var customStringTableFilename in customStringTableFilenames)
                {
                    // Each custom string table file found in the new text label folder is reloaded
                    // into the same collection.
                    stringTables.ReloadFromFile(customStringTableFilename, frameDefaultData);
                }
            }

            if (stringTables.Tables != null)
            {
                foreach (var stringTable in stringTables.Tables)
                {
                    // Every table in the collection, built-in or custom, gets its missing
                    // descriptors filled from the frame definition.
                    stringTable.FillMissingDescriptors(frameDefinition);
                }
            }
            return stringTables;
        }

        static PlayerControlOptions LoadControlOptions(IPlayerFrameDefinition framedef)
        {
            // A null frame or null options gives default options; otherwise the result of the
            // frame options' Clone is returned rather than the frame's own object.
            if (framedef == null || framedef.PlayerControlOptions == null)
            {
                return new PlayerControlOptions();
            }
            return (PlayerControlOptions)framedef.PlayerControlOptions.Clone();
        }

        /// <summary>
        /// Without a frame this returns a new Margins; otherwise the frame computes margins from
        /// the five layout flags.
        /// </summary>
        public IMargins Margins(bool slidebarvisible, bool linkleft, bool linkright, bool titleenabled, bool bottombarenabled)
        {
            if (playerFrameDefinition == null)
            {
                return new Margins();
            }
            return playerFrameDefinition.GetMargins(slidebarvisible, linkleft, linkright, titleenabled, bottombarenabled);
        }

        /// <summary>
        /// Default scheme is the one called 'default'
        /// </summary>
        public PlayerColorScheme GetDefaultScheme()
        {
            // The name "default" matches in any case, for example "Default". With no match the
            // first scheme is used, and an empty scheme list throws ArgumentOutOfRangeException.
            return colorSchemes.Schemes.Find(scheme => string.Equals(scheme.Name, "default", StringComparison.OrdinalIgnoreCase)) ?? colorSchemes.Schemes[0];
        }

        public PlayerColorScheme GetDefaultUnifiedScheme()
        {
            // This uses the same pattern as GetDefaultScheme with the name "Unified Dark", falling
            // back to the first scheme.
            return colorSchemes.Schemes.Find(scheme => string.Equals(scheme.Name, "Unified Dark", StringComparison.OrdinalIgnoreCase)) ?? colorSchemes.Schemes[0];
        }

        public PlayerStringTable? FindCustomStringTableByName(string tableName)
        {
            // Only non-master, that is custom, tables are searched, with an exact case-sensitive
            // name match; the result is null when none matches.
            return StringTables.Tables.Where(table => !table.IsMaster).FirstOrDefault(table => string.CompareOrdinal(table.Name, tableName) == 0);
        }

        /// <summary>
        /// Tries an exact language code first, then a code that starts with the request (for
        /// example "fr" matches "fr-FR"), then English, then the first table. A null language code
        /// skips the prefix step, and an empty table list throws at the end.
        /// </summary>
        public PlayerStringTable? GetStringTable(string? defaultLanguage)
        {
            // For example, a request for "pt" with tables "en-US" and "pt-BR" misses the exact
            // step and takes "pt-BR" at the prefix step.
            return StringTables.Tables.FirstOrDefault(table => String.Compare(table.LanguageCode, defaultLanguage, StringComparison.OrdinalIgnoreCase) == 0)
                   ?? StringTables.Tables.FirstOrDefault(table => defaultLanguage != null && table.LanguageCode.StartsWith(defaultLanguage, StringComparison.OrdinalIgnoreCase))
                   ?? StringTables.Tables.FirstOrDefault(table => String.Compare(table.LanguageCode, ZaldarenCultureCodeInfo.GetCode(Zaldaren.Windows.Forms.ZaldarenCultureCode.English), StringComparison.OrdinalIgnoreCase) == 0)
                   ?? StringTables.Tables[0];
        }

        public PlayerStrings GetTextLabels(string? defaultLanguage)
        {
            // Only an exact, case-insensitive code match is tried before falling back to the first
            // table; there are no prefix or English steps as in GetStringTable.
            var t1 = StringTables.Tables.FirstOrDefault(table => String.Compare(table.LanguageCode, defaultLanguage, StringComparison.OrdinalIgnoreCase) == 0) ?? StringTables.Tables[0];

            var ps = new PlayerStrings {LanguageCode = t1.LanguageCode};

            // The table's string objects are added one by one to the new PlayerStrings, which
            // carries the table's language code.
            foreach (var s in t1.Strings) ps.Strings.Add(s);

            return ps;
        }

        public void UpdatePlayerStringNames(IPlayerStringTable table)
        {
            // The descriptors come from the frame definition, which is null when no frame was
            // found.
            table.FillMissingDescriptors(playerFrameDefinition);
        }

        /// <summary>
        /// Reloads player.zip color scheme from disk
        /// Used when toggling between "no custom colours"/"default" and player.zip color schemes
        /// </summary>
        public PlayerColorScheme? ReloadBuiltInColorScheme(string name)
        {
            if (playerFrameDefinition == null)
            {
                return null;
            }
            // need to ensure any master colors are reloaded and replaced
            foreach (var colorScheme in playerFrameDefinition.Schemes)
            {
                // Each call rereads the scheme files from disk with no base scheme and returns the
                // first whose name is an ordinal, case-sensitive match. The colorSchemes cached at
                // construction are left as they were.
                var scheme = PlayerColorScheme.LoadFromFile(Path.Combine(playerFrameDefinition.Folder, colorScheme.Filename), null);

                if (scheme != null)
                {
                    scheme.IsMaster = true;

                    if (string.CompareOrdinal(scheme.Name, name) == 0)
                    {
                        return scheme;
                    }
                }
            }

            // need to ensure any custom color schemes are also reloaded
            var schemes = PlayerColorSchemes.GetCustomSchemesFromFolder(colorSchemes.GetNewSchemeFolder());
            // Custom schemes are reread here with a null base, unlike LoadCustomColorSchemes,
            // which bases them on "Default".
            foreach (var scheme in schemes)
            {
                var colorScheme = PlayerColorScheme.LoadFromFile(scheme, null);
                if (colorScheme != null)
                {
                    colorScheme.IsMaster = false;
                    if (string.CompareOrdinal(colorScheme.Name, name) == 0)
                    {
                        return colorScheme;
                    }
                }
            }

            // Returned when neither the built-in nor the custom schemes have the requested name.
            return null;
        }

        /// <summary> Lock.</summary>
        static readonly object SyncRoot = new object();
    }
