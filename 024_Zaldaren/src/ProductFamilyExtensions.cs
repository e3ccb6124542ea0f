/*
 * Lists the products in each family, tells whether a family value is one of the five known
 * families, and decides whether a family may install older versions. CanInstallOlderVersions
 * checks IsKnownValue first, so it throws for Unknown and undefined values rather than answering.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren
{
    public static class ProductFamilyExtensions
    {
        /// <summary>Get all the products in the product family</summary>
        public static IEnumerable<Product> GetProducts(this ProductFamily productFamily)
        {
            // Each call returns a new array, and undefined values throw instead of yielding an
            // empty sequence.
            switch (productFamily)
            {
                case ProductFamily.Unknown:
                    // Unknown maps to a one-item sequence holding Product.Unknown, not to an empty
                    // one.
                    return new[] { Product.Unknown };

                case ProductFamily.Landara:
                    return new[]
                    {
                        Product.DesktopApp,
                        Product.DesktopService,
                        Product.InstallerService,
                        Product.CharacterPackager,
                        Product.TemplatePackager,
                        Product.ClosedCaptionsEditor,
                    };

                case ProductFamily.Peek:
                    return new[] { Product.Peek };

                case ProductFamily.Replay:
                    return new[] { Product.Replay };

                case ProductFamily.Storyline:
                    return new[]
                    {
                        Product.Storyline,
                        Product.StorylineDesktopService,
                        Product.StorylineInstallerService,
                        Product.ScreenRecorder,
                    };

                case ProductFamily.Studio:
                    return new[] { Product.Presenter, Product.Quizmaker, Product.Engage };

                default:
                    throw new ArgumentOutOfRangeException(nameof(productFamily), productFamily, null);
            }
        }

        /// <summary>Return true if this is a known value</summary>
        public static bool IsKnownValue(this ProductFamily productFamily)
        {
            // Unknown and any undefined cast value both fall to false, so this method never
            // throws.
            switch (productFamily)
            {
                case ProductFamily.Landara:
                case ProductFamily.Peek:
                case ProductFamily.Replay:
                case ProductFamily.Storyline:
                case ProductFamily.Studio:
                    return true;

                case ProductFamily.Unknown:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Throws for Unknown and undefined values instead of answering false. Of the known
        /// families, only Landara returns false.
        /// </summary>
        public static bool CanInstallOlderVersions(this ProductFamily productFamily)
        {
            if (!IsKnownValue(productFamily))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(productFamily),
                    productFamily,
                    $"Cannot determine whether {productFamily} supports older version installation");
            }

            // Zaldaren 360 apps should never install an older version via the installer service or installer executable
            return productFamily != ProductFamily.Landara;
        }
    }
}
