/*
 * Tracks the latest sign-in session pushed by an observable and reports whether the account menu
 * should be offered. Each push is moved onto the UI thread when the shared marshaling control
 * needs it. The stored session is then updated before the caller's callback runs, so the callback
 * sees the new state. Disposing ends the subscription.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

internal sealed class AccountSessionTracker : IDisposable
{
    private ISession currentSession;
    private readonly IDisposable sessionSubscription;

    public AccountSessionTracker(IObservable<ISession> sessionObservable, Action onSessionChanged)
    {
        sessionSubscription = sessionObservable.Subscribe(session =>
        {
            var control = CommandBase.MarshalingControl;
            // With no marshaling control, or when already on its thread, the session is applied
            // synchronously on the calling thread.
            if (control?.InvokeRequired == true)
            {
                control.BeginInvoke(new MethodInvoker(() =>
                {
                    currentSession = session;
                    onSessionChanged();
                }));
            }
            else
            {
                currentSession = session;
                onSessionChanged();
            }
        });
    }

    public ISession CurrentSession => currentSession;
    /// <summary>
    /// A missing session or sign-in result counts as signed out.
    /// </summary>
    public bool IsSignedIn => currentSession?.SignInResult?.IsSignedIn ?? false;
    /// <summary>
    /// Both the feature flag and an active sign-in are required.
    /// </summary>
    public bool IsAccountMenuAvailable => Features.StorylineSignIn.IsAvailable() && IsSignedIn;

    public void Dispose()
    {
        sessionSubscription?.Dispose();
    }
}
