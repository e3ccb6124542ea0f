using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI
{
    /// <summary>
    /// Holds the name and schema text used to request structured output.
    /// </summary>
    [MessagePackObject(true)]
    public sealed class ChatStructuredResponseFormat
    {
        /// <summary>
        /// For Structured Response Format: "A name for your schema that can be used in your evaluation harness (e.g. my_awesome_json_schema)."
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The desired structured response format with all of the fields that should be returned.
        /// For Structured Response Format: A JSON Schema description of the output format that should be returned. Will be passed to AI in the system/user prompt.
        /// </summary>
        public string SchemaJson { get; set; }

        /// <summary>
        /// Default True: "Ensures that the outputs from your model always match your supplied schema (e.g. false)."
        /// </summary>
        public bool Strict { get; set; } = true;
    }
}
