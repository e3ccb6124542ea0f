/*
 * Wraps a string in a distinct ObjectId type through the NewType base.
 */
using Zaldaren.Types;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class ObjectId : NewType<ObjectId, string>
    {
        public ObjectId(string value) : base(value) { }
    }
}
