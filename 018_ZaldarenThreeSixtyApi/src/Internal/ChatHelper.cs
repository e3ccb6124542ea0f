/*
 * Builds the JSON request body for a chat-completion call from a message list and a set of
 * options. GetChatBody puts the top-level settings into a JObject, then hands the same object to
 * AddMessages, AddTools and AddStructuredResponseFormat, each of which adds one key only when it
 * has input, and finally serializes the object to a string. The helpers are static, keep no state
 * and only add keys to the object they are given. JObject.Add throws when a key already exists, so
 * each key must be added by exactly one step.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal class ChatHelper : IChatHelper
    {
        /// <summary>
        /// JSON property names and fixed values used in the request body. JsonSchemaTypeValue and
        /// JsonSchemaKey hold the same text but play different roles: the first is the value of
        /// "type" and the second is the key of the nested schema object.
        /// </summary>
        private static class Constants
        {
            public const string Model = "model";
            public const string FallbackModel = "fallbackModel";
            public const string Provider = "provider";
            public const string ToolChoice = "tool_choice";
            public const string Required = "required";
            public const string Role = "role";
            public const string Type = "type";
            public const string Text = "text";
            public const string ImageUrl = "image_url";
            public const string Url = "url";
            public const string Content = "content";
            public const string Id = "id";
            public const string Function = "function";
            public const string Name = "name";
            public const string Arguments = "arguments";
            public const string EmptyArguments = "{}";
            public const string ToolCalls = "tool_calls";
            public const string ToolCallId = "tool_call_id";
            public const string Messages = "messages";
            public const string Description = "description";
            public const string Strict = "strict";
            public const string Parameters = "parameters";
            public const string Tools = "tools";
            public const string Stream = "stream";
            public const string StreamOptions = "stream_options";
            public const string IncludeUsage = "include_usage";
            public const string Temperature = "temperature";
            public const string FrequencyPenalty = "frequency_penalty";
            public const string PresencePenalty = "presence_penalty";
            public const string ReasoningEffort = "reasoning_effort";
            public const string MaxCompletionTokens = "max_completion_tokens";
            public const string Metadata = "metadata";
            public const string FeatureName = "featureName";
            public const string WindowsDesktop = "windows_desktop";
            public const string ApplicationSource = "applicationSource";
            public const string ResponseFormat = "response_format";
            public const string JsonSchemaTypeValue = "json_schema";
            public const string JsonSchemaKey = "json_schema";
            public const string Schema = "schema";
        }

        /// <summary>
        /// Returns the body as a JSON string whose properties appear in the order they are added
        /// below. The options object is dereferenced at once, so it must not be null.
        /// </summary>
        public string GetChatBody(IList<ChatMessage> messages, ChatCompletionOptions options)
        {
            var jObject = new JObject
            {
                { Constants.Model, options.Model },
                { Constants.Stream, options.Stream }
            };
            if (!string.IsNullOrWhiteSpace(options.FallbackModel))
            {
                jObject.Add(Constants.FallbackModel, options.FallbackModel);
            }

            if (!string.IsNullOrWhiteSpace(options.Provider))
            {
                jObject.Add(Constants.Provider, options.Provider);
            }

            // A non-blank ReasoningEffort switches off the sampling settings. For example,
            // ReasoningEffort "low" with Temperature 0.7 produces reasoning_effort and no
            // temperature, frequency_penalty or presence_penalty.
            var isReasoningModel = !string.IsNullOrWhiteSpace(options.ReasoningEffort);
            if (isReasoningModel)
            {
                jObject.Add(Constants.ReasoningEffort, options.ReasoningEffort);
            }
            else
            {
                if (options.Temperature.HasValue)
                {
                    jObject.Add(Constants.Temperature, options.Temperature.Value);
                }
                if (options.FrequencyPenalty.HasValue)
                {
                    jObject.Add(Constants.FrequencyPenalty, options.FrequencyPenalty.Value);
                }
                if (options.PresencePenalty.HasValue)
                {
                    jObject.Add(Constants.PresencePenalty, options.PresencePenalty.Value);
                }
            }

            // MaxTokens is sent under the max_completion_tokens name, and only when it has a
            // value.
            if (options.MaxTokens.HasValue)
            {
                jObject.Add(Constants.MaxCompletionTokens, options.MaxTokens.Value);
            }

            // Usage reporting is requested only for streamed requests, so stream_options never
            // appears when Stream is false.
            if (options.Stream)
            {
                jObject.Add(Constants.StreamOptions, new JObject
                {
                    { Constants.IncludeUsage, true }
                });
            }

            AddMessages(jObject, messages);
            AddTools(jObject, options.Tools);

            // Metadata is sent only while the AiChatDev feature is unavailable. The feature name
            // is PromptType followed by "Prompt", so a PromptType that prints as Summary gives
            // "SummaryPrompt".
            if (!Features.AiChatDev.IsAvailable())
            {
                jObject.Add(Constants.Metadata, new JObject
                {
                    { Constants.ApplicationSource, Constants.WindowsDesktop },
                    { Constants.FeatureName, $"{options.PromptType}Prompt" }
                });
            }

            // tool_choice is set whenever RequireToolCall is true, whether or not AddTools added
            // any tools.
            if (options.RequireToolCall)
            {
                jObject.Add(Constants.ToolChoice, Constants.Required);
            }

            // This step runs last and can throw ArgumentException, in which case no body is
            // returned.
            AddStructuredResponseFormat(jObject, options.StructuredResponseFormat);
            return JsonConvert.SerializeObject(jObject);
        }

        /// <summary>
        /// Writes each message as an object with a role and content, plus tool calls or a tool call
        /// id where they apply. When the list is null or empty, the messages key is left out
        /// entirely rather than sent as an empty array.
        /// </summary>
        private static void AddMessages(JObject jObject, IList<ChatMessage> messages)
        {
            if (messages == null || messages.Count == 0)
            {
                return;
            }

            var messagesArray = new JArray();
            foreach (var message in messages)
            {
                var messageObject = new JObject
                {
                    { Constants.Role, message.Role.GetApiString() }
                };

                // When content parts are present, content becomes an array of typed parts and the
                // plain Content string is ignored. Parts with blank text or URI are dropped, so a
                // message can end up with an empty content array.
                if (message.ContentParts is { Count: > 0 })
                {
                    var contentParts = new JArray();
                    foreach (var part in message.ContentParts)
                    {
                        var contentPart = new JObject
                        {
                            {Constants.Type, part.Type.GetApiString()}
                        };
                        // The type switch runs only for non-blank parts, so a blank part of an
                        // unmapped type is dropped silently instead of throwing.
                        if (!string.IsNullOrWhiteSpace(part.TextOrImageUri))
                        {
                            switch (part.Type)
                            {
                                case ChatMessageContentPartType.Text:
                                    contentPart.Add(Constants.Text, part.TextOrImageUri);
                                    break;
                                case ChatMessageContentPartType.Image:
                                    contentPart.Add(Constants.ImageUrl, new JObject
                                    {
                                        { Constants.Url, part.TextOrImageUri }
                                    });
                                    break;
                                default:
                                    // Only Text and Image parts are mapped, and any other type of
                                    // non-blank part stops building the whole body.
                                    throw new ArgumentOutOfRangeException();
                            }
                            contentParts.Add(contentPart);
                        }
                    }

                    messageObject.Add(Constants.Content, contentParts);
                }
                else
                {
                    // A null Content is sent as an empty string, so every message without parts
                    // still carries a content key.
                    messageObject.Add(Constants.Content, message.Content ?? string.Empty);
                }

                // Each tool call is wrapped as a function call. Arguments are passed through as a
                // string and are not parsed, and null arguments become "{}".
                if (message.ToolCalls is { Count: > 0 })
                {
                    var toolCallsArray = new JArray();

                    foreach (var toolCall in message.ToolCalls)
                    {
                        var callObject = new JObject
                        {
                            { Constants.Id, toolCall.Id },
                            { Constants.Type, Constants.Function },
                            { Constants.Function, new JObject
                                {
                                    { Constants.Name, toolCall.ToolName },
                                    { Constants.Arguments, toolCall.ToolArguments ?? Constants.EmptyArguments }
                                }
                            }
                        };

                        toolCallsArray.Add(callObject);
                    }

                    messageObject.Add(Constants.ToolCalls, toolCallsArray);
                }

                // Only messages with the Tool role carry tool_call_id, which links the result back
                // to the id of an earlier tool call.
                if (message.Role == ChatMessageRole.Tool)
                {
                    messageObject.Add(Constants.ToolCallId, message.ToolCallId);
                }

                messagesArray.Add(messageObject);
            }

            jObject.Add(Constants.Messages, messagesArray);
        }

        /// <summary>
        /// Wraps each tool as {type: function, function: {name, description, strict, parameters}}.
        /// The tools key is left out when the list is null or empty.
        /// </summary>
        private static void AddTools(JObject jObject, IList<ChatTool> tools)
        {
            if (tools == null || tools.Count == 0)
            {
                return;
            }

            var toolsArray = new JArray();

            foreach (var tool in tools)
            {
                var functionObject = new JObject
                {
                    { Constants.Name, tool.Name },
                    { Constants.Description, tool.Description },
                    { Constants.Strict, tool.IsStrict }
                };

                // Parameters must be a JSON object string. JObject.Parse runs on any non-empty
                // value, including whitespace, and a parse failure is thrown unwrapped, unlike the
                // schema case below.
                if (!string.IsNullOrEmpty(tool.Parameters))
                {
                    functionObject.Add(Constants.Parameters, JObject.Parse(tool.Parameters));
                }

                var toolObject = new JObject
                {
                    { Constants.Type, Constants.Function },
                    { Constants.Function, functionObject }
                };

                toolsArray.Add(toolObject);
            }

            jObject.Add(Constants.Tools, toolsArray);
        }

        /// <summary>
        /// Adds a json_schema response format. It does nothing when the format is null or its
        /// SchemaJson is blank, and it requires Name once a schema is given.
        /// </summary>
        private static void AddStructuredResponseFormat(JObject jObject, ChatStructuredResponseFormat format)
        {
            if (string.IsNullOrWhiteSpace(format?.SchemaJson))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(format.Name))
            {
                throw new ArgumentException(
                    "StructuredResponseFormat.Name must be set when SchemaJson is set.",
                    nameof(format));
            }

            JObject schemaObject;
            // A parse failure is rethrown as an ArgumentException naming the format parameter,
            // with the original JsonException kept as the inner exception.
            try
            {
                schemaObject = JObject.Parse(format.SchemaJson);
            }
            catch (JsonException ex)
            {
                throw new ArgumentException(
                    "StructuredResponseFormat.SchemaJson is not valid JSON.",
                    nameof(format),
                    ex);
            }

            // Gives response_format: {type: json_schema, json_schema: {name, strict, schema}},
            // with the parsed schema embedded as an object rather than as a string.
            jObject.Add(Constants.ResponseFormat, new JObject
            {
                { Constants.Type, Constants.JsonSchemaTypeValue },
                {
                    Constants.JsonSchemaKey, new JObject
                    {
                        { Constants.Name, format.Name },
                        { Constants.Strict, format.Strict },
                        { Constants.Schema, schemaObject }
                    }
                }
            });
        }
    }
}
