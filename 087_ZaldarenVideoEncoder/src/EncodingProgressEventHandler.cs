/*
 * Event delegate in the standard .NET pattern, taking a sender and EncodingProgressEventArgs.
 */
namespace Zaldaren.Video.Encoder;
public delegate void EncodingProgressEventHandler(object sender, EncodingProgressEventArgs e);
