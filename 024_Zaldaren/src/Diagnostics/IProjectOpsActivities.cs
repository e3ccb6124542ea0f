/*
 * Creates activity scopes for creating, opening and saving a project to file.
 */
namespace Zaldaren.Diagnostics;

public interface IProjectOpsActivities
{
    IActivity NewProject();
    IActivity OpenProject();
    IActivity SaveProjectToFile();
}
