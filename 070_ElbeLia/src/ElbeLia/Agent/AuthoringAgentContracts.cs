/*
 * Describes recorded authoring repro steps. An enum lists the step kinds, and a MessagePack record
 * with string keys holds one step's payload, before and after snapshots, and whether it changed.
 * Helpers pack and unpack arrays of these records with
 * StorylineAgentMessagePackSerializer.Options. A separate scanner splits a UTF-8 buffer of
 * back-to-back JSON objects into strings in a single pass. It tracks brace depth plus string and
 * escape state, so braces inside strings do not end an object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MessagePack;

namespace ElbeLia.Agent;

public enum AuthoringAgentReproStepType
{
    Reset,
    SetProjectOpenStatus,
    SetPublishWebInvocationError,
    InvokePublishWeb,
    UpdateSlideLayersSnapshot,
    PublishingUpdate,
    CreateAndOpenProject,
    TimelineClickEvent,
    OpenPublishWizardWindow,
    SaveEditorSnapshot,
    ExecuteCommand,
    ReceiveMetroMessageBoxModalUpdate,
    ReceivePublishWizardSnapshotUpdate,
    ReceiveTimelineSnapshotUpdate,
}

/// <summary>Serializable expected delta for one repro step; field names included for drift checks.</summary>
[MessagePackObject]
public sealed class AuthoringAgentReproStepRecord
{
    /// <summary>
    /// The string Key attributes name each member by text rather than by index, so renaming a key
    /// changes the serialized form.
    /// </summary>
    [Key("Index")] public int Index { get; set; }

    [Key("StepType")] public AuthoringAgentReproStepType StepType { get; set; }

    /// <summary>
    /// The defaults keep these members non-null when a record is built without them.
    /// </summary>
    [Key("FieldNames")] public string[] FieldNames { get; set; } = [];

    /// <summary>
    /// Defaults to an empty JSON object rather than an empty string.
    /// </summary>
    [Key("PayloadJson")] public string PayloadJson { get; set; } = "{}";

    [Key("SnapshotBefore")] public AgentSnapshotDto? SnapshotBefore { get; set; }

    [Key("SnapshotAfter")] public AgentSnapshotDto? SnapshotAfter { get; set; }

    [Key("Changed")] public bool Changed { get; set; }

    [Key("StepLabel")] public string StepLabel { get; set; } = string.Empty;
}

public static class AuthoringAgentReproStepDtoMessagePack
{
    /// <summary>
    /// The list is copied to an array and packed with StorylineAgentMessagePackSerializer.Options,
    /// which is ContractlessStandardResolver.Options. That means the generated app resolver is not
    /// consulted here.
    /// </summary>
    public static byte[] SerializeArray(IReadOnlyList<AuthoringAgentReproStepRecord> steps)
    {
        return MessagePackSerializer.Serialize(steps.ToArray(), StorylineAgentMessagePackSerializer.Options);
    }

    public static AuthoringAgentReproStepRecord[] DeserializeArray(ReadOnlyMemory<byte> bytes)
    {
        return MessagePackSerializer.Deserialize<AuthoringAgentReproStepRecord[]>(bytes, StorylineAgentMessagePackSerializer.Options);
    }

    /// <summary>
    /// Extracts JSON objects in order from a concatenated multi-JSON byte array (same framing as the Python protocol).
    /// </summary>
    public static IReadOnlyList<string> SplitConcatenatedJsonObjects(ReadOnlySpan<byte> concatenatedUtf8)
    {
        var objects = new List<string>();
        int index = 0;
        while (index < concatenatedUtf8.Length)
        {
            // Skips every byte with a value of 32 or less, which covers space, tab, CR, LF and
            // other control bytes before each object.
            while (index < concatenatedUtf8.Length && concatenatedUtf8[index] <= 32)
            {
                index++;
            }

            // Trailing whitespace ends the scan instead of raising an error.
            if (index >= concatenatedUtf8.Length)
            {
                break;
            }

            // Only an opening brace may start a value. A stray comma or a top-level array such as
            // [1] throws here.
            if (concatenatedUtf8[index] != (byte)'{')
            {
                throw new FormatException("Expected JSON object start in concatenated JSON payload.");
            }

            // The depth, string and escape state is reset for each object. The object's start is
            // remembered so the slice can include its opening brace.
            int depth = 0;
            bool inString = false;
            bool escape = false;
            bool objectClosed = false;
            int start = index;
            while (index < concatenatedUtf8.Length && !objectClosed)
            {
                byte current = concatenatedUtf8[index];
                if (inString)
                {
                    // The byte after a backslash is consumed without being examined, so an escaped
                    // quote such as \" does not end the string.
                    if (escape)
                    {
                        escape = false;
                    }
                    else if (current == (byte)'\\')
                    {
                        escape = true;
                    }
                    else if (current == (byte)'"')
                    {
                        inString = false;
                    }

                    index++;
                    continue;
                }

                switch (current)
                {
                    // A quote outside a string enters string mode, and braces are ignored from
                    // then until the closing quote.
                    case (byte)'"':
                        inString = true;
                        break;
                    case (byte)'{':
                        depth++;
                        break;
                    case (byte)'}':
                        depth--;
                        // Depth returns to 0 only at the brace that closes the outermost object.
                        // For {"a":{"b":1}} {"c":"}"} this produces {"a":{"b":1}} and then
                        // {"c":"}"}, because the brace inside the string is never counted.
                        if (depth == 0)
                        {
                            int end = index + 1;
                            var sliceBytes = concatenatedUtf8.Slice(start, end - start);
                            // The slice covers start through the closing brace inclusive, and is
                            // decoded as UTF-8.
                            objects.Add(Encoding.UTF8.GetString(sliceBytes.ToArray()));
                            index = end;
                            objectClosed = true;
                            // The index already points past the brace, so continue skips the
                            // index++ below, and the loop test sees objectClosed and exits.
                            continue;
                        }

                        break;
                }

                index++;
            }

            // The input ran out before depth returned to 0.
            if (!objectClosed)
            {
                throw new FormatException("Unterminated JSON object in concatenated JSON payload.");
            }
        }

        // Empty or whitespace-only input throws here rather than returning an empty list.
        if (objects.Count == 0)
        {
            throw new FormatException("No embedded JSON objects found in payload.");
        }

        return objects;
    }
}
