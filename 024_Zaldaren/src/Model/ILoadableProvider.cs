/*
 * Hands out the ILoadable whose Loading flag can be read.
 */
namespace Zaldaren.Model;

public interface ILoadableProvider
{
    ILoadable Loadable { get; }
}
