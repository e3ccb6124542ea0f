using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Shapes;

namespace ElbeLia.SubFrame
{
    /// <summary>
    /// Represents an interface for an action subframe shape in Zaldaren Storyline.
    /// </summary>
    public partial interface IActionSubFrameShape : IFlashbackVideoShape, IVideoShape
    {
    }
}
