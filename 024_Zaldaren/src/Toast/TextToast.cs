using System;

namespace Zaldaren.Toast;

/// <summary>
/// A toast with a text (the passing kind), and the base of the content toast.
/// </summary>
public class TextToast : IToast
{
    public ToastType Type { get; init; }

    public string Title { get; init; }

    public string Text { get; init; }

    public int Duration { get; init; }

    public bool IsClosable { get; init; } = true;

    public Action Action { get; init; }

    public Action OnDismiss { get; init; }
}
