/*
 * Generic contract whose Collect method receives one item of type T.
 */
namespace Zaldaren.Replay.Platform {
    public interface IPoolCountedCollector<T> {
        void Collect(T t);
    }
}
