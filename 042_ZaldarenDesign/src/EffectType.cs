/*
 * Two-member enum separating fill effects from line effects.
 */
namespace Zaldaren.Design;

public enum EffectType
{
        Fill,
        Line
    }
