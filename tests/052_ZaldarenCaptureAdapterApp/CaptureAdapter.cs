using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using StreamJsonRpc;
using Zaldaren.Capture.Model;

namespace Zaldaren.Tests.CaptureAdapterApp
{
    /// <summary>
    /// Starts the capture adapter program the way the authoring program does, and makes the small
    /// recordings the editor and playback tests work on.
    /// </summary>
    internal static class CaptureAdapter
    {
        public static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.Capture.Adapter.App.exe");

        public static readonly Color[] ScreenColors = { Color.Red, Color.Blue };

        public static readonly Rectangle Screen = new Rectangle(0, 0, 32, 24);

        static string screens;

        sealed class ConnectionArguments : IConnectionArguments
        {
            public ConnectionArguments(ConnectionType type)
            {
                Type = type;
                InstanceName = Connection.NewInstanceName(type);
            }

            public ConnectionType Type { get; }
            public string InstanceName { get; }
            public string ChannelId => "TEST";
            public bool AddEventLog => false;
            public DataReceivedEventHandler OnOutputDataReceived => null;
        }

        /// <summary>
        /// Starts an adapter of the given type, connected through 046's Connection, and attaches the
        /// JSON-RPC proxy; the adapter sees the stand-in screen made of ScreenColors.
        /// </summary>
        public static T Connect<T>(ConnectionType type, out Stream stream) where T : class
        {
            Environment.SetEnvironmentVariable("FLASHBACK_STANDIN_SCREEN", ScreenImages());
            stream = Connection.NewStream(ExePath, new ConnectionArguments(type));
            return JsonRpc.Attach<T>(stream);
        }

        public static Process Start(string arguments)
        {
            return Process.Start(new ProcessStartInfo(ExePath, arguments) { UseShellExecute = false });
        }

        /// <summary>
        /// Records the stand-in screen, inserting each marker after the time given beside it, and
        /// returns the movie file.
        /// </summary>
        public static async Task<string> RecordAsync(params (string Name, int AfterMilliseconds)[] markers)
        {
            var recorder = Connect<IScreenRecorderApi>(ConnectionType.Recorder, out var stream);
            using (stream)
            {
                await recorder.StartAsync(Screen, new ScreenRecorderSettings(), Screen);
                foreach (var marker in markers)
                {
                    await Task.Delay(marker.AfterMilliseconds);
                    await recorder.InsertMarkerAsync(marker.Name);
                }
                await Task.Delay(100);
                await recorder.StopAsync();
                return await recorder.GetFilenameAsync();
            }
        }

        static string ScreenImages()
        {
            if (screens == null)
            {
                screens = Path.Combine(Path.GetTempPath(), "zaldaren-tests-screen");
                Directory.CreateDirectory(screens);
                for (int i = 0; i < ScreenColors.Length; i++)
                {
                    using (var image = new Bitmap(Screen.Width, Screen.Height))
                    {
                        using (var graphics = Graphics.FromImage(image))
                        {
                            graphics.Clear(ScreenColors[i]);
                        }
                        image.Save(Path.Combine(screens, i + ".png"), ImageFormat.Png);
                    }
                }
            }
            return screens;
        }
    }
}
