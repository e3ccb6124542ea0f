/*
 * Lists deinterlacing modes; each Description attribute repeats its member's name.
 */
using System.ComponentModel;

namespace Zaldaren.Video.Encoding
{
    public enum VideoDeinterlacing
    {
        [Description("None")]
        None,

        [Description("Even")]
        Even,

        [Description("Odd")]
        Odd,

        [Description("Auto")]
        Auto
    }
}
