/*
 * Timestamped diagnostic entry for a network failure, with message type, message text and an
 * optional URI, serializable to JSON and MessagePack.
 */
using System;
using Newtonsoft.Json;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Model;

[MessagePack.MessagePackObject(true)]
public sealed class NetworkFailureLogMessage
{
    [JsonProperty(Required = Required.Always)]
    public DiagnosticLogMessageType MessageType { get; }

    [JsonProperty(Required = Required.Always)]
    public string Message { get; }

    /// <summary>
    /// AllowNull means the JSON must contain the key but its value may be null.
    /// </summary>
    [JsonProperty(Required = Required.AllowNull)]
    public string Uri { get; }

    [JsonProperty(Required = Required.Always)]
    public DateTimeOffset Timestamp { get; }

    public NetworkFailureLogMessage(DiagnosticLogMessageType messageType, string uri, string message)
    {
        MessageType = messageType;
        Message = message;
        Uri = uri;
        // The timestamp is taken in UTC when the object is built, not passed in by the caller.
        Timestamp = DateTimeOffset.UtcNow;
    }
}
