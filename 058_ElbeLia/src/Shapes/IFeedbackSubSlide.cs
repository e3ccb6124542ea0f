using Zaldaren.Design;

namespace ElbeLia.Shapes
{
    /// <summary>
    /// A feedback layer of a question slide; the storyboard tells feedback layers from the other
    /// layers by this type.
    /// </summary>
    public interface IFeedbackSubSlide : ISubSlide
    {
    }
}
