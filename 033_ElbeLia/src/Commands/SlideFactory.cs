/*
 * Turns an imported recording into slides of the kind that the recording mode asks for, passing
 * along the progress reporter and the import context's scene.
 */
using Zaldaren.Enums;
using Zaldaren.Threading;

using ElbeLia.Capture.Import;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Design;

namespace ElbeLia.Commands
{
    public static class SlideFactory
    {
         public static void CreateSlides(RecordingMode recordingMode, IRecording recording, RecordingImportContext context, IProgress progress)
        {
            // A mode without a case creates no slides, but the cursor sync below still runs. That
            // sync requires a current project.
            switch (recordingMode)
            {
                case RecordingMode.View:
                    recording.CreateViewSlides(progress, recording, context.Scene); 
                    break;
                case RecordingMode.Test:
                    recording.CreateTestSlides(progress, recording, context.Scene); 
                    break;
                case RecordingMode.Try:
                    recording.CreateTrySlides(progress, recording, context.Scene); 
                    break;
                case RecordingMode.Video:
                    // Only the video mode also passes whether the mouse is shown in the export, a
                    // value taken from the context.
                    recording.CreateVideoSlides(progress, recording, context.Scene, context.ShowMouseInVideoExport);
                    break;
            }

            // Make sure the project cursors are loaded after we import from an article!
            StoryFile.CurrentProject!.CursorContext.SyncToProjectCursors();
        }
    }
}
