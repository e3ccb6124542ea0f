/*
 * Declares the handler for encoding progress, taking a sender and EncodingInProgressEventArgs.
 */
namespace Zaldaren.Video.Encoding
{
    public delegate void EncodingInProgressEventHandler(object sender, EncodingInProgressEventArgs e);
}
