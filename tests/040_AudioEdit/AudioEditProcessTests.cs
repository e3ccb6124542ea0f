using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Dalretro.Audio;
using Xunit;

namespace Zaldaren.Tests.AudioEditor
{
    /// <summary>
    /// The audio editor program (040) started as its own process, as its host starts it: with its
    /// .ini and the sound to edit, on the tests' X display.
    /// </summary>
    public sealed class AudioEditProcessTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "audioedit-" + Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The user pastes the copied sound over itself (an edit), closes the editor and answers
        /// the save prompt with its default button, Yes: the editor saves the sound as a new WAV file
        /// in its temporary folder and the program ends with 0.
        /// </summary>
        [Fact]
        public void TheEditorOpensTheHostsSoundAndSavesItWhenClosedWithYes()
        {
            var sound = Path.Combine(dir, "narration.wav");
            using (var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", $"-nostdin -loglevel error -y -f lavfi -i sine=frequency=440:sample_rate=44100:duration=3 -ac 1 -c:a pcm_s16le \"{sound}\"") { UseShellExecute = false }))
            {
                ffmpeg!.WaitForExit();
            }
            var ini = Path.Combine(dir, "AudioEdit.ini");
            File.WriteAllText(ini, "[Project]\r\nPPTHWnd=0\r\n");
            var temp = Directory.CreateDirectory(Path.Combine(dir, "tmp")).FullName;

            var start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioEdit.exe"), $"\"{ini}\" \"{sound}\"") { UseShellExecute = false };
            start.EnvironmentVariables["TMPDIR"] = temp;
            var shownBefore = X11.TopLevelWindows();
            using var process = Process.Start(start)!;
            try
            {
                var window = X11.WaitForWindow(TimeSpan.FromSeconds(60), shownBefore);
                Assert.True(window.HasValue, "The editor's window was not shown.");
                Thread.Sleep(3000); // the sound loads once the window is up
                X11.Keys(window.Value, "Control_L+a", "Control_L+c", "Control_L+v", "Escape");
                // The save prompt's default button (Yes) takes Return, once the prompt is up.
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (!process.WaitForExit(2000) && DateTime.UtcNow < deadline)
                    X11.Keys(window.Value, "Return");

                Assert.True(process.HasExited, "The editor did not close.");
                Assert.Equal(0, process.ExitCode);
                var saved = Directory.GetFiles(Path.Combine(temp, "Zaldaren", "AudioEditor"), "{*}.wav").Single();
                using var reader = new WaveReader(File.OpenRead(saved));
                Assert.Equal(44100, AudioCompressionManager.GetWaveFormat(reader.ReadFormat()).nSamplesPerSec);
                Assert.InRange(reader.GetDurationInMS(), 3000, 6000);
            }
            finally
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        /// <summary>The tests' X display, driven as a user does (the XTEST extension).</summary>
        private static class X11
        {
            /// <summary>The top-level windows there are now (another test's may still be shown).</summary>
            public static HashSet<IntPtr> TopLevelWindows()
            {
                var display = XOpenDisplay(IntPtr.Zero);
                try
                {
                    XQueryTree(display, XDefaultRootWindow(display), out _, out _, out var children, out var count);
                    var windows = new HashSet<IntPtr>(Enumerable.Range(0, (int)count).Select(i => Marshal.ReadIntPtr(children, i * IntPtr.Size)));
                    if (children != IntPtr.Zero)
                        XFree(children);
                    return windows;
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }

            /// <summary>The centre of the largest shown top-level window not among <paramref name="before"/>, once there is one.</summary>
            public static (int X, int Y)? WaitForWindow(TimeSpan wait, HashSet<IntPtr> before)
            {
                var deadline = DateTime.UtcNow + wait;
                var display = XOpenDisplay(IntPtr.Zero);
                try
                {
                    while (DateTime.UtcNow < deadline)
                    {
                        XQueryTree(display, XDefaultRootWindow(display), out _, out _, out var children, out var count);
                        (int X, int Y)? found = null;
                        var area = 0;
                        var attributes = Marshal.AllocHGlobal(256);
                        for (var i = 0; i < count; i++)
                        {
                            if (before.Contains(Marshal.ReadIntPtr(children, i * IntPtr.Size)))
                                continue;
                            XGetWindowAttributes(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), attributes);
                            int x = Marshal.ReadInt32(attributes, 0), y = Marshal.ReadInt32(attributes, 4);
                            int width = Marshal.ReadInt32(attributes, 8), height = Marshal.ReadInt32(attributes, 12);
                            var viewable = Marshal.ReadInt32(attributes, 92) == 2; // map_state IsViewable
                            if (viewable && width >= 200 && height >= 200 && width * height > area)
                            {
                                area = width * height;
                                found = (x + width / 2, y + height / 2);
                            }
                        }
                        Marshal.FreeHGlobal(attributes);
                        if (children != IntPtr.Zero)
                            XFree(children);
                        if (found.HasValue)
                            return found;
                        Thread.Sleep(200);
                    }
                    return null;
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }

            /// <summary>Types the keys (each "Mod+key" pressed together) with the pointer over the window.</summary>
            public static void Keys((int X, int Y) at, params string[] keys)
            {
                var display = XOpenDisplay(IntPtr.Zero);
                try
                {
                    XTestFakeMotionEvent(display, -1, at.X, at.Y, IntPtr.Zero);
                    XFlush(display);
                    Thread.Sleep(300);
                    foreach (var key in keys)
                    {
                        var codes = key.Split('+').Select(name => XKeysymToKeycode(display, XStringToKeysym(name))).ToArray();
                        foreach (var code in codes)
                            XTestFakeKeyEvent(display, code, true, IntPtr.Zero);
                        for (var i = codes.Length - 1; i >= 0; i--)
                            XTestFakeKeyEvent(display, codes[i], false, IntPtr.Zero);
                        XFlush(display);
                        Thread.Sleep(500);
                    }
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }

            [DllImport("libX11.so.6")]
            private static extern IntPtr XOpenDisplay(IntPtr name);

            [DllImport("libX11.so.6")]
            private static extern int XCloseDisplay(IntPtr display);

            [DllImport("libX11.so.6")]
            private static extern IntPtr XDefaultRootWindow(IntPtr display);

            [DllImport("libX11.so.6")]
            private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);

            [DllImport("libX11.so.6")]
            private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, IntPtr attributes);

            [DllImport("libX11.so.6")]
            private static extern int XFree(IntPtr data);

            [DllImport("libX11.so.6")]
            private static extern int XFlush(IntPtr display);

            [DllImport("libX11.so.6")]
            private static extern IntPtr XStringToKeysym(string name);

            [DllImport("libX11.so.6")]
            private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

            [DllImport("libXtst.so.6")]
            private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, IntPtr delay);

            [DllImport("libXtst.so.6")]
            private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);
        }
    }
}
