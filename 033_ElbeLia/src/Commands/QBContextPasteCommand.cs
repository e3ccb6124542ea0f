/*
 * Question bank context-menu paste, inheriting the ribbon paste behaviour unchanged.
 */
namespace ElbeLia.Commands;

public sealed class QBContextPasteCommand : RibbonQBPasteCommand
{
    QBContextPasteCommand()
    {
    }
}
