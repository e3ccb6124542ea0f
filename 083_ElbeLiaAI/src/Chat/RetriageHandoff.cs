namespace ElbeLia.AI.Chat;

/// <summary>
/// What a specialist hands to the orchestrator when it cannot finish the request.
/// </summary>
/// <param name="AgentName">
/// The specialist making the handoff.
/// </param>
/// <param name="Reason">
/// Why the request does not fit what this agent can do. Optional, and truncated when read.
/// </param>
/// <param name="RemainingRequest">
/// The part of the request left for another agent, when this agent already handled some
/// of it. Optional.
/// </param>
internal sealed record RetriageHandoff(string AgentName, string? Reason, string? RemainingRequest)
{
    /// <summary>
    /// Longest accepted <c>reason</c>, in characters.
    /// </summary>
    internal const int ReasonMaxLength = 160;

    /// <summary>
    /// Longest accepted <c>remainingRequest</c>, in characters.
    /// </summary>
    internal const int RemainingRequestMaxLength = 240;

    /// <summary>
    /// JSON Schema for the tool's parameters: both optional.
    /// </summary>
    internal const string ParametersSchema =
        """
        {
          "type": "object",
          "properties": {
            "reason": {
              "type": "string",
              "description": "Optional. In a few words, what this request needs that your tools cannot do, for example \"needs image editing\" or \"needs navigation to slide master view\"."
            },
            "remainingRequest": {
              "type": "string",
              "description": "Optional, and only when you already did part of the request yourself: the part left for another agent, in the user's terms."
            }
          }
        }
        """;

    /// <summary>
    /// Reads the tool call's arguments, when there are any that mean something.
    /// </summary>
    /// <param name="agentName">
    /// The agent making the handoff.
    /// </param>
    /// <param name="arguments">
    /// The raw arguments JSON the model generated, possibly empty or malformed.
    /// </param>
    public static RetriageHandoff? TryParse(string agentName, string? arguments)
    {
        // Empty or blank arguments mean the agent handed off without saying why, and that yields
        // no handoff.
        if (string.IsNullOrWhiteSpace(arguments))
        {
            return null;
        }

        try
        {
            // Valid JSON that is not an object, such as an array or a bare string, yields null
            // rather than throwing.
            var argumentsObject = System.Text.Json.Nodes.JsonNode.Parse(arguments) as System.Text.Json.Nodes.JsonObject;
            if (argumentsObject is null)
            {
                return null;
            }

            var reason = ReadString(argumentsObject, "reason");
            var remainingRequest = ReadString(argumentsObject, "remainingRequest");
            // A call whose fields are both missing, not strings or only whitespace carries nothing
            // to act on, so it is treated like no arguments.
            if (string.IsNullOrWhiteSpace(reason) && string.IsNullOrWhiteSpace(remainingRequest))
            {
                return null;
            }

            // Blank fields become null so readers test one empty state; the reason is cut to
            // ReasonMaxLength, while the remaining request is only trimmed.
            return new RetriageHandoff(
                agentName,
                string.IsNullOrWhiteSpace(reason) ? null : FastTriage.TruncateForTriage(reason, ReasonMaxLength),
                string.IsNullOrWhiteSpace(remainingRequest) ? null : remainingRequest.Trim());
        }
        catch (System.Text.Json.JsonException)
        {
            return null;
        }
    }

    private static string? ReadString(System.Text.Json.Nodes.JsonObject argumentsObject, string propertyName)
    {
        // A number, object or null under the property reads as absent rather than being converted
        // to text.
        return argumentsObject[propertyName] is System.Text.Json.Nodes.JsonValue value &&
               value.TryGetValue(out string? text)
            ? text
            : null;
    }
}
