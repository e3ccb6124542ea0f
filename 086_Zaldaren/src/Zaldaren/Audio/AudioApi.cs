using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

namespace Zaldaren.Audio
{
    /// <summary>
    /// The audio of one sound: a PCM wave file loaded into memory, with a selection, a playhead,
    /// deletion with undo and redo, the wave's outline for the timeline and saving to a wave file.
    /// Playback goes through the audio library's player.
    /// </summary>
    public class AudioApi : IDisposable
    {
        public delegate void AudioApiEventHandler(AudioApiEventArgs e);

        private readonly string tempDirectory;
        private readonly Stack<byte[]> undoStack = new Stack<byte[]>();
        private readonly Stack<byte[]> redoStack = new Stack<byte[]>();
        private IAudioPlayer player;
        private byte[] data;
        private short channels;
        private int sampleRate;
        private short bitsPerSample;
        private short blockAlign;
        private volatile bool cancelPath;

        public AudioApi(string tempDirectory)
        {
            this.tempDirectory = tempDirectory;
        }

        public event AudioApiEventHandler OnAudioApiEvent;

        public event EventHandler Playing;

        public event EventHandler Stopped;

        public bool IsLoaded => data != null;

        public bool IsPlaying => player?.IsPlaying ?? false;

        /// <summary>
        /// Set when the audio was changed since it was last written out.
        /// </summary>
        public bool NeedsToSaveMp3 { get; set; }

        public int DurationInMs => IsLoaded && blockAlign > 0 && sampleRate > 0
            ? (int)(data.LongLength / blockAlign * 1000L / sampleRate)
            : 0;

        public int SelectionStartMilliseconds { get; set; }

        public int SelectionEndMilliseconds { get; set; }

        public int PlayheadPositionMilliseconds { get; set; }

        /// <summary>
        /// Loads a PCM wave file; false where the file is missing or holds no PCM wave.
        /// </summary>
        public bool OpenFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (reader.BaseStream.Length < 12 || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                {
                    return false;
                }

                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                {
                    return false;
                }

                byte[] samples = null;
                var format = false;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    var id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    var size = reader.ReadInt32();
                    var next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        var formatTag = reader.ReadInt16();
                        channels = reader.ReadInt16();
                        sampleRate = reader.ReadInt32();
                        reader.ReadInt32();
                        blockAlign = reader.ReadInt16();
                        bitsPerSample = reader.ReadInt16();
                        format = formatTag == 1;
                    }
                    else if (id == "data")
                    {
                        samples = reader.ReadBytes((int)Math.Min(size, reader.BaseStream.Length - reader.BaseStream.Position));
                    }

                    reader.BaseStream.Position = Math.Min(next, reader.BaseStream.Length);
                }

                if (!format || samples == null || blockAlign <= 0)
                {
                    return false;
                }

                data = samples;
            }

            undoStack.Clear();
            redoStack.Clear();
            SelectionStartMilliseconds = SelectionEndMilliseconds = PlayheadPositionMilliseconds = 0;
            NeedsToSaveMp3 = false;
            Raise(AudioApiEventType.Durationchange, true);
            Raise(AudioApiEventType.PathReady, false);
            return true;
        }

        /// <summary>
        /// Removes the selected time from the audio.
        /// </summary>
        public void Delete()
        {
            if (!IsLoaded)
            {
                return;
            }

            var start = ToByteOffset(Math.Min(SelectionStartMilliseconds, SelectionEndMilliseconds));
            var end = ToByteOffset(Math.Max(SelectionStartMilliseconds, SelectionEndMilliseconds));
            if (end <= start)
            {
                return;
            }

            var result = new byte[data.Length - (end - start)];
            Buffer.BlockCopy(data, 0, result, 0, start);
            Buffer.BlockCopy(data, end, result, start, data.Length - end);
            Change(result);
        }

        public void Undo()
        {
            if (undoStack.Count == 0)
            {
                return;
            }

            redoStack.Push(data);
            Replace(undoStack.Pop());
        }

        public void Redo()
        {
            if (redoStack.Count == 0)
            {
                return;
            }

            undoStack.Push(data);
            Replace(redoStack.Pop());
        }

        /// <summary>
        /// Writes the audio into a new wave file in the temp directory and gives its path.
        /// </summary>
        public string SaveAsTempFile()
        {
            var directory = string.IsNullOrEmpty(tempDirectory) ? Path.GetTempPath() : tempDirectory;
            Directory.CreateDirectory(directory);
            var fileName = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".wav");
            SaveWorkingFile(fileName);
            return fileName;
        }

        /// <summary>
        /// Writes the audio as a PCM wave file.
        /// </summary>
        public void SaveWorkingFile(string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                InternalWriteWaveHeader(stream, data?.Length ?? 0);
                if (data != null)
                {
                    stream.Write(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// Writes the RIFF header and format of a wave file whose samples take dataLength bytes.
        /// </summary>
        public void InternalWriteWaveHeader(Stream stream, int dataLength)
        {
            var writer = new BinaryWriter(stream, Encoding.ASCII, true);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + dataLength);
            writer.Write(Encoding.ASCII.GetBytes("WAVE"));
            writer.Write(Encoding.ASCII.GetBytes("fmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write(channels);
            writer.Write(sampleRate);
            writer.Write(sampleRate * blockAlign);
            writer.Write(blockAlign);
            writer.Write(bitsPerSample);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(dataLength);
            writer.Flush();
        }

        public void Play()
        {
            if (!IsLoaded)
            {
                return;
            }

            player ??= new AudioPlayer();
            player.Play(SaveAsTempFile());
            Raise(AudioApiEventType.PlaybackStarted, false);
            Playing?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            player?.Stop();
            Raise(AudioApiEventType.PlaybackStopped, false);
            Stopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The outline of the wave between startMs and endMs, fitted to size: the peaks of each
        /// column above the middle line and the troughs below it. Null where nothing is loaded or
        /// the request is cancelled.
        /// </summary>
        public PathData GetWaveGraphicsPathData(Size size, int startMs, int endMs, IProgress<int> progress = null)
        {
            cancelPath = false;
            if (!IsLoaded || size.Width <= 0 || size.Height <= 0 || bitsPerSample <= 0)
            {
                return null;
            }

            var first = ToByteOffset(startMs) / blockAlign;
            var last = Math.Max(first + 1, ToByteOffset(endMs <= startMs ? DurationInMs : endMs) / blockAlign);
            var bytesPerSample = bitsPerSample / 8;
            var top = new PointF[size.Width];
            var bottom = new PointF[size.Width];
            var middle = size.Height / 2f;
            for (var x = 0; x < size.Width; x++)
            {
                if (cancelPath)
                {
                    return null;
                }

                var from = first + (long)(last - first) * x / size.Width;
                var to = Math.Max(from + 1, first + (long)(last - first) * (x + 1) / size.Width);
                float max = 0, min = 0;
                for (var frame = from; frame < to && (frame + 1) * blockAlign <= data.Length; frame++)
                {
                    var value = Sample((int)(frame * blockAlign), bytesPerSample);
                    max = Math.Max(max, value);
                    min = Math.Min(min, value);
                }

                top[x] = new PointF(x, middle - max * middle);
                bottom[size.Width - 1 - x] = new PointF(x, middle - min * middle);
                progress?.Report(x * 100 / size.Width);
            }

            using (var path = new GraphicsPath())
            {
                path.AddLines(top);
                path.AddLines(bottom);
                path.CloseFigure();
                return path.PathData;
            }
        }

        public void CancelGetWaveGraphicsPath() => cancelPath = true;

        public void Close()
        {
            player?.Stop();
            data = null;
            undoStack.Clear();
            redoStack.Clear();
        }

        public void Dispose()
        {
            Close();
            player?.Dispose();
            player = null;
            OnAudioApiEvent = null;
            Playing = null;
            Stopped = null;
        }

        private void Change(byte[] result)
        {
            undoStack.Push(data);
            redoStack.Clear();
            Replace(result);
        }

        private void Replace(byte[] result)
        {
            data = result;
            NeedsToSaveMp3 = true;
            var duration = DurationInMs;
            SelectionStartMilliseconds = Math.Min(SelectionStartMilliseconds, duration);
            SelectionEndMilliseconds = Math.Min(SelectionEndMilliseconds, duration);
            PlayheadPositionMilliseconds = Math.Min(PlayheadPositionMilliseconds, duration);
            Raise(AudioApiEventType.Durationchange, true);
            Raise(AudioApiEventType.AudioChanged, true);
        }

        private int ToByteOffset(int milliseconds)
        {
            var frame = (long)Math.Max(0, milliseconds) * sampleRate / 1000L;
            return (int)Math.Min(frame * blockAlign, data.LongLength / blockAlign * blockAlign);
        }

        /// <summary>
        /// The first channel's sample at offset, from -1 to 1.
        /// </summary>
        private float Sample(int offset, int bytesPerSample)
        {
            switch (bytesPerSample)
            {
                case 1:
                    return (data[offset] - 128) / 128f;
                case 2:
                    return BitConverter.ToInt16(data, offset) / 32768f;
                case 3:
                    return ((data[offset] << 8 | data[offset + 1] << 16 | data[offset + 2] << 24) >> 8) / 8388608f;
                default:
                    return BitConverter.ToInt32(data, offset) / 2147483648f;
            }
        }

        private void Raise(AudioApiEventType type, bool pathDirty)
        {
            OnAudioApiEvent?.Invoke(new AudioApiEventArgs(type, DurationInMs / 1000f, pathDirty));
        }
    }
}
