namespace Zaldaren.Progress;

/// <summary>
/// Allows client code to provide progress information.
/// </summary>
/// <typeparam name="T">An enum that is used as a key to a given collection of <see cref="IProgressSection"/>.</typeparam>
public interface IProgressProvider<in T>
{
    /// <summary>
    /// Gets a section by ID. Useful for manual control of progress section state.
    /// </summary>
    /// <param name="sectionId">The ID of the section to retrieve.</param>
    /// <returns>The section found with the given ID.</returns>
    IProgressSection GetSection(T sectionId);

    /// <summary>
    /// Updates progress for the given progress section.
    /// </summary>
    /// <param name="progressSectionId">The ID of the section to update</param>
    /// <param name="current">The new current value of the section</param>
    /// <param name="max">If not null, updates the max of the section before updating the current</param>
    void UpdateProgress(T progressSectionId, int current, int? max = null);

    /// <summary>
    /// Steps progress for a given progress section.
    /// </summary>
    /// <param name="progressSectionId">The ID of the section to step.</param>
    /// <param name="step">The amount to step the current value of the given section. Defaults to 1.</param>
    void StepProgress(T progressSectionId, int step = 1);

    /// <summary>
    /// Sets all section's current value to its max value.
    /// </summary>
    void SetAllComplete();

    /// <summary>
    /// Sets a given section's current value to the section's max.
    /// </summary>
    /// <param name="progressSectionId">The ID of the section to run the operation on.</param>
    void SetSectionComplete(T progressSectionId);

    /// <summary>
    /// Sets the new description.
    /// </summary>
    /// <param name="text">The new description</param>
    void SetDescription(string text);

    /// <summary>
    /// Ignores updates to progress and/or description until Resume is called.
    /// </summary>
    /// <param name="progressPercentChanges">If true, the client will not receive update to progress percent.</param>
    /// <param name="descriptionChanges">If true, the client will not receive update to description.</param>
    void Suspend(bool progressPercentChanges = true, bool descriptionChanges = true);

    /// <summary>
    /// Resumes notifications to progress and description.
    /// </summary>
    void Resume();
}
