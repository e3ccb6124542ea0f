namespace ElbeLia.Import.Engage;

/// <summary>
/// Enumeration of FinishButtonVisibility options
/// </summary>
public enum FinishButtonVisibility
{
    /// <summary>
    /// Controls when the finish button of an imported Engage interaction is shown.
    /// </summary>
    DoNotShow,

    ShowAlways,

    UponCompletion
}
