namespace Zaldaren.Progress;

/// <summary>
/// A progress provider that reports nowhere: for work run without a progress bar. Its sections
/// are throw-away sections that count but are shown by nothing.
/// </summary>
public sealed class NullProgressProvider<T> : IProgressProvider<T>
{
    public IProgressSection GetSection(T sectionId) => new ProgressSection(0f, 100, 0);

    public void UpdateProgress(T progressSectionId, int current, int? max = null)
    {
    }

    public void StepProgress(T progressSectionId, int step = 1)
    {
    }

    public void SetAllComplete()
    {
    }

    public void SetSectionComplete(T progressSectionId)
    {
    }

    public void SetDescription(string text)
    {
    }

    public void Suspend(bool progressPercentChanges = true, bool descriptionChanges = true)
    {
    }

    public void Resume()
    {
    }
}
