/*
 * Answers JavaScript alert and confirm dialogs from the embedded browser with MessageBoxEx boxes
 * shown on the browser control's thread. OnJSDialog runs the box through Invoke, passes the
 * true-or-false answer to the callback and returns true. Prompts, other dialog types and null
 * outcomes continue with false and return false. Before-unload and reset notifications are not
 * acted on.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Properties;
using CefSharp;

// ReSharper disable InconsistentNaming

namespace Zaldaren.Windows.Forms.EmbeddedBrowser;

public class MessageBoxExDialogHandler : IJsDialogHandler
{
    public void OnDialogClosed(IWebBrowser browserControl, IBrowser browser)
    {
    }

    public bool OnJSDialog(IWebBrowser browserControl, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
    {
        var result = Invoke(
            browserControl,
            () =>
            {
                switch (dialogType)
                {
                    case CefJsDialogType.Confirm:
                        // Confirm yields true only when the user picks Yes.
                        return MessageBoxEx.Show(messageText, Properties.Resources.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    case CefJsDialogType.Alert:
                        return MessageBoxEx.Show(messageText, Properties.Resources.Alert, MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK;
                    case CefJsDialogType.Prompt:
                        return null;
                    default:
                        return null;
                }
            });

        // A null result comes from a prompt, an unknown dialog type, or a control that is not a
        // ChromiumWebBrowser.
        if (result.HasValue)
        {
            var value = result.GetValueOrDefault();
            callback.Continue(value);
            return true;
        }

        callback.Continue(false);

        return false;
    }

    protected virtual bool? Invoke(IWebBrowser browserCtrl, Func<bool?> func)
    {
        try
        {
            // Control.Invoke runs func on the control's UI thread and blocks until it returns; the
            // as-cast gives null for other IWebBrowser implementations, which makes the result
            // null.
            return (bool?)((browserCtrl as ChromiumWebBrowser)?.Invoke((Delegate)func));
        }
        catch (ObjectDisposedException)
        {
            // A disposed control counts as a declined dialog rather than an error.
            return false;
        }
    }
    public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
    {
        // Before-unload dialogs are not answered here; the callback is left unused.
        return false;
    }

    public void OnResetDialogState(IWebBrowser browserControl, IBrowser browser)
    {
    }
}
