/*
 * Layout fixes: expand height, expand width or shrink text.
 */
namespace Zaldaren.Design.ErrorList.Actions
{
    public enum LayoutActionType
    {
        ExpandHeight,
        ExpandWidth,
        ShrinkText
    }
}
