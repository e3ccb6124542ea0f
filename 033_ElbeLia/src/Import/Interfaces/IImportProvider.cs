using ElbeLia.Import.Common;
using System.Collections.Generic;

namespace ElbeLia.Import.Interfaces;

/// <summary>
/// Interface that defines methods that content providers must conform to in
/// order to be imported into a story.
/// </summary>
public interface IImportProvider
{
    /// <summary>
    /// Asynchronously starts the operation of fetching import information from the source document.
    /// When the operation is complete, the callback function is invoked and the an implementation
    /// specific object is passed to provide information about the source.
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="callback"></param>
    void FetchImportInfoAsync(string filename, FetchImportInfoCompleteHandler callback);


    /// <summary>
    /// Asyncrhonously starts the process of importing into the story, which uses the retrieved
    /// slideImportInfo object created in the FetchImportInfoAsync call. When the operation is complete,
    /// the callback function is invoked.
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="outputfolder"></param>
    /// <param name="slideIncludeList"></param>
    /// <param name="progress"></param>
    /// <param name="context"></param>
    /// <param name="importResizeOptions"></param>
    /// <param name="callback"></param>
    void ImportAsync(string filename, string outputfolder, IList<bool> slideIncludeList,
        IImportProgress progress, ImportContext context, ImportResizeOptions importResizeOptions,
        ImportCompleteHandler callback);
}
