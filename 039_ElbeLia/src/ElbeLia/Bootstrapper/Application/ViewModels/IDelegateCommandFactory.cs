/*
 * Builds delegate commands from an action and its can-execute check.
 */
using System;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface IDelegateCommandFactory
{
    IDelegateCommand Create(Action executeMethod, Func<bool> canExecuteMethod);
}
