/*
 * Exposes whether an animation is an entrance or an exit.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IAnimation
    {
        AnimationType AnimationType { get; }
    }
}
