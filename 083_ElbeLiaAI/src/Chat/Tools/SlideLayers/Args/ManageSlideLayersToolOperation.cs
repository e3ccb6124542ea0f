/*
 * Operations the slide layers tool can carry out on layers.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Args;

internal enum ManageSlideLayersToolOperation
{
   List,
   Add,
   Update,
   Select,
   Delete,
   Duplicate,
   Reorder
}
