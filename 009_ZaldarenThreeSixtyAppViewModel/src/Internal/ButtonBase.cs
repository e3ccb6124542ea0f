/*
 * Base class for command buttons: CanExecute is true unless overridden, and subclasses supply
 * Execute. NotifyCanExecuteChanged raises CanExecuteChanged through the injected dispatcher. The
 * handler is copied first so that the delegate invoked is the one that was checked. Nothing is
 * raised when there are no subscribers.
 */
using System;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal abstract class ButtonBase : LabelBase,
                                     IButton
{
    private readonly IDispatcher dispatcher;

    protected ButtonBase(IDispatcher dispatcher)
    {
        this.dispatcher = dispatcher;
    }

    public virtual bool CanExecute(object parameter)
    {
        return true;
    }

    public abstract void Execute(object parameter);

    public event EventHandler CanExecuteChanged;

    protected void NotifyCanExecuteChanged()
    {
        OnCanExecuteChanged(EventArgs.Empty);
    }

    protected void OnCanExecuteChanged(EventArgs args)
    {
        var canExecuteChangedHandler = CanExecuteChanged;
        if (canExecuteChangedHandler != null)
        {
            dispatcher.Invoke(() => canExecuteChangedHandler(this, args));
        }
    }
}
