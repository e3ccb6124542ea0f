/*
 * Action data tied to a file name, with start, end and background frames, each settable beside a
 * read-only original.
 */
namespace Zaldaren.Capture.Recording;

public interface IActionData
{
    string Filename { get; }
    int OriginalActionStartFrame { get; }
    int OriginalActionEndFrame { get; }
    int ActionStartFrame { get; set; }
    int ActionEndFrame { get; set; }
    int OriginalBackgroundFrame { get; }
    int BackgroundFrame { get; set; }
    bool ShowAnimation { get; set; }
}
