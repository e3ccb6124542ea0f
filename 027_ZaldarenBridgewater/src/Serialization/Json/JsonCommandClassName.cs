/*
 * Two class names, written through EnumMember as the lowercase strings eventable and uneventable.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    enum JsonCommandClassName
    {
        [EnumMember(Value = "eventable")]
        Eventable,
        [EnumMember(Value = "uneventable")]
        Uneventable
    }
}
