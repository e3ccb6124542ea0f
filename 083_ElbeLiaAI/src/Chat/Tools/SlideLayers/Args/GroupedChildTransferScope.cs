/*
 * Whether moving a grouped shape moves just that child or its whole group.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Args;

internal enum GroupedChildTransferScope
{
   MoveChildOnly,
   MoveWholeGroup
}
