/*
 * Lists the UI cultures the installer accepts, with en-US as the default. CustomActions compares
 * requests with each entry's Name, so "es" matches only the neutral code.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Zaldaren.Bootstrapper.Application
{
    public sealed class SupportedCultures
    {
        public static readonly CultureInfo DefaultCulture = new CultureInfo("en-US");

        public static readonly IEnumerable<CultureInfo> All = new List<CultureInfo>
        {
            new CultureInfo("zh-CN"),
            DefaultCulture,
            new CultureInfo("fr-FR"),
            new CultureInfo("de-DE"),
            new CultureInfo("es")
        };
    }
}
