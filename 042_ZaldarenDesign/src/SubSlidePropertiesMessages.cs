/*
 * Messages for sub-slide property changes. Both implement one interface that exposes the changed
 * ISubSlideProperties, so a handler can take either one through that interface.
 */
namespace Zaldaren.Design;

public static class SubSlidePropertiesMessages
{
    public interface ISubSlidePropertiesMessage
    {
        ISubSlideProperties SubSlide { get; }
    }

    public sealed class PresentAsChanged(ISubSlideProperties subSlide) : ISubSlidePropertiesMessage
    {
        public ISubSlideProperties SubSlide { get; } = subSlide;
    }
    
    public sealed class LayerPropertiesChanged(ISubSlideProperties subSlide) : ISubSlidePropertiesMessage
    {
        public ISubSlideProperties SubSlide { get; } = subSlide;
    }
}
