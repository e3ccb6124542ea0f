/*
 * Runs the Design.Commands RedoCommand obtained through Command.GetCommand, ignoring the
 * parameter.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.Commands;

public sealed class RedoCommand : BaseErrorListCommand
{
    public override void Execute(object parameter)
    {
        Command.GetCommand<Design.Commands.RedoCommand>().Execute();
    }
}
