/*
 * Turns an intermediate FLV recording into an MP4 or WebM by building an encoder command line and
 * running an external encode that the caller waits on. GetEncodingString only builds the argument
 * string. EncodeForExport starts the encode and then blocks on an AutoResetEvent.
 * encoder_EncodingProgress signals that event when the encoder reports 100 percent, when the
 * editor's ExportCancelled flag is set, or when reporting throws. Progress goes out through the
 * Progress event on a 0–100 scale, and the lock on the instance keeps the handler and the cleanup
 * in EncodeForExport from acting on the wait handle at the same time.
 */
using System;
using System.Drawing;
using System.Threading;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Capture.Properties;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Capture.Recording
{
    public sealed class FLVConversion
    {
        #region Static Methods
        /// <summary>
        /// Returns an empty string when the input is missing or its FLV size can't be read, because
        /// a FlvInfo failure is swallowed and leaves the size empty. Both sizes go through
        /// EncodeHelper.RoundDimensionsForEncoding before they are compared, so a mask that differs
        /// from the input only by rounding adds no crop. Otherwise a crop from the top-left corner
        /// to the mask size is added, while the encode size stays the rounded input size.
        /// </summary>
        public static string GetEncodingString(string inputFile, string outputFile, Size maskSize, ExportVideoFormat exportFormat, MediaContainer mediaContainer)
        {
            if (!File.Exists(inputFile))
            {
                return string.Empty;
            }
            Size input_size = Size.Empty;
            try
            {
                input_size = new FlvInfo(inputFile).Size;
            }
            catch
            {
            }
            if (input_size.IsEmpty)
            {
                return string.Empty;
            }
            var options = new EncodeVideoOptions(exportFormat, mediaContainer);
            EncodeStringBuilder arguments = EncodeStringBuilder.CreateForVideo(inputFile, outputFile, options);
            input_size = EncodeHelper.RoundDimensionsForEncoding(input_size);
            maskSize = EncodeHelper.RoundDimensionsForEncoding(maskSize);
            if (!(maskSize.IsEmpty || maskSize == input_size))
            {
                arguments.CropFilter = new CropFilterChainItem(new Rectangle(0, 0, maskSize.Width, maskSize.Height));
            }
            arguments.EncodeSize = input_size;
            return arguments.ToString();
        }
        #endregion Static Methods

        /// <summary>
        /// Returns the size the video is encoded at, or Size.Empty when the FLV is missing, its
        /// size can't be read, or the media info reports no video stream. The FLV's own size
        /// becomes MaxSize, and the first video stream's size is passed through
        /// DrawingHelper.ShrinkRectangleToFit against it. When crop is set, a crop from the origin
        /// to the editor's MovieSize is added. Formats other than MP4 and WEBM throw
        /// NotImplementedException.
        /// </summary>
        public Size EncodeForExport(FlashbackEditorWrapper editor, string path, string targetpath, ExportFormat exportFormat, bool crop, string slideName)
        {
            Size editorSize = editor.MovieSize;
            if (!File.Exists(path))
            {
                return Size.Empty;
            }
            Size encode_size = Size.Empty;
            try
            {
                encode_size = new FlvInfo(path).Size;
            }
            catch
            {
            }
            if (encode_size.IsEmpty)
            {
                return Size.Empty;
            }
            EncodeArgs args = new EncodeArgs(path, targetpath, encode_size, editor, slideName);
            ExportVideoFormat format = exportFormat switch
            {
                ExportFormat.MP4 => ExportVideoFormat.H264MP4,
                ExportFormat.WEBM => ExportVideoFormat.VP9WEBM,
                _ => throw new NotImplementedException(),
            };

            // The args object rides on the encoder as its Argument, so each progress event can
            // reach the wait handle, process and editor of this particular encode.
            var encoder = new VideoEncoder(null) { Argument = args };
            encoder.EncodingProgress += encoder_EncodingProgress;
            var info = MediaInfoReader.ReadMediaInfo(args.Input);
            EncodeStringBuilder arguments = EncodeStringBuilder.CreateForVideo(args.Input, args.Output, new EncodeVideoOptions(format, info));
            Size actualVideoSize = info.HasVideo ? info.VideoStreams[0].Size : Size.Empty;
            if (!actualVideoSize.IsEmpty)
            {

                Size size = actualVideoSize;
                size = DrawingHelper.ShrinkRectangleToFit(new Rectangle(0, 0, args.MaxSize.Width, args.MaxSize.Height), new Rectangle(0, 0, size.Width, size.Height)).Size;
                if (crop)
                {
                    arguments.CropFilter = new CropFilterChainItem(new Rectangle(0, 0, editorSize.Width, editorSize.Height));
                }
                arguments.EncodeSize = size;
                actualVideoSize = size;
            }

            // The duration in milliseconds lets the encoder express progress as a percentage. When
            // no process is returned, the wait is skipped and cleanup follows at once.
            args.Process = encoder.BeginEncode(VideoEncodeReason.ScreenCaptureConvert, args.Output, arguments.ToString(), info.Duration.TotalMilliseconds, null);
            if (args.Process != null)
            {         
                // Blocks until encoder_EncodingProgress signals completion or cancel; the encoder
                // reports 100 when its process exits.
                args.WaitHandle.WaitOne();
            }
            encoder.EncodingProgress -= encoder_EncodingProgress;
            lock (this)
            {
                // A progress event already under way when the handler was removed finds Done set
                // and leaves the disposed handle alone.
                args.Done = true;
                args.WaitHandle.Dispose();
            }
            return actualVideoSize;
        }

        /// <summary>
        /// Runs for each encoder progress report. Below 100 percent it returns without signalling,
        /// unless the editor has ExportCancelled set; in that case it kills the encoder process and
        /// releases the waiting EncodeForExport. At 100 it releases the waiter directly. Events
        /// whose Argument isn't an EncodeArgs are ignored.
        /// </summary>
        private void encoder_EncodingProgress(object sender, EncodingProgressEventArgs e)
        {
            EncodeArgs args = e.Argument as EncodeArgs;
            if (args == null)
            {
                return;
            }
            lock (this)
            {
                if (args.Done)
                {
                    return;
                }
                try
                {
                    string prompt = Properties.Resources.EncodingVideoDotDotDot;
                    if (!string.IsNullOrEmpty(args.SlideName))
                    {
                        prompt = string.Format(Properties.Resources.EncodingVideoForX, args.SlideName);
                    }
                    // Sent with Count 100, so the editor's handler can rescale the raw percent
                    // into its own band of the overall bar.
                    NotifyProgress(100, e.PercentComplete, prompt);
                    if (e.PercentComplete != 100)
                    {
                        if (args.Editor.ExportCancelled)
                        {
                            if (args.Process != null)
                            {
                                ProcessExtensions.SafeKill(args.Process, false);
                            }
                            args.Process = null;
                        }
                        else
                        {
                            return;
                        }
                    }
                    args.WaitHandle.Set();
                }
                catch
                {
                    // Any failure while reporting still releases the waiter, so EncodeForExport
                    // can't stay blocked on a handler that threw.
                    args.WaitHandle.Set();
                }
            }
        }

        /// <summary>
        /// Per-encode state shared between EncodeForExport and the progress handler. Done is read
        /// and written only under the converter's lock.
        /// </summary>
        private sealed class EncodeArgs
        {
            public AutoResetEvent WaitHandle { get; private set; }
            public string Input { get; private set; }
            public string Output { get; private set; }
            public Size MaxSize { get; private set; }
            public Process Process { get; set; }
            public bool Done { get; set; }
            public FlashbackEditorWrapper Editor { get; private set; }
            public string SlideName { get; private set; }
            public EncodeArgs(string input, string output, Size maxSize, FlashbackEditorWrapper editor, string slideName)
            {
                // Starts unsignalled, so WaitOne blocks until the handler calls Set. As an
                // AutoResetEvent it lets one wait through per Set.
                this.WaitHandle = new AutoResetEvent(false);
                this.Input = input;
                this.Output = output;
                this.MaxSize = maxSize;
                this.Editor = editor;
                this.SlideName = slideName;
            }
        }
        internal event ProgressCancelEventHandler Progress;

        private bool NotifyProgress(int count, int current, string status)
        {
            ProgressCancelEventArgs args = new ProgressCancelEventArgs(count, current, status);
            return OnProgress(args);
        }

        /// <summary>
        /// Handlers run synchronously, and the value returned is whatever Cancel holds after the
        /// last handler has run.
        /// </summary>
        private bool OnProgress(ProgressCancelEventArgs args)
        {
            Progress?.Invoke(args);
            return args.Cancel;
        }
        
    }
}
