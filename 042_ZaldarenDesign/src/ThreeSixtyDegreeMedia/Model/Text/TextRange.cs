/*
 * Snapshot of the current text or media selection, read from JSON and compared by value, including
 * its nested span style.
 */
namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;

public sealed class TextRange
{
    public bool IsCollapsed;
    public bool IsRightToLeft;
    public bool SupportsParagraphs;
    public SelectionType Type;
    public SpanStyle SpanStyle;

    public TextSelectionType TextInputType;

    public MediaSelectionType MediaType;
    public bool IsMediaShowing;
    /// <summary>
    /// True when any of the three selection kinds is set; collapse, direction and media visibility
    /// don't count.
    /// </summary>
    public bool HasSelection => Type != SelectionType.None ||
        TextInputType != TextSelectionType.None ||
        MediaType != MediaSelectionType.None;

    /// <summary>
    /// Deserialization is delegated to the shared message data helper for this type.
    /// </summary>
    public static TextRange FromJson(string json)
        => ThreeSixtyDegreeMediaEditorMessageData<TextRange>.FromJson(json);

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return obj is TextRange other && Equals(other);
    }

    public bool Equals(TextRange other)
    {
        if (other is null)
        {
            return false;
        }

        // SpanStyle is compared through static object.Equals, so two null styles match and a
        // non-null one uses SpanStyle's value comparison.
        return
            IsCollapsed == other.IsCollapsed &&
            IsRightToLeft == other.IsRightToLeft &&
            SupportsParagraphs == other.SupportsParagraphs &&
            Type == other.Type &&
            Equals(SpanStyle, other.SpanStyle) &&
            MediaType == other.MediaType &&
            IsMediaShowing == other.IsMediaShowing &&
            TextInputType == other.TextInputType;
    }

    /// <summary>
    /// Uses the same 397 and XOR scheme as SpanStyle, folding in its hash or 0 when null, and
    /// covers every field Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = IsCollapsed.GetHashCode();
            hashCode = (hashCode * 397) ^ IsRightToLeft.GetHashCode();
            hashCode = (hashCode * 397) ^ SupportsParagraphs.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)Type;
            hashCode = (hashCode * 397) ^ (SpanStyle is not null
                ? SpanStyle.GetHashCode()
                : 0);
            hashCode = (hashCode * 397) ^ (int)MediaType;
            hashCode = (hashCode * 397) ^ IsMediaShowing.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)TextInputType;

            return hashCode;
        }
    }
}
