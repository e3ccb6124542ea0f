/*
 * Exposes one read-only Loading flag as a bool.
 */
namespace Zaldaren.Model;

public interface ILoadable
{
    bool Loading { get; }
}
