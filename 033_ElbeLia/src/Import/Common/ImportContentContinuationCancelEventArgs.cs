/*
 * Event data for ImportContent.ContinuationError: the error description and whether continuing is
 * allowed, plus the inherited Cancel flag listeners set to stop.
 */
using System.ComponentModel;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Import.Common;

public sealed class ImportContentContinuationCancelEventArgs: CancelEventArgs
{
    public ImportErrorDescription ErrorDescription { get; }
        
    public bool AllowContinue { get; }
        
    public ImportContentContinuationCancelEventArgs(ImportErrorDescription errorDescription, bool allowContinue)
    {
        ErrorDescription = errorDescription;
        AllowContinue = allowContinue;
    }


}
