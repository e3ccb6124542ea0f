using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// The emphasis effects of one shape's animations, in the order they play.
    /// </summary>
    public interface IEmphasisAnimationCollection : IThreadSafeList<IShapeEmphasisAnimation>
    {
    }
}
