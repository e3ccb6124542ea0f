/*
 * Whether a scene tool keeps or removes the starter scene.
 */
namespace ElbeLia.AI.Chat.Tools.Scenes.Args;

internal enum StarterSceneAction
{
   Keep,
   Remove
}
