namespace Zaldaren.Video.Design.Dialogs;

/// <summary>
/// The video editor's "cannot load the video" error, the common encoding UI's dialog; the
/// operation that failed (for example "imported" or "edited") is kept with it.
/// </summary>
public sealed class OpenErrorDialog : Zaldaren.Common.Video.Encoding.UI.OpenErrorDialog
{
    public OpenErrorDialog()
    {
    }

    public OpenErrorDialog(string operation)
    {
        Operation = operation;
    }

    /// <summary>The operation the video failed in; null when not given.</summary>
    public string Operation { get; }
}
