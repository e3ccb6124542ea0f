/*
 * Wraps a string in a distinct ObjectContentJson type through the NewType base.
 */
using Zaldaren.Types;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class ObjectContentJson : NewType<ObjectContentJson, string>
    {
        public ObjectContentJson(string value) : base(value) { }
    }
}
