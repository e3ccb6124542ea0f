/*
 * Shows a scene, slide or shape; the timeline tab gets focus by default.
 */
namespace Zaldaren.Design
{
    public interface IProjectNavigator
    {
        void ShowScene(IScene scene);

        void ShowSlide(ISlideBase slide, bool focusTimelineTab = true, bool projectView = false);

        void ShowShape(IShape shape, bool focusTimelineTab = true);
    }
}
