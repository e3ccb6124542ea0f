/*
 * Declares a disposable enforcer that reports sign-in state and enforces the subscription against
 * a parent window.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Windows.Forms;

namespace Zaldaren.Licensing
{
    public interface ISubscriptionEnforcer: IDisposable
    {
        bool IsSignedIn { get; }

        bool Enforce(IWin32Window parentWindow);
    }
}
