/*
 * Direction of a navigation step; the zero default, Unspecified, means no direction given.
 */
namespace Zaldaren.Enums
{
    public enum NavigationDirection
    {
        Unspecified = 0,
        Next = 1,
        Previous = 2,
    }
}
