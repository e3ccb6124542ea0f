/*
 * Per-API detailed logging switch with the API's keys and a read-only IsDirty flag.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IDetailedApiLoggingViewModel
    {
        string ApiFriendlyName { get; }
        string[] ApiKeys { get; }
        bool LoggingEnabled { get; set; }
        bool IsDirty { get; }
    }
}
