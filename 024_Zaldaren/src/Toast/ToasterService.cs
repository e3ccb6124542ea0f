using System;

namespace Zaldaren.Toast;

/// <summary>
/// Keeps the toasts popped last, passing and persistent, and tells the toasters through the events.
/// </summary>
public sealed class ToasterService : IToasterService
{
    /// <summary>How long a persistent toast stays when the toaster times toasts (milliseconds).</summary>
    public const int PersistentDuration = int.MaxValue;

    public event EventHandler ToastChanged;

    public event EventHandler PersistentToastChanged;

    public IToast PoppedToast { get; private set; }

    public IToast PoppedPersistentToast { get; private set; }

    public void Pop(ToastType toastType, string text, int displayTimeMilliseconds, string title = null, Action clickHandler = null, bool isClosable = true)
    {
        PoppedToast = new TextToast
        {
            Type = toastType,
            Text = text,
            Duration = displayTimeMilliseconds,
            Title = title,
            Action = clickHandler,
            IsClosable = isClosable
        };
        ToastChanged?.Invoke(this, EventArgs.Empty);
    }

    public void PopPersistent(string title, string text, object authoredStyle = null, object content = null, Action onDismissed = null) =>
        SetPersistent(new ContentToast
        {
            Type = ToastType.Persistent,
            Title = title,
            Text = text,
            AuthoredStyle = authoredStyle,
            Content = content,
            Duration = PersistentDuration,
            OnDismiss = onDismissed
        });

    public void PopContentToast(ToastType toastType, string title, int duration, string buttonLabel = null, Action buttonAction = null, object content = null) =>
        SetPersistent(new ContentToast
        {
            Type = toastType,
            Title = title,
            Duration = duration,
            ButtonLabel = buttonLabel,
            Action = buttonAction,
            Content = content
        });

    /// <summary>
    /// The dismissed toast's OnDismiss runs once it is gone.
    /// </summary>
    public void Dismiss()
    {
        var dismissed = PoppedPersistentToast;
        if (dismissed == null)
        {
            return;
        }

        PoppedPersistentToast = null;
        PersistentToastChanged?.Invoke(this, EventArgs.Empty);
        dismissed.OnDismiss?.Invoke();
    }

    private void SetPersistent(IToast toast)
    {
        PoppedPersistentToast = toast;
        PersistentToastChanged?.Invoke(this, EventArgs.Empty);
    }
}
