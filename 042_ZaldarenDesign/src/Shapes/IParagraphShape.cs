/*
 * Declares one paragraph of a text box as a timed collection item, with its text, formatted text,
 * character range, start time, duration and list number. Each paragraph refers back to its text
 * box and its Paragraphs collection, and reports actual start and end times either overall or for
 * a given language.
 */
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
namespace Zaldaren.Design.Shapes;

public interface IParagraphShape : ITimeCollectionItem, IParagraphShapeItem
{
    string Text { get; set; }
    string FormattedText { get; set; }
    bool CanPublish { get; }
    int Start { get; set; }
    int End { get; set; }
    int StartTime { get; set; }
    int Duration { get; set; }
    int ListItemNumber { get; set; }

    ITextBoxBase TextBox { get; }
    IParagraphs Paragraphs { get; set; }
    void AddRectangle(RectangleF r);
    void Reset();
    int GetActualStartTime();
    int GetActualEndTime();

    int GetActualStartTimeForLanguage(ILanguage language);
    int GetActualEndTimeForLanguage(ILanguage language);
    /// <summary>
    /// Returns the start, end, entrance and exit values together through out parameters, with the
    /// bool result alongside them.
    /// </summary>
    bool CalculateTimings(IParagraphs paragraphs, out int startTime, out int endTime, out int entranceDuration,
                          out int exitDuration);
}
