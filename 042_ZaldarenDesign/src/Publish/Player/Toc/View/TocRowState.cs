/*
 * Lifecycle state of a table-of-contents row: default, new, updated or deleted.
 */
namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public enum TocRowState
    {
        Default,
        New,
        Updated,
        Deleted
    }
}
