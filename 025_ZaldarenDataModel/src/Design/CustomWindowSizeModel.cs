/*
 * Size element written as custWndSz. The implicit conversion wraps a System.Drawing.Size in a new
 * instance, so a Size can be assigned wherever this model is expected.
 */
using System.Drawing;

namespace Zaldaren.DataModel.Design;

[Schema("custWndSz")]
public sealed class CustomWindowSizeModel : Zaldaren.DataModel.SimpleModels.SizeModel
{
    public CustomWindowSizeModel()
    {

    }

    public CustomWindowSizeModel(Size size) : base(size)
    {

    }

    public static implicit operator CustomWindowSizeModel(Size value)
    {
        return new CustomWindowSizeModel(value);
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<CustomWindowSizeModel>(deep);
    }
}
