/*
 * Internal enum whose only member, Quiet, therefore has the value zero.
 */
namespace Zaldaren.Video.Encoder.FFProbe.Internal;
internal enum LogLevel
{
    Quiet
}
