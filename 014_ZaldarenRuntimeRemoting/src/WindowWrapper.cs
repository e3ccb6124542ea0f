using System;

namespace Zaldaren.Runtime.Remoting
{
    /// <summary>
    /// Provides a wrap for an unmanaged window handle to be used as a <see cref="T:System.Windows.Forms.IWin32Window"/> in managed code.
    /// </summary>
    public sealed class WindowWrapper : MarshalByRefObject, System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// The handle is stored as given and not checked or owned; the wrapper never closes it.
        /// </summary>
        private IntPtr _hwnd;

        /// <summary>
        /// Initalizes a new wrapper instance with the specified handle value.
        /// </summary>
        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        /// <summary>
        /// Gets the handle of the window to wrapped by this instance.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
