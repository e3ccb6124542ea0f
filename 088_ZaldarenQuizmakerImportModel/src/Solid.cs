/*
 * Wraps a solid fill as an effect type plus a ThemeColor resolved against the owning slide.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// SolidModelBase
/// </summary>
[Serializable()]
public sealed class Solid : ImportBase
{
    public Solid(object solid, object slide)
    {
        EffectType = GetProperty<int>(solid, "EffectType");
        ThemeColor = new ThemeColor(GetProperty<object>(solid, "Color"), slide);
    }

    public int EffectType { get; private set; }

    public ThemeColor ThemeColor { get; private set; }

    /// <summary>
    /// Different effect types never match. With equal effect types, the result comes from
    /// ThemeColor.Matches, which compares resolved colors only.
    /// </summary>
    internal bool Matches(Solid solid1) => EffectType != solid1.EffectType ? false : ThemeColor.Matches(solid1.ThemeColor);

}
