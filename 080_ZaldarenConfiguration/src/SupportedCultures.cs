/*
 * Exposes a fixed set of four cultures, enumerated in the order en-US, fr-FR, de-DE, es. Every
 * instance enumerates the same static list.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

namespace Zaldaren.Configuration
{
    public sealed class SupportedCultures : IEnumerable<CultureInfo>
    {
        public static readonly CultureInfo EnglishUs = new("en-US");
        public static readonly CultureInfo FrenchFrance = new("fr-FR");
        public static readonly CultureInfo GermanGermany = new("de-DE");
        /// <summary>
        /// Neutral culture, so a stored "es-ES" does not match by name.
        /// </summary>
        public static readonly CultureInfo Spanish = new("es");

        private static readonly List<CultureInfo> All = new() { EnglishUs, FrenchFrance, GermanGermany, Spanish };

        public IEnumerator<CultureInfo> GetEnumerator()
        {
            return All.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
