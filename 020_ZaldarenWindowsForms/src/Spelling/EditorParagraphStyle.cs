/*
 * Paragraph styles checked through IRtfEditorOld.SupportsParagraphStyle, implicitly numbered 0 to
 * 5.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
    public enum EditorParagraphStyle
    {
        LineSpacing,
        TextDirection,
        TextAlignment,
        BulletedList,
        OrdinalList,
        PullQuote
    }
}
