/*
 * Which tabs a close request covers: all, selected, other, empty or previous.
 */
namespace Zaldaren.Design.Controls
{
    public enum TabCloseAction
    {
        All,
        Selected,
        Other,
        Empty,
        Previous
    }
}
