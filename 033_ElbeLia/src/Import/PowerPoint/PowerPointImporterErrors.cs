using static Zaldaren.Instances;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Properties;
using Zaldaren;

namespace ElbeLia.Import.PowerPoint;

/// <summary>
/// Maps continuation and fetch/import results from a PowerPoint import into user-facing titles and
/// messages; an empty ImportErrorDescription means nothing is shown.
/// </summary>
public sealed class PowerPointImporterErrors : IImportErrorProcessor
{
    /// <summary>
    /// Gets the error description based on the error code of the specified continuation error state.
    /// </summary>
    /// <param name="errorState">The error state of the continuation.</param>
    /// <param name="allowContinue">Whether continuing is allowed.</param>
    public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
    {
        // Starts empty so an unknown error state or an unlisted error code yields a description
        // with no title or message.
        ImportErrorDescription errorDescription = new();

        if (errorState is ContinuationErrorState continuationErrorState)
        {
            // ErrorCode is cast to ContinuationErrorCode; a value outside the listed cases falls
            // through and leaves the description empty.
            switch ((ContinuationErrorCode) continuationErrorState.ErrorCode)
            {
                case ContinuationErrorCode.QuizmakerFileMissing:
                    errorDescription.Title = Properties.Resources.QuizmakerFileMissingTitle;
                    // The file path fills the first format placeholder of the resource string, so
                    // the resource must keep that placeholder.
                    errorDescription.ErrorMessage = string.Format(Properties.Resources.QuizmakerFileMissingDescription, continuationErrorState.FilePath);
                    break;
                case ContinuationErrorCode.EngageFileMissing:
                    errorDescription.Title = Properties.Resources.EngageFileMissingTitle;
                    errorDescription.ErrorMessage = string.Format(Properties.Resources.EngageFileMissingDescription, continuationErrorState.FilePath);
                    break;
                case ContinuationErrorCode.QuizmakerImportFailed:
                    errorDescription.Title = Properties.Resources.QuizmakerImportFailedTitle;
                    errorDescription.ErrorMessage = Properties.Resources.QuizmakerImportFailedDescription;
                    break;
                case ContinuationErrorCode.QuizmakerImportVersionUnsupported:
                    errorDescription.Title = Properties.Resources.FailedToOpenQuizTitle;
                    errorDescription.ErrorMessage = Properties.Resources.FailedToOpenQuizMessage;
                    // Only the unsupported-version case carries a help link; every other case
                    // leaves HelpUrl unset.
                    errorDescription.HelpUrl = InProductContentId.InstructionalDesignVersions;
                    break;
                case ContinuationErrorCode.EngageImportFailed:
                    errorDescription.Title = Properties.Resources.EngageImportFailedTitle;
                    errorDescription.ErrorMessage = Properties.Resources.EngageImportFailedDescription;
                    break;
            }
        }

        return errorDescription;
    }

    /// <summary>
    /// Processes the error status of an operation and determines the appropriate error message and title to display to
    /// the user.
    /// </summary>
    /// <remarks>This method is typically used to provide user-friendly error messages based on the result of
    /// a file operation. The returned description can be used to display information in a dialog or notification.</remarks>
    /// <param name="filename">The name of the file associated with the operation. Used to provide context in the error message.</param>
    /// <param name="errorState">An object representing the current error state. If it is a <see cref="FetchSlidesResult"/>, specific error
    /// handling is performed; otherwise, a generic error description is returned.</param>
    /// <returns>An <see cref="ImportErrorDescription"/> containing a user-friendly error message and title corresponding to the
    /// error state. Returns a default instance if no error is present.</returns>
    public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState)
    {
        // Fetching has no cancellation flag, so it always passes false and any failure result
        // produces a message.
        return ProcessCompleteErrorStatus(filename, errorState, false);
    }

    /// <summary>
    /// Processes the import completion error status and returns a description of any error that occurred.
    /// </summary>
    /// <param name="filename">The name of the file being imported. Used to provide context in any error message.</param>
    /// <param name="errorState">An object representing the error state of the import. Must be a <see
    /// cref="FetchSlidesResult"/> value to indicate specific failure reasons; other values result in a generic error
    /// description.</param>
    /// <param name="cancelled">A value indicating whether the import operation was cancelled. If <see langword="true"/>, returns a default
    /// error description.</param>
    /// <returns>An <see cref="ImportErrorDescription"/> instance containing details about the error, or a default instance if
    /// no error occurred.</returns>
    public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled)
    {
        return ProcessCompleteErrorStatus(filename, errorState, cancelled);
    }


    /// <summary>
    /// Shared by fetch and import; only a FetchSlidesResult gets a message, and any other type or
    /// null returns an empty description.
    /// </summary>
    private static ImportErrorDescription ProcessCompleteErrorStatus(string filename, object errorState, bool cancelled)
    {
        if (errorState is not FetchSlidesResult fetchSlidesResult)
        {
            return new ImportErrorDescription();
        }

        switch (fetchSlidesResult)
        {
            case FetchSlidesResult.Success:
                // If we got this far with a success result then we're done.
                return new ImportErrorDescription();
            
            case FetchSlidesResult.Canceled:
                // Don't present an error if the user knowingly cancelled PowerPoint.
                return new ImportErrorDescription();

            // Every failure result is hidden when the caller reports cancellation, because a
            // cancel can end with any result code.
            default:
                // The Users may have cancelled the import manually but also the process may have crashed... so we just don't
                // tell them anything.  Or maybe they cancelled right at the finish line.
                return !cancelled ? new ImportErrorDescription { Title = Properties.Resources.FailedToImportPPTDialogTitle, ErrorMessage = GetExportErrorMessage(fetchSlidesResult, filename) } : new ImportErrorDescription();
        }
    }

    /// <summary>
    /// Builds the message body for a failed result; each format string takes the presentation file
    /// as its first argument.
    /// </summary>
    private static string GetExportErrorMessage(FetchSlidesResult exportResult, string presentationFile)
    {
        string errorMessage;
        switch (exportResult)
        {
            case FetchSlidesResult.OpenInOtherProcess:
                errorMessage = string.Format(Properties.Resources.PowerPointErrorOpenInOtherProcess, presentationFile);
                break;

            case FetchSlidesResult.ReadOnlyFile:
                errorMessage = string.Format(Properties.Resources.PowerPointErrorFileReadonly, presentationFile);
                break;

            case FetchSlidesResult.PasswordProtected:
                errorMessage = string.Format(Properties.Resources.PowerPointErrorPasswordProtected, presentationFile);
                break;

            case FetchSlidesResult.OtherFailure:
                errorMessage = string.Format(Properties.Resources.PowerPointErrorOtherFailure, presentationFile);
                break;

            // Only reachable by a direct call, since ProcessCompleteErrorStatus returns early for
            // Canceled.
            case FetchSlidesResult.Canceled:
                errorMessage = Properties.Resources.ImportWasCancelled;
                break;

            default:
                // The general message takes a second argument, the help URL for PowerPoint
                // content, so its resource needs two placeholders.
                errorMessage = string.Format(Properties.Resources.PowerPointErrorGeneral, presentationFile, InProductContent.GetUrl(InProductContentId.Powerpoint));
                break;
        }

        return errorMessage;
    }
}
