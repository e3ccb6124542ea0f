/*
 * Accessibility capability for objects that expose a settable accessibility type.
 */
namespace Zaldaren.Bridgewater.Player.Accessibility
{
    public interface bwIAccType : bwIAccessibility
    {
        eAccType AccType { get; set; }
    }
}
