/*
 * Levels an asset library scope can have; Unknown is the default.
 */
namespace ElbeLia.AssetLibrary.Scope
{
    internal enum AssetLibraryScopeType
    {
        Unknown,

        Project,

        Scene,

        Slide,

        QuestionBank
    }
}
