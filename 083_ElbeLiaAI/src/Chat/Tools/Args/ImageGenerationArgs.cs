/*
 * Arguments for an image generation call. Only Description has to appear in the JSON. Style and
 * Format fall back to their enums' zero values when they are left out, whatever those values are.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design.Ai;

namespace ElbeLia.AI.Chat.Tools.Args
{
    internal class ImageGenerationArgs
    {
        [JsonRequired]
        [Description("A description of the image to be generated.")]
        public string Description { get; set; }

        [Description("Indicates whether a default or a custom style should be applied.")]
        public AiImageStyle Style { get; set; }

        /// <summary>
        /// Free text with no JsonRequired, so it may arrive as null.
        /// </summary>
        [Description("A custom description about the style of the image.")]
        public string CustomStyle { get; set; }

        [Description("Indicates the size format of the image to be generated. Landscape is the default.")]
        public AiImageSize Format { get; set; }
    }
}
