/*
 * Internal contract whose one method synchronizes and returns a TeamMediaManifest.
 */
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    internal interface ITeamMediaSynchronizer
    {
        Task<TeamMediaManifest> SynchronizeAsync();
    }
}
