using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a class that shows a wait cursor.
    /// </summary>
    public interface IWaitCursor
    {
        /// <summary>
        /// Shows the wait cursor in the shape of an hourglass.
        /// </summary>
        IDisposable Show();
    }
}
