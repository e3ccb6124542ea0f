/*
 * Two connectivity checking modes: Disabled is 0 and Normal is 1.
 */
namespace Zaldaren.Player;

public enum InternetConnectivityCheckingMode
{
    Disabled,
    Normal
}
