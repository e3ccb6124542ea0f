/*
 * Supplies shape state names for photographic characters; Names always returns null, so none are
 * exposed.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Characters
{
    internal sealed class PhotographicCharacterShapeStateNames : ICharacterShapeStateNames
    {
        public Tuple<string, IEnumerable<IShapeStateName>> Names
        {
            get { return null; }
        }
    }
}
