/*
 * Gradient kinds numbered from 1, so a default 0 matches no member.
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    public enum eGradientType : int
    {
        linear = 0x1, 
        radial = 0x2,
    }
}
