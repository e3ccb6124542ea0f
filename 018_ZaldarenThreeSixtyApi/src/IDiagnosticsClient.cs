using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// Diagnostic client that performs v1 API requests to Zaldaren 360 API endpoints.
    /// Returned objects contain the response status code and raw response content upon success.
    /// Returned object contains the status code and exception object and timeout status
    /// upon failure.
    public interface IDiagnosticsClient
    {
        /// <summary>
        /// Each call reports its status code, its URL and any exception instead of throwing, so one
        /// failing service does not stop the rest of the report.
        /// </summary>
        Task<IDiagnosticJsonResponse<string>> GetAuthAsync ();

        Task<IDiagnosticJsonResponse<string>> GetReachCoursesAsync ();

        Task<IDiagnosticJsonResponse<string>> GetContentLibraryCharactersAsync ();

        Task<IDiagnosticJsonResponse<string>> GetContentLibraryTemplatesAsync ();

        /// <summary>
        /// Reads the review items manifest, not a single item.
        /// </summary>
        Task<IDiagnosticJsonResponse<string>> GetReviewItemsManifestAsync ();

        Task<IDiagnosticJsonResponse<string>> GetProductsAsync ();

        /// <summary>
        /// Checks the stable products address separately from GetProductsAsync.
        /// </summary>
        Task<IDiagnosticJsonResponse<string>> GetProductsStableAsync ();

        Task<IDiagnosticJsonResponse<string>> GetStockMediaAsync ();

        Task<IDiagnosticJsonResponse<string>> GetRemoteFeaturesAsync ();

        Task<IDiagnosticJsonResponse<string>> GetTeamTemplatesAsync ();

        Task<IDiagnosticJsonResponse<string>> GetTeamFoldersAsync ();

        /// <summary>
        /// Team media folders are checked on their own, apart from team slide folders.
        /// </summary>
        Task<IDiagnosticJsonResponse<string>> GetTeamMediaFoldersAsync ();

        Task<IDiagnosticJsonResponse<string>> GetNotificationsAsync ();
    }
}
