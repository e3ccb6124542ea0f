/*
 * Builds the ordered list of API test groups that the diagnostics view runs. Some groups are
 * always present, while TeamSlides, PublishToReview and PublishToReach appear only when their
 * service toggles are on. Yield order sets the order of the returned array. The toggles are read
 * while the iterator runs, so every call reflects their state at that moment.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using System.Collections.Generic;
    using System.Linq;
    using AT360Resources = Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    using ZaldarenResources = Zaldaren.Resources.Properties.Resources;

    using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
    using Zaldaren.ThreeSixty.Design.Properties;
    using Zaldaren.ThreeSixty.Model;

    using static Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel.ApiGroupDefinitionIds;


    internal sealed class ApiGroupDefinitionProvider : IApiGroupDefinitionProvider
    {
        private readonly IServiceToggles serviceToggles;

        public ApiGroupDefinitionProvider(IServiceToggles serviceToggles) => this.serviceToggles = serviceToggles;

        /// <summary>
        /// ToArray runs the iterator in full, giving a new array on each call instead of a lazy
        /// sequence.
        /// </summary>
        public ApiGroupDefinition[] GetApiGroupDefinitions() => CreateApiGroupDefinitions(this.serviceToggles).ToArray();

        private static IEnumerable<ApiGroupDefinition> CreateApiGroupDefinitions(IServiceToggles serviceToggles)
        {
            yield return new ApiGroupDefinition(UserAuthentication, Resources.UserAuthentication);

            yield return new ApiGroupDefinition(DesktopAppsAndUpdates, Resources.DesktopAppsAndUpdates);

            yield return new ApiGroupDefinition(ContentLibraryCharacters, AT360Resources.ContentLibraryCharacters);
            yield return new ApiGroupDefinition(ContentLibraryMedia, AT360Resources.ContentLibraryMedia);
            yield return new ApiGroupDefinition(ContentLibraryTemplates, AT360Resources.ContentLibraryTemplates);

            // The toggle is read when enumeration reaches this point, not when the provider is
            // constructed.
            if (serviceToggles.IsTeamSlidesEnabled)
            {
                yield return new ApiGroupDefinition(TeamSlides, ZaldarenResources.TeamSlides);
            }

            if (serviceToggles.IsPublishToReviewEnabled)
            {
                yield return new ApiGroupDefinition(PublishToReview, AT360Resources.PublishToZaldarenThreeSixty);
            }

            if (serviceToggles.IsReachEnabled)
            {
                yield return new ApiGroupDefinition(PublishToReach, AT360Resources.PublishToReachThreeSixty);
            }

            // Notifications and RemoteFeatures always close the list, whichever optional groups
            // come before them.
            yield return new ApiGroupDefinition(Notifications, Resources.Notifications);

            yield return new ApiGroupDefinition(RemoteFeatures, Resources.RemoteFeatures);
        }
    }
}
