/*
 * Read-only strings for one displayed log entry; each may be null.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface ILogMessageViewModel
    {
        string? Message { get; }
        string? Timestamp { get; }
        string? Title { get; }
        string? Uri { get; }
    }
}
