namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    /// <summary>
    /// Whether the team slides browser lists whole projects or single slides (Slides in the view).
    /// </summary>
    public enum DisplayMode
    {
        Project,
        Slide,

        Slides = Slide
    }
}
