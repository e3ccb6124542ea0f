using System;
using Font = SharpDX.DirectWrite.Font;
using FontStretch = System.Windows.FontStretch;
using FontStretches = System.Windows.FontStretches;
using FontStyle = System.Windows.FontStyle;
using FontStyleConverter = System.Windows.FontStyleConverter;
using FontStyles = System.Windows.FontStyles;
using FontWeight = System.Windows.FontWeight;

namespace Zaldaren.Drawing.DirectWrite;

/// <summary>
/// Record with value equality over all properties. Stretch needs OpenTypeStretch 1 to 9 (5 is
/// Normal), and Weight needs OpenTypeWeight 1 to 999 (400 Normal, 700 Bold); WPF throws outside
/// those ranges, including for an unset 0. Style throws when InvariantStyleString is null or empty.
/// GdiFamilyName falls back to Win32Name only when FamilyName is null or empty, and yields an empty
/// string when both are null.
/// </summary>
public sealed record DirectWriteFontData
{
    /// <summary>
    /// Number of fonts contained within the TTC (zero-based). For TTF it will always be zero.
    /// Should be set by the caller based on <see cref="Font.GetFaceCount"/> on the related
    /// DWrite <see cref="Font"/> object.
    /// </summary>
    public int FaceIndex { get; init; }

    /// <summary>
    /// This is determined from the <see cref="Win32Name"/>, but has been observed to be incorrect,
    /// so it should only be used with NETFX apps from which the <see cref="Win32Name"/> cannot be
    /// obtained or override the font family name (possibly incorrectly or in cases such as synthesized
    /// bold and italic where the <see cref="Win32Name"/> is the same as the non-bold/italic face).
    /// </summary>
    public string FamilyName { get; init; }

    /// <summary>
    /// The full file path to the font file. Once found, this can be cached and used with the
    /// low-level DWrite APIs to enumerate all the faces and extract the <see cref="FaceIndex"/>.
    /// </summary>
    public string FilePath { get; init; }

    /// <summary>
    /// The full name of the font. This is the same as <see cref="Win32Name"/> if the values are present.
    /// </summary>
    public string FullName { get; init; }

    /// <summary>
    /// This is the string representation of the <see cref="Style"/> that is associated with the defined
    /// constants in the WPF <see cref="FontStyles"/> class, that should be parseable by a
    /// <see cref="FontStyleConverter"/>
    /// </summary>
    public string InvariantStyleString { get; init; }

    /// <summary>
    /// Currently this is hard-coded to 'en-US'.
    /// </summary>
    public string LocaleName { get; init; }

    /// <summary>
    /// The horizontal width of the strokes that comprise each character. Values are mapped to
    /// <see cref="FontStretch"/> via <see cref="FontStretch.FromOpenTypeStretch(int)"/>.
    /// </summary>
    public int OpenTypeStretch { get; init; }

    /// <summary>
    /// The vertical width of the strokes that comprise each character, measured from the baseline.
    /// Values are mapped to <see cref="FontWeight"/> via <see cref="FontWeight.FromOpenTypeWeight(int)"/>.
    /// </summary>
    public int OpenTypeWeight { get; init; }

    /// <summary>
    /// The name of the font as defined in the TrueType '<c>name</c>' table (ID=6). This value should
    /// only contain ASCII characters.
    /// </summary>
    public string PostScriptName { get; init; }

    /// <summary>
    /// True if the current <see cref="Font"/> object represents a fake generated bold font face.
    /// </summary>
    public bool SimulatedBold { get; init; }

    /// <summary>
    /// True if the current <see cref="Font"/> object represents a fake generated oblique or italic font face.
    /// </summary>
    public bool SimulatedItalic { get; set; }

    /// <summary>
    /// The Win32 friendly GDI font family name.
    /// </summary>
    public string Win32Name { get; init; }

    /// <summary>
    /// The Win32 friendly GDI font fullname.
    /// </summary>
    public string Win32SubName { get; init; }

    // Public Interface

    /// <summary>
    /// Returns <see cref="FamilyName"/> if not <see langword="null"/> or empty, otherwise the
    /// result of <see cref="Win32Name"/>. Never <see langword="null"/>.
    /// </summary>
    public string GdiFamilyName => !string.IsNullOrEmpty(FamilyName) ? FamilyName : Win32Name ?? string.Empty;

    /// <summary>
    /// Returns <see cref="FontStretches"/> obtained from <see cref="OpenTypeStretch"/>.
    /// </summary>
    public FontStretch Stretch => FontStretch.FromOpenTypeStretch(OpenTypeStretch);

    /// <summary>
    /// Returns a <see cref="FontStyle"/> obtained from <see cref="InvariantStyleString"/>.
    /// </summary>
    /// <exception cref="Exception"></exception>
    public FontStyle Style => !string.IsNullOrEmpty(InvariantStyleString)
        ? (FontStyle?)new FontStyleConverter().ConvertFromInvariantString(InvariantStyleString) ??
          throw new Exception("Unexpectedly could not convert '" + InvariantStyleString + "' to a FontStyle")
        : throw new Exception(InvariantStyleString + " cannot be null or empty");

    /// <summary>
    /// Returns a <see cref="FontWeight"/> obtained from <see cref="OpenTypeWeight"/>.
    /// </summary>
    public FontWeight Weight => FontWeight.FromOpenTypeWeight(OpenTypeWeight);

    /// <summary>
    /// Reads Stretch, Style and Weight, so it throws under the same conditions they do, such as an
    /// empty InvariantStyleString.
    /// </summary>
    public override string ToString()
    {
        // Example: "Arial | Normal | Italic | Bold | SimBold". A null FamilyName prints as an
        // empty first field.
        return FamilyName + " | " + Stretch + " | " + Style + " | " + Weight
               + (SimulatedBold ? " | SimBold" : "")
               + (SimulatedItalic ? " | SimItalic" : "");
    }
}
