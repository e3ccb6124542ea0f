using System;
using Zaldaren.Windows.Forms.Controls;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Floatable tab page event args.
    /// </summary>
    public sealed class FloatableTabPageEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="floatableTabPage"><see cref="FloatableTabPage"/></param>
        public FloatableTabPageEventArgs(FloatableTabPage floatableTabPage)
        {
            // Stored as given; a null page is not rejected.
            FloatableTabPage = floatableTabPage;
        }

        /// <summary>
        /// Floatable tab page
        /// </summary>
        public FloatableTabPage FloatableTabPage { get; }
    }
}
