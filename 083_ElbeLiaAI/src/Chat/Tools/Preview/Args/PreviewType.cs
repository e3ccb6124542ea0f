/*
 * Scope of a preview: a single slide, a scene, or the whole project.
 */
namespace ElbeLia.AI.Chat.Tools.Preview.Args;

internal enum PreviewType
{
   Slide,
   Scene,
   Project
}
