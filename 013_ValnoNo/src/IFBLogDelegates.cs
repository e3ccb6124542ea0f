/*
 * Declares the three delegate types, one per log level, each receiving a single log string
 * marshaled from COM as a BSTR.
 */
namespace ValnoNo
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void IFBLogEvents_LogErrorEventHandler([In][MarshalAs(UnmanagedType.BStr)] string logstr);
    [ComVisible(false)]
    public delegate void IFBLogEvents_LogInfoEventHandler([In][MarshalAs(UnmanagedType.BStr)] string logstr);
    [ComVisible(false)]
    public delegate void IFBLogEvents_LogWarningEventHandler([In][MarshalAs(UnmanagedType.BStr)] string logstr);
}
