/*
 * Lists the hyperlink states a text style can hold; Hover is 0.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum TextStyleHyperlinkStyleType
    {
        Hover = 0,
        Active = 1,
        Visited = 2
    }
}
