/*
 * Describes a modal page with a link command and calls that switch it to one of several error or
 * prompt states; the single sign-on state takes a restart callback.
 */
using System;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface ISignInModalPage : IModalPage
{
    ICommand LinkCommand { get; }

    void ShowNoConnection();

    void ShowUnableToListen();

    void ShowSignInError();

    void ShowProxyError();

    void ShowClockSkew();

    void ShowSingleSignOnPage(Action onRestart);

    void ShowLoginPrompt();
}
