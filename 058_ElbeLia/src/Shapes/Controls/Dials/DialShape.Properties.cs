/*
 * Hands out the dial's current renderer through the IDialShape interface as an IDialShapeRenderer,
 * or null when the renderer is some other type.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls.Dials
{
    /// <summary>
    /// Provides properties for the shape.
    /// </summary>
    public partial class DialShape
    {
        IDialShapeRenderer IDialShape.DialShapeRenderer
        {
            get
            {
                return this.Renderer as IDialShapeRenderer;
            }
        }
    }
}
