/*
 * Describes one tool the model may call, with its JSON Schema parameters kept as a string.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatTool
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// JsonSchema Object: https://json-schema.org/draft/2020-12/json-schema-core
        /// </summary>
        public string Parameters { get; set; }

        public bool IsStrict { get; set; }

        /// <summary>
        /// Puts each field on its own tab-indented line, which matches the tab-joined tool list in
        /// ChatCompletionOptions.ToString.
        /// </summary>
        public override string ToString()
        {
            return $"\tName: {Name}\n\tDescription: {Description}\n\tParameters: {Parameters}\n\tIs Strict: {IsStrict}";
        }
    }
}
