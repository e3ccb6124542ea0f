/*
 * Question bank context-menu edit, using the ribbon edit behaviour with its own label.
 */
namespace ElbeLia.Commands;

public sealed class QBContextEditCommand : RibbonQBEditQuestionCommand
{
    public override string Text => Properties.Resources.AndEditQuestion;

    public QBContextEditCommand()
    {

    }
}
