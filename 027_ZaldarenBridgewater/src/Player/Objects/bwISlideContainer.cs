/*
 * Adds slides and finds a slide by its string id.
 */
namespace Zaldaren.Bridgewater.Player.Objects
{
    public interface bwISlideContainer
    {
        void AddSlide(bwSlide slSlide);
        bwSlide FindSlide(string strId);
    }
}
