/*
 * Holds a player color scheme as a named list of color groups, each holding named colors with
 * gradient fills, and reads and writes it as XML through XmlSerializer. LoadFromFile opens the
 * file and hands the stream to LoadFromStream, which deserializes it and renames a misspelled
 * color. LoadFromFile can then add groups that the scheme lacks from a default scheme. SaveToFile
 * writes the same XML back and clears Modified. The Xml property caches the serialized content,
 * and setting Modified to true drops that cache. AsPreviewCss turns the groups into bw* color
 * objects and passes them to one of three CSS transformers, while the HTML page helpers read and
 * write the first stop of "htmlpage_bg_color" in the "HTML" group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Serialization.Css;
using Zaldaren.Bridgewater.Serialization.Css.Transformers;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Microsoft.Extensions.Logging;

// ReSharper disable PossibleMultipleEnumeration
// ReSharper disable InconsistentlySynchronizedField
// ReSharper disable InconsistentNaming
// ReSharper disable CollectionNeverUpdated.Global
// ReSharper disable AssignNullToNotNullAttribute

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// Root element "colorscheme"; explicit interface members let the same object act as a player
    /// scheme, a combo box entry and a color menu source, all backed by Name and Groups.
    /// </summary>
    [Serializable, XmlRoot("colorscheme")]
    public sealed class PlayerColorScheme : IPlayerColorScheme, IObjectComboBoxItem, IColorMenuColorProvider
    {
        // ReSharper disable once InconsistentNaming
        internal const string UnifiedTheme = "unified";

        [XmlAttribute("name")] public string Name { get => name; set => name = value; }
        [XmlAttribute("theme")] public string Theme { get => theme; set => theme = value; }

        /// <summary>
        /// Initialized to empty strings, so a scheme made by the default constructor, or read from
        /// XML without the attribute, reports "" rather than null.
        /// </summary>
        private string name = string.Empty;
        private string theme = string.Empty;

        public override string ToString()
        {
            // Lists and combo boxes that show the object through ToString get the localized name.
            return LocalizedName(Name);
        }

        /// <summary>
        /// Exact, case-sensitive match on the built-in English names; any other name, including a
        /// user-made one or null, comes back unchanged. For example "Orange" yields the
        /// ColorSchemeOrange resource, while "orange" returns "orange".
        /// </summary>
        public static string LocalizedName(string name)
        {
            switch (name)
            {
                case "Default":
                    return Design.Properties.Resources.ColorSchemeDefault;
                case "Forest Green":
                    return Design.Properties.Resources.ColorSchemeForestGreen;
                case "Orange":
                    return Design.Properties.Resources.ColorSchemeOrange;
                case "Olive Green":
                    return Design.Properties.Resources.ColorSchemeOliveGreen;
                case "Light Blue":
                    return Design.Properties.Resources.ColorSchemeLightBlue;
                case "Medium Blue":
                    return Design.Properties.Resources.ColorSchemeMediumBlue;
                case "Dark Blue":
                    return Design.Properties.Resources.ColorSchemeDarkBlue;
                case "Black":
                    return Design.Properties.Resources.ColorSchemeBlack;
                case "Silver":
                    return Design.Properties.Resources.ColorSchemeSilver;
                case "Slate":
                    return Design.Properties.Resources.ColorSchemeSlate;
                default:
                    return name;
            }
        }

        /// <summary>
        /// Has no initializer, so a scheme from the default constructor has null Groups until
        /// deserialization, the copy constructor or a caller sets it.
        /// </summary>
        [XmlArray("frame_colors")]
        [XmlArrayItem(typeof(PlayerColorSchemeGroup), ElementName = "color_group")]
        public List<PlayerColorSchemeGroup> Groups { get; set; }

        /// <summary>
        /// Not written to XML; LoadFromFile sets it, and the IPlayerColorScheme Save and Delete
        /// members use it as their target path.
        /// </summary>
        [XmlIgnore]
        public string Filename { get; set; }

        [XmlIgnore]
        public bool IsPlayerScheme { get; set; }

        // ReSharper disable once InconsistentlySynchronizedField
        [XmlIgnore]
        public string Xml
        {
            get
            {
                // Built lazily and kept until Modified is set to true. The scheme is serialized
                // into memory, parsed back, and only the root's InnerXml is kept, so the
                // colorscheme element's own name and theme attributes are not part of the string;
                // only its child content is.
                if (xml == null)
                {
                    using (NativeMemoryStream stream = new())
                    {
                        XmlSerializerFactory factory = new();
                        XmlSerializer ser = factory.CreateSerializer(typeof(PlayerColorScheme));
                        using (XmlTextWriter writer = new(stream, System.Text.Encoding.UTF8))
                        {
                            // No indentation, so the cached string holds no layout whitespace.
                            writer.Formatting = Formatting.None;
                            ser?.Serialize(writer, this);

                            // The stream must be rewound after writing, or XmlDocument.Load would
                            // start reading at the end.
                            stream.Position = 0;

                            // ReSharper disable once InconsistentlySynchronizedField
                            XmlDocument doc = new();
                            doc.Load(stream);
                            // With no root element the cache stays null, and the next read of Xml
                            // serializes again.
                            if (doc.DocumentElement != null)
                            {
                                // ReSharper disable once InconsistentlySynchronizedField
                                xml = doc.DocumentElement.InnerXml;
                            }
                        }
                    }
                }
                return xml;
            }
        }

        // ReSharper disable once InconsistentlySynchronizedField
        private string xml;

        [XmlIgnore]
        public bool IsMaster
        {
            set => ismaster = value;
            get => ismaster;
        }

        [SerializationTestIgnore] private bool ismaster;

        /// <summary>
        /// Writes the fields directly rather than going through the Modified setter, so the cached
        /// Xml string survives the reset.
        /// </summary>
        public void ResetArgs()
        {
            ismaster = false;
            modified = false;
        }

        /// <summary>
        /// Only Name changes after cloning. The cached Xml leaves out the root attributes, so
        /// renaming does not make it stale.
        /// </summary>
        public PlayerColorScheme Duplicate(string newName)
        {
            PlayerColorScheme scheme = (PlayerColorScheme)Clone();
            scheme.Name = newName;
            return scheme;
        }

        [XmlIgnore]
        public bool Modified
        {
            get => modified;
            set
            {
                // Only a true value drops the cache; setting false, as SaveToFile does, keeps
                // whatever Xml was already built.
                modified = value;
                if (modified)
                {
                    xml = null;
                }
            }
        }
        [SerializationTestIgnore]
        private bool modified;

        public PlayerColorScheme()
        {
        }

        /// <summary>
        /// Copies the cached xml string and Filename as they are, and copies Groups through
        /// ObjectCloner.CloneMember with the caller's options. ismaster and modified are not
        /// copied, so the copy starts as not master and unmodified.
        /// </summary>
        public PlayerColorScheme(PlayerColorScheme other, CopyOptions copyOptions)
        {
            name = other.name;
            theme = other.theme;
            xml = other.xml;
            Filename = other.Filename;
            IsPlayerScheme = other.IsPlayerScheme;

            Groups = ObjectCloner.CloneMember(other.Groups, copyOptions, null as List<PlayerColorSchemeGroup>);
        }

        /// <summary>
        /// Returns false for a null or empty path without writing. Otherwise it creates a missing
        /// folder, writes unindented UTF-8 XML over any existing file and clears Modified. The
        /// result is whether the file exists afterwards.
        /// </summary>
        public bool SaveToFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            string folder = Path.GetDirectoryName(fileName);
            // The folder is empty for a bare file name, which means the current directory and
            // needs no creation.
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            XmlSerializerFactory factory = new();
            XmlSerializer ser = factory.CreateSerializer(typeof(PlayerColorScheme));
            using (XmlTextWriter writer = new(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.None;
                ser?.Serialize(writer, this);
            }
            Modified = false;

            return File.Exists(fileName);
        }

        /// <summary>
        /// A null path throws; a missing file returns null without logging. Any exception while
        /// opening or reading is logged as critical and also yields null, so callers only need to
        /// check for null.
        /// </summary>
        public static PlayerColorScheme LoadFromFile(string fileName, PlayerColorScheme defaultColorScheme = null)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            PlayerColorScheme scheme;
            if (File.Exists(fileName))
            {
                try
                {
                    // FileShare.Read lets other readers open the file at the same time but blocks
                    // writers while loading.
                    using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        scheme = LoadFromStream(stream);
                        // LoadFromStream returns null when the root element is not a color scheme
                        // or when deserialization fails.
                        if (scheme == null)
                        {
                            return null;
                        }
                        scheme.Filename = fileName;

                        if (defaultColorScheme != null)
                        {
                            scheme.AddMissingDefaultColorSchemeGroups(defaultColorScheme);
                        }
                    }
                }
                catch (Exception e)
                {
                    Loggers.Player.LogCritical(e, "Failed to load player color scheme from file {FileName}: {ExceptionMessage}", fileName, e.Message ?? string.Empty);
                    return null;
                }
            }
            else
            {
                scheme = null;
            }

            return scheme;
        }

        /// <summary>
        /// Matches groups by exact Name and appends a clone of each default group that has no
        /// match. Groups that already exist are left untouched, even if they lack colors the
        /// default has. Example: default {"HTML","resource"}, loaded {"resource"} → a clone of
        /// "HTML" is appended.
        /// </summary>
        private void AddMissingDefaultColorSchemeGroups(PlayerColorScheme defaultColorScheme)
        {
            foreach (PlayerColorSchemeGroup colorSchemeGroup in defaultColorScheme.Groups)
            {
                if (Groups.Find(group => group.Name == colorSchemeGroup.Name) == null)
                {
                    Groups.Add(ObjectCloner.Clone(colorSchemeGroup, null, CopyOptions.MapUniqueIds));
                }
            }
        }

        /// <summary>
        /// Only groups named exactly "resource" are checked, and only a color named "seperator" is
        /// renamed to "separator"; a null scheme is ignored.
        /// </summary>
        public static void FixSpellingMistakes(PlayerColorScheme data)
        {
            if (data == null)
            {
                return;
            }
            foreach (PlayerColorSchemeGroup group in data.Groups)
            {
                if (string.Compare(group.Name, "resource", StringComparison.Ordinal) == 0)
                {
                    PlayerColorSchemeColor color = FindColorSchemeColor(group, "seperator");
                    if (color != null)
                    {
                        color.Name = "separator";
                    }
                }
            }
        }

        /// <summary>
        /// CanDeserialize checks that the root element matches "colorscheme"; if it does not, the
        /// method returns null without logging. XmlResolver is null, so no external DTD or entity
        /// is fetched while reading. Deserialization errors are logged and swallowed, and spelling
        /// fixes run on every scheme that is read successfully.
        /// </summary>
        internal static PlayerColorScheme LoadFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            XmlSerializerFactory factory = new();
            XmlSerializer ser = factory.CreateSerializer(typeof(PlayerColorScheme));

            using (XmlTextReader reader = new(stream) { XmlResolver = null })
            {
                if (ser.CanDeserialize(reader))
                {
                    try
                    {
                        PlayerColorScheme scheme = (PlayerColorScheme)ser.Deserialize(reader);
                        FixSpellingMistakes(scheme);
                        return scheme;
                    }
                    catch (Exception e)
                    {
                        Loggers.Player.LogCritical(e, "Failed to load player color scheme from stream: {ExceptionMessage}", e.Message ?? string.Empty);
                    }
                }
            }
            return null;
        }

        #region IPlayerColorScheme Members

        string IPlayerColorScheme.Name { get => Name; set => Name = value; }

        /// <summary>
        /// Save needs a path from loading or from an earlier assignment; without one it throws
        /// NotImplementedException instead of writing anywhere.
        /// </summary>
        void IPlayerColorScheme.Save()
        {
            if (string.IsNullOrEmpty(Filename))
            {
                throw new NotImplementedException();
            }

            SaveToFile(Filename);
        }

        /// <summary>
        /// Removes only the file on disk; the object and its Filename stay as they were.
        /// </summary>
        void IPlayerColorScheme.Delete()
        {
            if (File.Exists(Filename))
            {
                FileHelper.TryDelete(Filename);
            }
        }

        /// <summary>
        /// Rebuilds the scheme as bw* objects, with one bwColor per scheme color. Each fill keeps
        /// its rotation, and each stop passes its color name, alpha and stop position. With unified
        /// true, CssVariableTransformer is used when the CssColorVariables feature is available,
        /// and ModernColorSchemeCssTransformer otherwise; with unified false,
        /// DefaultColorSchemeCssTransformer is used. Null rules are dropped and the rest are joined
        /// with single spaces.
        /// </summary>
        public string AsPreviewCss(bool unified)
        {
            bwColorScheme scheme = new();

            foreach (PlayerColorSchemeGroup group in Groups)
            {
                bwColorGroup g = new(group.Name);
                foreach (IPlayerColorSchemeColor color in group.Colors)
                {
                    bwFill fill = new() { Rotation = color.Fill.Rotation };

                    // Set the gradient stops
                    foreach (IPlayerColor colorStop in color.Fill.Colors)
                    {
                        // For the html page background color, always use 100% alpha
                        int alpha = colorStop.Alpha;
                        if (color.Name == "htmlpage_bg_color")
                        {
                            alpha = 100;
                        }
                        fill.AddColorStop(colorStop.RGB.Name, alpha, colorStop.Stop);
                    }

                    g.AddColor(new bwColor(color.Name, fill));
                }
                scheme.AddColorGroup(g);
            }

            List<CssRule> rules = new();

            bwColorSchemeWrapper wrapper = new(scheme);
            IEnumerable<CssColorSchemeRule> parts = unified
                ? FeatureExtensions.IsAvailable(Features.CssColorVariables)
                    ? new CssVariableTransformer().Transform(wrapper)
                    : new ModernColorSchemeCssTransformer().Transform(wrapper)
                : new DefaultColorSchemeCssTransformer().Transform(wrapper);

            rules.AddRange(parts);
            return string.Join(" ", rules.Where(r => r != null));
        }

        /// <summary>
        /// Returns a read-only snapshot: groups added to Groups later do not appear in it, and it
        /// is null when Groups is null.
        /// </summary>
        IList<IPlayerColorSchemeGroup> IPlayerColorScheme.ColorGroups =>
            Groups == null ? null : new List<IPlayerColorSchemeGroup>(Groups.ToArray()).AsReadOnly();


        bool IPlayerColorScheme.SaveToFile(string fileName)
        {
            return SaveToFile(fileName);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return ObjectCloner.Clone(this, null, CopyOptions.MapUniqueIds);
        }

        #endregion

        #region IObjectComboBoxItem

        /// <summary>
        /// As a combo box item the scheme has no id, image or thumbnail, its setters discard
        /// values, and it can always be selected.
        /// </summary>
        Guid IObjectComboBoxItem.Guid => Guid.Empty;
        object IObjectComboBoxItem.Object => this;
        Image IObjectComboBoxItem.Image { get => null; set { } }
        Guid IObjectComboBoxItem.ThumbnailId { get => Guid.Empty; set { } }
        bool IObjectComboBoxItem.CanSelect => true;
        string IObjectComboBoxItem.DisplayName => Name;
        string IObjectComboBoxItem.TypeName => "ColorScheme";

        #endregion //IObjectComboBoxItem

        #region IColorMenuColorProvider

        /// <summary>
        /// A read-only snapshot of Groups, taken each time the property is read.
        /// </summary>
        IEnumerable<IColorMenuColorGroup> IColorMenuColorProvider.Groups => new List<IColorMenuColorGroup>(Groups.ToArray()).AsReadOnly();

        #endregion

        #region FindColor

        internal static PlayerColorSchemeColor FindColorSchemeColor(PlayerColorSchemeGroup group, string name)
        {
            return group.FindColor(name);
        }

        #endregion //FindColor

        #region FindGroup

        internal PlayerColorSchemeGroup FindColorSchemeGroup(string groupname)
        {
            return this.FindGroup(groupname);
        }

        #endregion //FindGroup

        #region Get/Set HTML Page bg color

        /// <summary>
        /// Falls back to the given color when the HTML group, the color, its fill or its stops are
        /// missing.
        /// </summary>
        public Color GetHtmlPageBgColor(Color defaultcolor)
        {
            return GetColor("HTML", "htmlpage_bg_color") ?? defaultcolor;
        }

        /// <summary>
        /// Uses white when no preloader color can be found.
        /// </summary>
        public Color GetHtmlPagePreloaderColor()
        {
            return GetColor("HTML", "preloader") ?? Color.White;
        }

        /// <summary>
        /// Only the first gradient stop counts. Returning null instead of a default lets each
        /// caller choose its own fallback.
        /// </summary>
        private Color? GetColor(string groupName, string colorName)
        {
            PlayerColorSchemeGroup grp = FindColorSchemeGroup(groupName);
            if (grp != null)
            {
                PlayerColorSchemeColor col = FindColorSchemeColor(grp, colorName);
                if (col != null)
                {
                    if (col.Fill != null)
                    {
                        if (col.Fill.Colors != null && col.Fill.Colors.Count > 0)
                        {
                            return col.Fill.Colors[0].GetColorFromRGBString();
                        }
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Creates the "HTML" group when it is missing and stores the color as "0x" hex.
        /// ColorTranslator.ToHtml gives "#RRGGBB" for plain ARGB colors, for example
        /// FromArgb(255,0,0) → "#FF0000" → "0xFF0000". For named colors it gives a name such as
        /// "Red", which contains no "0x", so the value is rebuilt through
        /// ColorConverter.ColorToHex.
        /// </summary>
        internal void AddHtmlPageBg(Color color)
        {
            PlayerColorSchemeGroup grp = FindColorSchemeGroup("HTML");
            if (grp == null)
            {
                grp = new PlayerColorSchemeGroup { Name = "HTML" };
                Groups.Add(grp);
            }

            string rgb = ColorTranslator.ToHtml(color);
            rgb = rgb.Replace("#", "0x", StringComparison.Ordinal);
            if (rgb.IndexOf("0x", StringComparison.Ordinal) == -1)
            {
                rgb = "0x" + Zaldaren.Drawing.ColorConverter.ColorToHex(color);
            }

            PlayerColorSchemeColor col = FindColorSchemeColor(grp, "htmlpage_bg_color");
            // A new color gets a single-stop linear fill rotated 90 and fully opaque. An existing
            // color has only its first stop overwritten; if it has no fill or no stops, nothing is
            // changed.
            if (col == null)
            {
                col = new PlayerColorSchemeColor
                {
                    Name = "htmlpage_bg_color",
                    Fill = new PlayerColorSchemeColorFill
                    {
                        Type = "linear",
                        Rotation = 90,
                        Colors = new List<PlayerColorSchemeColorFillStop>
                                {
                                    new() { Alpha = 100, RGB = rgb, Stop = 0 }
                                }
                    }
                };

                grp.AddColor(col);
            }
            else
            {
                if (col.Fill is { Colors.Count: > 0 })
                {
                    col.Fill.Colors[0].RGB = rgb;
                    col.Fill.Colors[0].Alpha = 100;
                }
            }
        }

        #endregion //Get/Set HTML Page bg color
    }
}
