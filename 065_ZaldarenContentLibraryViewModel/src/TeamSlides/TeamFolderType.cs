namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public enum TeamFolderType
    {
        AllProjects,
        UserCreated,
        DeletedProjects,
        /// <summary>
        /// An entry that stands for a search that found no folder; it names no folder of its own.
        /// </summary>
        NoResults
    }
}
