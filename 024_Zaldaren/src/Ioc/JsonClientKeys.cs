/*
 * Ten keys with implicit values 0 to 9. Inserting a member shifts the value of every later member.
 */
namespace Zaldaren.Ioc;

public enum JsonClientKeys
{
    Characters,

    Templates,

    ReviewItems,

    Products,

    VersionStatus,

    ContentLibraryCharacters,

    ContentLibraryTemplates,

    ProductsWithFallback,

    Maintenance,

    LocalDatabase
}
