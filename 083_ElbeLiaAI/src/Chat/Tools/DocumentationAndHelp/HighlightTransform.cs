/*
 * Enums giving a highlight's scope and whether its intent is to confirm it.
 */
namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

internal enum HighlightScope
{
   Control,
   SubGroup,
   Chunk
}

internal enum HighlightIntent
{
   Other,
   ConfirmHighlight
}
