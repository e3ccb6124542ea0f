namespace Zaldaren.Design.Video.Publish
{
    internal static class CombinedLocalizedPublishNaming
    {
        /// <summary>
        /// Sanitizes one language for use as a filename suffix: each character that is not a letter, digit,
        /// "_" or "-" becomes "_", and every "-" is then rewritten to "_".
        /// </summary>
        public static string SanitizeLanguageSuffix(string languageName)
        {
            // Null or empty input gives null, not an empty string.
            if (string.IsNullOrEmpty(languageName))
                return null;

            var chars = languageName.ToCharArray();
            for (var i = 0; i < chars.Length; ++i)
            {
                var ch = chars[i];
                if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '-')
                    chars[i] = '_';
            }

            // Hyphens are kept by the loop and then turned into underscores, for example "pt-BR
            // (x)" becomes "pt_BR__x_".
            return new string(chars).Replace('-', '_');
        }
    }
}
