/*
 * Treats an illustrated character as legacy when its expression tag doesn't parse as an
 * IllustratedCharacterExpression name.
 */
using ElbeLia.Import.Common.Characters;
using ElbeLia.Import.PowerPoint.Shapes;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.PowerPoint.Characters;

internal sealed class LegacyChecker : ILegacyChecker
{
    public bool IsLegacyIllustrated { get; }

    public LegacyChecker(Shapelike shapelike)
    {
        string expression = shapelike.Tags.String("ZALDAREN_CHARACTER_EXPRESSION");
        IsLegacyIllustrated = !IllustratedCharacterExpression.TryParse(expression, out IllustratedCharacterExpression _);
    }
}
