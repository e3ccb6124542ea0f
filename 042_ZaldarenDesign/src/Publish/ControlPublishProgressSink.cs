/*
 * Forwards progress updates to a publish target control that the delegate looks up again on every
 * call, and runs each update on the control's UI thread. Every method returns quietly when the
 * delegate yields null. SetDescription and UpdatePercent also skip a disposed PublishTargetBase
 * and swallow ObjectDisposedException, so a control disposed between the check and the call raises
 * no error. Calls made off the UI thread re-enter the same method through Invoke and wait for it
 * to finish. HideProgress instead uses BeginInvoke and returns at once.
 */
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Drives a <see cref="PublishTargetBase"/> control's progress UI via Control.Invoke.
/// </summary>
internal sealed class ControlPublishProgressSink : IPublishProgressSink
{
    private readonly Func<IPublishTargetBase?> ui;

    public ControlPublishProgressSink(Func<IPublishTargetBase?> ui) => this.ui = ui;

    public bool IsProgressShown => this.ui()?.IsProgressShown ?? false;

    public void SetDescription(string message)
    {
        try
        {
            if (this.ui() is not { } control ||
                (control is PublishTargetBase { IsDisposed: true }))
                return;

            if (control.InvokeRequired)
            {
                // On the UI thread InvokeRequired is false, so this recursion stops after one hop
                // and the method then reaches the direct call below.
                _ = control.Invoke(() => this.SetDescription(message));
                return;
            }

            control.SetProgressText(message);
        }
        catch (ObjectDisposedException) { }
    }

    public void SetLanguage(Zaldaren.Translation.ILanguage language)
    {
        if (this.ui() is not { } control)
            return;

        if (control.InvokeRequired)
        {
            _ = control.Invoke(new MethodInvoker(() => this.SetLanguage(language)));
            return;
        }

        control.SetProgressLanguage(language);
    }

    public void UpdatePercent(float percent, bool showProgress)
    {
        try
        {
            if (this.ui() is not { } control ||
                (control is PublishTargetBase { IsDisposed: true }))
                return;

            if (control.InvokeRequired)
            {
                _ = control.Invoke(() => this.UpdatePercent(percent, showProgress));
                return;
            }

            // Visibility is set before the percent, so a call with showProgress true and 50 shows
            // the bar and then sets it to 50.
            control.ShowProgress(showProgress);
            control.SetProgressPercent(percent);
        }
        catch (ObjectDisposedException) { }
    }

    public void HideProgress()
    {
        if (this.ui() is not { } control)
            return;

        if (control.InvokeRequired)
        {
            _ = control.BeginInvoke(new MethodInvoker(this.HideProgress));
            return;
        }

        control.ShowProgress(false);
    }

    public void Reset()
    {
        if (this.ui() is not { } control)
            return;

        if (control.InvokeRequired)
        {
            _ = control.Invoke(new MethodInvoker(this.Reset));
            return;
        }

        control.ResetProgress();
    }

    /// <summary>
    /// This is the only member that calls the control directly, without an InvokeRequired check.
    /// </summary>
    public void ShowWaitCursor() => this.ui()?.ShowWaitCursor();
}
