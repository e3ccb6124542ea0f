/*
 * Saves the project to a file path using the given save type.
 */
using Zaldaren.Model;

namespace ElbeLia.TeamSlides;

internal interface ITeamSlidesProjectSaver
{
    void Save(string filePath, ProjectSaveType saveType);
}
