/*
 * Manages team slide folders and templates. It covers version-based synchronization; folder
 * create, rename and delete; template create from JSON, move, rename, archive and delete; download
 * checks, downloads and file paths; package upload; rendering by item id; and listing and
 * downloading global files. Every method returns void and takes a typed completion source, unlike
 * ITeamMedia, whose updates use a non-generic one.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ITeamSlides
    {
        void SynchronizeAsync(
            string currentVersion,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void CreateFolderAsync(
            string folderName,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void RenameFolderAsync(
            string folderId,
            string newFolderName,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// Even deletes return a string through the completion source, as does every folder and
        /// template change here.
        /// </summary>
        void DeleteFolderAsync(
            string folderId,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void CreateTemplateAsync(
            string templateJson,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void MoveTemplateAsync(
            string templateId,
            string folderId,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void RenameTemplateAsync(
            string templateId,
            string newTemplateName,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void ArchiveTemplateAsync(
            string templateId,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void DeleteTemplateAsync(
            string templateId,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// IsTemplateDownloadedAsync, DownloadTemplateAsync and GetTemplateFilePathAsync each
        /// address a template by its id string. Of the three, only the download takes progress and
        /// a cancellation token.
        /// </summary>
        void IsTemplateDownloadedAsync(
            string templateId,
            MarshalableCompletionSource<bool> marshalableCompletionSource);

        void DownloadTemplateAsync(
            string templateId,
            IProgress<int> progress,
            MarshalableCancellationToken cancellationToken,
            MarshalableCompletionSource<bool> marshalableCompletionSource);

        void GetTemplateFilePathAsync(
            string templateId,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// Uploads a file by path and returns a string. Like the two download methods, it reports
        /// int progress and can be cancelled.
        /// </summary>
        void UploadPackageAsync(
            string filePath,
            IProgress<int> progress,
            MarshalableCancellationToken cancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void RenderAsync(
            string itemId,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        /// <summary>
        /// Returns a typed GlobalFilesResponse, while DownloadGlobalFileAsync takes a single file
        /// id and returns a string.
        /// </summary>
        void GetGlobalFilesAsync(
            MarshalableCancellationToken cancellationToken, 
            MarshalableCompletionSource<GlobalFilesResponse> marshalableCompletionSource);

        void DownloadGlobalFileAsync(
            string fileId, 
            IProgress<int> progress, 
            MarshalableCancellationToken cancellationToken, 
            MarshalableCompletionSource<string> marshalableCompletionSource);
    }
}
