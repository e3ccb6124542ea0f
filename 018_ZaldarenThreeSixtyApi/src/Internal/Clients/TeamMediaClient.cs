/*
 * Implements the team media contract by mapping each call onto one of four endpoint objects, which
 * the constructor builds once from the configured URIs. Each method is a single delegation, and
 * the class holds no state besides those endpoints and two shared action names. Archiving calls
 * DeleteAsync on the live collection, restoring posts a restore action to it, and deletion targets
 * the matching deleted collection.
 */
namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    using System.Threading.Tasks;

    internal sealed class TeamMediaClient : ITeamMediaClient
    {
        private readonly IVersionedApiEndpoint folders;
        /// <summary>
        /// Used only by DeleteFolderAsync, which is separate from archiving a folder.
        /// </summary>
        private readonly IVersionedApiEndpoint deletedFolders;

        private readonly IVersionedApiEndpoint media;
        private readonly IVersionedApiEndpoint deletedMedia;

        /// <summary>
        /// Action names are created once and reused; restore serves both folders and media.
        /// </summary>
        private readonly EndpointAction usage = new EndpointAction("usage");
        private readonly EndpointAction restore = new EndpointAction("restore");

        public TeamMediaClient(IApiUris apiUris, System.Func<Zaldaren.ThreeSixty.Model.VersionedUri, IVersionedApiEndpoint> versionedEndpointFactory)
        {
            // Folders use their own configured URI, while the other three endpoints are built by
            // appending segments to TeamMedia.
            this.folders = versionedEndpointFactory(apiUris.TeamMediaFolders);
            // Segments are appended in order, deleted then folders.
            this.deletedFolders = versionedEndpointFactory(apiUris.TeamMedia.Append("deleted").Append("folders"));

            this.media = versionedEndpointFactory(apiUris.TeamMedia.Append("media"));
            this.deletedMedia = versionedEndpointFactory(apiUris.TeamMedia.Append("deleted").Append("media"));
        }

        // Folders
        public Task<IVersionedJsonResponse<string>> GetFoldersAsync(string version) => this.folders.GetAsync(version);

        public Task<IVersionedJsonResponse<string>> GetFolderAsync(string version, ObjectId id)
            => this.folders.GetAsync(version, id);

        /// <summary>
        /// Permissions are a sub-property of a folder, read and written under the same property
        /// name.
        /// </summary>
        public Task<IVersionedJsonResponse<string>> GetFolderPermissionsAsync(string version, ObjectId id)
            => this.folders.GetPropertyAsync(version, id, new ObjectProperty("permissions"));

        public Task<string> PutFolderPermissionsAsync(ObjectId id, ObjectContentJson contentJson) =>
            this.folders.PutPropertyAsync(id, new ObjectProperty("permissions"), contentJson);

        public Task<string> PostFolderAsync(ObjectContentJson contentJson) => this.folders.PostAsync(contentJson);

        public Task<string> PatchFolderAsync(ObjectId id, ObjectContentJson contentJson)
            => this.folders.PatchAsync(id, contentJson);

        /// <summary>
        /// Archiving calls DeleteAsync on the live folders endpoint, whereas DeleteFolderAsync
        /// calls it on the deleted folders endpoint.
        /// </summary>
        public Task<string> ArchiveFolderAsync(ObjectId id) => this.folders.DeleteAsync(id);

        public Task<string> RestoreFolderAsync(ObjectId id) => this.folders.PostActionAsync(id, this.restore);

        public Task<string> DeleteFolderAsync(ObjectId id) => this.deletedFolders.DeleteAsync(id);


        // Media
        public Task<IVersionedJsonResponse<string>> GetMediumAsync(string version, ObjectId id) =>
            this.media.GetAsync(version, id);

        public Task<string> PostMediumAsync(ObjectContentJson contentJson) => this.media.PostAsync(contentJson);

        public Task<string> PostMediaAssetAsync(ObjectId id, ObjectContentJson contentJson) =>
            this.media.PostPropertyAsync(id, new ObjectProperty("assets"), contentJson);

        public Task<string> PatchMediumAsync(ObjectId id, ObjectContentJson contentJson) =>
            this.media.PatchAsync(id, contentJson);

        /// <summary>
        /// Counting a use posts the usage action to the medium rather than patching its content.
        /// </summary>
        public Task<string> IncrementMediumUsageAsync(ObjectId id) => this.media.PostActionAsync(id, this.usage);

        public Task<string> ArchiveMediumAsync(ObjectId id) => this.media.DeleteAsync(id);

        public Task<string> RestoreMediumAsync(ObjectId id) => this.media.PostActionAsync(id, this.restore);

        /// <summary>
        /// Mirrors DeleteFolderAsync: the delete goes to the deleted media collection, not to the
        /// live media endpoint.
        /// </summary>
        public Task<string> DeleteMediumAsync(ObjectId id) => this.deletedMedia.DeleteAsync(id);

    }
}
