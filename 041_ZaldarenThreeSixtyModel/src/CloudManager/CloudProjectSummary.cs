using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model.CloudManager
{
    /// <summary>
    /// What a cloud project holds: the scene and slide counts, the source
    /// language and the translated languages.
    /// </summary>
    [MessagePack.MessagePackObjectAttribute(true)]
    public sealed class CloudProjectSummary
    {
        public int SceneCount { get; set; }
        public int SlideCount { get; set; }
        public string? SourceLanguage { get; set; }

        /// <summary>
        /// Starts empty, so it is not null when the key is absent on read.
        /// </summary>
        public List<string> TranslatedLanguages { get; set; } = new();
    }
}
