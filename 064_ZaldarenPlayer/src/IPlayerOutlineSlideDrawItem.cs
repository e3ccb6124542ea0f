/*
 * Exposes whether slide draw content is shown for an outline item.
 */
namespace Zaldaren.Player;

public interface IPlayerOutlineSlideDrawItem
{
    bool ShowSlideDrawContent { get; }
}
