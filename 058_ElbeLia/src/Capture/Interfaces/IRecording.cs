/*
 * Contract for a screen recording within a story: asset links, name numbering, cursor lookup by
 * frame, slide generation for view, try, test and video modes, and fitting the recording into a
 * target area. Slide creation methods take an IProgress for reporting, while the Progress event
 * carries cancellable progress notifications.
 */
using Zaldaren.Capture.Recording;
using Zaldaren.Collections;
using Zaldaren.Design;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Recording;
using Zaldaren.Threading;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace ElbeLia.Capture.Interfaces;

public interface IRecording : IRecordingBase
{
    int NameId { get; set; }

    IAsset Asset { get; }
    IStory Story { get; set; }

    IProjectCursors Cursors { get; }

    Guid AssetGuid { get; }

    bool UsedByProject { get; }

    int GetNextNameId();

    Rectangle GetRecordingRectangle(IAction action);

    /// <summary>
    /// The cursor position for the given frame comes back through the two out parameters rather
    /// than a return value.
    /// </summary>
    void GetCursorPosition(int frame, out int x, out int y);

    /// <summary>
    ///     Returns the absolute left/top positions from the source movie.
    /// </summary>
    RecordingCursorInfo ExtractCursorFromMovie(IFlashbackEditor editor, int frame,
        IAction? action = null);

    void CreateViewSlides(IProgress progress, IRecording recording,
        IScene scene);

    void CreateTrySlides(IProgress progress, IRecording recording, IScene scene);
    void CreateTestSlides(IProgress progress, IRecording recording, IScene scene);

    /// <summary>
    /// Only video slide creation takes showMouse; the view, try and test methods have no such
    /// parameter.
    /// </summary>
    void CreateVideoSlides(IProgress progress, IRecording recording,
        IScene scene, bool showMouse);

    void Create(IStory story, ScreenRecorder screenRecorder, string name);

    Rectangle CalcRecordingLocationToFitArea(Size targetAreaSize);

    event ProgressCancelEventHandler Progress;

    List<Guid> GetAssetGuids();
}
