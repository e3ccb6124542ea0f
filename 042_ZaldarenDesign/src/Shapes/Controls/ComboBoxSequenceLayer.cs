/*
 * Gives combo-box sequence shapes resize handles that follow their editable state: all four sides
 * when editable, only left and right otherwise.
 */
namespace Zaldaren.Design.Shapes.Controls;

using Zaldaren.Drawing.Imaging;

public sealed class ComboBoxSequenceLayer : ComboBoxLayer
    {
        public ComboBoxSequenceLayer(Layers layers, IShape shape)
            : base(layers, shape)
        { }

        public override Handles SizeHandles
        {
            get => ((IComboBoxSequenceShape)this.Shape).Editable
                ? Handles.SideT | Handles.SideB | Handles.SideL | Handles.SideR
                : Handles.SideL | Handles.SideR;
            set => base.SizeHandles = value;
        }
    }
