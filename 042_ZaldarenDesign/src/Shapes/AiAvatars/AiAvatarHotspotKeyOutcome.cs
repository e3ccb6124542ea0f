/*
 * Result of a key press on a hotspot: not applicable, handled, or focus released.
 */
namespace Zaldaren.Design.Shapes.AiAvatars;

internal enum AiAvatarHotspotKeyOutcome
{
    NotApplicable = 0,
    Handled = 1,
    FocusReleased = 2
}
