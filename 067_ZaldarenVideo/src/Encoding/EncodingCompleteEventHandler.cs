/*
 * Declares the handler for encoding completion, taking a sender and EncodingCompleteEventArgs.
 */
namespace Zaldaren.Video.Encoding
{
    public delegate void EncodingCompleteEventHandler(object sender, EncodingCompleteEventArgs e);
}
