/*
 * Extension that turns a RequireComboItem into its localized display text from the project
 * resources.
 */
namespace ElbeLia.Forms.FormView
{
    using System;

    using ElbeLia.Properties;

    internal static class RequireComboItemInfo
    {
        public static string GetDescription(this RequireComboItem requireComboItem)
        {
            switch (requireComboItem)
            {
                case RequireComboItem.CanSkip:
                    return Resources.CanSkip;
                case RequireComboItem.Required:
                    return Resources.Required;
                default:
                    // Any value other than the two handled ones, such as an undefined cast
                    // integer, throws.
                    throw new ArgumentOutOfRangeException(nameof(requireComboItem));
            }
        }
    }
}
