/*
 * Load and unload contract, plus a variant that can also seek to a position.
 */
namespace Zaldaren.Replay.Platform {
    unsafe interface ILoadable {
        void Load();
        void Unload();
    }

    unsafe interface ILoadableSeekable : ILoadable {
        void Seek(RationalTime position, void* abortHandle);
    }
}
