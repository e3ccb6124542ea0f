using Zaldaren.Enums;
using Zaldaren.Model.Text;

namespace Zaldaren.Design.Shapes;

public static class AutofitExtensions
{
    /// <summary>
    /// Maps the shape autofit setting to the text model's value; anything unknown becomes None.
    /// </summary>
    public static TextAutofit ToTextAutofit(this Autofit instance)
    {
        return instance switch
        {
            Autofit.ShrinkTextOnOverflow => TextAutofit.ShrinkTextOnOverflow,
            Autofit.ResizeShapeToFitText => TextAutofit.ResizeShapeToFitText,
            Autofit.None => TextAutofit.None,
            _ => TextAutofit.None
        };
    }

    /// <summary>
    /// True when the setting is the given default, Default for a setting that inherits.
    /// </summary>
    public static bool EqualIfDefault(this Autofit instance, Autofit defaultValue) => instance == defaultValue;
}
