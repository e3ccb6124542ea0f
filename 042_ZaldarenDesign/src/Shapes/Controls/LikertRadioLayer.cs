using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class LikertRadioLayer : RadioButtonShapeLayer
{
    #region ·  Constructors  ·

    public LikertRadioLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    #endregion
    
    #region ·  Properties  ·

    public override Handles SizeHandles
    {
        // Whatever is assigned, only the centre handle is offered, so scale radios cannot be resized through
        // the other handles.
        get => Handles.Center;
        set => base.SizeHandles = value;
    }

    #endregion
}
