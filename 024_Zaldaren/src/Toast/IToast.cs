using System;

namespace Zaldaren.Toast;

/// <summary>
/// A toast as the toasters show it: its kind, title and text, how long it stays (milliseconds),
/// what a click on it does and what runs when it goes.
/// </summary>
public interface IToast
{
    ToastType Type { get; }

    string Title { get; }

    string Text { get; }

    int Duration { get; }

    bool IsClosable { get; }

    Action Action { get; }

    Action OnDismiss { get; }
}
