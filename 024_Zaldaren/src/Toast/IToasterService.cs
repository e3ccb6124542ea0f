using System;

namespace Zaldaren.Toast;

/// <summary>
/// Pops a toast of a kind with a text, for a time, with an optional title and click handler.
/// </summary>
public interface IToasterService
{
    void Pop(ToastType toastType, string text, int displayTimeMilliseconds, string title = null, Action clickHandler = null, bool isClosable = true);
}
