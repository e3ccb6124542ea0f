/*
 * Per-API switch for detailed logging, with its keys and a dirty flag.
 */
namespace Zaldaren.Wpf.Diagnostics.ViewModel;

public interface IDetailedApiLoggingViewModel
{
    string ApiFriendlyName { get; }
    string[] ApiKeys { get; }
    bool LoggingEnabled { get; set; }
    bool IsDirty { get; }
}
