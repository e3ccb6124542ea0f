/*
 * Wraps a string in a distinct ObjectProperty type through the NewType base.
 */
using Zaldaren.Types;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class ObjectProperty : NewType<ObjectProperty, string>
    {
        public ObjectProperty(string value) : base(value) { }

    }
}
