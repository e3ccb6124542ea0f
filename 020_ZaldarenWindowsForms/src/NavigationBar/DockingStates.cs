/*
 * Three docking positions for the navigation bar: top, bottom or floating.
 */
namespace Zaldaren.Windows.Forms.NavigationBar
{
    public enum DockingStates
    {
        Top,
        Bottom,
        Floating
    }
}
