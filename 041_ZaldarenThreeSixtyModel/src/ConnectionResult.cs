/*
 * Lists the outcomes of trying to connect to a service, from success to an unspecified error.
 */
namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Correlates to https://docs.microsoft.com/en-us/windows/win32/winauto/ncbstat#values-returned-to-the-name_buffer-field-for-the-adapter_status-command
    /// </summary>
    public enum ConnectionResult
    {
        Success,
        ServiceError,
        ServiceNotFound,
        ServiceNotStarted,
        UnspecifiedError
    }
}
