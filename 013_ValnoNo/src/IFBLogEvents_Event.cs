namespace ValnoNo
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The log's events as a client subscribes to them; the event provider carries each one to the
    /// native component's IFBLogEvents connection point.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(IFBLogEvents), typeof(IFBLogEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IFBLogEvents_Event
    {
        event IFBLogEvents_LogInfoEventHandler LogInfo;
        event IFBLogEvents_LogWarningEventHandler LogWarning;
        event IFBLogEvents_LogErrorEventHandler LogError;
    }
}
