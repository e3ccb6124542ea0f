/*
 * Six client keys numbered 0 to 5. Default is 0 and is also default(ClientKeys).
 */
namespace Zaldaren.Ioc;

public enum ClientKeys
{
    Default,

    Upload,

    Authenticated,

    Main,

    NoResponseTimeout,

    OidcAuthenticatedClient
}
