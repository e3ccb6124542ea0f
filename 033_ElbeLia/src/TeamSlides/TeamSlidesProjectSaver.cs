using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Model;

namespace ElbeLia.TeamSlides;

/// <summary>
/// Saves the open project for a team slides package. The whole project goes into the file for
/// every save type: the slides a package shares are named by its metadata (the included slides),
/// and importing a team project takes only those (TeamSlidesImporter.ShouldImport).
/// </summary>
internal sealed class TeamSlidesProjectSaver : ITeamSlidesProjectSaver
{
    private readonly IProjectSaveOperation projectSaveOperation;

    public TeamSlidesProjectSaver(IProjectSaveOperation projectSaveOperation)
    {
        this.projectSaveOperation = projectSaveOperation;
    }

    public void Save(string filePath, ProjectSaveType saveType)
    {
        Loggers.TeamSlides.LogInformation("Saving the project ({SaveType}) to {FilePath}", saveType, filePath);
        projectSaveOperation.Save(filePath);
    }
}
