/*
 * Modes the permissions editor opens in: sharing, editing or viewing.
 */
namespace ElbeLia.TeamMedia
{
    public enum PermissionsEditorMode
    {
        Sharing,
        Editing,
        Viewing,
    }
}
