/*
 * Base for registries that read and write flag values through ISettings, with reads taken from the
 * current-user store.
 */
using System.Collections.Generic;

namespace Zaldaren.Configuration.Internal
{
    internal abstract class FeatureFlagRegistry
    {
        private readonly ISettings settings;

        protected FeatureFlagRegistry(ISettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Returns null for a missing key, otherwise the stored value as a string, with an empty
        /// string as the read default.
        /// </summary>
        protected string GetRawValue(string key)
        {
            if (!settings.Exists(key))
            {
                return null;
            }

            return settings.Read(key, string.Empty, PreferredRegistry.CurrentUser).ToString();
        }

        protected IEnumerable<string> GetAllValues(string key) { return settings.ReadAllValues(key, PreferredRegistry.CurrentUser); }

        protected void SetRawValue(string key, string value) { settings.Write(key, value); }

        protected void Delete(string key) { settings.Delete(key); }
    }
}
