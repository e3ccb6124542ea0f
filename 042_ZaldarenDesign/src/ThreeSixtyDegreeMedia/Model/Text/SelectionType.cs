namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;

/// <summary>
/// Identifies whether the editor's current selection is a caret or a range.
/// </summary>
public enum SelectionType
{
    /// <summary>No selection information is available.</summary>
    None,

    /// <summary>The selection is collapsed to a caret.</summary>
    Caret,

    /// <summary>The selection covers one or more characters.</summary>
    Range,
}
