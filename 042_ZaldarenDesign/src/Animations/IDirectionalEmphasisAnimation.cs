/*
 * Declares an emphasis animation that carries a settable EmphasisDirection.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IDirectionalEmphasisAnimation
    {
        EmphasisDirection Direction { get; set; }
    }
}
