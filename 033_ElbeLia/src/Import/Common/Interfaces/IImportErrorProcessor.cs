namespace ElbeLia.Import.Common.Interfaces;

/// <summary>
/// An interface definition for handling and processing import errors.
/// </summary>
public interface IImportErrorProcessor
{
    /// <summary>
    /// Processes the continuation error and returns a description of the error that should be displayed to the user.
    /// </summary>
    ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue);

    /// <summary>
    /// Handles the error state and returns a description of the import error.
    /// </summary>
    ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState);

    /// <summary>
    /// Handles the error state and returns a description of the import error when import has completed.
    /// </summary>
    /// <param name="errorState">This maybe <see cref="String"/>, <see cref="Exception"/>, 
    /// <see cref="ImportErrorDescription"/> or null.</param>
    /// <param name="cancelled">Was import cancelled?</param>
    ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled);
}
