namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public enum TeamFolderType
    {
        AllProjects,
        UserCreated,
        DeletedProjects
    }
}
