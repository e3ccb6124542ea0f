/*
 * Builds the list of API groups as pairs of a group id and a resource-backed display name, in a
 * fixed order. Some groups appear only when the matching service toggle is on. The list is
 * produced lazily and then copied into an array. Because of this, the toggles are read again on
 * every call, and a toggle change shows up the next time the list is requested.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    internal sealed class ApiGroupDefinitionProvider : IApiGroupDefinitionProvider
    {
        private readonly IServiceToggles _serviceToggles;
        public ApiGroupDefinitionProvider(IServiceToggles serviceToggles)
        {
            _serviceToggles = serviceToggles;
        }
        /// <summary>
        /// Each call runs the iterator again and returns a new array. Depending on the three
        /// toggles, the array holds between 7 and 10 entries.
        /// </summary>
        public ApiGroupDefinition[] GetApiGroupDefinitions() => CreateApiGroupDefinitions(_serviceToggles).ToArray();

        /// <summary>
        /// The order of the yields sets the array order: five groups that are always present, then
        /// up to three toggled groups, then two that are always present.
        /// </summary>
        private static IEnumerable<ApiGroupDefinition> CreateApiGroupDefinitions(IServiceToggles serviceToggles)
        {
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.UserAuthentication, Zaldaren.ThreeSixty.Design.Properties.Resources.UserAuthentication);
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.DesktopAppsAndUpdates, Zaldaren.ThreeSixty.Design.Properties.Resources.DesktopAppsAndUpdates);
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.ContentLibraryCharacters, Zaldaren.ThreeSixty.Design.Properties.Resources.ContentLibraryCharacters);
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.ContentLibraryMedia, Zaldaren.ThreeSixty.Design.Properties.Resources.ContentLibraryMedia);
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.ContentLibraryTemplates, Zaldaren.ThreeSixty.Design.Properties.Resources.ContentLibraryTemplates);
            // This display name comes from a different resource class than every other group in
            // the list.
            if (serviceToggles.IsTeamSlidesEnabled)
                yield return new ApiGroupDefinition(ApiGroupDefinitionIds.TeamSlides, Zaldaren.Resources.Properties.Resources.TeamSlides);

            // The PublishToZaldarenThreeSixty group is controlled by IsPublishToReviewEnabled, not
            // by a toggle of its own name.
            if (serviceToggles.IsPublishToReviewEnabled)
                yield return new ApiGroupDefinition(ApiGroupDefinitionIds.PublishToZaldarenThreeSixty, Zaldaren.ThreeSixty.Design.Properties.Resources.PublishToZaldarenThreeSixty);
            // Reach is checked on its own, so either publish group, both of them, or neither can
            // be included.
            if (serviceToggles.IsReachEnabled)
                yield return new ApiGroupDefinition(ApiGroupDefinitionIds.PublishToReachThreeSixty, Zaldaren.ThreeSixty.Design.Properties.Resources.PublishToReachThreeSixty);

            // These two groups always come after any toggled groups, whichever toggles are on.
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.Notifications, Zaldaren.ThreeSixty.Design.Properties.Resources.Notifications);
            yield return new ApiGroupDefinition(ApiGroupDefinitionIds.RemoteFeatures, Zaldaren.ThreeSixty.Design.Properties.Resources.RemoteFeatures);
        }
    }
}
