/*
 * Internal enum whose only member, Xml, takes the default value zero.
 */
namespace Zaldaren.Video.Encoder.FFProbe.Internal;
internal enum PrintFormat
{
    Xml
}
