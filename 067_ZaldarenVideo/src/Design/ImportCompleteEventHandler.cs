/*
 * Declares the handler for import completion, taking a sender and ImportCompleteEventArgs.
 */
namespace Zaldaren.Video.Design
{
    public delegate void ImportCompleteEventHandler(object sender, ImportCompleteEventArgs e);
}
