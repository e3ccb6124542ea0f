/*
 * How an image area is marked: with a mask, an outline, or not at all.
 */
namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal enum ImageAreaMarker
{
   Mask,
   Outline,
   None
}
