/*
 * Defines the envelope used by the agent transport. It holds a request/response kind, a payload
 * encoding, the header names and topic suffixes as string constants, and one immutable type each
 * for received and outbound messages. The two message types carry the same fields: topic, kind,
 * optional request id and op, error code and detail, encoding and the payload bytes. Their
 * constructors store each argument as given, without validation.
 */
using System;
using System.Text;

namespace ElbeLia.Agent;

public enum StorylineAgentMessageKind
{
    Request,
    Response,
}

public enum StorylineAgentMessageEncoding
{
    Utf8Json,
    Utf8PlainText,
}

public static class StorylineAgentProtocolConstants
{
    /// <summary>
    /// MIME content types, one for each member of StorylineAgentMessageEncoding.
    /// </summary>
    public const string ContentTypeJson = "application/json";
    public const string ContentTypePlainText = "text/plain";
    /// <summary>
    /// Header names under which the envelope fields are carried.
    /// </summary>
    public const string HeaderType = "type";
    public const string HeaderId = "id";
    public const string HeaderOp = "op";
    public const string HeaderError = "error";
    public const string HeaderErrorDetail = "error_detail";
    public const string HeaderEncoding = "enc";
    /// <summary>
    /// Topic suffixes, one each for requests, responses and sender context.
    /// </summary>
    public const string RequestTopicSuffix = "requests";
    public const string ResponseTopicSuffix = "responses";
    public const string SenderContextTopicSuffix = "sender-context";
}

public sealed class StorylineAgentReceivedMessage
{
    /// <summary>
    /// RequestId and Op may be null, while ErrorCode and ErrorDetail are non-nullable strings that
    /// the caller must supply.
    /// </summary>
    public StorylineAgentReceivedMessage(string topic, StorylineAgentMessageKind kind, string? requestId, string? op, string errorCode,
        string errorDetail, StorylineAgentMessageEncoding encoding, ReadOnlyMemory<byte> payload)
    {
        Topic = topic;
        Kind = kind;
        RequestId = requestId;
        Op = op;
        ErrorCode = errorCode;
        ErrorDetail = errorDetail;
        Encoding = encoding;
        // ReadOnlyMemory<byte> is a view over the caller's buffer and the bytes are not copied, so
        // later changes to that buffer show through Payload.
        Payload = payload;
    }

    public string Topic { get; }
    public StorylineAgentMessageKind Kind { get; }
    public string? RequestId { get; }
    public string? Op { get; }
    public string ErrorCode { get; }
    public string ErrorDetail { get; }
    public StorylineAgentMessageEncoding Encoding { get; }
    public ReadOnlyMemory<byte> Payload { get; }
}

public sealed class StorylineAgentOutboundMessage
{
    /// <summary>
    /// Same fields and the same storage as StorylineAgentReceivedMessage, including the uncopied
    /// payload view.
    /// </summary>
    public StorylineAgentOutboundMessage(string topic, StorylineAgentMessageKind kind, string? requestId, string? op, string errorCode, string errorDetail,
        StorylineAgentMessageEncoding encoding, ReadOnlyMemory<byte> payload)
    {
        Topic = topic;
        Kind = kind;
        RequestId = requestId;
        Op = op;
        ErrorCode = errorCode;
        ErrorDetail = errorDetail;
        Encoding = encoding;
        Payload = payload;
    }

    public string Topic { get; }
    public StorylineAgentMessageKind Kind { get; }
    public string? RequestId { get; }
    public string? Op { get; }
    public string ErrorCode { get; }
    public string ErrorDetail { get; }
    public StorylineAgentMessageEncoding Encoding { get; }
    public ReadOnlyMemory<byte> Payload { get; }
}
