using System;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface IDelegateCommandFactory
{
    IDelegateCommand Create(Action executeMethod, Func<bool> canExecuteMethod);
}
