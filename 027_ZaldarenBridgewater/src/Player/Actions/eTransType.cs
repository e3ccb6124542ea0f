/*
 * Transition kinds; after appear = 0, each value is a power of two, up to tween = 16.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions
{
    public enum eTransType
    {
        appear = 0,
        fly = 1,
        fade = 2,
        grow = 4,
        spin = 8,
        tween = 16
    }
}
