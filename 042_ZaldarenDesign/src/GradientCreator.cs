/*
 * Creates a fill-effect gradient whose appearance is passed as null.
 */
using Zaldaren.Drawing.Text;

namespace Zaldaren.Design;

public static class GradientCreator
{
    public static IGradient CreateFill()
    {
        // The cast types the null so it binds to an IAppearance parameter.
        return new Gradient((IAppearance)null, EffectType.Fill);
    }
}
