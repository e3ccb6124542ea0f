/*
 * Base for package manifests whose subclasses supply the metas; the JSON "localizations" object is
 * read into Localization and exposed to the non-generic interface as ILocalization.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal abstract class PackageManifest<T>: IPackageManifest<T>
        where T: IPackageMeta
    {
        public abstract IEnumerable<T> Metas { get; }

        [JsonProperty("localizations")]
        public Localization Localization { get; set; } = null!;
        ILocalization IPackageManifest.Localization => Localization;
    }
}
