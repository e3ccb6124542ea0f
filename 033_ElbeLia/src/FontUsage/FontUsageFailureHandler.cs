/*
 * Helpers for font-usage failures. Report tags the exception with the operation name and sends it
 * to the error reporter without awaiting the send. ShowError shows an error box unless the message
 * is null or blank.
 */
using System;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.FontUsage;

internal static class FontUsageFailureHandler
{
    public static void Report(Exception exception, string operation)
    {
        if (exception == null)
        {
            return;
        }

        exception.Data["FontUsageOperation"] = operation;
        Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
    }

    public static void ShowError(string message)
    {
        if (!string.IsNullOrWhiteSpace(message))
        {
            MessageBoxEx.ShowError(message);
        }
    }
}
