/*
 * Pairs a slide id with its background, as used for the current slide in the shape update result.
 */
namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class SlideUpdateModel
{
    public string Id { get; init; }
    
    public SlideBackgroundModel Background { get; init; }
}
