/*
 * Breadth of the error list: project, scene or slide, with Project as the zero default.
 */
namespace Zaldaren.Design.ErrorList.ViewModel;

public enum ErrorListScope
{
    Project,
    Scene,
    Slide
}
