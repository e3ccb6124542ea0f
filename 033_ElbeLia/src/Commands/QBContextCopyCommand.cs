/*
 * Question bank context-menu copy, inheriting the ribbon copy behaviour unchanged.
 */
namespace ElbeLia.Commands;

public sealed class QBContextCopyCommand : RibbonQBCopyCommand
{
    QBContextCopyCommand()
    {
    }
}
