/*
 * Names ten API group identifiers covering content library, apps and updates, notifications,
 * publishing, remote features, team slides and user authentication.
 */
namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public enum ApiGroupDefinitionIds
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
}
