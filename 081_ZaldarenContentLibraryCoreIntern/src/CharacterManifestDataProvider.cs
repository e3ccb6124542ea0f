/*
 * Extends the generic package manifest provider with the character and pose filter lists taken
 * from a character manifest. The lists are refreshed each time the base provider applies a new
 * manifest through UpdateManifest.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class CharacterManifestDataProvider : PackageManifestDataProvider<ICharacterMeta>, ICharacterManifestDataProvider
    {
        public IEnumerable<IFilter> CharacterFilters { get; private set; }
        public IEnumerable<IFilter> PoseFilters { get; private set; }

        public CharacterManifestDataProvider(ITypePersistence<ICharacterManifest> manifestPersistence)
            : base(new PackageManifestTypePersistence<ICharacterManifest, ICharacterMeta>(manifestPersistence))
        {
            // The lists start empty, so both properties are non-null before any manifest has been
            // applied.
            CharacterFilters = new List<IFilter>();
            PoseFilters = new List<IFilter>();
        }

        protected override void UpdateManifest(IPackageManifest<ICharacterMeta> manifest)
        {
            base.UpdateManifest(manifest);

            // The base update runs first. The cast throws if a manifest that is not an
            // ICharacterManifest arrives here.
            CharacterFilters = ((ICharacterManifest)manifest).CharacterFilters;
            PoseFilters = ((ICharacterManifest)manifest).PoseFilters;
        }
    }
}
