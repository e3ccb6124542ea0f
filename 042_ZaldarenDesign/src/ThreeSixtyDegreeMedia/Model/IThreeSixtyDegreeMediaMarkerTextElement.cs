namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Represents a marker's text element (title, body, hint, or tooltip).
/// </summary>
public interface IThreeSixtyDegreeMediaMarkerTextElement
{
    /// <summary>Gets or sets the HTML content.</summary>
    string Html { get; set; }

    /// <summary>Gets or sets the name of the font family.</summary>
    string FontFamily { get; set; }

    /// <summary>Gets or sets the font size.</summary>
    float? FontSize { get; set; }

    /// <summary>Gets or sets the font weight.</summary>
    string FontWeight { get; set; }

    /// <summary>Gets or sets the checksum of the source text.</summary>
    string SourceCheckSum { get; set; }

    /// <summary>Applies the text values from <paramref name="data"/>.</summary>
    void ApplyTextChanges(MarkerMessageData data);
}
