namespace PowerPointExport
{
    /// <summary>
    /// The events of the outgoing __PPTInfo interface, as the managed side subscribes to them;
    /// __PPTInfo_EventProvider connects them to the component's connection point.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterface(typeof(__PPTInfo), typeof(__PPTInfo_EventProvider))]
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface __PPTInfo_Event
    {
        event __PPTInfo_AbortConversionEventHandler AbortConversion;

        event __PPTInfo_ProgressEventHandler Progress;
    }
}
