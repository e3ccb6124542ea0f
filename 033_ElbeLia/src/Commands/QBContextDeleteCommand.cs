/*
 * Question bank context-menu delete, inheriting the ribbon question delete unchanged.
 */
namespace ElbeLia.Commands;

public sealed class QBContextDeleteCommand : RibbonDeleteQuestionQBCommand
{
    public QBContextDeleteCommand()
    {

    }
}
