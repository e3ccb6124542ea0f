/*
 * Optional delete and get actions for an AI avatar generation, each a nullable URL string with a
 * nullable method string.
 */
namespace ElbeLia.Ai.Avatars;

public sealed class AiAvatarsGenerationActions
{
    public AiAvatarsGenerationAction? Delete { get; set; }

    public AiAvatarsGenerationAction? Get { get; set; }

    public sealed class AiAvatarsGenerationAction
    {
        public string? Url { get; set; }

        public string? Method { get; set; }
    }
}
