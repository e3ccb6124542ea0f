using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design.Ai;

namespace ElbeLia.AI.Chat.Tools.Args
{
    /// <summary>
    /// Arguments the chat model supplies to the image tool; the Description attributes are the text
    /// the model sees.
    /// </summary>
    internal sealed class GenerateImageArgs
    {
        /// <summary>
        /// Gets or sets the image description.
        /// </summary>
        [Description("A description of the image to be generated.")]
        [JsonRequired]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the custom style description.
        /// </summary>
        [Description("A custom description about the style of the image. Leave this empty for the default style.")]
        public string CustomStyle { get; set; }

        /// <summary>
        /// Gets or sets the format of the image to be generated.
        /// </summary>
        [Description("Indicates the size format of the image to be generated. Landscape is the default.")]
        public AiImageSize Format { get; set; }
    }
}
