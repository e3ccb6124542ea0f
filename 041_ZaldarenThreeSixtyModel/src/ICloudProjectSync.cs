/*
 * Keeps local project files in step with cloud projects. Saving takes two calls: StageSaveAsync
 * takes the file path, a temporary package path, a title and a summary, reports long progress and
 * yields a stage ticket, and CommitSaveAsync later takes the file path and an optional stage Guid.
 * Projects are created by title and opened by id with int progress, while closing, preserved
 * copies and local-copy release all go by file path. Notices arrive through NoticeRaised or
 * GetPendingNoticesAsync and are acknowledged by project id and notice Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.CloudManager;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICloudProjectSync
    {
        event EventHandler<EventArgs<CloudProjectNotice>> NoticeRaised;

        Task<CloudProjectCreateResult> CreateProjectAsync(string title, CancellationToken cancellationToken);

        Task<CloudProjectStageTicket> StageSaveAsync(string filePath, string tempPackagePath, string title, CloudProjectSummary summary,
            IProgress<long> progress, CancellationToken cancellationToken);

        Task CommitSaveAsync(string filePath, Guid? stageId);

        Task ProjectClosedAsync(string filePath);

        Task<CloudProjectOpenResult> OpenProjectAsync(string projectId, IProgress<int> progress, CancellationToken cancellationToken);

        Task AcknowledgePreservedCopyAsync(string filePath, string preservedCopyPath);

        Task<CloudProjectLocalCopyRelease> ReleaseLocalCopyAsync(string filePath, bool isOnlyCopyConfirmed,
            CancellationToken cancellationToken);

        Task<IReadOnlyList<CloudProjectNotice>> GetPendingNoticesAsync();

        Task<bool> AcknowledgeNoticeAsync(string projectId, Guid noticeId);
    }
}
