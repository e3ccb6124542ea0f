/*
 * Factory contract whose Create method returns an IComposition.
 */
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    interface ICompositionFactory {
        IComposition Create();
    }
}
