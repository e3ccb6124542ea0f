using System;
using System.Threading;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The splash screen.
    /// </summary>
    public static class Splash
    {
        private static ISplashForm form;
        private static readonly ManualResetEvent showevent = new ManualResetEvent(false);
        private static bool closed = false;

        public static event Action Closed;

        /// <summary>
        /// The splash is returned as owner only on its own thread while alive; otherwise the active
        /// or main form is used.
        /// </summary>
        public static System.Windows.Forms.IWin32Window Win32Window
        {
            get
            {
                ISplashForm splashform = form;
                if (splashform != null && !splashform.InvokeRequired && !splashform.IsDisposed)
                {
                    return form;
                }
                return System.Windows.Forms.Form.ActiveForm ?? ZaldarenApplication.MainForm;
            }
        }

        /// <summary>
        /// Shows the splash screen.
        /// </summary>
        /// <param name="screen">
        /// The screen.
        /// </param>
        /// <param name="backgroundImage">
        /// The background image.
        /// </param>
        /// <param name="initialStatusText">
        /// The initial status text.
        /// </param>
        public static void Show(System.Windows.Forms.Screen screen, IImageContainer backgroundImage, string initialStatusText)
        {
            // already created, do not close
            if (form != null)
            {
                return;
            }

            form = new SplashForm(Zaldaren.Instances.ProductInformation, backgroundImage, initialStatusText);
            showevent.Reset();
            closed = false;
            var splashThread = new Thread(
                delegate (object a)
                {
                    form.Center(screen);
                    // When the window is destroyed the field is cleared, so a later Show can
                    // create a new splash.
                    form.HandleDestroyed += delegate { form = null; Closed?.Invoke(); };

                    ((System.Windows.Forms.Form)form).Activated += (_, _) =>
                    {
                        showevent.Set();
                    };
                    // The form runs its own message loop on a background STA thread, so it does
                    // not block or outlive the caller's thread.
                    System.Windows.Forms.Application.Run((System.Windows.Forms.Form)form);
                }) { IsBackground = true };

            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start();

            // Show blocks until the splash has been activated, polling every 100 ms.
            do
            {
                // wait until form has shown to close splash, then we can close form
                // and main will close splash
            } while (!showevent.WaitOne(100, false));
        }

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void UpdateStatus(string value)
        {
            form?.UpdateStatus(value);
        }

        /// <summary>
        /// Hide splash.
        /// </summary>
        public static void Hide(int delay = 1000)
        {
            if (closed)
            {
                return;
            }

            Close();
        }

        private static void Close()
        {
            if (closed)
            {
                return;
            }

            closed = true;

            ISplashForm splashform = form;
            if (splashform != null && !splashform.IsDisposed && splashform.IsHandleCreated)
            {
                try
                {
                    // Close is marshalled to the splash thread, since the form belongs to that
                    // thread.
                    splashform.BeginInvoke(new Action(splashform.Close), null);
                }
                catch
                {
                    // in case its not ready yet for close, don't worry. Once form
                    // is closed it null's this out anyway.
                }
            }
        }
    }
}
