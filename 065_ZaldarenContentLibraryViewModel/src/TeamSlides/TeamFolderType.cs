namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    /// <summary>
    /// The kinds of team folder the browser lists. The view also names a user's folder Regular or
    /// User and the deleted projects TrashFolder; NoResults is the entry that stands for no folder.
    /// </summary>
    public enum TeamFolderType
    {
        AllProjects,
        UserCreated,
        DeletedProjects,
        NoResults,

        Regular = UserCreated,
        User = UserCreated,
        TrashFolder = DeletedProjects
    }
}
