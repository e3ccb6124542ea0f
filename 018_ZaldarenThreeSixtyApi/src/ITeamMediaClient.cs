/*
 * Contract for team media operations on folders and media items. Reads take a version string and
 * return a versioned JSON response. Writes take an ObjectId, JSON content, or both, and return the
 * response as a string. Archive, restore and delete are separate calls for each kind of item.
 */
namespace Zaldaren.ThreeSixty.Api
{
    using System.Threading.Tasks;

    public interface ITeamMediaClient
    {
        System.Threading.Tasks.Task<IVersionedJsonResponse<string>> GetFoldersAsync(string version);

        Task<IVersionedJsonResponse<string>> GetFolderAsync(string version, ObjectId id);

        Task<IVersionedJsonResponse<string>> GetFolderPermissionsAsync(string version, ObjectId id);

        Task<string> PutFolderPermissionsAsync(ObjectId id, ObjectContentJson contentJson);

        Task<string> PostFolderAsync(ObjectContentJson contentJson);

        Task<string> PatchFolderAsync(ObjectId id, ObjectContentJson contentJson);

        Task<string> ArchiveFolderAsync(ObjectId id);

        Task<string> RestoreFolderAsync(ObjectId id);

        Task<string> DeleteFolderAsync(ObjectId id);

        Task<IVersionedJsonResponse<string>> GetMediumAsync(string version, ObjectId id);

        Task<string> PostMediumAsync(ObjectContentJson contentJson);

        Task<string> PostMediaAssetAsync(ObjectId id, ObjectContentJson contentJson);

        Task<string> PatchMediumAsync(ObjectId id, ObjectContentJson contentJson);

        /// <summary>
        /// This parameter is named objectId here but id in the implementation; callers using named
        /// arguments must use the name from the type they call through.
        /// </summary>
        Task<string> IncrementMediumUsageAsync(ObjectId objectId);

        Task<string> ArchiveMediumAsync(ObjectId id);

        Task<string> RestoreMediumAsync(ObjectId id);

        Task<string> DeleteMediumAsync(ObjectId id);
    }
}
