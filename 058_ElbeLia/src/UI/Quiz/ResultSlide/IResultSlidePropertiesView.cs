/*
 * Abstracts a result slide properties view whose Show call returns a bool.
 */
namespace ElbeLia.UI.Quiz.ResultSlide
{
    public interface IResultSlidePropertiesView
    {
        bool Show();
    }
}
