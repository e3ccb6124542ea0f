/*
 * Lists focus targets: none, replace-all, or a single replacement item.
 */
namespace ElbeLia.FontUsage;

internal enum FontUsageFocusKind
{
    None,

    ReplaceAll,

    ReplaceItem
}
