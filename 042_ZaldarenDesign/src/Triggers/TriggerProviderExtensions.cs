/*
 * Resolves the slide for a trigger provider: the provider itself if it is a slide, a shape's Slide
 * if it is a shape, otherwise null.
 */
namespace Zaldaren.Design.Triggers
{
    public static class TriggerProviderExtensions
    {
        public static ISlideBase GetSlideBase(this ITriggerProvider provider)
        {
            if (provider == null)
            {
                return null;
            }

            // The slide check comes first, so a provider that is both ISlideBase and IShape
            // returns itself rather than its Slide.
            if (provider is ISlideBase slide)
            {
                return slide;
            }

            if (provider is IShape shape)
            {
                return shape.Slide;
            }

            return null;
        }
    }
}
