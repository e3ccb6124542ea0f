/*
 * Six keys with implicit values 0 to 5, assigned in the order shown.
 */
namespace Zaldaren.Ioc;

public enum AssetFactoryKeys
{
    Foreground,

    Background,

    Consolidated,

    Network,

    LocalAppData,

    LocalAppDataConsolidated
}
