/*
 * Arguments for an image edit call. Four properties are read from the model's JSON. Description,
 * ImageSource and PlainTextDescription must be present; the rest are optional. The three internal
 * properties are left out of the JSON and are set in code after the arguments are read.
 */
using Zaldaren.Design.Ai;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Utils;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args.Images
{
    internal sealed class LegacyImageEditArgs
    {
        /// <summary>
        /// The description asks for a JSON object, but the property is a string. Reading it goes
        /// through StringOrObjectConverter.
        /// </summary>
        [JsonRequired]
        [Description("A JSON object description of how to edit the image.")]
        [JsonConverter(typeof(StringOrObjectConverter))]
        public string Description { get; set; }
        
        /// <summary>
        /// Selects which of IterationId, PictureShapeId or the internal Attachment identifies the
        /// source image. The description pairs each source with one of them.
        /// </summary>
        [JsonRequired]
        [Description("The source of the image to edit. Use Attachment any time an image is supplied along with the prompt, use Shape if the user is referring to a picture on a slide, and use PreviousIteration when the user wants to modify the previously generated image.")]
        public EditImageSource ImageSource { get; set; }

        [JsonRequired]
        [Description("REQUIRED - A short description of the image edit being performed.")]
        public string PlainTextDescription { get; set; }

        [Description("A custom description about the style of the image. Leave this empty for the default style.")]
        public string CustomStyle {  get; set; }

        [Description("Indicates the size format of the edited image. Landscape is the default.")]
        public AiImageSize Format { get; set; }

        /// <summary>
        /// Not required by the JSON, so it is null unless the model supplies it.
        /// </summary>
        [Description("IterationId of the iteration to use as the source image (if ImageSource is PreviousIteration)")]
        public string IterationId { get; set; }

        /// <summary>
        /// Also optional in the JSON and null when left out. Its description says which shape Id to
        /// pass for markers.
        /// </summary>
        [Description("Id of the shape whose image to edit (if ImageSource is Shape). Use a picture shape's Id, or for markers with embedded images use the marker shape's Id from context (see MarkerHasImageMedia).")]
        public string PictureShapeId { get; set; }

        /// <summary>
        /// JsonIgnore together with SchemaIgnore means the model can neither see nor set these
        /// values; only code assigns them.
        /// </summary>
        [SchemaIgnore]
        [JsonIgnore]
        internal string CurrentIterationId { get; set; }

        [SchemaIgnore]
        [JsonIgnore]
        internal string InitialIterationId { get; set; }

        [SchemaIgnore]
        [JsonIgnore]
        internal IChatAttachment Attachment { get; set; }
    }
}
