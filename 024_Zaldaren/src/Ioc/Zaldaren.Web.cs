/*
 * Five keys with implicit values 0 to 4 in declaration order.
 */
namespace Zaldaren.Ioc;

public enum DownloaderKeys
{
    Unauthenticated,

    Authenticated,

    Default,

    Main,

    OidcAuthenticatedClient
}
