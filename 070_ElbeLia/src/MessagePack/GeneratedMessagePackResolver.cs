/*
 * Maps the agent DTO types, plus read-only lists of several of them, to MessagePack formatters.
 * GetFormatter<T> reads a per-type static cache. The cache's static constructor asks a helper,
 * which looks the type up in a dictionary of integer keys and builds the matching formatter, or
 * returns null for unlisted types so a composite resolver can move on to its next resolver. The
 * nested DTO formatters shown write objects as string-keyed maps from precomputed key bytes. They
 * read maps in any key order, skip unknown keys and bracket each read with the options' depth
 * check.
 */
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Internal;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace MessagePack
{
    using System;

    /// <summary>Injection of generated formatters in Resolvers</summary>
    internal partial class AgentGeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// The constructor is private, so the static Instance is the only resolver of this type.
        /// </summary>
        private AgentGeneratedMessagePackResolver()
        {

        }

        /// <summary>
        /// Returns null for any T that has no entry in lookup, which is how a composite resolver
        /// tells it to try the next resolver.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>Generated Instance.</summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new AgentGeneratedMessagePackResolver();

        /// <summary>
        /// Each closed FormatterCache&lt;T&gt; has its own static field, and its static constructor
        /// runs once per T. Lookup and construction therefore happen on the first request for a
        /// type, and every later call returns that same instance.
        /// </summary>
        static class FormatterCache<T>
        {
            public static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                // When the type is not listed, the helper returns null and Formatter stays null.
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                if (f != null)
                {
                    // The cast relies on every key being paired in the switch with a formatter for
                    // exactly the type registered under that key. If the two tables disagree, the
                    // cast fails inside the static constructor and surfaces as a
                    // TypeInitializationException.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }

        static class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Maps each supported type to the small integer that the switch in GetFormatter
            /// branches on.
            /// </summary>
            static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> lookup;

            static GeneratedMessagePackResolverGetFormatterHelper()
            {
                // The capacity of 49 equals the number of entries added, keys 0 through 48, so the
                // dictionary never has to grow.
                lookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(49);
                // Keys 0 to 13 are IReadOnlyList<> interfaces, because DTO formatters ask the
                // resolver for the interface type; GallerySnapshotDto's Items, for example, ends
                // up at key 3.
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.AgentDataEntry>), 0);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.CommandSearchMatchDto>), 1);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.ContextMenuItemDto>), 2);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.GalleryItemDto>), 3);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.MetroMessageBoxButtonDto>), 4);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.ShapeStateItemDto>), 5);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.SlideLayerItemDto>), 6);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.StageDrawingPointDto>), 7);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.TimelineSelectedItemDto>), 8);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.TriggerConditionDto>), 9);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::ElbeLia.Agent.TriggerItemDto>), 10);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<string>), 11);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<global::System.Guid>), 12);
                lookup.Add(typeof(global::System.Collections.Generic.IReadOnlyList<int>), 13);
                // Keys 14 to 48 are the DTO types themselves. Adding a DTO needs both an entry
                // here and a case with the same number in the switch below.
                lookup.Add(typeof(global::ElbeLia.Agent.AgentDataEntry), 14);
                lookup.Add(typeof(global::ElbeLia.Agent.AgentOperationRequest), 15);
                lookup.Add(typeof(global::ElbeLia.Agent.AgentOperationResult), 16);
                lookup.Add(typeof(global::ElbeLia.Agent.AgentRuntimeIdentityDto), 17);
                lookup.Add(typeof(global::ElbeLia.Agent.AuthoringAgentReproStepRecord), 18);
                lookup.Add(typeof(global::ElbeLia.Agent.CommandSearchMatchDto), 19);
                lookup.Add(typeof(global::ElbeLia.Agent.ContextMenuItemDto), 20);
                lookup.Add(typeof(global::ElbeLia.Agent.ContextMenuSnapshotDto), 21);
                lookup.Add(typeof(global::ElbeLia.Agent.EditorSnapshotDto), 22);
                lookup.Add(typeof(global::ElbeLia.Agent.FormatShapeSnapshotDto), 23);
                lookup.Add(typeof(global::ElbeLia.Agent.GalleryItemDto), 24);
                lookup.Add(typeof(global::ElbeLia.Agent.GallerySnapshotDto), 25);
                lookup.Add(typeof(global::ElbeLia.Agent.GuideRefDto), 26);
                lookup.Add(typeof(global::ElbeLia.Agent.GuidesSnapshotDto), 27);
                lookup.Add(typeof(global::ElbeLia.Agent.MetroMessageBoxButtonDto), 28);
                lookup.Add(typeof(global::ElbeLia.Agent.MetroMessageBoxModalDto), 29);
                lookup.Add(typeof(global::ElbeLia.Agent.MissingFontsModalDto), 30);
                lookup.Add(typeof(global::ElbeLia.Agent.PreviewSnapshotDto), 31);
                lookup.Add(typeof(global::ElbeLia.Agent.ProjectOpenStatusDto), 32);
                lookup.Add(typeof(global::ElbeLia.Agent.PublishWebResultDto), 33);
                lookup.Add(typeof(global::ElbeLia.Agent.PublishWizardSnapshotDto), 34);
                lookup.Add(typeof(global::ElbeLia.Agent.ShapeStateItemDto), 35);
                lookup.Add(typeof(global::ElbeLia.Agent.ShapeStatesSnapshotDto), 36);
                lookup.Add(typeof(global::ElbeLia.Agent.SlideLayerItemDto), 37);
                lookup.Add(typeof(global::ElbeLia.Agent.SlideLayersSnapshotDto), 38);
                lookup.Add(typeof(global::ElbeLia.Agent.SnapshotResponse), 39);
                lookup.Add(typeof(global::ElbeLia.Agent.StageClientPointDto), 40);
                lookup.Add(typeof(global::ElbeLia.Agent.StageDrawingPointDto), 41);
                lookup.Add(typeof(global::ElbeLia.Agent.TimelineSelectedItemDto), 42);
                lookup.Add(typeof(global::ElbeLia.Agent.TimelineSnapshotDto), 43);
                lookup.Add(typeof(global::ElbeLia.Agent.TriggerConditionDto), 44);
                lookup.Add(typeof(global::ElbeLia.Agent.TriggerItemDto), 45);
                lookup.Add(typeof(global::ElbeLia.Agent.TriggerOwnerDto), 46);
                lookup.Add(typeof(global::ElbeLia.Agent.TriggerWizardSnapshotDto), 47);
                lookup.Add(typeof(global::ElbeLia.Agent.TriggersSnapshotDto), 48);
            }

            /// <summary>
            /// Returns object rather than a typed formatter, because the key is found at run time.
            /// FormatterCache&lt;T&gt; performs the cast.
            /// </summary>
            internal static object GetFormatter(Type t)
            {
                int key;
                // An unlisted type yields null, not an exception.
                if (!lookup.TryGetValue(t, out key)) return null;

                // Each call builds a new formatter, but FormatterCache calls this only once per
                // type.
                switch (key)
                {
                    // InterfaceReadOnlyListFormatter formats each element through
                    // options.Resolver. Under the composite app resolver, elements of these DTO
                    // lists therefore come back to this resolver's DTO cases.
                    case 0: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.AgentDataEntry>();
                    case 1: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.CommandSearchMatchDto>();
                    case 2: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.ContextMenuItemDto>();
                    case 3: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.GalleryItemDto>();
                    case 4: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.MetroMessageBoxButtonDto>();
                    case 5: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.ShapeStateItemDto>();
                    case 6: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.SlideLayerItemDto>();
                    case 7: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.StageDrawingPointDto>();
                    case 8: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.TimelineSelectedItemDto>();
                    case 9: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.TriggerConditionDto>();
                    case 10: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::ElbeLia.Agent.TriggerItemDto>();
                    case 11: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<string>();
                    case 12: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::System.Guid>();
                    // Lists of primitives need their own entries too, because the resolver is
                    // asked for the interface type, not an array.
                    case 13: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<int>();
                    // The concrete DTO formatters are the nested classes below, named through
                    // AgentGeneratedMessagePackResolver rather than the public namespace.
                    case 14: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.AgentDataEntryFormatter();
                    case 15: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.AgentOperationRequestFormatter();
                    case 16: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.AgentOperationResultFormatter();
                    case 17: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.AgentRuntimeIdentityDtoFormatter();
                    case 18: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.AuthoringAgentReproStepRecordFormatter();
                    case 19: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.CommandSearchMatchDtoFormatter();
                    case 20: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.ContextMenuItemDtoFormatter();
                    case 21: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.ContextMenuSnapshotDtoFormatter();
                    case 22: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.EditorSnapshotDtoFormatter();
                    case 23: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.FormatShapeSnapshotDtoFormatter();
                    case 24: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.GalleryItemDtoFormatter();
                    case 25: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.GallerySnapshotDtoFormatter();
                    case 26: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.GuideRefDtoFormatter();
                    case 27: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.GuidesSnapshotDtoFormatter();
                    case 28: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.MetroMessageBoxButtonDtoFormatter();
                    case 29: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.MetroMessageBoxModalDtoFormatter();
                    case 30: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.MissingFontsModalDtoFormatter();
                    case 31: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.PreviewSnapshotDtoFormatter();
                    case 32: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.ProjectOpenStatusDtoFormatter();
                    case 33: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.PublishWebResultDtoFormatter();
                    case 34: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.PublishWizardSnapshotDtoFormatter();
                    case 35: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.ShapeStateItemDtoFormatter();
                    case 36: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.ShapeStatesSnapshotDtoFormatter();
                    case 37: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.SlideLayerItemDtoFormatter();
                    case 38: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.SlideLayersSnapshotDtoFormatter();
                    case 39: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.SnapshotResponseFormatter();
                    case 40: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.StageClientPointDtoFormatter();
                    case 41: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.StageDrawingPointDtoFormatter();
                    case 42: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TimelineSelectedItemDtoFormatter();
                    case 43: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TimelineSnapshotDtoFormatter();
                    case 44: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TriggerConditionDtoFormatter();
                    case 45: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TriggerItemDtoFormatter();
                    case 46: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TriggerOwnerDtoFormatter();
                    case 47: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TriggerWizardSnapshotDtoFormatter();
                    case 48: return new AgentGeneratedMessagePackResolver.Zaldaren.Storyline.Agent.TriggersSnapshotDtoFormatter();
                    // Reached only if lookup holds a key that has no case here.
                    default: return null;
                }
            }
        }

        internal partial class Zaldaren
        {
            internal partial class Storyline
            {
                internal partial class Agent
                {
                    /// <summary>
                    /// Writes AgentDataEntry as a map with two string entries and rebuilds it
                    /// through its two-argument constructor.
                    /// </summary>
                    internal sealed class AgentDataEntryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.AgentDataEntry>
                    {
                        /// <summary>
                        /// The array length is written as one plus the key length. The extra
                        /// leading element is the one that Slice(1) drops when the read side
                        /// compares keys, and WriteRaw emits all of it. A constant byte array
                        /// returned as ReadOnlySpan&lt;byte&gt; in this form does not allocate on
                        /// each call.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Key() => new byte[1 + 3] { 163, 75, 101, 121 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Value() => new byte[1 + 5] { 165, 86, 97, 108, 117, 101 };

                        /// <summary>
                        /// Null is written as nil. Otherwise the map header of 2 must match the two
                        /// key/value pairs that follow.
                        /// </summary>
                        public void Serialize(ref MessagePackWriter writer, global::ElbeLia.Agent.AgentDataEntry value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(2);
                            // WriteRaw copies the precomputed key bytes unchanged, so they must
                            // already form a complete encoded key.
                            writer.WriteRaw(GetSpan_Key());
                            // String values go through the resolver's string formatter, so a null
                            // Key is written as nil.
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Key, options);
                            writer.WriteRaw(GetSpan_Value());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
                        }

                        public global::ElbeLia.Agent.AgentDataEntry Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // DepthStep increases reader.Depth and enforces the options' maximum
                            // nesting. The Depth-- after the loop restores it before returning.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // These locals start as null, so a key missing from the input reaches
                            // the constructor as null.
                            var __Key__ = default(string);
                            var __Value__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                // ReadStringSpan returns the key's bytes. Switching on their
                                // length first narrows the comparisons to the keys of that length.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    case 3:
                                        // GetKey packs up to eight leading bytes of the span into
                                        // a ulong and advances the span past them. A 3-byte key
                                        // fits in a single call, so one comparison against the
                                        // constant decides the match.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7955787UL)
                                        {
                                            __Key__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            // continue bypasses the reader.Skip() below, which
                                            // exists only for the values of unmatched keys.
                                            continue;
                                        }

                                        break;
                                    case 5:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435761733974UL)
                                        {
                                            __Value__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                // A key of another length, or one whose bytes did not match, has
                                // its value skipped, so the next iteration reads the next key.
                                reader.Skip();
                            }

                            // Both values go to the constructor, whether or not their keys were
                            // present.
                            var ____result = new global::ElbeLia.Agent.AgentDataEntry(__Key__, __Value__);
                            // This balances the DepthStep taken before the map was read.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Writes AgentOperationRequest as a four-entry map. It reads into an instance
                    /// made with the parameterless constructor, so absent keys keep that
                    /// constructor's defaults.
                    /// </summary>
                    internal sealed class AgentOperationRequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.AgentOperationRequest>
                    {
                        static global::System.ReadOnlySpan<byte> GetSpan_OperationId() => new byte[1 + 11] { 171, 79, 112, 101, 114, 97, 116, 105, 111, 110, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_CorrelationId() => new byte[1 + 13] { 173, 67, 111, 114, 114, 101, 108, 97, 116, 105, 111, 110, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_StepIndex() => new byte[1 + 9] { 169, 83, 116, 101, 112, 73, 110, 100, 101, 120 };

                        static global::System.ReadOnlySpan<byte> GetSpan_PayloadJson() => new byte[1 + 11] { 171, 80, 97, 121, 108, 111, 97, 100, 74, 115, 111, 110 };

                        /// <summary>
                        /// Null is written as nil. Otherwise the header of 4 must match the four
                        /// pairs written below.
                        /// </summary>
                        public void Serialize(ref MessagePackWriter writer, global::ElbeLia.Agent.AgentOperationRequest value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_OperationId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OperationId, options);
                            writer.WriteRaw(GetSpan_CorrelationId());
                            // CorrelationId and StepIndex use the Guid? and int? formatters, which
                            // write nil when the value is absent.
                            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.CorrelationId, options);
                            writer.WriteRaw(GetSpan_StepIndex());
                            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.StepIndex, options);
                            writer.WriteRaw(GetSpan_PayloadJson());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PayloadJson, options);
                        }

                        public global::ElbeLia.Agent.AgentOperationRequest Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // The instance exists before the loop, so each property is set as its
                            // key arrives. A repeated key overwrites the earlier value.
                            var ____result = new global::ElbeLia.Agent.AgentOperationRequest();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    // StepIndex is the only 9-byte key, so one full byte
                                    // comparison against its span, minus the leading element,
                                    // settles the match.
                                    case 9:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_StepIndex().Slice(1)))
                                        {
                                            ____result.StepIndex = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 11:
                                        // Both 11-byte keys start with an eight-byte head, which
                                        // is read once here. Each if then reads the remaining
                                        // bytes with a second GetKey.
                                        var keyHead = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                        // Because && short-circuits, the remaining bytes are read
                                        // only when the head matches. If the head does not match,
                                        // stringKey is left at the tail for the second test.
                                        if (keyHead == 5360516587666891088UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7237491UL)
                                        {
                                            ____result.PayloadJson = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        if (keyHead == 8028075772644520015UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6572398UL)
                                        {
                                            ____result.OperationId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    // CorrelationId is the only 13-byte key, so it is matched by a
                                    // full byte comparison.
                                    case 13:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CorrelationId().Slice(1)))
                                        {
                                            ____result.CorrelationId = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                reader.Skip();
                            }

                            // This balances the DepthStep before the loop. Unknown keys were
                            // already skipped, so the reader sits past the whole map.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed partial class AgentOperationResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.AgentOperationResult>
                    {
                        /// <summary>
                        /// Key spans for AgentOperationResult, in the same form as those above.
                        /// This span's bytes are identical to the request formatter's
                        /// GetSpan_OperationId, so both types write the same key for their
                        /// operation id.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_OperationId() => new byte[1 + 11] { 171, 79, 112, 101, 114, 97, 116, 105, 111, 110, 73, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Succeeded() => new byte[1 + 9] { 169, 83, 117, 99, 99, 101, 101, 100, 101, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_DurationMs() => new byte[1 + 10] { 170, 68, 117, 114, 97, 116, 105, 111, 110, 77, 115 };

                        static global::System.ReadOnlySpan<byte> GetSpan_FailureCode() => new byte[1 + 11] { 171, 70, 97, 105, 108, 117, 114, 101, 67, 111, 100, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ExceptionTypeName() => new byte[1 + 17] { 177, 69, 120, 99, 101, 112, 116, 105, 111, 110, 84, 121, 112, 101, 78, 97, 109, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ExceptionMessage() => new byte[1 + 16] { 176, 69, 120, 99, 101, 112, 116, 105, 111, 110, 77, 101, 115, 115, 97, 103, 101 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ExceptionData() => new byte[1 + 13] { 173, 69, 120, 99, 101, 112, 116, 105, 111, 110, 68, 97, 116, 97 };

                        static global::System.ReadOnlySpan<byte> GetSpan_Snapshot() => new byte[1 + 8] { 168, 83, 110, 97, 112, 115, 104, 111, 116 };

                        /// <summary>
                        /// This key and GetSpan_ModalExecuteDeferred have the same length, as do
                        /// several of the snapshot keys. A read switch on length alone therefore
                        /// cannot tell them apart; they need the byte comparisons used above.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_CommandSearchMatches() => new byte[1 + 20] { 180, 67, 111, 109, 109, 97, 110, 100, 83, 101, 97, 114, 99, 104, 77, 97, 116, 99, 104, 101, 115 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ModalExecuteDeferred() => new byte[1 + 20] { 180, 77, 111, 100, 97, 108, 69, 120, 101, 99, 117, 116, 101, 68, 101, 102, 101, 114, 114, 101, 100 };

                        static global::System.ReadOnlySpan<byte> GetSpan_PublishWizardSnapshot() => new byte[1 + 21] { 181, 80, 117, 98, 108, 105, 115, 104, 87, 105, 122, 97, 114, 100, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_TimelineSnapshot() => new byte[1 + 16] { 176, 84, 105, 109, 101, 108, 105, 110, 101, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_PublishWebResult() => new byte[1 + 16] { 176, 80, 117, 98, 108, 105, 115, 104, 87, 101, 98, 82, 101, 115, 117, 108, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_FormatShapeSnapshot() => new byte[1 + 19] { 179, 70, 111, 114, 109, 97, 116, 83, 104, 97, 112, 101, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_PreviewSnapshot() => new byte[1 + 15] { 175, 80, 114, 101, 118, 105, 101, 119, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_SlideLayersSnapshot() => new byte[1 + 19] { 179, 83, 108, 105, 100, 101, 76, 97, 121, 101, 114, 115, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ContextMenuSnapshot() => new byte[1 + 19] { 179, 67, 111, 110, 116, 101, 120, 116, 77, 101, 110, 117, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_GuidesSnapshot() => new byte[1 + 14] { 174, 71, 117, 105, 100, 101, 115, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_ShapeStatesSnapshot() => new byte[1 + 19] { 179, 83, 104, 97, 112, 101, 83, 116, 97, 116, 101, 115, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_TriggersSnapshot() => new byte[1 + 16] { 176, 84, 114, 105, 103, 103, 101, 114, 115, 83, 110, 97, 112, 115, 104, 111, 116 };

                        static global::System.ReadOnlySpan<byte> GetSpan_TriggerWizardSnapshot() => new byte[1 + 21] { 181, 84, 114, 105, 103, 103, 101, 114, 87, 105, 122, 97, 114, 100, 83, 110, 97, 112, 115, 104, 111, 116 };

                        /// <summary>
                        /// Each span here is built as one plus its key length, like every other key
                        /// span in these formatters.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_GallerySnapshot() => new byte[1 + 15] { 175, 71, 97, 108, 108, 101, 114, 121, 83, 110, 97, 112, 115, 104, 111, 116 };
                    }
                }
            }
        }
    }
}
