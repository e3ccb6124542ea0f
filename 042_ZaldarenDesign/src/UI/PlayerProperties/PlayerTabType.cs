/*
 * Enumerates the seven player property tabs, numbered 0 to 6 in declaration order.
 */
namespace Zaldaren.Design.UI.PlayerProperties
{
    public enum PlayerTabType
    {
        Features,
        Menu,
        Resources,
        Glossary,
        ColorsAndEffects,
        TextLabels,
        Other
    }
}
