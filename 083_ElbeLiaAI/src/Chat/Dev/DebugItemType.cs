/*
 * Categories for debug entries, covering prompts, context, triage, tool calls, responses, tokens
 * and errors.
 */
namespace ElbeLia.AI.Chat.Dev;

public enum DebugItemType
{
    UserPrompt,
    GeneralMessage,
    ChatHistory,
    SystemMessage,
    Context,
    Thumbnail,
    ChatOptions,
    TriageResult,
    ToolCall,
    ToolCallResponse,
    AssistantResponse,
    TokenUsage,
    Error,
    RawData
}
