/*
 * Power-of-two directions that can be combined, so left | top gives 5.
 */
namespace Zaldaren.Bridgewater.Player.Actions
{
    public enum eTransDirection
    {
        none = 0,
        left = 1,
        right = 2,
        top = 4,
        bottom = 8
    }
}
