/*
 * Runs the Design.Commands UndoCommand obtained through Command.GetCommand, ignoring the
 * parameter.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.Commands;

public sealed class UndoCommand : BaseErrorListCommand
{
    public override void Execute(object parameter)
    {
        Command.GetCommand<Design.Commands.UndoCommand>().Execute();
    }
}
