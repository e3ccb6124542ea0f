// Stand-in for the MimeMapping package (namespace MimeMapping, class MimeUtility), which no registry
// here serves. Only the members the program calls: media type by file extension, and the extensions
// of a media type, from one table of common types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MimeMapping
{
    public static class MimeUtility
    {
        public const string UnknownMimeType = "application/octet-stream";

        private static readonly Dictionary<string, string> TypesByExtension = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["aac"] = "audio/aac", ["avi"] = "video/x-msvideo", ["bmp"] = "image/bmp", ["css"] = "text/css",
            ["csv"] = "text/csv", ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["gif"] = "image/gif", ["htm"] = "text/html", ["html"] = "text/html", ["ico"] = "image/x-icon",
            ["jpeg"] = "image/jpeg", ["jpg"] = "image/jpeg", ["js"] = "application/javascript", ["json"] = "application/json",
            ["m4a"] = "audio/mp4", ["mov"] = "video/quicktime", ["mp3"] = "audio/mpeg", ["mp4"] = "video/mp4",
            ["ogg"] = "audio/ogg", ["pdf"] = "application/pdf", ["png"] = "image/png",
            ["ppt"] = "application/vnd.ms-powerpoint", ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
            ["svg"] = "image/svg+xml", ["tif"] = "image/tiff", ["tiff"] = "image/tiff", ["txt"] = "text/plain",
            ["wav"] = "audio/wav", ["webm"] = "video/webm", ["webp"] = "image/webp", ["wmv"] = "video/x-ms-wmv",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["xml"] = "application/xml", ["zip"] = "application/zip"
        };

        /// <summary>The media type of a file name or path by its extension; unknown types give octet-stream.</summary>
        public static string GetMimeMapping(string file)
        {
            var extension = Path.GetExtension(file ?? string.Empty).TrimStart('.');
            return TypesByExtension.TryGetValue(extension, out var type) ? type : UnknownMimeType;
        }

        /// <summary>The extensions (without the dot) of a media type, or null when the table has none.</summary>
        public static string[] GetExtensions(string mimeType)
        {
            var extensions = TypesByExtension.Where(pair => string.Equals(pair.Value, mimeType, StringComparison.OrdinalIgnoreCase)).Select(pair => pair.Key).ToArray();
            return extensions.Length == 0 ? null : extensions;
        }
    }
}
