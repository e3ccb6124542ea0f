using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zaldaren.Tests
{
    /// <summary>Finds a top-level window by its name and sends it WM_DELETE_WINDOW, as the window manager does when it is closed.</summary>
    internal static class X11
    {
        public static bool CloseWhenShown(string name, TimeSpan wait) =>
            SendWhenShown(name, wait, false);

        /// <summary>Finds a top-level window by its name and presses Return in it, as the user does to take its default button.</summary>
        public static bool PressReturnWhenShown(string name, TimeSpan wait) =>
            SendWhenShown(name, wait, true);

        /// <summary>Whether a window whose name holds the text (a top-level window or a control: Mono names each control's window by its text) is shown now.</summary>
        public static bool IsShown(string text)
        {
            var display = XOpenDisplay(IntPtr.Zero);
            try
            {
                return Find(display, XDefaultRootWindow(display), windowName => windowName.Contains(text)) != IntPtr.Zero;
            }
            finally
            {
                XCloseDisplay(display);
            }
        }

        private static bool SendWhenShown(string name, TimeSpan wait, bool pressReturn)
        {
            var deadline = DateTime.UtcNow + wait;
            var display = XOpenDisplay(IntPtr.Zero);
            try
            {
                while (true)
                {
                    var window = Find(display, XDefaultRootWindow(display), windowName => windowName == name);
                    if (window != IntPtr.Zero && pressReturn)
                    {
                        var key = new XKeyEvent
                        {
                            type = 2, // KeyPress
                            display = display,
                            window = window,
                            root = XDefaultRootWindow(display),
                            keycode = XKeysymToKeycode(display, (IntPtr)0xff0d), // XK_Return
                            same_screen = true,
                        };
                        XSendEvent(display, window, true, (IntPtr)1, ref key); // KeyPressMask
                        key.type = 3; // KeyRelease
                        XSendEvent(display, window, true, (IntPtr)2, ref key); // KeyReleaseMask
                        XFlush(display);
                        return true;
                    }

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

        private static IntPtr Find(IntPtr display, IntPtr window, Func<string, bool> isMatch)
        {
            if (XFetchName(display, window, out var windowName) != 0 && windowName != IntPtr.Zero)
            {
                var matches = isMatch(Marshal.PtrToStringAnsi(windowName));
                XFree(windowName);
                if (matches)
                    return window;
            }

            XQueryTree(display, window, out _, out _, out var children, out var count);
            try
            {
                for (var i = 0; i < count; i++)
                {
                    var found = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), isMatch);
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

        [StructLayout(LayoutKind.Sequential, Size = 192)] // the size of an XEvent, which XSendEvent reads
        private struct XKeyEvent
        {
            public int type;
            public IntPtr serial;
            public bool send_event;
            public IntPtr display;
            public IntPtr window;
            public IntPtr root;
            public IntPtr subwindow;
            public IntPtr time;
            public int x, y, x_root, y_root;
            public uint state;
            public uint keycode;
            public bool same_screen;
        }

        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11")]
        private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

        [DllImport("libX11")]
        private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XKeyEvent key);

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
