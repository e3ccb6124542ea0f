/*
 * Two values, Slide and Shape, telling which kind of object a background style is for.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public enum BackgroundStyleContext
    {
        Slide,
        Shape
    }
}
