using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.BackgroundJobs;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Translation;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Runs avatar generation jobs: follows each job at the AI service until it ends and puts the
/// outcome onto its avatar shapes.
/// </summary>
internal interface IAiAvatarGeneratorManager
{
    /// <summary>
    /// Follows every pending language of the open project's avatars.
    /// </summary>
    void ResumeAllInProgressAvatars();

    void ResumeAvatars(IEnumerable<IAiAvatarShape> avatarShapes);

    /// <summary>
    /// Puts the cached video of the selected attempt back on avatars whose attempt changed (undo/redo).
    /// </summary>
    void ReconcileSelectedAttempts();

    /// <summary>
    /// Follows the language's job of the avatar until it ends (the display language when none is given).
    /// </summary>
    Task ResumePolling(IAiAvatarShape avatarShape, ILanguage language = null, bool isRecentlyCreated = false);

    /// <summary>
    /// Runs a job whose work is done by <paramref name="run"/> instead of the AI service.
    /// </summary>
    Task RunDebugJobAsync(AiAvatarConfig config,
        Func<Guid, GeneratorData, CancellationToken, Task<(BackgroundJobStatus Status, AiAvatarFailureKind FailureKind)>> run,
        IAiAvatarShape existingAvatarShape, Video videoToReplace);
}
