/*
 * Base for every serialized transform. Each subclass names its transform type and fills Args from
 * its own constructor.
 */
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal abstract class FilterTransform
    {
        public abstract string Type { get; }

        public virtual IEnumerable<double> Args
        {
            get;
            protected set;
        }
    }
}
