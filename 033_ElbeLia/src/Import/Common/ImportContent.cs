/*
 * Fronts an import provider for the UI: it forwards fetch, prepare and import calls, and turns the
 * provider's continuation errors into ImportErrorDescription values raised to its own listeners.
 * The provider's continuation event is hooked only when the provider also processes errors, and
 * every error-processing call is marshalled onto the main form's thread through Invoke. Providers
 * with a lifetime have Setup handed to the task server at construction and TearDown at disposal.
 * Disposal also unhooks the event and disposes a disposable provider.
 */
using System;
using Zaldaren.Configuration;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Zaldaren;

namespace ElbeLia.Import.Common;

public sealed class ImportContent:DisposableBase
{
    internal IImportProvider Provider {get; set;}

    private IImportErrorProcessor ErrorProcessor { get; set; }

    public ImportContent(ImportFileType importType,IImportProvider provider)
    {
        ImportFileType = importType;
        Provider = provider;
        if (provider is IImportErrorProcessor processor)
        {
            ErrorProcessor = processor;
            // Only a provider that is also an error processor gets this handler, so
            // ProcessContinuationError can rely on ErrorProcessor being set when it runs.
            Provider.ContinuationError += Provider_ContinuationError;
        }
        if ( Provider is IImportLifetime lifetime )
        {
            // Setup is handed to the task server here instead of being called directly on this
            // thread.
            ProgramState.TaskServer.RunTask(() => lifetime.Setup());
        }
    }

    public delegate bool NotifyContinuationErrorHandler(ImportErrorDescription errorDescription);

    public bool PausedOnError { get; private set; }

    /// <summary>
    /// A description marked SkipError cancels at once without asking listeners; otherwise
    /// PausedOnError is true while listeners decide, and their Cancel answer goes back to the
    /// provider through args.
    /// </summary>
    private void Provider_ContinuationError(object sender, ContinuationCancelEventArgs args)
    {
        ImportErrorDescription errorDescription = ProcessContinuationError(args.ErrorState,args.AllowContinue);
        if ( errorDescription.SkipError )
        {
            args.Cancel = true;
            return;
        }
        PausedOnError = true;
        bool cancel = NotifyContinuationError(errorDescription, args.AllowContinue);
        args.Cancel = cancel;
        PausedOnError = false;
    }

    private delegate ImportErrorDescription ProcessContinuationErrorHandler(object errorState, bool allowContinue);

    private ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
    {
        MainFormBase main = MainFormBase.Current;
        // Off the UI thread, the method calls itself again through the main form's Invoke, so the
        // processor always runs on the UI thread and the boxed result is cast back.
        if (main.InvokeRequired )
        {
            return (ImportErrorDescription)main.Invoke(new ProcessContinuationErrorHandler(ProcessContinuationError), errorState, allowContinue);
        }

        return ErrorProcessor!.ProcessContinuationError(errorState, allowContinue);
    }
        
    private delegate ImportErrorDescription ProcessFetchCompleteErrorStatusHandler(string filename, object errorstate);
        
    public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorstate)
    {
        MainFormBase main = MainFormBase.Current;
        if (main.InvokeRequired )
        {
            return (ImportErrorDescription)main.Invoke(
                new ProcessFetchCompleteErrorStatusHandler(ProcessFetchCompleteErrorStatus), filename,
                errorstate);
        }

        // Without an error processor there is nothing to describe, so callers get null; the
        // import-complete variant below does the same.
        return ErrorProcessor != null
            ? ErrorProcessor.ProcessFetchCompleteErrorStatus(filename, errorstate)
            : null;
    }
        
    private delegate ImportErrorDescription ProcessImportCompleteErrorStatusHandler(string filename, object errorstate, bool cancelled);
        
    public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorstate, bool cancelled)
    {
        MainFormBase main = MainFormBase.Current;
        if (main.InvokeRequired )
        {
            return (ImportErrorDescription)main.Invoke(
                new ProcessImportCompleteErrorStatusHandler(ProcessImportCompleteErrorStatus), filename, errorstate, cancelled);
        }

        return ErrorProcessor != null
            ? ErrorProcessor.ProcessImportCompleteErrorStatus(filename, errorstate, cancelled)
            : null;
    }

    public bool SupportsCancel(ImportOperation operation )
    {
        return Provider.SupportsCancel( operation );
    }

    public bool SupportsThumbnailCancel
    {
        get
        {
            return Provider.SupportsCancel( ImportOperation.Thumbnails );
        }
    }

    public bool SupportsImportCancel
    {
        get
        {
            return Provider.SupportsCancel( ImportOperation.Import );
        }
    }

    public ImportFileType ImportFileType { get;private set; }

    public IImportViewData FetchImportInfo( string filename , IProgress progress )
    {
        return Provider.FetchSlideSelectionInfo( filename, progress );
    }

    public void PrepareForImport(ImportContext importContext )
    {
        Provider.PrepareForImport(importContext);
    }

    public object Import( ImportArgs args , IProgress progress )
    {
        // Experiments stay off for the whole provider import and are re-enabled in the finally
        // block even if the import throws. The using declaration keeps potential-issue cache
        // invalidation suspended until the method returns, after that finally block has run.
        ProjectFile.DisableExperiments();
        using var _ = ContainerFactoryBase.Container.Resolve<IGetPotentialIssues>().SuspendCacheInvalidation();
        try
        {
            return Provider.Import(args, progress);
        }
        finally
        {
            ProjectFile.EnableExperiments();
        }
    }
        
    public event ImportContentContinuationEventHandler ContinuationError;
        

    /// <summary>
    /// Returns the Cancel flag left by listeners; with no listener it returns true, so an error
    /// nobody handles cancels the operation.
    /// </summary>
    public bool NotifyContinuationError(ImportErrorDescription errorDescription,bool allowContinue)
    {
        if ( ContinuationError != null )
        {
            ImportContentContinuationCancelEventArgs args = new (errorDescription,allowContinue);
            ContinuationError(this,args);
            return args.Cancel;
        }
        return true;
    }

    /// <summary>
    /// TearDown is queued before the handler is detached and the provider disposed; Provider is
    /// then cleared, so a later call skips this whole block.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if ( Provider != null )
        {
            if(Provider is IImportLifetime lifetime)
            {
                ProgramState.TaskServer.RunTask(()=> lifetime.TearDown());
            }

            Provider.ContinuationError -= Provider_ContinuationError;
            if (Provider is IDisposable disposable)
            {
                disposable.Dispose();
            }
            Provider = null;
        }
    }
    protected override void DisposeUnmanagedResources()
    {
    }
}
