/*
 * Holds a named font scheme made of Latin and East Asian major and minor font names. Each font
 * setter that actually changes a value bumps a version counter and notifies the current themes
 * provider. The scheme is read and written in three ways: XmlSerializer through the property
 * attributes, the CreateXElement/ReadXElement pair, and ISerializable; the last two carry only the
 * name and the two Latin fonts. It also maps the "+major" and "+minor" placeholders to real font
 * names and back, and lazily builds GDI fonts that Dispose releases.
 */
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design;

[Serializable]
[XmlRoot("fontScheme")]
public sealed class ThemeFonts : ISerializable, IComparable, ITextFontMapper
  , IThemeFonts
{
    private int version;
    private string name = string.Empty;
    private string majorfontname = Fonts.DefaultFont;
    private string minorfontname = Fonts.DefaultFont;
    private string asianmajorfontname = "";
    private string asianminorfontname = "";
    /// <summary>
    /// Changing the name neither bumps the version nor notifies the provider, unlike the four font
    /// names.
    /// </summary>
    [XmlAttribute("name")]
    public string Name
    {
        get => name;
        set => name = value;
    }

    [XmlAttribute("latin-major")]
    public string MajorFontName
    {
        get => majorfontname;
        set
        {
            if (majorfontname != value)
            {
                majorfontname = value;
                MakeDirty();
            }
        }
    }

    [XmlAttribute("latin-minor")]
    public string MinorFontName
    {
        get => minorfontname;
        set
        {
            if (minorfontname != value)
            {
                minorfontname = value;
                MakeDirty();
            }
        }
    }

    [XmlAttribute("ea-major")]
    public string AsianMajorFontName
    {
        get => asianmajorfontname;
        set
        {
            if (asianmajorfontname != value)
            {
                asianmajorfontname = value;
                MakeDirty();
            }
        }
    }

    [XmlAttribute("ea-minor")]
    public string AsianMinorFontName
    {
        get => asianminorfontname;
        set
        {
            if (asianminorfontname != value)
            {
                asianminorfontname = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Only the Latin major and minor fonts are checked; the Asian names are ignored.
    /// </summary>
    public bool IsInstalled => Fonts.IsInstalled(this.MajorFontName) && Fonts.IsInstalled(this.MinorFontName);

    private void MakeDirty()
    {
        Interlocked.Increment(ref version);
        ThemesProvider.Current.NotifyThemeFontsChanged(this);
    }

    public int Version => version;

    public ThemeFonts()
    {
    }
    /// <summary>
    /// Copies the name and all four font names; the cached GDI fonts, the filename and the version
    /// start fresh.
    /// </summary>
    public ThemeFonts(ThemeFonts other, CopyOptions copyOptions)
    {
        this.name = other.name;
        this.majorfontname = other.majorfontname;
        this.minorfontname = other.minorfontname;
        this.asianmajorfontname = other.asianmajorfontname;
        this.asianminorfontname = other.asianminorfontname;
    }
    public ThemeFonts(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }
    /// <summary>
    /// The same instance is equal at once. Another IThemeFonts is equal when its name and all four
    /// font names match, and any other object falls back to reference equality.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is IThemeFonts themeFonts)
        {
            if (themeFonts == this)
            {
                return true;
            }
            return Name == themeFonts.Name
                    && EqualFonts(themeFonts);
        }
        return base.Equals(obj);
    }
    public bool EqualFonts(IThemeFonts themeFont)
    {
        return MajorFontName == themeFont.MajorFontName
                && MinorFontName == themeFont.MinorFontName
                && AsianMajorFontName == themeFont.AsianMajorFontName
                && AsianMinorFontName == themeFont.AsianMinorFontName;
    }
    /// <summary>
    /// Hashes the same five strings that Equals compares, joined with a colon, so equal schemes get
    /// equal hashes. For example, name "A", major "X", minor "Y" and empty Asian names hash the
    /// string "A:X:Y::".
    /// </summary>
    public override int GetHashCode()
    {
        const string Separator = ":";
        var items = new[] { name, majorfontname, minorfontname, asianmajorfontname, asianminorfontname };
        return string.Join(Separator, items).GetHashCode(StringComparison.Ordinal);
    }
    [XmlIgnore]
    public GdiFont TitleStyle 
    {
        // Built from the major font at 36 points on first access and then reused; changing
        // MajorFontName later does not replace it.
        get 
        {
            titlestyle ??= new GdiFont(MajorFontName, 36.0f, System.Drawing.FontStyle.Regular, 1, FontQuality.CLEARTYPE_NATURAL_QUALITY, MapMode.MM_TEXT, FontPrecision.OUT_TT_PRECIS);
            return titlestyle;
        }
    }
    [XmlIgnore]
    public GdiFont BodyStyle 
    {
        get
        {
            // The body and other styles both use the minor font, at 12 and 11 points.
            bodystyle ??= new GdiFont(MinorFontName, 12.0f, System.Drawing.FontStyle.Regular, 1, FontQuality.CLEARTYPE_NATURAL_QUALITY, MapMode.MM_TEXT, FontPrecision.OUT_TT_PRECIS);
            return bodystyle;
        }
    }
    [XmlIgnore]
    public GdiFont OtherStyle 
    {
        get
        {
            otherstyle ??= new GdiFont(MinorFontName, 11.0f, System.Drawing.FontStyle.Regular, 1, FontQuality.CLEARTYPE_NATURAL_QUALITY, MapMode.MM_TEXT, FontPrecision.OUT_TT_PRECIS);
            return otherstyle;
        }
    }
    GdiFont? titlestyle;
    GdiFont? bodystyle;
    GdiFont? otherstyle;
    string filename = string.Empty;
    [XmlIgnore]
    public string Filename
    {
        get => filename;
        set => filename = value;
    }
    bool disposed;
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Only the path from Dispose releases the three cached fonts; the finalizer path just marks
    /// the object disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                if (titlestyle != null)
                {
                    titlestyle.Dispose();
                    titlestyle = null;
                }
                if (bodystyle != null)
                {
                    bodystyle.Dispose();
                    bodystyle = null;
                }
                if (otherstyle != null)
                {
                    otherstyle.Dispose();
                    otherstyle = null;
                }
            }
        }
        disposed = true;
    }
    ~ThemeFonts()
    {
        Dispose(false);
    }

    /// <summary>
    /// "+major" becomes the major font name and "+minor" the minor one. With the suffix flag, the
    /// major name goes through CreateHeadingFontName and the minor through CleanBodyFontName. Any
    /// other input is returned unchanged; for example, with major font "Arial", "+major" returns
    /// "Arial".
    /// </summary>
    public string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false)
    {
        if (StringComparer.Ordinal.Equals(fontName, "+major"))
        {
            fontName = includeThemeFontSuffix
                ? ThemeFontNames.CreateHeadingFontName(this.MajorFontName)
                : this.MajorFontName;
        }
        else if (StringComparer.Ordinal.Equals(fontName, "+minor"))
        {
            fontName = includeThemeFontSuffix
                ? ThemeFontNames.CleanBodyFontName(this.MinorFontName)
                : this.MinorFontName;
        }
        return fontName;
    }
    /// <summary>
    /// Reverses the mapping above. A body-style name that starts with the current minor font
    /// becomes "+minor", and a heading-style name that starts with the major font becomes "+major".
    /// A body or heading name for another font is only cleaned, and null, empty and plain names
    /// pass through.
    /// </summary>
    public string MapFontNameToPlaceholder(string fontName)
    {
        if (string.IsNullOrEmpty(fontName))
        {
            return fontName;
        }
        if (ThemeFontNames.IsBodyFontName(fontName))
        {
            return fontName.StartsWith(MinorFontName, StringComparison.Ordinal)
                ? $"+minor"
                : ThemeFontNames.CleanBodyFontName(fontName);
        }
        if (ThemeFontNames.IsHeadingFontName(fontName))
        {
            return fontName.StartsWith(MajorFontName, StringComparison.Ordinal)
                ? $"+major"
                : ThemeFontNames.CleanHeadingFontName(fontName);
        }
        return fontName;
    }
    /// <summary>
    /// Writes only the name, major and minor attributes. These differ from the latin-major and
    /// latin-minor names that XmlSerializer uses, so the two XML forms are not interchangeable.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name)
    {
        return new XElement(name,
            new XAttribute("name", this.name),
            new XAttribute("major", majorfontname),
            new XAttribute("minor", minorfontname)
        );
    }
    public void ReadXElement(XElement xelement, IXContext context)
    {
        // Missing attributes convert to null, so these fields can end up null after reading.
        name = (string)xelement.Attribute("name")!;
        majorfontname = (string)xelement.Attribute("major")!;
        minorfontname = (string)xelement.Attribute("minor")!;
    }
    /// <summary>
    /// Restores only the name and the Latin fonts; the Asian names keep their empty defaults.
    /// </summary>
    private ThemeFonts(SerializationInfo info, StreamingContext context)
    {
        name = info.GetString("name", name);
        majorfontname = info.GetString("majorfontname", majorfontname);
        minorfontname = info.GetString("minorfontname", minorfontname);
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("name", name);
        info.AddValue("majorfontname", majorfontname);
        info.AddValue("minorfontname", minorfontname);
    }
    /// <summary>
    /// Copies the four font names but not Name or Filename, so the clone starts with an empty name
    /// that the fonts service assigns after cloning.
    /// </summary>
    public object Clone()
    {
        return new ThemeFonts
        {
            majorfontname = majorfontname,
            minorfontname = minorfontname,
            asianmajorfontname = asianmajorfontname,
            asianminorfontname = asianminorfontname,
        };
    }

    /// <summary>
    /// Orders by Name, ignoring case; the fonts list's Sort relies on this.
    /// </summary>
    public int CompareTo(object? obj)
    {
        return string.Compare(this.Name, (obj as IThemeFonts)!.Name, StringComparison.OrdinalIgnoreCase);
    }
}
