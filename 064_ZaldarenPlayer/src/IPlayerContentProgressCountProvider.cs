/*
 * Exposes a single read-only count for content progress.
 */
namespace Zaldaren.Player;

public interface IPlayerContentProgressCountProvider
{
    int Count { get; }
}
