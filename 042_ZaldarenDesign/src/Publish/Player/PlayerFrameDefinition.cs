/*
 * Describes a custom player frame read from and written to a customframe XML file: its margins,
 * windows, colour schemes, events, actions, controls, colours, languages, fonts, embedded
 * characters, strings and sounds. LoadFromFile opens the file, deserializes it through
 * LoadFromStream and passes the result to the version updater. Folder is not serialized, so it
 * must be set before LoadColorSchemes or LoadLanguages, which read files from it. GetMargins works
 * out the frame margins from the enabled layout options. The string methods look up frame strings
 * by id and escape text for publishing.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;

    using Zaldaren.Bridgewater;
    using Zaldaren.Diagnostics;
    using Zaldaren.Player;

    using Microsoft.Extensions.Logging;

    [Serializable]
    [XmlRoot("customframe")]
    public sealed class PlayerFrameDefinition : IPlayerFrameDefinition
    {
        /// <summary>
        /// Name, Folder and Filename are ignored by the serializer, so a loaded definition has them
        /// unset until they are assigned.
        /// </summary>
        [XmlIgnore]
        public string Name { get; set; }

        [XmlIgnore]
        public string Folder { get; set; }

        [XmlIgnore]
        public string Filename { get; set; }

        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Each margin entry resets the result to its own base values before its controls add to
        /// it. Only the last entry in Margins therefore decides the return value, and an empty list
        /// gives Margins.Empty. Types, names and groups must match exactly, ordinally. Example: a
        /// margin with Left 10 and an enabled sidebar tabs control with Add.Left 200 yields Left
        /// 210 when slidebarvisible is true, and Left 10 when it is false.
        /// </summary>
        public IMargins GetMargins(bool slidebarvisible, bool linkleft, bool linkright, bool titleenabled, bool bottombarenabled)
        {
            Margins marginsOut = Zaldaren.Margins.Empty;

            foreach (PlayerFrameMargin marginin in this.Margins)
            {
                marginsOut = new Margins(marginin.Left, marginin.Right, marginin.Top, marginin.Bottom);

                foreach (PlayerFrameMarginControl control in marginin.Controls)
                {
                    if (string.CompareOrdinal(control.Type, "optionlist") == 0 && string.CompareOrdinal(control.Name, "sidebaroptions.tabs") == 0 && string.CompareOrdinal(control.Group, "sidebar") == 0)
                    {
                        if (control.Enabled && slidebarvisible)
                        {
                            marginsOut = new Margins(marginsOut.Left + control.Add.Left, marginsOut.Right, marginsOut.Top, marginsOut.Bottom);
                        }
                    }

                    // Either link flag is enough to add the control's top amount, provided the
                    // control is enabled.
                    if (string.CompareOrdinal(control.Type, "optionlist") == 0 && string.CompareOrdinal(control.Name, "sidebaroptions.tabs") == 0 && string.CompareOrdinal(control.Group, "linkleft|linkright") == 0)
                    {
                        if (control.Enabled && linkright || control.Enabled && linkleft)
                        {
                            marginsOut = new Margins(marginsOut.Left, marginsOut.Right, marginsOut.Top + control.Add.Top, marginsOut.Bottom);
                        }
                    }

                    if (string.CompareOrdinal(control.Type, "option") == 0)
                    {
                        // Both the combined title and time name and the title-only name add top
                        // space, gated only by titleenabled.
                        if (string.CompareOrdinal(control.Name, "sidebaroptions.title_enabled|sidebaroptions.time_enabled") == 0 || string.CompareOrdinal(control.Name, "sidebaroptions.title_enabled") == 0)
                        {
                            if (control.Enabled && titleenabled)
                            {
                                marginsOut = new Margins(marginsOut.Left, marginsOut.Right, marginsOut.Top + control.Add.Top, marginsOut.Bottom);
                            }
                        }
                    }

                    // The bottom bar option adds only to Bottom, and only when both the control
                    // and bottombarenabled are on.
                    if (string.CompareOrdinal(control.Type, "option") == 0 && string.CompareOrdinal(control.Name, "bottombaroptions.bottombar_enabled") == 0)
                    {
                        if (control.Enabled && bottombarenabled)
                        {
                            marginsOut = new Margins(marginsOut.Left, marginsOut.Right, marginsOut.Top, marginsOut.Bottom + control.Add.Bottom);
                        }
                    }
                }
            }

            return marginsOut;
        }

        [XmlArray("margins")]
        [XmlArrayItem(typeof(PlayerFrameMargin), ElementName = "margin")]
        public List<PlayerFrameMargin> Margins { get; set; }

        [XmlArray("windows")]
        [XmlArrayItem(typeof(PlayerWindowDefinition), ElementName = "window")]
        public List<PlayerWindowDefinition> PlayerWindows { get; set; }

        /// <summary>
        /// Colour schemes form one element whose type reads and writes its own children, unlike the
        /// plain lists around it.
        /// </summary>
        [XmlElement("colorschemes")]
        public PlayerFrameColorSchemesDef Schemes { get; set; }

        [XmlArray("frameevents")]
        [XmlArrayItem(typeof(PlayerFrameEvent), ElementName = "event")]
        public List<PlayerFrameEvent> Events { get; set; }

        [XmlArray("frameactions")]
        [XmlArrayItem(typeof(PlayerFrameAction), ElementName = "action")]
        public List<PlayerFrameAction> Actions { get; set; }

        [XmlElement("control_options")]
        public PlayerControlOptions ControlOptions { get; set; }

        [XmlArray("controls")]
        [XmlArrayItem(typeof(PlayerControl), ElementName = "control")]
        public PlayerControls Controls { get; set; }

        [XmlArray("frame_colors")]
        [XmlArrayItem(typeof(PlayerColorGroupDef), ElementName = "color_group")]
        public List<PlayerColorGroupDef> ColorGroups { get; set; }

        [XmlArray("string_langs")]
        [XmlArrayItem(typeof(PlayerLanguage), ElementName = "lang")]
        public PlayerLanguages Languages { get; set; }

        [XmlElement("fonts")]
        public PlayerFrameFonts Fonts { get; set; }

        [XmlElement("embed_chars")]
        public PlayerFrameEmbedChars Chars { get; set; }

        [XmlArray("strings")]
        [XmlArrayItem(typeof(PlayerFrameStringDefinition), ElementName = "string")]
        public List<PlayerFrameStringDefinition> Strings { get; set; }

        [XmlArray("sounds")]
        [XmlArrayItem(typeof(PlayerFrameSound), ElementName = "sound")]
        public List<PlayerFrameSound> Sounds { get; set; }

        /// <summary>
        /// Writes this definition as UTF-8 XML with no indentation, replacing any file at that
        /// path, and reports success by whether the file exists afterwards.
        /// </summary>
        public bool SaveToFile(string fileName)
        {
            string directory = Path.GetDirectoryName(fileName);

            // A bare file name has an empty directory; creating the directory is skipped when
            // it is empty or already exists.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            var factories = new XmlSerializerFactory();
            var xmlserializer = factories.CreateSerializer(typeof(PlayerFrameDefinition));

            using (var file = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                file.Formatting = Formatting.None;
                xmlserializer.Serialize(file, this);
            }

            if (File.Exists(fileName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A null name throws. A missing file, an open or read failure and XML that is not a frame
        /// definition all give null, and the failures are logged. The result, null included, is
        /// then passed to the version updater.
        /// </summary>
        public static IPlayerFrameDefinition LoadFromFile(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if(!File.Exists(fileName))
            {
                return null;
            }

            PlayerFrameDefinition data;

            // try-catch just log and then return null
            try
            {
                // Read sharing lets other readers open the file while it is being loaded.
                using (var handle = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    data = LoadFromStream(handle);
                }
            }
            catch (Exception e)
            {
                Loggers.Player.LogCritical(e, "Failed to load player frame definition from file {FileName}: {ExceptionMessage}", fileName, e.Message ?? string.Empty);
                data = null;
            }

            FixVersion(data);
            
            return data;
        }

        private static void FixVersion(PlayerFrameDefinition data)
        {
            var fixVer =new PlayerFrameVersionUpdater();

            fixVer.ApplyCurrentVersion(data);
        }

        /// <summary>
        /// Returns null when the root element is not one this serializer reads, and logs and
        /// returns null when deserializing fails; a null stream throws.
        /// </summary>
        internal static PlayerFrameDefinition LoadFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var factories = new XmlSerializerFactory();
            var xmlserializer = factories.CreateSerializer(typeof(PlayerFrameDefinition));

            using (var xmlreader = new XmlTextReader(stream))
            {
                // With no resolver, references to external resources in the XML are not fetched.
                xmlreader.XmlResolver = null;

                if (xmlserializer.CanDeserialize(xmlreader))
                {
                    try
                    {
                        return (PlayerFrameDefinition)xmlserializer.Deserialize(xmlreader);
                    }
                    catch (Exception e)
                    {
                        Loggers.Player.LogCritical(e, "Failed to load player frame definition from stream: {ExceptionMessage}", e.Message ?? string.Empty);
                        return null;
                    }
                }
            }

            return null;
        }

        PlayerControlOptions IPlayerFrameDefinition.PlayerControlOptions => this.ControlOptions;

        /// <summary>
        /// Returns the first frame string whose Id equals the given one, or null.
        /// </summary>
        IPlayerFrameStringDefinition IPlayerFrameDefinition.FindStringDef(IPlayerString value)
        {
            return this.Strings.FirstOrDefault(str => str.Id == value.Id);
        }

        /// <summary>
        /// Strings whose id does not support variables are returned unescaped. Otherwise %name%
        /// tokens, which contain no space or percent sign, are kept as they are and all other text
        /// is escaped. Example: "Slide %Slide.Current% of %Slide.Total%" keeps both tokens and
        /// escapes "Slide " and " of ". "50% off" holds no token, so it is escaped whole.
        /// </summary>
        public string GetPublishPlayerString(IPlayerString value)
        {
            if (!Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.SupportsVariables(value.Id))
            {
                // Does NOT support vars - just return raw value.
                return value.Value;
            }

            MatchCollection matches = Regex.Matches(value.Value, @"(\%[^% ]*?\%)", RegexOptions.CultureInvariant);
            if (matches.Count == 0)
            {
                // quick escape it
                return JsonUtils.EscapeVarText(value.Value);
            }

            // use a splitter to 'split' var tokens and preserve the k=v character between key and value
            StringBuilder sb = new StringBuilder();
            // Because the pattern is a capture group, Split keeps each token as its own element
            // between the surrounding pieces, which may be empty.
            string[] splits = Regex.Split(value.Value, @"(\%[^% ]*?\%)", RegexOptions.CultureInvariant);
            for (var i = 0; i < splits.Length; i++)
            {
                var subString = splits[i];

                // A piece is kept raw only if it equals one of the matched tokens exactly.
                if (matches.Cast<Match>().Any(match => match.Value.Equals(subString, StringComparison.Ordinal)))
                {
                    sb.Append(subString);
                    continue;
                }

                sb.Append(JsonUtils.EscapeVarText(subString));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps the id to its known name when the frame has a string with that id, or returns an
        /// empty string otherwise; only the first match is used.
        /// </summary>
        string IPlayerFrameDefinition.GetPlayerStringNameById(string Id)
        {
            foreach (PlayerFrameStringDefinition str in this.Strings.Where(str => str.Id == Id))
            {
                return Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.StringToEnum(str.Id);
            }

            return string.Empty;
        }

        /// <summary>
        /// When a frame string has the same id, the description becomes the known name for that id;
        /// otherwise the value's own description is returned.
        /// </summary>
        string IPlayerFrameDefinition.GetPlayerStringDescription(IPlayerString value)
        {
            // find the replacement frame string with an id matching this one
            foreach (PlayerFrameStringDefinition str in this.Strings)
            {
                if (str.Id == value.Id)
                {
                    // using any dynamic replacement - used to be ToDescriptionString()
                    // Changed Sep 2016 for new player
                    return Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.StringToEnum(value.Id);
                }
            }

            return value.Description;
        }

        string IPlayerFrameDefinition.Filename
        {
            get { return this.Filename; }
            set { this.Filename = value; }
        }

        string IPlayerFrameDefinition.Folder
        {
            get { return this.Folder; }
            set { this.Folder = value; }
        }

        string IPlayerFrameDefinition.Version
        {
            get { return this.Version; }
        }

        /// <summary>
        /// These interface lists are new copies built on each get, so adding to or removing from
        /// them leaves the definition unchanged.
        /// </summary>
        System.Collections.Generic.IList<IPlayerFrameColorSchemeDefinition> IPlayerFrameDefinition.Schemes
        {
            get { return this.Schemes.Cast<IPlayerFrameColorSchemeDefinition>().ToList(); }
        }

        System.Collections.Generic.IList<IPlayerLanguage> IPlayerFrameDefinition.Languages
        {
            get { return this.Languages.Cast<IPlayerLanguage>().ToList(); }
        }

        List<IPlayerFrameSound> IPlayerFrameDefinition.Sounds
        {
            get { return this.Sounds.Cast<IPlayerFrameSound>().ToList(); }
        }

        /// <summary>
        /// The setter keeps only a PlayerFrameEmbedChars; a value of any other implementing type is
        /// stored as null. Fonts behaves the same way.
        /// </summary>
        IPlayerFrameEmbedChars IPlayerFrameDefinition.Chars
        {
            get { return this.Chars; }
            set { this.Chars = value as PlayerFrameEmbedChars; }
        }

        IPlayerFrameFonts IPlayerFrameDefinition.Fonts
        {
            get { return this.Fonts; }
            set { this.Fonts = value as PlayerFrameFonts; }
        }

        System.Collections.Generic.IList<IPlayerFrameStringDefinition> IPlayerFrameDefinition.Strings
        {
            get { return this.Strings.Cast<IPlayerFrameStringDefinition>().ToList(); }
        }

        /// <summary>
        /// Each scheme loads its colours from a file in Folder, so Folder must be set first.
        /// </summary>
        public void LoadColorSchemes()
        {
            foreach (PlayerFrameColorSchemeDefinition color in this.Schemes)
            {
                color.LoadFromFolder(this.Folder);
            }
        }

        /// <summary>
        /// Each language loads from Folder in the same way as the colour schemes.
        /// </summary>
        public void LoadLanguages()
        {
            foreach (PlayerLanguage lang in this.Languages)
            {
                lang.LoadFromFolder(this.Folder);
            }
        }
    }
}
