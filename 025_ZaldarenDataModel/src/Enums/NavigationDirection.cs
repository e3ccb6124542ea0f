/*
 * Navigation direction; Unspecified is 0, then Next 1 and Previous 2.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum NavigationDirection
    {
        Unspecified = 0,
        Next = 1,
        Previous = 2
    }
}
