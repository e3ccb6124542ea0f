namespace ElbeLia.Import.Interfaces;

/// <summary>
/// Delegate method that is called when an import has completed.
/// </summary>
public delegate void ImportCompleteHandler(object userState);
