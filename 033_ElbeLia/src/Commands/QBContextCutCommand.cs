/*
 * Question bank context-menu cut, inheriting the ribbon cut behaviour unchanged.
 */
namespace ElbeLia.Commands;

public sealed class QBContextCutCommand : RibbonQBCutCommand
{
    QBContextCutCommand()
    {
    }
}
