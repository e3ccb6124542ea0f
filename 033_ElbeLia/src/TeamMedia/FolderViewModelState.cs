/*
 * States a folder view can show, with separate cases for empty shared, deleted and plain folders.
 */
namespace ElbeLia.TeamMedia
{
    public enum FolderViewModelState
    {
        EmptySharedRoot,
        EmptyDeletedRoot,
        EmptyFolder,
        HasContents,
        JustMedia
    }
}
