using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class CharacterLibrary : ContentLibraryPackageLibrary<ICharacterMeta>, Remoting.Model.ICharacterLibrary
    {
        /// <summary>
        /// Every type other than Illustrated (the static characters) is cast to the photographic meta, so any such meta
        /// must implement IPhotographicCharacterMeta or the cast throws.
        /// </summary>
        public override IEnumerable<ICharacterMeta> Metas => Library.Metas.Select(meta => meta.CharacterType != CharacterType.Illustrated
            ? (ICharacterMeta)new Remoting.Model.PhotographicCharacterMeta((IPhotographicCharacterMeta)meta)
            : new Remoting.Model.CharacterMeta(meta)).ToList();

        /// <summary>
        /// The base library is cast to ICharacterLibrary, which the constructor guarantees by
        /// accepting only that type.
        /// </summary>
        public IEnumerable<IFilter> PoseFilters => ((ICharacterLibrary)Library).PoseFilters.Select(filter => new Remoting.Model.Filter(filter)).ToList();

        public CharacterLibrary(ThreeSixty.Model.ICharacterLibrary characterLibrary, IClientInfo clientInfo)
            : base(characterLibrary, clientInfo)
        {
        }
    }
}
