/*
 * Photographic pose metadata that holds only the id given to its constructor and reports an empty
 * filter sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel
{
    internal sealed class DummyPhotographicCharacterPoseMeta : IPhotographicCharacterPoseMeta
    {
        private readonly string id;

        public string Id
        {
            get { return id; }
        }

        public IEnumerable<IFilterValueReference> Filters
        {
            get { return Enumerable.Empty<IFilterValueReference>(); }
        }
        
        public DummyPhotographicCharacterPoseMeta(string id)
        {
            // The id is stored as given, and null is not rejected.
            this.id = id;
        }
    }
}
