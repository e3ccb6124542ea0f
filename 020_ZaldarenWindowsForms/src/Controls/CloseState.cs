using System;

namespace Zaldaren.Windows.Forms.Controls
{
    /// <summary>
    /// States of a tab close button.
    /// </summary>
    [Flags]
    internal enum CloseState
    {
        /// <summary>
        /// Normal state.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Mouse is over the button.
        /// </summary>
        Hover = 1,

        /// <summary>
        /// Button is pressed.
        /// </summary>
        Down = 2
    }
}
