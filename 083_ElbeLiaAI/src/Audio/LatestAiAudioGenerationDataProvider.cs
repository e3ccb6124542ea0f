/*
 * Returns generation data of the requested type from the newest project asset that is still in use
 * or kept visible.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.UI;

namespace ElbeLia.AI.Audio;

/// <summary>
/// Resolves the most recent AI generation metadata currently in the project.
/// </summary>
internal sealed class LatestAiAudioGenerationDataProvider
{
    private readonly IStorylineContext storylineContext;

    public LatestAiAudioGenerationDataProvider(IStorylineContext storylineContext)
    {
        this.storylineContext = storylineContext;
    }

    public T? GetLatest<T>() where T : class, IAiAudioGenerationData
    {
        // An asset qualifies if it has consumers, or if it is imported and not hidden when unused.
        // Ties on DateAdded keep source order, so the later one wins. A missing project, missing
        // assets or no match gives null.
        var asset = storylineContext.Project?.Assets?
            .Where(a => a.GenerationData is T && (a.Consumers.Count > 0 || a.IsImported && !a.IsHiddenIfNotUsed))
            .OrderBy(a => a.DateAdded)
            .LastOrDefault();

        return asset?.GenerationData as T;
    }
}
