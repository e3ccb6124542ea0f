/*
 * Exposes settable correct and incorrect review colors as strings.
 */
namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    public interface bwIHaveReviewColors
    {
        string ReviewCorrectColor { get; set; }
        string ReviewIncorrectColor { get; set; }
    }
}
