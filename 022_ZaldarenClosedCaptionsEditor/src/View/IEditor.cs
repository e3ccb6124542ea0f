/*
 * Presents the editor's state to commands: playback, timeline, languages and the list of caption
 * packages, plus operations to load, insert and delete captions. SaveAndCloseCommand.Save reads
 * Packages to decide what to write and passes MediaPlayback.Duration as each written file's media
 * duration.
 */
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor.View;

public interface IEditor
{
    bool IsPlaying { get; }
    ILanguage PrimaryLanguage { get; set; }
    ILanguage DisplayLanguage { get; set; }
    bool CanAddNewCaption { get; }
    bool IsCaptionUnderPlayhead { get; }

    ITimelineData TimelineData { get; }
    IMediaPlayback MediaPlayback { get; }
    string CurrentMediaFilePath { get; }
    List<ClosedCaptionsPackage> Packages { get; }
    ClosedCaptionsPackage? DisplayPackage { get; }

    ClosedCaptionsPackage GetPackageForLanguage(ILanguage language);
    void LoadCaptionsFile(string captionsFilePath, LoadCaptionsState state);
    Caption InsertCaption(TimeSpan? duration = null, TimeSpan? startTime = null);
    void DeleteSelectedCaption();
}
