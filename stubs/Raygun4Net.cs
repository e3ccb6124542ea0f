// Stand-in for Raygun4Net (namespace Mindscape.Raygun4Net), which no registry here serves. The
// program only names these types in its client and report interfaces; no error report is sent.
using System;

namespace Mindscape.Raygun4Net
{
    /// <summary>An error report as the crash-reporting service receives it.</summary>
    public class RaygunErrorMessage
    {
    }

    /// <summary>The user an error report is about.</summary>
    public class RaygunIdentifierMessage
    {
    }

    /// <summary>Raised before a report is sent; handlers may cancel it.</summary>
    public class RaygunSendingMessageEventArgs : EventArgs
    {
    }
}
