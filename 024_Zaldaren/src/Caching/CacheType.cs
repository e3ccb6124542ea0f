/*
 * Kinds of cached content: one content library, seven manifests and four asset groups.
 */
namespace Zaldaren.Caching
{
    public enum CacheType
    {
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
