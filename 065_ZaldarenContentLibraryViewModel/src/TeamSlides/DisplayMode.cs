/*
 * Lists the two team slides display modes: by project or by slide.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public enum DisplayMode
    {
        Project,
        Slide
    }
}
