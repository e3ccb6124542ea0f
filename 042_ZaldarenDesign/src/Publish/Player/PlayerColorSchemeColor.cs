/*
 * Describes one scheme color for XML: a named color owns a fill, the fill holds a type, a rotation
 * and a list of stops, and each stop holds an RGB string, an optional theme color, an alpha and a
 * position. Stops convert between "0x"-prefixed hex strings and System.Drawing.Color. While a
 * stop's theme color is set and a project is open, its RGB is computed from the current project's
 * default content master. Copy constructors copy nested members through ObjectCloner.CloneMember,
 * and interface members expose read-only snapshots to player and color menu code.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Player;
using System.Xml.Serialization;
using Zaldaren.Design.UI.PlayerProperties;

namespace Zaldaren.Design.Publish.Player
{
    [Serializable]
    [XmlRoot("color")]
    public sealed class PlayerColorSchemeColor : IPlayerColorSchemeColor, IColorMenuColorItem, IComparable<IColorMenuColorItem>
    {
        [XmlAttribute("name")] public string Name { get; set; }

        [XmlElement("fill")] public PlayerColorSchemeColorFill Fill { get; set; }

        public PlayerColorSchemeColor()
        {
        }

        public PlayerColorSchemeColor(PlayerColorSchemeColor other, CopyOptions copyOptions)
        {
            Name = other.Name;
            Fill = ObjectCloner.CloneMember(other.Fill, copyOptions, (PlayerColorSchemeColorFill)null);
        }

        #region IPlayerColorSchemeColor

        IPlayerColorSchemeColorFill IPlayerColorSchemeColor.Fill { get => Fill; set { } }

        string IPlayerColorSchemeColor.Name => Name;

        #endregion //IPlayerColorSchemeColor

        #region IColorMenuColorItem

        IColorMenuColorFill IColorMenuColorItem.Fill => Fill;

        #endregion //IColorMenuColorItem

        #region IComparable

        /// <summary>
        /// Orders by name ignoring case and sorts this item after a null. For example "accent"
        /// against "Border" gives a negative result.
        /// </summary>
        public int CompareTo(IColorMenuColorItem other)
        {
            if (other == null)
            {
                return 1;
            }
            return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        #endregion //IComparable

        public static PlayerColorSchemeColor CreateEmpty()
        {
            return Create(null);
        }

        /// <summary>
        /// Builds a color with no name and a one-stop fill: alpha 100, stop 0, rotation 0 and null
        /// type. CreateEmpty passes null, which GetColorFromRGBString later reads as white.
        /// </summary>
        public static PlayerColorSchemeColor Create(string rgbHexColor)
        {
            PlayerColorSchemeColor col = new()
            {
                Fill = new PlayerColorSchemeColorFill()
            };

            col.Fill.AddColor(new PlayerColorSchemeColorFillStop { Alpha = 100, RGB = rgbHexColor });
            return col;
        }
    }

    [Serializable]
    [XmlRoot("fill")]
    public sealed class PlayerColorSchemeColorFill : IPlayerColorSchemeColorFill, IColorMenuColorFill
    {
        [XmlAttribute("type")] public string Type { get; set; }

        [XmlAttribute("rotation")] public int Rotation { get; set; }

        /// <summary>
        /// Starts as an empty list. AddColor still guards against a null being assigned to it
        /// later.
        /// </summary>
        [XmlArray("colors")]
        [XmlArrayItem(typeof(PlayerColorSchemeColorFillStop), ElementName = "color")]
        public List<PlayerColorSchemeColorFillStop> Colors { get; set; } = new();

        #region IColorMenuColorFill

        IList<IColorMenuColor> IColorMenuColorFill.Colors => new List<IColorMenuColor>(Colors.ToArray()).AsReadOnly();

        #endregion

        public PlayerColorSchemeColorFill()
        {
        }

        public PlayerColorSchemeColorFill(PlayerColorSchemeColorFill other, CopyOptions copyOptions)
        {
            Type = other.Type;
            Rotation = other.Rotation;

            Colors = ObjectCloner.CloneMember(other.Colors, copyOptions, new List<PlayerColorSchemeColorFillStop>());
        }

        #region IPlayerColorSchemeColorFill

        IList<IPlayerColor> IPlayerColorSchemeColorFill.Colors => new List<IPlayerColor>(Colors.ToArray()).AsReadOnly();

        #endregion //IPlayerColorSchemeColorFill

        #region HasColors

        /// <summary>
        /// True only when there is a list with at least one stop.
        /// </summary>
        public bool HasColors()
        {
            return Colors != null && Colors.Count > 0;
        }

        #endregion //HasColors

        #region AddColor

        public void AddColor(PlayerColorSchemeColorFillStop color)
        {
            Colors ??= new List<PlayerColorSchemeColorFillStop>();

            Colors.Add(color);
        }

        #endregion //AddColor
    }

    [Serializable]
    [XmlRoot("color")]
    public sealed class PlayerColorSchemeColorFillStop : IPlayerColor, IColorMenuColor, ICloneable<PlayerColorSchemeColorFillStop>, System.ICloneable
    {
        private string rgb;

        [XmlAttribute("rgb")]
        public string RGB
        {
            // While ThemeColor is set and a project is open, the getter ignores the stored string.
            // It resolves the theme color against the theme colors and color scheme of the default
            // theme's default content master. Because XmlSerializer reads this getter, the
            // resolved value is what gets written. The setter always stores the value, even when
            // it is hidden this way.
            get
            {
                if (ThemeColor.IsEmpty == false && ProjectFile.Current.Project != null)
                {
                    IMasterSlide activeContentmaster = ProjectFile.Current.Project.DefaultTheme.DefaultContentMaster;
                    Color color = ThemeColor.ToColor(
                        ((ISlideBase)activeContentmaster).ThemeColors,
                        ((ISlideBase)activeContentmaster).ColorScheme);

                    return ColorToRgbString(color);
                }
                return rgb;
            }
            set => rgb = value;
        }

        /// <summary>
        /// XmlSerializer calls this ShouldSerialize method, so the themecolor element is written
        /// only when a theme color is set.
        /// </summary>
        public bool ShouldSerializeThemeColor()
        {
            return ThemeColor.IsEmpty == false;
        }

        [XmlElement("themecolor")]
        public ThemeColor ThemeColor { get; set; }

        [XmlAttribute("alpha")] public int Alpha { get; set; }

        [XmlAttribute("stop")] public int Stop { get; set; }

        public PlayerColorSchemeColorFillStop()
        {
        }

        public PlayerColorSchemeColorFillStop(PlayerColorSchemeColorFillStop other, CopyOptions copyOptions)
        {
            // Reads through the RGB getter, so a theme-backed source stop hands over its resolved
            // value as the stored string.
            RGB = other.RGB;
            ThemeColor = other.ThemeColor;

            Alpha = other.Alpha;
            Stop = other.Stop;
        }

        #region IPlayerColor

        Color IPlayerColor.RGB
        {
            get => GetColorFromRGBString();
            set => RGB = ColorToRgbString(value);
        }

        object IPlayerColor.ThemeColor
        {
            get => ThemeColor;
            set
            {
                if (value is ThemeColor color)
                {
                    ThemeColor = color;
                }
            }
        }

        #endregion

        #region IColorMenuColor

        Color IColorMenuColor.Color => GetColorFromRGBString();

        #endregion

        /// <summary>
        /// Same conversion as the HTML background helper, but the fallback for named colors is
        /// formatted with X6, always giving six uppercase hex digits after "0x".
        /// </summary>
        private string ColorToRgbString(Color color)
        {
            string rgb = ColorTranslator.ToHtml(color);
            rgb = rgb.Replace("#", "0x", StringComparison.Ordinal);
            if (rgb.IndexOf("0x", StringComparison.Ordinal) == -1)
            {
                rgb = $"0x{Zaldaren.Drawing.ColorExtensions.ToRgb(color):X6}";
            }
            return rgb;
        }

        /// <summary>
        /// Null RGB counts as white. "0x" is swapped for "#" so ColorTranslator.FromHtml can parse
        /// it, for example "0x336699" → "#336699" → R51 G102 B153. Strings already starting with
        /// "#", and color names, are passed through unchanged.
        /// </summary>
        public Color GetColorFromRGBString()
        {
            string rgbString = RGB == null ? "#FFFFFF" : RGB;
            rgbString = rgbString.Replace("0x", "#", StringComparison.Ordinal);

            return ColorTranslator.FromHtml(rgbString);
        }

        #region Clone

        /// <summary>
        /// Typed clone; the non-generic ICloneable member below forwards to it.
        /// </summary>
        public PlayerColorSchemeColorFillStop Clone()
        {
            return ObjectCloner.Clone(this, null, CopyOptions.MapUniqueIds);
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        #endregion //Clone
    }
}
