/*
 * Navigation bar layouts: none, horizontal at top or bottom, or vertical.
 */
namespace  Zaldaren.Windows.Forms.NavigationBar
{
    public enum NavigationBarLayout
    { 
        None,
        HorizontalTop, 
        HorizontalBottom, 
        Vertical 
    }
}
