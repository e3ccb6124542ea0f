/*
 * Whether slide player features follow defaults, use custom settings, or get reset.
 */
namespace ElbeLia.AI.Chat.Tools.Slides.Args;

internal enum PlayerFeaturesMode
{
   PlayerDefaults,
   Custom,
   Reset
}
