/*
 * Exposes four culture names from a CultureInfo through ICultureInfo, passing each read straight
 * through to the wrapped instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Zaldaren.Bootstrapper.Application
{
    [ExcludeFromCodeCoverage]
    internal sealed class CultureInfoWrapper : ICultureInfo
    {
        private readonly CultureInfo cultureInfo;

        public string Name
        {
            get { return cultureInfo.Name; }
        }

        public string DisplayName
        {
            get { return cultureInfo.DisplayName; }
        }

        public string NativeName
        {
            get { return cultureInfo.NativeName; }
        }

        /// <summary>
        /// Renames the framework's TwoLetterISOLanguageName to the interface's casing and returns
        /// the same value.
        /// </summary>
        public string TwoLetterIsoLanguageName
        {
            get { return cultureInfo.TwoLetterISOLanguageName; }
        }

        public CultureInfoWrapper(CultureInfo cultureInfo)
        {
            this.cultureInfo = cultureInfo;
        }
    }
}
