/*
 * Connects a client to the team templates and folders service. Synchronization loads the template
 * and folder lists from two persistence stores and returns a JSON manifest. Folder and template
 * edits go to versioned API endpoints, and each one then asks the matching store to update. The
 * template list from the last synchronization is kept in a field, and every template, slide,
 * download, path and thumbnail lookup searches it, so those lookups find nothing until
 * SynchronizeAsync has run once. Files are located through the asset factory and the persistence's
 * full-path segments, and global files are downloaded through their own client into temporary
 * files.
 */
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Types;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class TeamSlides:ITeamSlides
    {
        /// <summary>
        /// JSON property names used in request bodies and in the folder-creation response; they are
        /// matched case-sensitively.
        /// </summary>
        const string NamePropertyName = "name";
        const string FolderIdPropertyName = "folder_id";
        const string IdPropertyName = "id";
        const string ArchivedPropertyName = "archived";
        readonly IVersionedApiEndpoint teamTemplatesClient;
        readonly IVersionedApiEndpoint teamFoldersClient;
        readonly IPersistenceWithSubSynchronization<IVersionedEnumerable<ITeamTemplate>> teamTemplatesPersistence;
        readonly IPersistenceWithSubSynchronization<IVersionedEnumerable<ITeamFolder>> teamFoldersPersistence;
        readonly IPackageDownloader<ITeamTemplate> teamTemplateDownloader;
        readonly ITeamTemplatesAssetFactory teamTemplatesAssetFactory;
        readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();
        readonly IPersistence persistence;
        readonly Zaldaren.ThreeSixty.Api.IUploadClient uploadClient;
        readonly IServiceToggles serviceToggles;
        readonly ITeamSlidesGlobalFilesClient teamSlidesGlobalFilesClient;
        readonly IThumbnailDownloader thumbnailDownloader;
        /// <summary>
        /// Starts empty and is replaced on every synchronization; FindTemplate, RenderAsync and
        /// LoadThumbnailFilePath read only this snapshot, never the persistence stores directly.
        /// </summary>
        IEnumerable<ITeamTemplate> latestTeamTemplates = Enumerable.Empty<ITeamTemplate>();
        /// <summary>
        /// Initial count of one, so at most one synchronization loads and swaps the snapshot at a
        /// time.
        /// </summary>
        readonly AsyncSemaphore synchronizationSemaphore = new(1);

        public TeamSlides(
            IPersistenceWithSubSynchronization<IVersionedEnumerable<ITeamTemplate>> teamTemplatesPersistence,
            IPersistenceWithSubSynchronization<IVersionedEnumerable<ITeamFolder>> teamFoldersPersistence,
            IPackageDownloader<ITeamTemplate> teamTemplateDownloader,
            ITeamTemplatesAssetFactory teamTemplatesAssetFactory,
            IPersistence persistence,
            Zaldaren.ThreeSixty.Api.IUploadClient uploadClient,
            IServiceToggles serviceToggles,
            IApiUris apiUris,
            Func<VersionedUri, IVersionedApiEndpoint> versionedEndpointFactory,
            ITeamSlidesGlobalFilesClient teamSlidesGlobalFilesClient,
            IThumbnailDownloader thumbnailDownloader)
        {
            // Each endpoint is built once from the factory, one for the template URI and one for
            // the folder URI; folder methods use only the folder client and template methods only
            // the template client.
            teamTemplatesClient = versionedEndpointFactory(apiUris.TeamSlidesTemplates);
            teamFoldersClient = versionedEndpointFactory(apiUris.TeamSlidesFolders);
            this.teamTemplatesPersistence = teamTemplatesPersistence;
            this.teamFoldersPersistence = teamFoldersPersistence;
            this.teamTemplateDownloader = teamTemplateDownloader;
            this.teamTemplatesAssetFactory = teamTemplatesAssetFactory;
            this.persistence = persistence;
            this.uploadClient = uploadClient;
            this.serviceToggles = serviceToggles;
            this.teamSlidesGlobalFilesClient = teamSlidesGlobalFilesClient;
            this.thumbnailDownloader = thumbnailDownloader;
        }

        #region ITeamSlides members

        /// <summary>
        /// Returns the serialized manifest. When the caller's combined version already matches the
        /// stores, the manifest carries only the version; otherwise it also carries the full folder
        /// and template lists.
        /// </summary>
        public async Task<string> SynchronizeAsync(string currentCombinedVersion)
        {
            Loggers.TeamSlides.LogEnter(nameof(TeamSlides), nameof(SynchronizeAsync));
            // The toggle is checked before the semaphore is taken, so a disabled feature throws
            // without waiting on a running synchronization.
            if(!serviceToggles.IsTeamSlidesEnabled)
            {
                Loggers.TeamSlides.LogCritical($"{GetLogIdentifier(nameof(SynchronizeAsync))} Attempted to synchronize when Team Slides feature is not enabled in the desktop service");
                Loggers.TeamSlides.LogExit(nameof(TeamSlides), nameof(SynchronizeAsync));
                throw new InvalidOperationException("The Team Slides feature is not enabled in the desktop service!");
            }

            // Released in the finally block, so a failing load or serialization still lets the
            // next synchronization run.
            await synchronizationSemaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Both loads start before either is awaited, so they run concurrently; after
                // WhenAll, reading Result does not block.
                Task<IVersionedEnumerable<ITeamTemplate>> templatesTask = teamTemplatesPersistence.LoadAsync();
                Task<IVersionedEnumerable<ITeamFolder>> foldersTask = teamFoldersPersistence.LoadAsync();

                await Task.WhenAll(templatesTask, foldersTask).ConfigureAwait(false);
                // The snapshot is replaced before the manifest is built, so lookups see the new
                // templates even if the client was already up to date.
                latestTeamTemplates = templatesTask.Result.Values;
                ITeamSlidesManifest teamSlidesManifest = ConstructTeamSlidesManifest(
                    currentCombinedVersion,
                    templatesTask.Result,
                    foldersTask.Result);
                return SerializeObject(teamSlidesManifest).Value;
            }
            finally
            {
                synchronizationSemaphore.Release();
                Loggers.TeamSlides.LogExit(nameof(TeamSlides), nameof(SynchronizeAsync));
            }
        }

        /// <summary>
        /// Returns the new folder's ID taken from the server's response, or null when the response
        /// has no "id" property.
        /// </summary>
        public async Task<string> CreateFolderAsync(string folderName)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(CreateFolderAsync))} Creating folder '{folderName}'");
            ISerializer jsonSerializer = serializer; //create local variable so that it is accessible during the lambda function
            string folderResult = await ModifyFolderAsync(
                () => teamFoldersClient.PostAsync(
                    SerializeObject(
                        new JObject
                        {
                            [NamePropertyName] = folderName
                        }))).ConfigureAwait(false);
            // The response is parsed as a JSON object and scanned for a property named exactly
            // "id"; its value is converted to a string.
            return jsonSerializer.Deserialize<JObject>(folderResult)
                .Properties()
                .FirstOrDefault(
                    property => property.Name.Equals(
                        IdPropertyName,
                        StringComparison.Ordinal))
                ?.Value.ToString();
        }

        public Task<string> RenameFolderAsync(string folderId, string newFolderName)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(RenameFolderAsync))} Renaming folder {folderId} to '{newFolderName}'");
            return ModifyFolderAsync(
                () => teamFoldersClient.PatchAsync(
                    new ObjectId(folderId),
                    SerializeObject(
                        new JObject
                        {
                            [NamePropertyName] = newFolderName
                        })));
        }

        public Task<string> DeleteFolderAsync(string folderId)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(DeleteFolderAsync))} Deleting folder {folderId}");
            return ModifyFolderAsync(
                () => teamFoldersClient.DeleteAsync(new ObjectId(folderId)));
        }

        /// <summary>
        /// The caller's JSON is posted unchanged, without going through the serializer.
        /// </summary>
        public Task<string> CreateTemplateAsync(string templateJson)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(CreateTemplateAsync))} Creating template with JSON: {templateJson}");
            return ModifyTemplateAsync(
                () => teamTemplatesClient.PostAsync(new ObjectContentJson(templateJson)));
        }

        /// <summary>
        /// Sending archived=false along with the folder ID means that moving an archived template
        /// also unarchives it.
        /// </summary>
        public Task<string> MoveTemplateAsync(string templateId, string folderId)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(MoveTemplateAsync))} Moving template {templateId} to folder {folderId}");
            return ModifyTemplateAsync(
                () => teamTemplatesClient.PatchAsync(
                    new ObjectId(templateId),
                    SerializeObject(
                        new JObject
                        {
                            [FolderIdPropertyName] = folderId,
                            [ArchivedPropertyName] = false
                        })));
        }

        public Task<string> RenameTemplateAsync(string templateId, string newTemplateName)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(RenameTemplateAsync))} Renaming template {templateId} to '{newTemplateName}'");
            return ModifyTemplateAsync(
                () => teamTemplatesClient.PatchAsync(
                    new ObjectId(templateId),
                    SerializeObject(
                        new JObject
                        {
                            [NamePropertyName] = newTemplateName
                        })));
        }

        /// <summary>
        /// Archiving is a PATCH that sets archived=true, while DeleteTemplateAsync below issues a
        /// DELETE, which its log message calls permanent.
        /// </summary>
        public Task<string> ArchiveTemplateAsync(string templateId)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(ArchiveTemplateAsync))} Archiving template {templateId}");
            return ModifyTemplateAsync(
                () => teamTemplatesClient.PatchAsync(
                    new ObjectId(templateId),
                    SerializeObject(
                        new JObject
                        {
                            [ArchivedPropertyName] = true
                        })));
        }

        public Task<string> DeleteTemplateAsync(string templateId)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(DeleteTemplateAsync))} Permanently deleting template {templateId}");
            return ModifyTemplateAsync(
                () => teamTemplatesClient.DeleteAsync(new ObjectId(templateId)));
        }

        /// <summary>
        /// Runs synchronously and returns a completed task; the result is false for an ID that is
        /// not in the snapshot or whose package the factory does not load.
        /// </summary>
        public Task<bool> IsTemplateDownloadedAsync(string templateId)
        {
            ITeamTemplate teamTemplate = FindTemplate(templateId);
            return Task.FromResult(teamTemplate != null &&
                teamTemplatesAssetFactory.LoadPackage(teamTemplate) != null);
        }

        /// <summary>
        /// Returns false when the template is unknown or the download fails, and throws when it is
        /// cancelled; progress values come straight from the download's Progressed events.
        /// </summary>
        public async Task<bool> DownloadTemplateAsync(string templateId, IProgress<int> progress, CancellationToken cancellationToken)
        {
            Loggers.TeamSlides.LogEnter(nameof(TeamSlides), nameof(DownloadTemplateAsync));
            ITeamTemplate teamTemplate = FindTemplate(templateId);
            if(teamTemplate == null)
            {
                Loggers.TeamSlides.LogWarning($"{GetLogIdentifier(nameof(DownloadTemplateAsync))} Unable to find template ID '{templateId}'");
                Loggers.TeamSlides.LogExit(nameof(TeamSlides), nameof(DownloadTemplateAsync));
                return false;
            }

            IAssetDownload assetDownload = teamTemplateDownloader.Create(teamTemplate);
            // The registration is disposed when this method returns, so cancelling after the
            // download ends does not call Cancel on the finished download.
            using CancellationTokenRegistration cancellationRegistration = cancellationToken.Register(assetDownload.Cancel);
            assetDownload.Progressed += (s, e) => progress.Report(e.Value);
            DownloadResult downloadResult = await assetDownload.ExecuteTask.ConfigureAwait(false);
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(DownloadTemplateAsync))} Download {templateId} completed with result {downloadResult.Status}");
            Loggers.TeamSlides.LogExit(nameof(TeamSlides), nameof(DownloadTemplateAsync));
            // The log lines above run before the switch, so every outcome is logged, including the
            // throwing ones.
            switch(downloadResult.Status)
            {
                case DownloadResultStatus.Succeeded:
                    return true;
                case DownloadResultStatus.Canceled:
                    // Cancellation surfaces as an exception, not as false, so callers can tell a
                    // cancelled download from a failed one.
                    throw new TaskCanceledException();
                case DownloadResultStatus.Failed:
                    Loggers.TeamSlides.LogCritical($"{GetLogIdentifier(nameof(DownloadTemplateAsync))}({templateId}) failed {downloadResult.Exception}");
                    return false;
                default:
                    // Reached only by a status value other than the three handled above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// An empty string means either that the template is unknown or that no downloaded package
        /// could be loaded for it.
        /// </summary>
        public Task<string> GetTemplateFilePathAsync(string templateId)
        {
            ITeamTemplate teamTemplate = FindTemplate(templateId);
            if(teamTemplate == null)
            {
                return Task.FromResult(string.Empty);
            }
            IAsset package = teamTemplatesAssetFactory.LoadPackage(teamTemplate);
            // GetFullPath yields path segments, and Path.Combine joins them into one path.
            return Task.FromResult(package != null
                ? Path.Combine(persistence.GetFullPath(package.Path).ToArray())
                : string.Empty);
        }

        public Task<string> UploadPackageAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            Loggers.TeamSlides.LogInformation($"{GetLogIdentifier(nameof(UploadPackageAsync))} Uploading package '{filePath}'");
            return uploadClient.UploadFileAsync(filePath, progress, cancellationToken);
        }

        public Task<GlobalFilesResponse> GetGlobalFilesAsync(CancellationToken cancellationToken)
        {
            return teamSlidesGlobalFilesClient.GetGlobalFilesAsync(cancellationToken);
        }

        /// <summary>
        /// Each call writes to a new file in the temp folder, named with a 32-hex-digit GUID and
        /// the .story extension, and returns that path; the progress argument may be null.
        /// </summary>
        public async Task<string> DownloadGlobalFileAsync(string fileId, IProgress<int> progress, CancellationToken cancellationToken)
        {
            string tempFilePath = Path.Combine(
                Path.GetTempPath(),
                $"GlobalFile_{Guid.NewGuid():N}.story");
            // Adapts the client's download progress to an integer report by forwarding
            // TotalProgress.
            IProgress<IDownloadProgress> progressAdapter = new Progress<IDownloadProgress>(downloadProgress =>
            {
                progress?.Report(downloadProgress.TotalProgress);
            });
            // The stream is disposed before the path is returned, so the file is closed when the
            // caller opens it.
            using(FileStream fileStream = File.Create(tempFilePath))
            {
                await teamSlidesGlobalFilesClient.DownloadAsync(fileId, fileStream, progressAdapter, cancellationToken).ConfigureAwait(false);
            }
            return tempFilePath;
        }

        /// <summary>
        /// Returns a local thumbnail path for a template or slide ID, downloading the thumbnail
        /// first if needed; an empty string means it is unknown or could not be downloaded.
        /// </summary>
        public async Task<string> RenderAsync(string itemId)
        {
            // An already-downloaded thumbnail is returned at once, with no download attempt.
            var file = LoadThumbnailFilePath(itemId);
            if(!string.IsNullOrEmpty(file))
            {
                return file;
            }

            ITeamTemplate matchingTemplate = FindTemplate(itemId);
            IDownloadableAsset asset;
            if(matchingTemplate != null)
            {
                asset = teamTemplatesAssetFactory.CreateThumbnail(matchingTemplate);
            }
            else
            {
                // When the ID is not a template, the first template in the snapshot that contains
                // a slide with that ID is used.
                matchingTemplate = latestTeamTemplates.FirstOrDefault(
                    candidate => candidate.Slides.Any(
                        slide => string.Equals(
                            slide.Id,
                            itemId,
                            StringComparison.Ordinal)));
                ITeamSlide matchingSlide = matchingTemplate?.Slides.FirstOrDefault(
                    candidate => string.Equals(
                        candidate.Id,
                        itemId,
                        StringComparison.Ordinal));
                if(matchingSlide == null)
                {
                    return string.Empty;
                }
                asset = teamTemplatesAssetFactory.CreateSlideThumbnail(matchingTemplate, matchingSlide);
            }

            // The download cannot be cancelled by the caller, and a false result yields an empty
            // string.
            if(!await thumbnailDownloader.EnsureDownloadedAsync(asset, CancellationToken.None).ConfigureAwait(false))
            {
                return string.Empty;
            }

            // The path is looked up again after the download rather than derived from the asset,
            // so it comes from the same code as the cached case.
            return LoadThumbnailFilePath(itemId);
        }

        #endregion

        /// <summary>
        /// The store update is requested only after the server call completes; if func throws, no
        /// update is started and the exception reaches the caller.
        /// </summary>
        async Task<string> ModifyTemplateAsync(Func<Task<string>> func)
        {
            string result = await func().ConfigureAwait(false);
            teamTemplatesPersistence.UpdateAsync();
            return result;
        }

        async Task<string> ModifyFolderAsync(Func<Task<string>> func)
        {
            string result = await func().ConfigureAwait(false);
            teamFoldersPersistence.UpdateAsync();
            return result;
        }

        /// <summary>
        /// Template IDs are tried first, then slide IDs across all templates in the snapshot.
        /// SingleOrDefault throws if two slides share the ID.
        /// </summary>
        string LoadThumbnailFilePath(string itemId)
        {
            //try and find the template first
            ITeamTemplate teamTemplate = FindTemplate(itemId);
            if(teamTemplate != null)
            {
                IAsset package = teamTemplatesAssetFactory.LoadThumbnail(teamTemplate);
                return package != null ? Path.Combine(persistence.GetFullPath(package.Path).ToArray()) : string.Empty;
            }

            //now try and find in the slides
            ITeamSlide slide = latestTeamTemplates.SelectMany(candidate => candidate.Slides).SingleOrDefault(candidate => string.Equals(itemId, candidate.Id, StringComparison.Ordinal));
            if(slide != null)
            {
                IAsset package = teamTemplatesAssetFactory.LoadThumbnail(slide);
                return package != null ? Path.Combine(persistence.GetFullPath(package.Path).ToArray()) : string.Empty;
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Example: template version "7" and folder version "3" give "7:3"; a client that sends
        /// "7:3" gets a version-only manifest, and any other value, including null, gets the full
        /// lists.
        /// </summary>
        static ITeamSlidesManifest ConstructTeamSlidesManifest(
            string clientCombinedVersion,
            IVersionedEnumerable<ITeamTemplate> latestTeamTemplates,
            IVersionedEnumerable<ITeamFolder> latestTeamFolders)
        {
            string serverCombinedVersion = CreateCombinedVersion(
                latestTeamTemplates.Version,
                latestTeamFolders.Version);
            return !string.Equals(clientCombinedVersion, serverCombinedVersion, StringComparison.Ordinal) ?
                new TeamSlidesManifest(
                    serverCombinedVersion,
                    latestTeamFolders.Values,
                    latestTeamTemplates.Values) :
                new TeamSlidesManifest(serverCombinedVersion);
        }

        /// <summary>
        /// The two versions are joined with a colon, so a change in either store changes the
        /// combined string.
        /// </summary>
        static string CreateCombinedVersion(
            string teamTemplatesVersion,
            string teamFoldersVersion) => $"{teamTemplatesVersion}:{teamFoldersVersion}";

        /// <summary>
        /// SingleOrDefault returns null when no template matches and throws when two templates
        /// share the ID; the comparison is ordinal, so it is case-sensitive.
        /// </summary>
        ITeamTemplate FindTemplate(string templateId) =>
            latestTeamTemplates.SingleOrDefault(candidate => string.Equals(templateId, candidate.Id, StringComparison.Ordinal));

        /// <summary>
        /// All outgoing bodies and the manifest go through the same serializer instance.
        /// </summary>
        ObjectContentJson SerializeObject<T>(T obj) => new ObjectContentJson(serializer.Serialize(obj));

        /// <summary>
        /// Produces a prefix such as "TeamSlides.DownloadTemplateAsync" for log messages.
        /// </summary>
        string GetLogIdentifier(string methodName) => $"{nameof(TeamSlides)}.{methodName}";
    }
}
