namespace ElbeLia.TeamSlides;

using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

/// <summary>
/// Represents the result of creating a new team slide.
/// </summary>
internal sealed class CreateNewTeamSlidesResult : IAddTeamSlidesResult
{
    /// <summary>
    /// Holds the name and the optional target folder for publishing as a new team project; a null
    /// folder means no folder.
    /// </summary>
    public string ProjectName { get; private set; }

    public ITeamFolder? Folder { get; private set; }

    public CreateNewTeamSlidesResult(string projectName, ITeamFolder? folder)
    {
        this.ProjectName = projectName;

        this.Folder = folder;
    }
}
