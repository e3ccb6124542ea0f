using System;
using Zaldaren.Design.TabOrder;

namespace Zaldaren.Design.UI;

/// <summary>
/// Delivers the net value of an shape selected through and <see cref="TabOrderShapePickerButton"/>.
/// </summary>
public class TabOrderShapeSelectedArgs : EventArgs
{
    /// <summary>
    /// The selected shapes.
    /// </summary>
    public TabOrderShape[] Shapes { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TabOrderShapeSelectedArgs"/>
    /// </summary>
    public TabOrderShapeSelectedArgs(TabOrderShape[] shapes)
    {
        // The array is stored as given, without a copy.
        this.Shapes = shapes;
    }
}
