/*
 * Carries the inputs for one encoding run: source and destination paths, export format, start
 * offset, maximum frame size and probed media information, plus the cancel dialog and the
 * operation that take part in it.
 */
using System.Drawing;
using System.Threading;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    public sealed class EncodeArgs
    {
        public CancelDialog CancelDialog { get; set; }
        /// <summary>
        /// Created unsignalled in the constructor; being an AutoResetEvent, each Set releases one
        /// waiter and then resets itself.
        /// </summary>
        public AutoResetEvent WaitHandle { get; private set; }
        /// <summary>
        /// Encode fills this in with the EncodingOperation that is running these arguments.
        /// </summary>
        public EncodingOperation EncodingOperation { get; set; }
        public string Input { get; private set; }
        public string Output { get; private set; }
        public ExportVideoFormat EncodingFormat { get; }
        public float StartMilliseconds { get; private set; }
        public Size MaxSize { get; private set; }
        public MediaContainer MediaInfoContainer { get; }

        public EncodeArgs(string input, string output, ExportVideoFormat encodingFormat, float startMilliseconds, Size maxSize, MediaContainer mediaInfoContainer)
        {
            this.WaitHandle = new AutoResetEvent(false);
            this.Input = input;
            this.Output = output;
            this.EncodingFormat = encodingFormat;
            this.StartMilliseconds = startMilliseconds;
            this.MaxSize = maxSize;
            this.MediaInfoContainer = mediaInfoContainer;
        }
    }
}
