/*
 * Three quality modes: Unspecified is zero, so it is the default value of an unset field.
 */
namespace Zaldaren.Video.Encoder;
public enum EncodeQualityType
{
    Unspecified = 0,
    Standard = 1,
    Custom = 2
}
