/*
 * Holds settable, nullable import and export directories for closed caption files.
 */
namespace Zaldaren.ClosedCaptionsEditor;

public interface IEnvironmentSettings
{
    string? ClosedCaptionsImportDirectory { get; set; }
    
    string? ClosedCaptionsExportDirectory { get; set; }
}
