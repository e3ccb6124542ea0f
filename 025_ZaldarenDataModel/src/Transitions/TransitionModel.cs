/*
 * Abstract base of every transition: a leaf element with a Duration stored under "dur" that
 * defaults to 1000 milliseconds. Its constructors build either a new element or one from an
 * XElement.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Transitions
{
    public abstract class TransitionModel : ModelLeafElement
    {
        protected TransitionModel()
        {
        }

        protected TransitionModel(XElement element)
            : base(element)
        {
        }

        [Schema("dur")]
        public TimeSpanValue Duration { get; set; } = System.TimeSpan.FromMilliseconds(1000);
    }
}
