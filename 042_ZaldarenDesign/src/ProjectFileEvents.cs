namespace Zaldaren.Design
{
    /// <summary>
    /// The slide notifications of a project file for a slide insertion: its events are held while
    /// the slides are made and the slide added event is raised once they stand.
    /// </summary>
    public sealed class ProjectFileEvents : IProjectFileEvents
    {
        private readonly ProjectFile projectFile;

        public ProjectFileEvents(ProjectFile projectFile)
        {
            this.projectFile = projectFile;
        }

        public void Suspend() => projectFile?.SuspendEvents();

        public void Resume() => projectFile?.ResumeEvents();

        public void NotifySlideAdded(ISlide slide) => projectFile?.OnSlideAdded(slide);
    }
}
