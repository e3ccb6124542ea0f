/*
 * Reference-counted object whose only member of its own is Run.
 */
using System.Security.Permissions;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    unsafe interface IRemux : IReferenceCounted {
        void Run();
    }
}
