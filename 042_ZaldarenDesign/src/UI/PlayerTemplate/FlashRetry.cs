/*
 * Calls one Flash function once after a delay, using a Windows Forms timer so that the call runs
 * on the UI thread. The default delay is 500 milliseconds.
 */
using System;
using System.Windows.Forms;
using AxShockwaveFlashObjects;
using Zaldaren.Drawing;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    public sealed class FlashRetry
    {
        private AxShockwaveFlash Flash { get; set; }
        private string Command { get; set; }
        private Timer Timer { get; set; }

        public FlashRetry(AxShockwaveFlash flash, string command)
        {
            Flash = flash;
            Command = command;
        }

        public void Start(int waitTime = 500)
        {
            Timer = new Timer { Interval = waitTime };
            Timer.Tick += Timer_Tick;
            Timer.Start();
        }

        /// <summary>
        /// The timer stops before the call, so each Start leads to at most one call. A disposed
        /// control is skipped, and any exception from the call is swallowed.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                ((System.Windows.Forms.Timer)sender).Stop();
                if (Flash != null && !Flash.IsDisposed)
                {
                    Flash.CallFunction(Command);
                }
            }
            catch { }
        }
    }
}
