/*
 * Tool arguments carrying a jq query plus the id of the slide it targets.
 */
namespace ElbeLia.AI.Chat.Tools;

internal interface IJqSlideToolArgs : IJqToolArgs
{
    string SlideId { get; }
}
