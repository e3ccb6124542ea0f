/*
 * Defines two MessagePack-serializable types for a response: an array of output strings and a
 * code-and-message details object.
 */
using System;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Passing true keys each property by its name, so renaming a property changes the serialized
    /// form.
    /// </summary>
    [MessagePackObject(true)]
    public sealed class AiConnect3DObjectResponse
    {
        public String[] Outputs { get; set; }

        public OutputDetails OutputDetails { get; set; }
    }

    [MessagePackObject(true)]
    public class OutputDetails
    {
        public String Code { get; set; }

        public String Message { get; set; }
    }
}
