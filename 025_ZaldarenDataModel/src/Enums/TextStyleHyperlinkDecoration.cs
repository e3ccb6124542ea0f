/*
 * Lists hyperlink decorations. NotSet is -1, so a default value of 0 means None.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum TextStyleHyperlinkDecoration
    {
        NotSet = -1,
        None = 0,
        Underline = 1,
        Highlight = 2
    }
}
