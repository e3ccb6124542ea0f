/*
 * Scope of a project save: whole project, selected slides or selected scene.
 */
namespace ElbeLia;

public enum ProjectSaveType
{
    EntireProject,
    SelectedSlides,
    SelectedScene
}
