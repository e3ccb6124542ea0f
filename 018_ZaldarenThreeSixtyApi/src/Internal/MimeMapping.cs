namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using global::MimeMapping;

    /// <summary>
    /// Mime type helpers
    /// </summary>
    public static class MimeMapping
    {
        /// <summary>
        /// Map of file extensions to media types.
        /// </summary>
        private static readonly Dictionary<string, string> Mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { ".3g2", "video/3gpp2" },
                { ".3gp", "video/3gpp" },
                { ".dv", "video/x-dv" },
                { ".ico", "image/x-icon" },
                { ".m2v", "video/mpeg" },
                { ".m4v", "video/x-m4v" },
                { ".mp4", "video/mp4" },
                { ".svg", "image/svg+xml" },
                { ".webm", "video/webm" },
                { ".zip", "application/zip" }
            };

        /// <summary>
        /// Gets a file Mime Mapping.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <returns>
        /// The file Mime Mapping.
        /// </returns>
        public static string GetMimeMapping(string filePath)
        {
            // The table is case-insensitive, so lowering the extension here only matters for the
            // MimeUtility fallback. Path.GetExtension returns null for a null path.
            string extension = Path.GetExtension(filePath)?.ToLowerInvariant();
            // Entries in the local table take precedence over the library's mapping.
            if (!string.IsNullOrWhiteSpace(extension) && Mappings.TryGetValue(extension, out string mimeMapping))
            {
                return mimeMapping;
            }

            return MimeUtility.GetMimeMapping(filePath);
        }

        /// <summary>
        /// Gets the file extension associated with a media type.
        /// </summary>
        /// <param name="contentType">
        /// The media type to get the extension for.
        /// </param>
        /// <returns>
        /// The file extension associated with the media type, or or an empty string if no extension is associated.
        /// </returns>
        public static string GetExtension(string contentType)
        {
            if (string.IsNullOrWhiteSpace(contentType))
            {
                return string.Empty;
            }

            contentType = contentType.ToLowerInvariant();
            // The table is inverted on every call. This relies on each media type appearing only
            // once in it, because ToDictionary throws on a duplicate value.
            if (Mappings.ToDictionary(m => m.Value, m => m.Key).TryGetValue(contentType, out string extension))
            {
                return extension;
            }

            extension = MimeUtility.GetExtensions(contentType)?.FirstOrDefault();
            // Adds a leading dot when needed, so "mp4" becomes ".mp4" and the result matches the
            // form of the local table.
            if (!string.IsNullOrWhiteSpace(extension) && extension[0] != '.')
            {
                return "." + extension;
            }

            return extension ?? string.Empty;
        }
    }
}
