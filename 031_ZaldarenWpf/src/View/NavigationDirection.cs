/*
 * Navigation direction, with None as the first and zero value.
 */
namespace Zaldaren.Wpf.View;

public enum NavigationDirection
{
    None,

    Backwards,

    Forwards
}
