/*
 * What a selection holds: nothing, or one or several folders or media.
 */
namespace ElbeLia.TeamMedia
{
    public enum SelectionStates
    {
        Nothing,
        SingleFolder,
        MultipleFolders,
        SingleMedium,
        MultipleMedia
    }
}
