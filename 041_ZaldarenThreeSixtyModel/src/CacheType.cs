/*
 * Lists twelve cache kinds as an enum with implicit integer values.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum CacheType
    {
        /// <summary>
        /// Values are implicit, so ContentLibrary is 0, TeamTemplateAssets is 11, and inserting or
        /// reordering members renumbers every later one.
        /// </summary>
        ContentLibrary,
        CharactersManifest,
        TemplatesManifest,
        ReviewManifest,
        ProductsManifest,
        TeamFoldersManifest,
        TeamTemplatesManifest,
        NotificationManifest,
        CharacterAssets,
        TemplateAssets,
        ReviewAssets,
        TeamTemplateAssets
    }
}
