// Stand-in for the FlashBack SDK's screen movie file (.fbr), which can't be had here: the stand-in
// recorder, editor and player share this plain file of PNG frames, cursor positions, markers and sounds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FlashBackStandIn
{
    internal sealed class MovieData
    {
        const string Magic = "FBR-STANDIN-1";

        internal sealed class Frame
        {
            public byte[] Png;
            public int CursorX;
            public int CursorY;
            public bool CursorVisible;
        }

        internal sealed class Marker
        {
            public int Id;
            public string Name;
            public int Frame;
        }

        internal sealed class Sound
        {
            public string Name;
            public bool IsMP3;
            public int StartFrame;
            public byte[] Data;
        }

        public int Width;
        public int Height;
        public float FramesPerSec;
        public readonly List<Frame> Frames = new List<Frame>();
        public readonly List<Marker> Markers = new List<Marker>();
        public readonly List<Sound> Sounds = new List<Sound>();

        public void Save(string path)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Magic);
                writer.Write(Width);
                writer.Write(Height);
                writer.Write(FramesPerSec);
                writer.Write(Frames.Count);
                foreach (var frame in Frames)
                {
                    writer.Write(frame.Png.Length);
                    writer.Write(frame.Png);
                    writer.Write(frame.CursorX);
                    writer.Write(frame.CursorY);
                    writer.Write(frame.CursorVisible);
                }
                writer.Write(Markers.Count);
                foreach (var marker in Markers)
                {
                    writer.Write(marker.Id);
                    writer.Write(marker.Name ?? string.Empty);
                    writer.Write(marker.Frame);
                }
                writer.Write(Sounds.Count);
                foreach (var sound in Sounds)
                {
                    writer.Write(sound.Name ?? string.Empty);
                    writer.Write(sound.IsMP3);
                    writer.Write(sound.StartFrame);
                    writer.Write(sound.Data.Length);
                    writer.Write(sound.Data);
                }
            }
        }

        /// <summary>
        /// Returns null for a missing file or one that is not a movie.
        /// </summary>
        public static MovieData Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(path)))
                {
                    if (reader.ReadString() != Magic)
                    {
                        return null;
                    }
                    var movie = new MovieData
                    {
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        FramesPerSec = reader.ReadSingle()
                    };
                    int frames = reader.ReadInt32();
                    for (int i = 0; i < frames; i++)
                    {
                        movie.Frames.Add(new Frame
                        {
                            Png = reader.ReadBytes(reader.ReadInt32()),
                            CursorX = reader.ReadInt32(),
                            CursorY = reader.ReadInt32(),
                            CursorVisible = reader.ReadBoolean()
                        });
                    }
                    int markers = reader.ReadInt32();
                    for (int i = 0; i < markers; i++)
                    {
                        movie.Markers.Add(new Marker { Id = reader.ReadInt32(), Name = reader.ReadString(), Frame = reader.ReadInt32() });
                    }
                    int sounds = reader.ReadInt32();
                    for (int i = 0; i < sounds; i++)
                    {
                        movie.Sounds.Add(new Sound
                        {
                            Name = reader.ReadString(),
                            IsMP3 = reader.ReadBoolean(),
                            StartFrame = reader.ReadInt32(),
                            Data = reader.ReadBytes(reader.ReadInt32())
                        });
                    }
                    return movie;
                }
            }
            catch (EndOfStreamException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        public Bitmap GetFrameBitmap(int index)
        {
            using (var stream = new MemoryStream(Frames[index].Png))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        public static byte[] ToPng(Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Removes count frames from start on, moving the markers and sounds behind them forward.
        /// </summary>
        public void DeleteFrames(int start, int count)
        {
            start = Math.Max(0, start);
            count = Math.Min(count, Frames.Count - start);
            if (count <= 0)
            {
                return;
            }
            Frames.RemoveRange(start, count);
            foreach (var marker in Markers)
            {
                if (marker.Frame >= start + count)
                {
                    marker.Frame -= count;
                }
                else if (marker.Frame >= start)
                {
                    marker.Frame = start;
                }
            }
            Sounds.RemoveAll(sound => sound.StartFrame >= start && sound.StartFrame < start + count);
            foreach (var sound in Sounds)
            {
                if (sound.StartFrame >= start + count)
                {
                    sound.StartFrame -= count;
                }
            }
        }

        /// <summary>
        /// Draws a frame, and the cursor where it is visible, onto a device context.
        /// </summary>
        public void DrawFrame(int index, int hdc, bool showMouse)
        {
            using (var graphics = DeviceContext.FromHdc(hdc))
            using (var frame = GetFrameBitmap(index))
            {
                graphics.DrawImageUnscaled(frame, 0, 0);
                var data = Frames[index];
                if (showMouse && data.CursorVisible)
                {
                    DrawCursor(graphics, data.CursorX, data.CursorY);
                }
            }
        }

        public const int CursorSize = 16;

        /// <summary>
        /// Draws the arrow cursor with its hot spot at x, y.
        /// </summary>
        public static void DrawCursor(Graphics graphics, int x, int y)
        {
            var arrow = new[]
            {
                new Point(x, y), new Point(x, y + 12), new Point(x + 3, y + 9),
                new Point(x + 6, y + 15), new Point(x + 8, y + 14), new Point(x + 5, y + 8), new Point(x + 9, y + 8)
            };
            graphics.FillPolygon(Brushes.White, arrow);
            graphics.DrawPolygon(Pens.Black, arrow);
        }
    }
}
