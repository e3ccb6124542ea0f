/*
 * Command button that runs a supplied action on Execute, ignoring the parameter and doing nothing
 * when the action is null. The owner shows or hides it through SetVisibility, and it keeps the
 * base class's CanExecute of true.
 */
using System;
using System.Windows;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class Button : ButtonBase,
                               IDesktopAppObsoleteSkipUpgradeButton
{
    private readonly Action executeAction;

    public Button(Action executeAction, IDispatcher dispatcher)
        : base(dispatcher)
    {
        this.executeAction = executeAction;
    }

    public override void Execute(object parameter)
    {
        executeAction?.Invoke();
    }

    public void SetVisibility(Visibility value)
    {
        Visibility = value;
    }
}
