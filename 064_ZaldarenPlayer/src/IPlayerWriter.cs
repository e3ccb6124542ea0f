/*
 * Adds to the player service a Write entry point that takes a content provider and returns a bool.
 * It also creates Tin Can and cmi5 descriptors from bwMeta, optionally into a given folder.
 */
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Bridgewater.Player;

namespace Zaldaren.Player;

public interface IPlayerWriter : IPlayerService, IPlayerServiceState
{
    bool Write(IPlayerContentProvider contentProvider);

    void CreateTinCanDescriptor(bwMeta meta, string activityId, string tinCanLanguage, string folder = null);

    void CreateCmi5Descriptor(bwMeta meta, string folder = null);
}
