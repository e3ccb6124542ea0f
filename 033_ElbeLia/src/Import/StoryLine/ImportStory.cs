/*
 * Adapts a story line project loader to the import pipeline. FetchSlideSelectionInfo creates a new
 * ImportStoryLineProject, loads the file into it, and retries while ContinuationError handlers
 * leave Cancel false. The loader is kept in a field and read by the later Import call. The three
 * Process methods turn SLImportResult codes into titles and messages for the caller. A loader is
 * disposed when the next fetch replaces it or when this object is disposed.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;

using System.Collections.Generic;
using Zaldaren;

namespace ElbeLia.Import.StoryLine;

using Zaldaren.Resources.Properties;

/// <summary>
/// Story line importer
/// </summary>
public sealed class ImportStory : DisposableBase, IImportProvider, IImportErrorProcessor
{
    /// <summary>
    /// Holds the loader created by the latest fetch, and Import reads it. It is replaced on every
    /// fetch, and the fetch's finally block disposes the previous loader.
    /// </summary>
    ImportStoryLineProject storyimporter;

    /// <summary>
    /// Both flags go unchanged to each loader that FetchSlideSelectionInfo creates.
    /// </summary>
    public ImportStory(bool deleteSlidesAfterUse, bool createNewVariables)
    {
        this.DeleteSlidesAfterUse = deleteSlidesAfterUse;
        this.CreateNewVariables = createNewVariables;
    }
    protected override void DisposeManagedResources()
    {
        DisposeImporter();
    }
    protected override void DisposeUnmanagedResources()
    {
    }
    /// <summary>
    /// Setting the field to null after disposing makes a second call do nothing.
    /// </summary>
    void DisposeImporter()
    {
        if (storyimporter != null)
        {
            storyimporter.Dispose();
            storyimporter = null;
        }
    }
    bool DeleteSlidesAfterUse { get; }
    bool CreateNewVariables { get; }

    /// <summary>
    /// Process the error conditions that may happen when trying to load a project
    /// </summary>
    public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
    {
        // Any errorState other than ContinuationErrorState, and any result code not matched below
        // (such as success), returns the description with its default values.
        ImportErrorDescription desc = new ImportErrorDescription();
        if (errorState is ContinuationErrorState cerr)
        {
            // This is a direct cast, so an ErrorCode of any other type throws
            // InvalidCastException. A null ErrorCode skips every branch below.
            SLImportResult sresult = (SLImportResult)cerr.ErrorCode;
            if (sresult != null)
            {
                if (sresult.Result == _ImportResult.failure)
                {
                    desc.ErrorMessage = string.Format(Resources.FileInUse, cerr.FilePath);
                    desc.Title = Resources.CouldNotOpenProject;
                }
                if (sresult.Result == _ImportResult.fileinuse)
                {
                    desc.ErrorMessage = string.Format(Resources.FileInUse, cerr.FilePath);
                    desc.Title = Resources.CouldNotOpenProject;
                }
                if (sresult.Result == _ImportResult.missingfeatures)
                {
                    desc.ErrorMessage = string.Format(Resources.MissingFeatures, AssemblyEx.GetEntryAssembly().GetName().Name);
                    desc.Title = Resources.CouldNotOpenProject;
                }
                // During continuation this code is only marked as skippable and gets no message.
                // ProcessFetchCompleteErrorStatus gives the same code its own title and message.
                if (sresult.Result == _ImportResult.storagefilenotsupported)
                {
                    desc.SkipError = true;
                }
            }
        }
        return desc;
    }
    /// <summary>
    /// When fetching is complete show problems
    /// </summary>
    public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState)
    {
        // Unlike the continuation path, the error state here is the SLImportResult itself, not
        // wrapped in a ContinuationErrorState.
        ImportErrorDescription desc = new ImportErrorDescription();
        if (errorState is SLImportResult res)
        {
            if (res.Result == _ImportResult.failure)
            {
                desc.ErrorMessage = string.Format(Resources.FileInUse, filename);
                desc.Title = Resources.CouldNotOpenProject;
            }
            if (res.Result == _ImportResult.fileinuse)
            {
                desc.ErrorMessage = string.Format(Resources.FileInUse, filename);
                desc.Title = Resources.CouldNotOpenProject;
            }
            if (res.Result == _ImportResult.missingfeatures)
            {
                desc.ErrorMessage = string.Format(Resources.MissingFeatures, AssemblyEx.GetEntryAssembly().GetName().Name);
                desc.Title = Resources.CouldNotOpenProject;
            }
            if (res.Result == _ImportResult.storagefilenotsupported)
            {
                desc.ErrorMessage = Resources.StorageFilesNotSupported;
                desc.Title = Resources.StorageFileImportConversionRequiredTitle;
            }
        }
        return desc;

    }

    /// <summary>
    /// WHen import completes show problems
    /// </summary>
    public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled)
    {
        ImportErrorDescription desc = new ImportErrorDescription();
        if (errorState is SLImportResult res)
        {
            // Only failure and missingfeatures produce a message here. Fileinuse and
            // storagefilenotsupported leave the description at its defaults, and cancelled is
            // never read.
            if (res.Result != _ImportResult.success)
            {
                if (res.Result == _ImportResult.failure)
                {
                    desc.ErrorMessage = string.Format(Resources.FileInUse, filename);
                    desc.Title = Resources.CouldNotOpenProject;
                }
                else if (res.Result == _ImportResult.missingfeatures)
                {
                    desc.ErrorMessage = string.Format(Resources.MissingFeatures, AssemblyEx.GetEntryAssembly().GetName().Name);
                    desc.Title = Resources.CouldNotOpenProject;
                }

            }
        }
        return desc;
    }

    InProductContentId IImportProvider.InProductContentId { get => InProductContentId.STORYLINE; }
    public void PrepareForImport(ImportContext context)
    {
    }

    public bool SupportsCancel(ImportOperation operation)
    {
        // Any operation other than Thumbnails and Import falls through to false.
        switch (operation )
        {
            case ImportOperation.Thumbnails:
                return false;
            case ImportOperation.Import:
                return true;
        }
        return false;
    }

    public IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress)
    {
        progress.SetProgressType(ProgressType.BusyMessage);
        // Keeps a reference to the previous loader so the finally block can dispose it after the
        // field is overwritten, whether loading succeeds, fails or throws.
        var tmp_impobj = storyimporter;

        var slratres = _ImportResult.fileinuse;

        try
        {
            storyimporter = new ImportStoryLineProject(DeleteSlidesAfterUse, CreateNewVariables);

            bool canttryagain = false;
            // Each pass calls Load again on the same loader. For example, fileinuse with a handler
            // that leaves Cancel false tries again, so a handler that never cancels keeps the loop
            // running.
            while(!canttryagain)
            {

             slratres = storyimporter.Load(ProjectFile.Current, filename, progress);
            if (slratres == _ImportResult.success)
            {
                // The loader itself serves as the view data and stays in the field for Import to
                // use.
                return storyimporter;
            }
            else
            if (ContinuationError != null)               
            {
                // give the caller a chance to deal with it
                var ea = new ContinuationCancelEventArgs(new ContinuationErrorState()
                {
                    ErrorCode = new SLImportResult(slratres, new List<Zaldaren.Design.ISlideBase>()),
                    FilePath = filename
                });
                // The handler sees the load code wrapped with an empty slide list; setting Cancel
                // ends the retries.
                ContinuationError(this, ea);
                if (ea.Cancel)
                    canttryagain = true;
                }
            else
                canttryagain = true; // didnt deal with it so we're done
            }
        }
        finally
        {
            if (tmp_impobj != null)
            {
                tmp_impobj.Dispose();
                tmp_impobj = null;
            }
        }
        // This is reached only after a handler cancels or when no handler is attached. It wraps
        // the last load code with an empty slide list.
        return ImportViewData.Failure(new SLImportResult(slratres, new List<Zaldaren.Design.ISlideBase>()));
    }
    public object Import(ImportArgs args, IProgress progress)
    {
        progress.SetProgressType(ProgressType.BusyMessage);
        // The field is null until a fetch has run and again after disposal. In that case a failure
        // result with a null slide list is returned.
        if (storyimporter != null)
        {
            // args.Context is dereferenced for ImportedScene, so it must be set.
            return storyimporter.Import(ProjectFile.Current, args.Context, args.SlideInfo, progress, args.Context.ImportedScene);
        }
        return new SLImportResult(_ImportResult.failure, null);
    }

    public event ContinuationEventHandler ContinuationError;
    /// <summary>
    /// Returns true when the import should stop: either a handler set Cancel or no handler is
    /// attached.
    /// </summary>
    public bool NotifyContinuationError(object yourerrorcode)
    {
        if (ContinuationError != null)
        {
            var ce = new ContinuationCancelEventArgs(yourerrorcode);
            ContinuationError(this, ce);

            return ce.Cancel;
        }
        else
        {
            // nobody handles the error, so the import stops
            return true;
        }

    }
}
