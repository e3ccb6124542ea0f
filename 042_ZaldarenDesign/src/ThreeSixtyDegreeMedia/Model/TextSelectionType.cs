namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Identifies the text field being edited.
/// </summary>
public enum TextSelectionType
{
    /// <summary>No text field is active.</summary>
    None,

    /// <summary>The panel title field.</summary>
    PanelTitle,

    /// <summary>The panel body field.</summary>
    PanelBody,

    /// <summary>The hint text.</summary>
    Hint,

    /// <summary>The marker tooltip text.</summary>
    Tooltip,

    /// <summary>The panel button label text.</summary>
    Button
}
