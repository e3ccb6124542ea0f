using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// Test helper: the window activation a desktop's window manager gives. Xvfb runs no window
    /// manager, and Mono's X11 driver activates a form (Form.Activated) only when the window manager
    /// answers its _NET_ACTIVE_WINDOW request by setting that property on the root window. This
    /// answers those requests while it lives, as a desktop's window manager does: a window that is not
    /// shown (any more) is not activated, and when the active window goes, the one active before it
    /// is active again.
    /// </summary>
    public sealed class WindowManager : IDisposable
    {
        private const string X11 = "libX11.so.6";
        private const int ClientMessage = 33;
        private const int DestroyNotify = 17;
        private const int UnmapNotify = 18;
        private const int IsViewable = 2;
        private const int SubstructureNotifyMask = 1 << 19;
        private static readonly IntPtr XA_WINDOW = (IntPtr)33;

        private readonly IntPtr display;
        private readonly IntPtr root;
        private readonly IntPtr activeWindowAtom;
        private readonly Thread thread;
        private readonly System.Collections.Generic.List<IntPtr> activated = new();
        private volatile bool stopping;

        public WindowManager()
        {
            display = XOpenDisplay(IntPtr.Zero);
            if (display == IntPtr.Zero)
                throw new InvalidOperationException("No X display.");
            root = XDefaultRootWindow(display);
            activeWindowAtom = XInternAtom(display, "_NET_ACTIVE_WINDOW", false);
            XSelectInput(display, root, (IntPtr)SubstructureNotifyMask);
            XFlush(display);
            thread = new Thread(Run) { IsBackground = true, Name = "Test window manager" };
            thread.Start();
        }

        private void Run()
        {
            IntPtr xevent = Marshal.AllocHGlobal(24 * IntPtr.Size);
            try
            {
                while (!stopping)
                {
                    if (XPending(display) == 0)
                    {
                        Thread.Sleep(10);
                        continue;
                    }

                    XNextEvent(display, xevent);
                    // XClientMessageEvent, XUnmapEvent, XDestroyWindowEvent: type, serial, send_event,
                    // display, then the window (the event's window in a client message, the one unmapped or
                    // destroyed after the parent otherwise).
                    int type = Marshal.ReadInt32(xevent);
                    if (type == ClientMessage
                        && Marshal.ReadIntPtr(xevent, 5 * IntPtr.Size) == activeWindowAtom)
                    {
                        IntPtr window = Marshal.ReadIntPtr(xevent, 4 * IntPtr.Size);
                        if (IsShown(window))
                        {
                            activated.Remove(window);
                            activated.Add(window);
                            SetActive(window);
                        }
                    }
                    else if (type == UnmapNotify || type == DestroyNotify)
                    {
                        IntPtr window = Marshal.ReadIntPtr(xevent, 5 * IntPtr.Size);
                        bool wasActive = activated.Count > 0 && activated[activated.Count - 1] == window;
                        activated.Remove(window);
                        if (wasActive && activated.Count > 0)
                            SetActive(activated[activated.Count - 1]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(xevent);
            }
        }

        private bool IsShown(IntPtr window)
        {
            IntPtr attributes = Marshal.AllocHGlobal(256);
            try
            {
                return XGetWindowAttributes(display, window, attributes) != 0
                    && Marshal.ReadInt32(attributes, 92) == IsViewable; // XWindowAttributes.map_state
            }
            finally
            {
                Marshal.FreeHGlobal(attributes);
            }
        }

        private void SetActive(IntPtr window)
        {
            XChangeProperty(display, root, activeWindowAtom, XA_WINDOW, 32, 0, ref window, 1);
            XFlush(display);
        }

        public void Dispose()
        {
            stopping = true;
            thread.Join();
            XCloseDisplay(display);
        }

        [DllImport(X11)] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport(X11)] private static extern int XCloseDisplay(IntPtr display);
        [DllImport(X11)] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport(X11)] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport(X11)] private static extern int XSelectInput(IntPtr display, IntPtr window, IntPtr mask);
        [DllImport(X11)] private static extern int XPending(IntPtr display);
        [DllImport(X11)] private static extern int XNextEvent(IntPtr display, IntPtr xevent);
        [DllImport(X11)] private static extern int XFlush(IntPtr display);
        [DllImport(X11)] private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, IntPtr attributes);
        [DllImport(X11)] private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int elements);
    }
}
