/*
 * Side panel exposing its slide list control, a settable story and window redocking.
 */
namespace ElbeLia;

public interface ISlideListSidePanel
{
    ISlideListControl SlideListControl { get; }

    IStory Story { get; set; }

    void RedockAllWindows();
}
