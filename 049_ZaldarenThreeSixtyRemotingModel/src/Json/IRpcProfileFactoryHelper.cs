/*
 * Task-based form of IProfileFactory, returning RpcProfileMeta and avatar bytes.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcProfileFactoryHelper
{
    Task<RpcProfileMeta> LoadAsync();

    Task<byte[]> RenderAvatarAsync();
}
