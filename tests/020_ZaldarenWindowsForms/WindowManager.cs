using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// Test helper: the window activation a desktop's window manager gives. Xvfb runs no window
    /// manager, and Mono's X11 driver activates a form (Form.Activated) only when the window manager
    /// answers its _NET_ACTIVE_WINDOW request by setting that property on the root window. This
    /// answers those requests while it lives.
    /// </summary>
    public sealed class WindowManager : IDisposable
    {
        private const string X11 = "libX11.so.6";
        private const int ClientMessage = 33;
        private const int SubstructureNotifyMask = 1 << 19;
        private static readonly IntPtr XA_WINDOW = (IntPtr)33;

        private readonly IntPtr display;
        private readonly IntPtr root;
        private readonly IntPtr activeWindowAtom;
        private readonly Thread thread;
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
                    // XClientMessageEvent: type, serial, send_event, display, window, message_type.
                    if (Marshal.ReadInt32(xevent) == ClientMessage
                        && Marshal.ReadIntPtr(xevent, 5 * IntPtr.Size) == activeWindowAtom)
                    {
                        IntPtr window = Marshal.ReadIntPtr(xevent, 4 * IntPtr.Size);
                        XChangeProperty(display, root, activeWindowAtom, XA_WINDOW, 32, 0, ref window, 1);
                        XFlush(display);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(xevent);
            }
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
        [DllImport(X11)] private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int elements);
    }
}
