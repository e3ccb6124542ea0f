/*
 * Integer codes sent to the Word object model: WordSeek for the view's SeekView, WordStyles for
 * Style assignments, where None means leave the style alone, and WordParagraphAlignment for
 * paragraph alignment.
 */
namespace Zaldaren.Runtime.Remoting
{
    public enum WordSeek
    {
        CurrentPageFooter = 10,
        CurrentPageHeader = 9,
        Endnotes = 8,
        EvenPagesFooter = 6,
        EvenPagesHeader = 3,
        FirstPageFooter = 5,
        FirstPageHeader = 2,
        Footnotes = 7,
        MainDocument = 0,
        PrimaryFooter = 4,
        PrimaryHeader = 1,
    }

    public enum WordStyles
    {
        None = 0,
        Normal = -1,
        Heading1 = -2,
        Heading2 = -3,
        Heading3 = -4,
        Title = -63,
    }

    public enum WordParagraphAlignment
    {
        Center = 1,
        Distribute = 4,
        Justify = 3,
        Left = 0,
        Right = 2,
        None = 30,
    }
}
