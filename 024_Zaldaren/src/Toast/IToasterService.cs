using System;

namespace Zaldaren.Toast;

/// <summary>
/// Pops a toast of a kind with a text, for a time, with an optional title and click handler. A
/// persistent toast (one with content of its own, such as a survey) stands apart from the passing
/// ones: the toasters show whichever was popped last of each, as the events tell them.
/// </summary>
public interface IToasterService
{
    /// <summary>Raised when a passing toast is popped.</summary>
    event EventHandler ToastChanged;

    /// <summary>Raised when a persistent toast is popped or dismissed.</summary>
    event EventHandler PersistentToastChanged;

    /// <summary>The passing toast popped last; null before the first.</summary>
    IToast PoppedToast { get; }

    /// <summary>The persistent toast showing; null when none is.</summary>
    IToast PoppedPersistentToast { get; }

    void Pop(ToastType toastType, string text, int displayTimeMilliseconds, string title = null, Action clickHandler = null, bool isClosable = true);

    /// <summary>
    /// Pops a persistent toast with its own content, shown until dismissed; onDismissed runs when it
    /// goes.
    /// </summary>
    void PopPersistent(string title, string text, object authoredStyle = null, object content = null, Action onDismissed = null);

    /// <summary>
    /// Pops a content toast for a time, with an optional button.
    /// </summary>
    void PopContentToast(ToastType toastType, string title, int duration, string buttonLabel = null, Action buttonAction = null, object content = null);

    /// <summary>Dismisses the persistent toast showing, if any.</summary>
    void Dismiss();
}
