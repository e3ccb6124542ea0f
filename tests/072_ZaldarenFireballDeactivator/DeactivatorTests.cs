using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Zaldaren.Tests.Deactivator
{
    /// <summary>The deactivator program started from its Main as its own process, on the tests' X display.</summary>
    public class DeactivatorTests
    {
        private static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.Fireball.Deactivator.exe");

        private static Process Start(string arguments) =>
            Process.Start(new ProcessStartInfo(ExePath, arguments) { UseShellExecute = false });

        [Fact]
        public void AnUnknownProductShowsUsageAndEndsWhenItIsClosed()
        {
            using var process = Start("Quizmaker");

            Assert.True(X11.CloseWhenShown("Deactivator", TimeSpan.FromSeconds(30)), "No usage box was shown.");
            Assert.True(process.WaitForExit(30000));
            Assert.Equal(0, process.ExitCode);
        }

        /// <summary>
        /// No licensing runtime ("Zaldaren.Runtime") is here: its load fails, the failure is
        /// swallowed and the program ends at once, having shown nothing and deactivated nothing.
        /// </summary>
        [Fact]
        public void AProductWithoutTheLicensingRuntimeEndsSilently()
        {
            using var process = Start("Storyline");

            Assert.True(process.WaitForExit(30000));
            Assert.Equal(0, process.ExitCode);
            Assert.False(X11.CloseWhenShown("Deactivator", TimeSpan.Zero));
        }

        /// <summary>Finds a top-level window by its name and sends it WM_DELETE_WINDOW, as the window manager does when it is closed.</summary>
        private static class X11
        {
            public static bool CloseWhenShown(string name, TimeSpan wait)
            {
                var deadline = DateTime.UtcNow + wait;
                var display = XOpenDisplay(IntPtr.Zero);
                try
                {
                    while (true)
                    {
                        var window = Find(display, XDefaultRootWindow(display), name);
                        if (window != IntPtr.Zero)
                        {
                            var message = new XClientMessageEvent
                            {
                                type = 33, // ClientMessage
                                window = window,
                                message_type = XInternAtom(display, "WM_PROTOCOLS", false),
                                format = 32,
                                l0 = XInternAtom(display, "WM_DELETE_WINDOW", false),
                            };
                            XSendEvent(display, window, false, IntPtr.Zero, ref message);
                            XFlush(display);
                            return true;
                        }

                        if (DateTime.UtcNow >= deadline)
                            return false;
                        Thread.Sleep(200);
                    }
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }

            private static IntPtr Find(IntPtr display, IntPtr window, string name)
            {
                if (XFetchName(display, window, out var windowName) != 0 && windowName != IntPtr.Zero)
                {
                    var isMatch = Marshal.PtrToStringAnsi(windowName) == name;
                    XFree(windowName);
                    if (isMatch)
                        return window;
                }

                XQueryTree(display, window, out _, out _, out var children, out var count);
                try
                {
                    for (var i = 0; i < count; i++)
                    {
                        var found = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), name);
                        if (found != IntPtr.Zero)
                            return found;
                    }
                }
                finally
                {
                    if (children != IntPtr.Zero)
                        XFree(children);
                }

                return IntPtr.Zero;
            }

            [StructLayout(LayoutKind.Sequential)]
            private struct XClientMessageEvent
            {
                public int type;
                public IntPtr serial;
                public bool send_event;
                public IntPtr display;
                public IntPtr window;
                public IntPtr message_type;
                public int format;
                public IntPtr l0, l1, l2, l3, l4;
            }

            [DllImport("libX11")]
            private static extern IntPtr XOpenDisplay(IntPtr name);

            [DllImport("libX11")]
            private static extern int XCloseDisplay(IntPtr display);

            [DllImport("libX11")]
            private static extern IntPtr XDefaultRootWindow(IntPtr display);

            [DllImport("libX11")]
            private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);

            [DllImport("libX11")]
            private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);

            [DllImport("libX11")]
            private static extern int XFree(IntPtr data);

            [DllImport("libX11")]
            private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

            [DllImport("libX11")]
            private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent message);

            [DllImport("libX11")]
            private static extern int XFlush(IntPtr display);
        }
    }
}
