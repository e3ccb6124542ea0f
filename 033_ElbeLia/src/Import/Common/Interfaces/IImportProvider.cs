using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Import.Common.Interfaces;

/// <summary>
/// An interface definition for an import service.
/// </summary>
public interface IImportProvider
{
    /// <summary>
    /// An event that is raised when a continuation action has occurred.
    /// </summary>
    event ContinuationEventHandler ContinuationError;

    /// <summary>
    /// A value indicating if the import operation supports canceling (csv importers and engage don't support this.)
    /// </summary>
    bool SupportsCancel(ImportOperation operation);

    /// <summary>
    /// The source to import.
    /// </summary>
    IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress);

    /// <summary>
    /// Identifies the content this provider imports.
    /// </summary>
    InProductContentId InProductContentId { get; }

    /// <summary>
    /// Called once the user's choices are known, before Import runs.
    /// </summary>
    void PrepareForImport(ImportContext context);

    /// <summary>
    /// Runs the import and reports through progress; the returned object is the error state, which
    /// may be null.
    /// </summary>
    object Import(ImportArgs ImportInfo, IProgress progress);
}
