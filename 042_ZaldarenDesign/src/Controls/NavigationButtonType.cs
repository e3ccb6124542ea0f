/*
 * Navigation button kinds; None is 0, the default value.
 */
namespace Zaldaren.Design.Controls
{
    internal enum NavigationButtonType
    {
        None,
        Back,
        Forward,
        Favorite
    }
}
