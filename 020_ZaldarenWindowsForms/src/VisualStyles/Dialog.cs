/*
 * Shows a WinForms CommonDialog modally, tracks it as a lifecycle session, and remembers which
 * window was active beforehand so it can be reactivated afterwards. Each ShowDialog overload
 * stores the dialog in static fields and calls ShowTracked. Finally blocks clear those fields, so
 * they are null again once a call returns or throws. The overload taking IDialogEvents also
 * installs a CBT hook for the length of the call. While the hook is live, the first dialog window
 * created is wrapped in a DialogNativeWindow, which reports file-type changes to the events
 * object.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;
using Zaldaren.Win32;
using Zaldaren.Dialogs;

namespace Zaldaren.Windows.Forms.VisualStyles
{
    public static class Dialog
    {
        /// <summary>
        /// Control IDs used by DialogNativeWindow and FilterTypeChangeEventArgs to find or
        /// recognise the file name edit, file name combo and file type combo.
        /// </summary>
        internal const int ID_FILENAMEEDIT = 0x0480;
        internal const int ID_FILENAMECOMBO = 0x047C;
        internal const int ID_FILETYPECOMBO = 0x0470;

        private static CBTHook hook;
        private static ViewMode viewmode = ViewMode.List;

        internal static CommonDialog CommonDialog = null;
        static IntPtr lasthwnd = IntPtr.Zero;
        static IDialogEvents events = null;
        /// <summary>
        /// Wrapper around the dialog window, set between that window's creation and destruction
        /// while the hook is installed.
        /// </summary>
        static DialogNativeWindow dnw = null;

        internal static ViewMode ViewMode
        {
            get { return viewmode; }
            set { viewmode = value; }
        }

        static void Save()
        {
            lasthwnd = user32.GetActiveWindow();
        }

        /// <summary>
        /// Reactivates the saved window only if it still exists and is visible and enabled; a zero
        /// handle means nothing was saved.
        /// </summary>
        static void Restore()
        {
            if (lasthwnd != IntPtr.Zero)
                if (user32.IsWindow(lasthwnd)
                    && user32.IsWindowVisible(lasthwnd)
                    && user32.IsWindowEnabled(lasthwnd))
                    user32.SetActiveWindow(lasthwnd);
        }

        public static DialogResult ShowDialog(CommonDialog dialog)
        {
            return ShowDialog(dialog, (IDialogEvents)null);
        }

        /// <summary>
        /// Unhook runs in the inner finally, so the hook is removed and the saved window
        /// reactivated before events and CommonDialog are cleared.
        /// </summary>
        public static DialogResult ShowDialog(CommonDialog dialog, IDialogEvents events)
        {
            CommonDialog = dialog;
            Dialog.events = events;
            try
            {
                Hook();
                try
                {
                    return ShowTracked(dialog, Splash.Win32Window);
                }
                finally
                {
                    Unhook();
                }
            }
            finally
            {
                Dialog.events = null;
                CommonDialog = null;
            }
        }

        public static DialogResult ShowDialog(CommonDialog dialog, ref ViewMode viewMode)
        {
            CommonDialog = dialog;
            try
            {
                Save();
                try
                {
                    return ShowTracked(dialog, Splash.Win32Window);
                }
                finally
                {
                    Restore();
                }
            }
            finally
            {
                CommonDialog = null;
            }
        }

        public static DialogResult ShowDialog(CommonDialog dialog, IWin32Window owner)
        {
            CommonDialog = dialog;
            try
            {
                Save();
                try
                {
                    return ShowTracked(dialog, owner);
                }
                finally
                {
                    Restore();
                }
            }
            finally
            {
                CommonDialog = null;
            }
        }

        public static DialogResult ShowDialog(CommonDialog dialog, IWin32Window owner, ref ViewMode viewMode)
        {
            CommonDialog = dialog;
            try
            {
                Save();
                try
                {
                    return ShowTracked(dialog, owner);
                }
                finally
                {
                    Restore();
                }
            }
            finally
            {
                CommonDialog = null;
            }
        }

        /// <summary>
        /// Result starts as None, so if ShowDialog throws, the session is still closed with the
        /// result mapped from None; the null-conditional call covers PublishShown returning no
        /// session.
        /// </summary>
        static DialogResult ShowTracked(CommonDialog dialog, IWin32Window owner)
        {
            var session = DialogLifecycle.PublishShown(dialog.GetType(), true, DialogUiFramework.WinForms, null);
            var result = DialogResult.None;
            try
            {
                result = dialog.ShowDialog(owner);
                return result;
            }
            finally
            {
                session?.Close(result.ToLifecycleResult());
            }
        }

        /// <summary>
        /// Hook captures the active window first, and Unhook restores it later. Handlers are
        /// attached only when events is non-null, so without events no window is wrapped.
        /// </summary>
        static void Hook()
        {
            Save();
            hook = new CBTHook();
            if (events != null)
            {
                hook.WindowCreated += hook_VistaWindowCreated;
                hook.WindowDestroyed += hook_VistaWindowDestroyed;
            }
            (hook as WindowsHook).Install();
        }

        private static void hook_VistaWindowCreated(object sender, CBTEventArgs e)
        {
            // Only the first dialog window seen gets a wrapper; later dialog windows are ignored
            // while dnw is set.
            if (e.IsDialogWindow)
            {
                if (dnw == null) dnw = new DialogNativeWindow(CommonDialog as FileDialog, e.Handle, events);
            }
        }

        private static void hook_VistaWindowDestroyed(object sender, CBTEventArgs e)
        {
            // Matching on the handle leaves the wrapper in place when some other window is
            // destroyed.
            if (dnw != null && dnw.Handle == e.Handle)
            {
                dnw.Dispose();
                dnw = null;
            }
        }

        static void Unhook()
        {
            // Returns early when no hook is installed, so a repeated call does nothing.
            if (hook == null)
                return;
            (hook as WindowsHook).Uninstall();
            hook = null;
            Restore();
        }
    }
}
