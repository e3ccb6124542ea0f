/*
 * Tab layout direction; Vertical is 0 and so the default.
 */
namespace Zaldaren.Bridgewater
{
    public enum TabDirection
    {
        Vertical = 0,
        Horizontal = 1
    }
}
