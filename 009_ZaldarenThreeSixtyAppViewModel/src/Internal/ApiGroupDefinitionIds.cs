/*
 * Ten identifiers naming the API groups; no numbers are assigned, so each value follows from its
 * position, starting at zero.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal enum ApiGroupDefinitionIds
{
    ContentLibraryCharacters,
    ContentLibraryMedia,
    ContentLibraryTemplates,
    DesktopAppsAndUpdates,
    Notifications,
    PublishToZaldarenThreeSixty,
    PublishToReachThreeSixty,
    RemoteFeatures,
    TeamSlides,
    UserAuthentication
}
