/*
 * Attribute value encodings numbered 0 to 5 in declaration order, from Base64 at 0 to Raw at 5.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal enum LicenseAttributeEncoding
{
    Base64,
    String,
    Long,
    Time,
    UInt,
    Raw
}
