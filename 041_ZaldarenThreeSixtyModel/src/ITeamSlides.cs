/*
 * Declares asynchronous team slide operations: version-based synchronization, folder and template
 * management, template download and upload, rendering, and access to global files. Almost every
 * call returns a string, and the interface leaves that string's format to the implementation. The
 * download and upload calls also report integer progress and can be cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITeamSlides
    {
        Task<string> SynchronizeAsync(string currentVersion);

        Task<string> CreateFolderAsync(string folderName);

        Task<string> RenameFolderAsync(string folderId, string newFolderName);

        Task<string> DeleteFolderAsync(string folderId);

        Task<string> CreateTemplateAsync(string templateJson);

        Task<string> MoveTemplateAsync(string templateId, string folderId);

        Task<string> RenameTemplateAsync(string templateId, string newTemplateName);

        Task<string> ArchiveTemplateAsync(string templateId);

        Task<string> DeleteTemplateAsync(string templateId);

        Task<bool> IsTemplateDownloadedAsync(string templateId);

        Task<bool> DownloadTemplateAsync(string templateId, IProgress<int> progress, CancellationToken cancellationToken);

        Task<string> GetTemplateFilePathAsync(string templateId);

        Task<string> UploadPackageAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken);

        Task<string> RenderAsync(string itemId);

        /// <summary>
        /// Unlike the other calls, returns a typed GlobalFilesResponse rather than a string.
        /// </summary>
        Task<GlobalFilesResponse> GetGlobalFilesAsync(CancellationToken cancellationToken);

        Task<string> DownloadGlobalFileAsync(string fileId, IProgress<int> progress, CancellationToken cancellationToken);
    }
}
