/*
 * Empty abstract leaf-element base from which ComplementModel, GammaModel, GrayModel and
 * InverseModel derive.
 */
namespace Zaldaren.DataModel.Drawing
{
    public abstract class ThemeColorElementModel : ModelLeafElement
    {
    }
}
