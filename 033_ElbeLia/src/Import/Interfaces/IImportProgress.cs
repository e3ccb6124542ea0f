namespace ElbeLia.Import.Interfaces;

/// <summary>
/// Interface for showing import progress dialogs.
/// </summary>
public interface IImportProgress
{
    /// <summary>
    /// Update the progress percentage.
    /// </summary>
    /// <param name="progressPercentage"></param>
    void UpdateProgress(int progressPercentage);

    /// <summary>
    /// Sets the status message that indicates what the setup is currently doing.
    /// </summary>
    /// <param name="statusMessage"></param>
    void SetStatusMessage(string statusMessage);
}
