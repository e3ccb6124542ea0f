/*
 * Reuses all fields, encoding and JSON conversion of CreateShadow, changing only the command
 * character and the shape-shadow flag.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     CreateShapeShadow
    /// </summary>
    public class CreateShapeShadow : CreateShadow
    {
        private const string CommandId = "u";

        protected override string CommandIdValue => CommandId;

        [XmlIgnore]
        protected override bool IsShapeShadow => true;
    }
}
