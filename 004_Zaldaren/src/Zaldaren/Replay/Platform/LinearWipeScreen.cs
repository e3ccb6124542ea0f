/*
 * A transition screen that owns a WipeResource clip and disposes it after the base screen has been
 * disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Replay.Platform
{
    // Simulate a linear wipe on the screen.
    internal class LinearWipeScreen : TransitionScreen
    {
        private readonly PointF p_StartPosition;
        private readonly float p_ProgressPercentage;
        private readonly WipeResource p_Clip;

        public void Prepare()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
            }
            else
            {
                // The finally disposes p_Clip even if base disposal throws; a call with disposing
                // false leaves the clip alone.
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    ((IDisposable)p_Clip).Dispose();
                }
            }
        }
    }
}
