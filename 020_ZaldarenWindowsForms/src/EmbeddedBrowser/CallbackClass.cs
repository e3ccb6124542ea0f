using System;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser;

/// <summary>
/// An object to register with a browser (IJavaScriptHost.RegisterJsObject): the page calls its
/// method named <see cref="CallbackFunctionName" /> with two arguments, which are handed to the
/// callback given here.
/// </summary>
public sealed class CallbackClass<T1, T2>
{
    public const string CallbackFunctionName = nameof(Callback);

    private readonly Action<T1, T2> callback;

    public CallbackClass(Action<T1, T2> callback)
    {
        this.callback = callback;
    }

    public void Callback(T1 arg1, T2 arg2) => callback(arg1, arg2);
}
