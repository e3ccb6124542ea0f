using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.IO;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;

namespace ElbeLia.TeamSlides;

/// <summary>
/// Asks the desktop service for the team slides manifest, telling it the version held here; the
/// service sends the folders and projects only when they changed, else only the version, and the
/// manifest held here is kept.
/// </summary>
internal sealed class TeamSlidesSynchronizer(ITeamSlides teamSlides, ISerializer serializer) : ITeamSlidesSynchronizer
{
    private TeamSlidesManifest? manifest;

    public async Task<ITeamSlidesManifest> SynchronizeAsync()
    {
        var json = await teamSlides.SynchronizeAsync(manifest?.Version).ConfigureAwait(false);
        var latest = serializer.Deserialize<TeamSlidesManifest>(json);
        if (latest.HasContent || manifest is null)
        {
            manifest = latest;
        }

        return manifest;
    }
}
