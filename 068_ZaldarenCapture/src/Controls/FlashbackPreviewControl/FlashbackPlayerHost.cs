/*
 * Exports a screen recording either as an MP4 movie or as a PNG image of one frame. Each public
 * entry point first asks for a destination with a save dialog. When a path is chosen, it runs a
 * static export handler on a ProgressWorker and passes the inputs as a positional argument list
 * that the handler unpacks by index. The handler's result decides whether a success or a failure
 * message box is shown. Both handlers bracket their use of the editor between BeginUsingEditor and
 * EndUsingEditor, and they release the signal in a finally block so it is returned even when the
 * export throws.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Capture.Properties;
using Zaldaren.Capture.Recording;
using Zaldaren.Threading;

namespace Zaldaren.Capture.Controls.FlashbackPreviewControl
{
    using Resources = Zaldaren.Capture.Properties.Resources;

    public class FlashbackPlayerHost : UserControl
    {
        /// <summary>
        /// A startFrame or endFrame of -1 means the recording's first or last frame, resolved later
        /// in ExportMovieAsync. With 300 frames and both left at -1, frames 0 to 299 are exported.
        /// </summary>
        public void SaveMovieToFile(Form owner, IRecordingEditor recordingEditor,
            IScreenRecordingPlayer fbrPlayer, int startFrame = -1, int endFrame = -1)
        {
            var filename = GetFileSavePath(owner, Resources.SaveMovie, Resources.MovieFile,
                ".mp4", Resources.Movie);

            // An empty path means the dialog was cancelled, so nothing is exported and no message
            // is shown.
            if (!string.IsNullOrEmpty(filename))
            {
                using (var worker = new Forms.ProgressWorker())
                {
                    worker.DoWork += ExportMovieAsync;
                    // The argument order here must match the indices read in ExportMovieAsync:
                    // editor 0, player 1, start 2, end 3, file name 4. The returned object is
                    // whatever GenerateMovie produced.
                    var mediaProperties = (MediaProperties)worker.StartTask(Resources.ExportingMovie,
                        recordingEditor, fbrPlayer, startFrame, endFrame, filename);
                    if (mediaProperties.Succeeded)
                    {
                        MessageBoxEx.Show(owner, Resources.ExportSuccess,
                            Resources.SaveCompleted);
                    }
                    else
                    {
                        MessageBoxEx.Show(owner, Resources.ExportFailed,
                            Resources.SaveFailed);
                    }
                }
            }
        }

        /// <summary>
        /// Runs as the worker's DoWork handler and unpacks the argument array built by
        /// SaveMovieToFile; a change to either argument order must be made in both places.
        /// </summary>
        private static void ExportMovieAsync(object sender, IProgress progress, DoWorkEventArgs args)
        {
            var theArgs = (object[])args.Argument;
            var recordingEditor = (IRecordingEditor)theArgs[0];
            var fbrPlayer = (IScreenRecordingPlayer)theArgs[1];
            var startFrame = (int)theArgs[2];
            var endFrame = (int)theArgs[3];
            var filename = (string)theArgs[4];

            if (string.IsNullOrEmpty(filename))
                return;

            using (new ProgressReportingProxy(progress, recordingEditor, 0, 1f, true, true))
            {
                // The signal returned here must be handed back to EndUsingEditor; the finally
                // block below does this whether or not GenerateMovie throws.
                var signal = recordingEditor.BeginUsingEditor(Resources.ExportMovieToMp4, fbrPlayer.Filename);
                try
                {
                    startFrame = startFrame == -1 ? 0 : startFrame;
                    // Frame indices are zero-based, so the last frame is FrameCount - 1.
                    endFrame = endFrame == -1 ? recordingEditor.Editor.FrameCount - 1 : endFrame;

                    // This return value becomes the worker result that SaveMovieToFile casts to
                    // MediaProperties.
                    args.Result = recordingEditor.Editor.GenerateMovie(
                        filename,
                        startFrame,
                        endFrame,
                        MouseCursorVisibility.Show,
                        false,
                        ExportFormat.MP4,
                        KeyFrameFrequency.EverySecond,
                        100,
                        null);
                }
                finally
                {
                    recordingEditor.EndUsingEditor(signal);
                }
            }
        }

        /// <summary>
        /// Passing Size.Empty saves the frame at its own size; any other size shrinks the image to
        /// fit that box. The suggested file name uses the player's current frame at the moment the
        /// dialog opens.
        /// </summary>
        public static void SaveScreenshotToFile(Form owner, IRecordingEditor recordingEditor,
            IScreenRecordingPlayer fbrPlayer, Size size)
        {
            var filename = GetFileSavePath(owner, Resources.SaveScreenshot, Resources.ImageFile,
                ".png", string.Format(Resources.FrameXScreenshot, fbrPlayer.CurrentFrame));

            if (!string.IsNullOrEmpty(filename))
            {
                SaveScreenshot(owner, recordingEditor, fbrPlayer, size, filename);
            }
        }

        /// <summary>
        /// Returns the chosen path, or an empty string if the dialog is not confirmed with OK;
        /// callers treat an empty result as a cancel. For example, a file type of "Movie" with
        /// extension ".mp4" gives the filter "Movie (*.mp4)|*.mp4".
        /// </summary>
        private static string GetFileSavePath(Form owner, string title, string fileType,
            string extension, string filename)
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = title;
                saveFileDialog.Filter = $"{fileType} (*{extension})|*{extension}";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.AddExtension = true;
                saveFileDialog.FileName = filename;
                if (Dialog.ShowDialog(saveFileDialog, owner) == DialogResult.OK)
                {
                    return saveFileDialog.FileName;
                }
            }

            return string.Empty;
        }

        private static void SaveScreenshot(Form owner, IRecordingEditor recordingEditor,
            IScreenRecordingPlayer fbrPlayer, Size size, string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                using (var worker = new Forms.ProgressWorker())
                {
                    worker.DoWork += ExportScreenshotAsync;
                    // The frame is read from the player now and travels as argument 4; the order
                    // editor, player, size, file name, frame must match the indices in
                    // ExportScreenshotAsync.
                    var succeeded = (bool)worker.StartTask(Resources.ExportingScreenshot,
                        recordingEditor, fbrPlayer, size, filename, fbrPlayer.CurrentFrame);
                    if (succeeded)
                    {
                        MessageBoxEx.Show(owner, Resources.ScreenShotExportSuccess,
                            Resources.SaveCompleted);
                    }
                    else
                    {
                        MessageBoxEx.Show(owner, Resources.ScreenShotExportFail,
                            Resources.SaveFailed);
                    }
                }
            }
        }

        private static void ExportScreenshotAsync(object sender, IProgress progress, DoWorkEventArgs args)
        {
            // Stays false when no bitmap is returned for the frame, which leads SaveScreenshot to
            // show the failure message.
            var succeeded = false;

            var theArgs = (object[])args.Argument;
            var recordingEditor = (IRecordingEditor)theArgs[0];
            var fbrPlayer = (IScreenRecordingPlayer)theArgs[1];
            var size = (Size)theArgs[2];
            var filename = (string)theArgs[3];
            var frame = (int)theArgs[4];

            using (new ProgressReportingProxy(progress, recordingEditor, 0, 5f, true, true))
            {
                var signal = recordingEditor.BeginUsingEditor(Resources.ExportMovieToMp4, fbrPlayer.Filename);
                try
                {
                    using (var bmp = recordingEditor.Editor.GetScreenshotFromFrame(frame, false))
                    {
                        // The frame is resized only when a target size was given and it differs
                        // from the bitmap's size; otherwise the bitmap is saved as it is.
                        if (bmp != null && (size != Size.Empty) && (size != bmp.Size))
                        {
                            // Only the size of the fitted rectangle is used; the resized image is
                            // drawn at the origin of a bitmap of exactly that size.
                            var rect = DrawingHelper.ShrinkImageToFit(new Rectangle(Point.Empty, size), (Bitmap)bmp);
                            using (var dest = new BitmapWrapper(rect.Width, rect.Height, PixelFormat.Format32bppRgb))
                            {
                                // From http://stackoverflow.com/questions/1922040/resize-an-image-c-sharp
                                using (var gr = Graphics.FromImage((Bitmap)dest))
                                {
                                    gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                    gr.SmoothingMode = SmoothingMode.HighQuality;
                                    // This draws the whole source bitmap into the fitted size, so
                                    // the scaling comes from the source and destination rectangles
                                    // differing.
                                    gr.DrawImage((Bitmap)bmp, new Rectangle(Point.Empty, rect.Size),
                                        new Rectangle(Point.Empty, bmp.Size),
                                        GraphicsUnit.Pixel);
                                }

                                dest.Save(filename);
                            }
                        }
                        else
                        {
                            bmp?.Save(filename);
                        }

                        // Success means only that a bitmap was obtained and the save calls above
                        // returned without throwing.
                        succeeded = bmp != null;
                    }
                }
                finally
                {
                    recordingEditor.EndUsingEditor(signal);
                }

                // This is set after the finally block, so the editor is released before the result
                // is reported.
                args.Result = succeeded;
            }
        }
    }
}
