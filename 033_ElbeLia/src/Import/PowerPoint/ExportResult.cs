/*
 * PowerPoint export outcomes, where Success is 0 and thus the default value, Canceled stands
 * apart, and each Error member names one failure.
 */
namespace ElbeLia.Import.PowerPoint
{
    public enum ExportResult
    {
        Success,
        ErrorPowerPointNotInstalled,
        ErrorNoActivePresentation,
        ErrorPowerPointNotVisible,
        ErrorFailedToOpenPresentation,
        ErrorFailedToExport,
        ErrorPowerPointDialogOpen,
        Canceled,
        ErrorReadOnly,
        ErrorComException,
        ErrorElevation,
        ErrorPasswordProtected,
        ErrorOther
    }
}
