/*
 * Defines the End tag, which carries only its tag code and no fields.
 */
using Zaldaren ;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// End Tag.
    /// </summary>
    public sealed class End : TagBase
    {
        public End() : base( (ushort)SwfTagCode.End )
        {
        }
    }
}
