/*
 * Describes one action in a recording. It has current start, end and background frames, plus
 * original values for each, and can report its child containers. Commit applies the action through
 * a flashback editor.
 */
using Zaldaren.Threading;
using System.Collections.Generic;

namespace Zaldaren.Capture.Recording;

public interface IActionContainer
{
    string Name { get; }
    int Index { get; set; }
    IRecordingBase Recording { get; }
    List<IActionContainer> GetActionContainers();
    int ActionStartFrame { get; set; }
    int ActionEndFrame { get; set; }
    /// <summary>
    /// The original frame values have only getters, unlike the settable current action frames.
    /// </summary>
    int OriginalActionStartFrame { get; }
    int OriginalActionEndFrame { get; }
    int BackgroundImageFrame { get; }
    int OriginalBackgroundImageFrame { get; }
    void Commit(IFlashbackEditor editor, IActionData actionData, IProgress progress, int progressBeforeStep, float stepScale);
    bool RequiresUpdate(IActionData actionData);
    bool ShowAnimation { get; set; }
}
