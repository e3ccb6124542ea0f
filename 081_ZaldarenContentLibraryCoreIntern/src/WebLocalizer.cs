/*
 * Localizes strings for one culture, using the localization held by the manifest provider. The
 * localization is read from the provider on every access, so it follows the latest manifest.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Translation;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{

    internal sealed class WebLocalizer : ILocalizer
    {
        private readonly CultureInfo cultureInfo;
        private readonly IEnumerable<CultureInfo> supportedCultures;
        private readonly IPackageManifestDataProvider packageManifestDataProvider;

        private ILocalization Localization
        {
            get { return packageManifestDataProvider.Localization; }
        }

        public WebLocalizer(CultureInfo cultureInfo, IEnumerable<CultureInfo> supportedCultures, IPackageManifestDataProvider packageManifestDataProvider)
        {
            this.cultureInfo = cultureInfo;
            this.supportedCultures = supportedCultures;
            this.packageManifestDataProvider = packageManifestDataProvider;
        }

        public bool IsValid
        {
            // Valid only if at least one supported culture passes NeutralCulturesMatch with this
            // culture, and the localization has every supported culture. An empty supported list
            // makes this false.
            get { return supportedCultures.Any(supportedCulture => supportedCulture.NeutralCulturesMatch(cultureInfo)) && IsLocalizationValid(); }
        }

        public bool HasLocalization(string name)
        {
            return Localization != null && Localization.HasLocalization(cultureInfo, name);
        }

        public string GetLocalization(string name)
        {
            // Unlike HasLocalization, this does not guard against a null Localization, so callers
            // should check HasLocalization or IsValid first.
            return Localization.GetLocalization(cultureInfo, name);
        }

        private bool IsLocalizationValid()
        {
            if (Localization == null)
            {
                return false;
            }

            if (!supportedCultures.All(expectedCultureInfo => Localization.HasCulture(expectedCultureInfo)))
            {
                return false;
            }

            return true;
        }
    }
}
