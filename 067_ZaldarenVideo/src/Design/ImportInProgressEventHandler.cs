/*
 * Declares the handler for import progress, taking a sender and ImportInProgressEventArgs.
 */
namespace Zaldaren.Video.Design
{
    public delegate void ImportInProgressEventHandler(object sender, ImportInProgressEventArgs e);
}
