namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;

/// <summary>
/// Identifies which list type, if any, a styled run belongs to.
/// </summary>
public enum SpanStyleListType
{
    /// <summary>The styled run is not inside any list.</summary>
    None,

    /// <summary>The styled run is inside an ordered list.</summary>
    Ordered,

    /// <summary>The styled run is inside an unordered list.</summary>
    Unordered,

    /// <summary>A bulleted list: another name for <see cref="Unordered"/>.</summary>
    Bullet = Unordered,

    /// <summary>A numbered list: another name for <see cref="Ordered"/>.</summary>
    Numbered = Ordered,
}
