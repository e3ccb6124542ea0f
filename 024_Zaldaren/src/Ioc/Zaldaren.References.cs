/*
 * Five location keys with implicit values 0 to 4 in declaration order.
 */
namespace Zaldaren.Ioc;

public enum LocationKeys
{
    LocalAppData,

    Temp,

    SignIn,

    Persistent,

    Temporary
}
