namespace Zaldaren.Toast;

/// <summary>
/// A toast that shows content of its own (a view) below its title, with an optional button whose
/// click is the toast's Action.
/// </summary>
public sealed class ContentToast : TextToast
{
    public object Content { get; init; }

    public string ButtonLabel { get; init; }

    /// <summary>The authored style the content is drawn in; null for the default.</summary>
    public object AuthoredStyle { get; init; }
}
