/*
 * Runs one ffmpeg encode synchronously and lets another thread stop it. Encode reads an EncodeArgs
 * and works out the source frame size. It builds an ffmpeg command line from fixed quality,
 * frame-rate and key-frame settings, starts the process, and then blocks on a private wait handle.
 * The progress handler relays each encoder report to EncodingProgress subscribers and releases
 * that handle once 100 percent is reported. Cancel sets a shared flag and kills the process, and
 * Encode checks that flag before starting the process, just after starting it and after the wait.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Video.Design;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Design
{
    /// <summary>
    ///   Represents an encoding operation.
    /// </summary>
    public sealed class EncodingOperation : IDisposable
    {
        private const int MaximumFrameRate = 30;
        private const int KeyFrameIntervalInSeconds = 1;

        /// <summary>
        /// Only EncoderEncodingProgress sets this, on a 100 percent report; Encode waits on it.
        /// </summary>
        private readonly AutoResetEvent waitHandle;
        private Process encodingProcess;
        private bool cancelled;

        public event EventHandler<EncodingProgressEventArgs> EncodingProgress;

        public EncodingOperation()
        {
            this.waitHandle = new AutoResetEvent(false);
        }

        public bool Encode(EncodeArgs encoderArguments)
        {
            encoderArguments.EncodingOperation = this;

            string inputFile = encoderArguments.Input;
            string outputFile = encoderArguments.Output;
            ExportVideoFormat encodingFormat = encoderArguments.EncodingFormat;
            Size maxSize = encoderArguments.MaxSize;
            MediaContainer mediaInfoContainer = encoderArguments.MediaInfoContainer;

            var ffmpegEncoder = new VideoEncoder((string)null)
            {
                Argument = encoderArguments
            };

            ffmpegEncoder.EncodingProgress += this.EncoderEncodingProgress;

            Size encodingSize;

            if (mediaInfoContainer.HasVideo)
            {
                encodingSize = mediaInfoContainer.VideoStreams[0].Size;
            }
            else
            {
                encodingSize = Size.Empty;
            }

            // When the container gives no size, the file is probed directly. Any failure there is
            // swallowed and the size stays empty, so no encode size is set on the command line.
            if (encodingSize.IsEmpty)
            {
                try
                {
                    encodingSize = EncodingPackage.CreateDefaultEncodingPackage(inputFile).Encoder.InputVideoInfo.FrameSize;
                }
                catch
                {
                    // do nothing
                }
            }

            var parameters = new EncodeVideoOptions(encodingFormat, mediaInfoContainer)
            {
                AudioQualityType = EncodeQualityType.Custom,
                VideoQualityType = EncodeQualityType.Custom,
                MaxFrameRate = MaximumFrameRate,
                KeyFrameInterval = TimeSpan.FromSeconds(KeyFrameIntervalInSeconds)
            };

            var ffmpegSettings = EncodeStringBuilder.CreateForVideo(inputFile, outputFile, parameters);

            // Fits the source size within maxSize through ShrinkRectangleToFit and passes the
            // result to ffmpeg as the output size.
            if (!encodingSize.IsEmpty)
            {
                Size size = DrawingHelper.ShrinkRectangleToFit(
                    new Rectangle(0, 0, maxSize.Width, maxSize.Height),
                    new Rectangle(0, 0, encodingSize.Width, encodingSize.Height)).Size;

                ffmpegSettings.EncodeSize = size;
            }

            // The offset is truncated only for the checks. A start of 1500.7 ms against a 10000 ms
            // duration passes and sets StartTime to 1500.7 ms. Zero, negative, or
            // at-or-past-the-end offsets leave StartTime unset.
            int milliseconds = (int)(encoderArguments.StartMilliseconds);

            if (milliseconds > 0)
            {
                if ((int)mediaInfoContainer.Duration.TotalMilliseconds > milliseconds)
                {
                    ffmpegSettings.StartTime = TimeSpan.FromMilliseconds(encoderArguments.StartMilliseconds);
                }
            }

            if (this.cancelled)
            {
                return false;
            }

            this.encodingProcess = ffmpegEncoder.BeginEncode(VideoEncodeReason.Preview, outputFile, ffmpegSettings.ToString(), mediaInfoContainer.Duration.TotalMilliseconds, null);

            if (this.encodingProcess == null)
            {
                throw new InvalidOperationException("Could not create instance of ffmpeg for encoding.");
            }

            if (this.cancelled)
            {
                this.encodingProcess.SafeKill(false);
                return false;
            }

            // Blocks until a progress report of exactly 100 percent arrives.
            this.waitHandle.WaitOne();

            if (this.cancelled)
            {
                return false;
            }

            // This line is reached only when the run was not cancelled, so a cancelled run returns
            // false and never calls ThrowIfFailed.
            ffmpegEncoder.ThrowIfFailed();

            return true;
        }

        /// <summary>
        /// May be called from another thread. The flag covers the window before encodingProcess is
        /// assigned, and Encode checks it right after starting the process.
        /// </summary>
        public void Cancel()
        {
            this.cancelled = true;
            this.encodingProcess?.SafeKill(false);
        }

        private void EncoderEncodingProgress(object sender, EncodingProgressEventArgs e)
        {
            this.EncodingProgress?.Invoke(sender, e);

            if (e.PercentComplete == 100)
            {
                this.waitHandle.Set();
            }
        }

        public void Dispose()
        {
            if (this.waitHandle is not null)
            {
                this.waitHandle.Close();
            }
        }
    }
}
