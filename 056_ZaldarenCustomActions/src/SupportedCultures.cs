/*
 * UI cultures the installer accepts, with en-US as DefaultCulture and first entry; "es" is the
 * neutral Spanish culture, with no region.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Zaldaren.CustomActions
{
    public sealed class SupportedCultures
    {
        public static readonly CultureInfo DefaultCulture = new CultureInfo("en-US");

        public static readonly IEnumerable<CultureInfo> All = new List<CultureInfo>
        {
            DefaultCulture,
            new CultureInfo("fr-FR"),
            new CultureInfo("de-DE"),
            new CultureInfo("es")
        };
    }
}
