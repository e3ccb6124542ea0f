/*
 * Creates staging projects, looks them up or applies them by Guid, and discards them; lookup
 * follows the try pattern.
 */
using Zaldaren.Design;
using System;

namespace ElbeLia.AI.Chat;

public interface IContentStagingService
{
    Zaldaren.Design.IProject CreateStagingProject();
    bool TryGetStagingProject(Guid stagingId, out Zaldaren.Design.IProject project);
    bool ApplyStagingProject(Guid stagingId);
    void DiscardStagingProject(Guid stagingId);
}
