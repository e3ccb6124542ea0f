/*
 * Product status text, possibly null, with error and paused-updates flags.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IProductStatusLabel
    {
        string? Text { get; }
        bool IsError { get; }
        bool AreUpdatesPaused { get; }
    }
}
