/*
 * Packages the settings for a separate closed-captions editor process and passes them through a
 * temporary JSON file rather than on the command line itself. The launching side builds an
 * instance, calls ToCommandLineArguments to write the file and get its quoted path, and the editor
 * side calls FromCommandLineArguments to read it back. Each ClosedCaptionsEditorFile describes one
 * culture's media and caption paths, and an empty Culture marks the primary-culture file.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Globalization;

namespace Zaldaren.ClosedCaptions
{
    public sealed class ClosedCaptionsEditorArguments
    {
        public const string WindowHandleOutputPrefix = "HANDLE:";

        public ClosedCaptionsEditorFile[] Files { get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PrimaryCulture { get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DisplayCulture { get; }

        public string[] Cultures { get; }

        public string LanguageCode { get; }

        public string CaptionsFontFamily { get; }

        public int? CaptionsFontScalingPercentage { get; }

        public int? ParentProcessId { get; }

        public int? WindowWidth { get; }

        public int? WindowHeight { get; }

        public int? WindowTop { get; }

        public int? WindowLeft { get; }

        public string Path { get; }

        /// <summary>
        /// Picks the first file whose Culture is null or empty; it is null when no file qualifies,
        /// and Files must be non-null.
        /// </summary>
        [JsonIgnore]
        public ClosedCaptionsEditorFile PrimaryCultureFile => Files.FirstOrDefault(file => string.IsNullOrEmpty(file.Culture));

        /// <summary>
        /// Matches on the exact culture name, so for "fr-FR" only a file with Culture "fr-FR"
        /// matches and a "fr" file does not; with no match, or a null culture, it falls back to the
        /// primary-culture file, which may itself be null.
        /// </summary>
        public ClosedCaptionsEditorFile FileForCulture(CultureInfo culture)
        {
            if (culture == null) return PrimaryCultureFile;

            return Files.FirstOrDefault(file => file.Culture == culture.Name) ??
                   PrimaryCultureFile;
        }

        public ClosedCaptionsEditorArguments(
            ClosedCaptionsEditorFile[] files,
            string primaryCulture,
            string displayCulture,
            string[] cultures,
            string languageCode,
            string captionsFontFamily,
            int? captionsFontScalingPercentage,
            int? parentProcessId,
            int? windowWidth,
            int? windowHeight,
            int? windowTop,
            int? windowLeft)
        {
            // GetTempFileName creates a new, empty, uniquely named file on disk, so each
            // constructed instance gets its own file.
            Path = System.IO.Path.GetTempFileName();
            Files = files;
            CaptionsFontFamily = captionsFontFamily;
            CaptionsFontScalingPercentage = captionsFontScalingPercentage;
            PrimaryCulture = primaryCulture;
            DisplayCulture = displayCulture;
            Cultures = cultures;
            LanguageCode = languageCode;
            ParentProcessId = parentProcessId;
            WindowWidth = windowWidth;
            WindowHeight = windowHeight;
            WindowTop = windowTop;
            WindowLeft = windowLeft;
        }

        /// <summary>
        /// Serializes every non-ignored property, including Path, to JSON and overwrites the temp
        /// file with it. The quotes keep the returned path a single argument even when it contains
        /// spaces.
        /// </summary>
        public string ToCommandLineArguments()
        {
            var serializedObject = JsonConvert.SerializeObject(this, Formatting.None);
            File.WriteAllText(Path, serializedObject);
            return $"\"{Path}\"";
        }

        /// <summary>
        /// Only the first argument is used, as the path of the JSON file; an empty array makes
        /// First throw InvalidOperationException.
        /// </summary>
        public static ClosedCaptionsEditorArguments FromCommandLineArguments(string[] commandLineArguments)
        {
            var text = File.ReadAllText(commandLineArguments.First());
            return JsonConvert.DeserializeObject<ClosedCaptionsEditorArguments>(text);
        }
    }

    public sealed class ClosedCaptionsEditorFile
    {
        /// <summary>
        /// A null Culture is left out of the JSON, so on reading it keeps its empty-string default
        /// and the file counts as the primary-culture file.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Culture { get; set; } = string.Empty;

        public MediaType MediaType { get; set; }

        public string MediaInputPath { get; set; }

        public string OriginalMediaFileName { get; set; }

        public string ClosedCaptionsOutputPath { get; set; }

        public string ClosedCaptionsInputPath { get; set; }

        /// <summary>
        /// Excluded from the JSON, so this path stays with the launching process and never reaches
        /// the editor.
        /// </summary>
        [JsonIgnore]
        public string ClosedCaptionsImportPath { get; set; }

        public ClosedCaptionsEditorFile() { }

        /// <summary>
        /// The cultureInfo parameter is a culture name string and is compared against
        /// CultureInfo.Name in FileForCulture.
        /// </summary>
        public ClosedCaptionsEditorFile(
            string cultureInfo,
            MediaType mediaType,
            string mediaInputPath,
            string originalMediaFileName,
            string closedCaptionsOutputPath,
            string closedCaptionsInputPath,
            string closedCaptionsImportPath
)
        {
            Culture = cultureInfo;
            MediaType = mediaType;
            MediaInputPath = mediaInputPath;
            OriginalMediaFileName = originalMediaFileName;
            ClosedCaptionsOutputPath = closedCaptionsOutputPath;
            ClosedCaptionsInputPath = closedCaptionsInputPath;
            ClosedCaptionsImportPath = closedCaptionsImportPath;
        }
    }
}
