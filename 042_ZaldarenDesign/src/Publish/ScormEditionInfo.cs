/*
 * Turns a ScormEdition into the localized display text that the reporting view model compares
 * against; any value other than the three editions throws ArgumentOutOfRangeException.
 */
namespace Zaldaren.Design.Publish
{
    using System;
    using Zaldaren.Design.Properties;

    internal static class ScormEditionInfo
    {
        public static string GetDescription(this ScormEdition scormEdition)
        {
            return scormEdition switch
            {
                ScormEdition.Edition2 => Resources.Edition2,
                ScormEdition.Edition3 => Resources.Edition3,
                ScormEdition.Edition4 => Resources.Edition4,
                _ => throw new ArgumentOutOfRangeException(nameof(scormEdition)),
            };
        }
    }
}
