/*
 * Converts the AiConnect model objects for question requests, question responses and summary
 * requests to and from MessagePack maps keyed by property-name strings. Each Serialize writes a
 * map header with a fixed entry count, then each key as prebuilt raw bytes followed by its value.
 * Each Deserialize reads the map header, matches each key first by byte length and then by a
 * packed-integer or byte-sequence comparison, skips keys it does not know, and builds the object
 * from locals once the loop ends. Nested members such as Metadata, Inputs, Outputs, Data and
 * Answers are handed to whatever formatter options.Resolver returns, so one call can pass through
 * several of these formatters. Every Deserialize shown pairs options.Security.DepthStep with a
 * closing reader.Depth-- so nesting depth stays balanced across those calls.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
namespace MessagePack
{
    using System;
    using MessagePack.Internal;
    using System.Buffers;
    using MessagePack.Formatters;

    using Zaldaren.ThreeSixty.Model;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren 
        {
            internal partial class ThreeSixty 
            {
                internal partial class Model 
                {
                    internal sealed partial class AiConnectMetadataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectMetadata>
                    {


                        /// <summary>
                        /// Reads an AiConnectMetadata map with six string members. Any key that is
                        /// absent leaves its property null. A key that appears twice keeps the last
                        /// value read, because each match simply overwrites the local.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectMetadata Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // Nil stands for a null object. Returning here comes before DepthStep,
                            // so there is no Depth-- to balance on this path.
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Raises the reader's depth and throws once the depth limit in the
                            // security options is passed. This is what stops deeply nested input
                            // from recursing without bound. The matching reader.Depth-- runs just
                            // before the return below.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // Input that is not a map makes this throw. The count is the number of
                            // key/value pairs, and the loop reads exactly that many pairs whether
                            // or not their keys are known.
                            var length = reader.ReadMapHeader();
                            // All six locals start as null, so a map with zero entries produces an
                            // object whose string properties are all null.
                            var __BlockId__ = default(string);
                            var __CourseId__ = default(string);
                            var __InteractionSetId__ = default(string);
                            var __ResourceId__ = default(string);
                            var __ResourceType__ = default(string);
                            var __ApplicationSource__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                // Reads the key as raw UTF-8 bytes. All matching below works on
                                // these bytes, so it is exact and case-sensitive: a key that
                                // differs only in letter case falls through to FAIL.
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Switching on the byte length first means that at most one or two
                                // candidate keys need a real comparison. A length not listed here
                                // goes straight to the default branch.
                                switch (stringKey.Length)
                                {
                                    // Unknown keys are not an error. Skip consumes the value that
                                    // follows the key, which keeps the reader lined up on the next
                                    // key; without it, the value would be read as the next key.
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        // Moves on to the next key/value pair. The label blocks
                                        // below the switch are reached only by goto, never by
                                        // falling through.
                                        continue;
                                    
                                case 7:
                                        // Key spans hold the key exactly as Serialize writes it,
                                        // with a leading MessagePack string-header byte. Slice(1)
                                        // drops that byte so the comparison is against the bare
                                        // key bytes that ReadStringSpan returned.
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_BlockId().Slice(1))) goto BlockId;
                                        goto FAIL;
                                    
                                case 8:
                                        // Short keys are matched by turning their bytes into one
                                        // ulong with AutomataKeyGen.GetKey and comparing that with
                                        // a constant, rather than comparing byte by byte. A
                                        // mismatch goes to FAIL and the value is skipped.
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 7226418623608614723UL) goto FAIL;
                                        
                                        goto CourseId;
                                    
                                // Case order does not affect matching. Only the length and the
                                // following comparison decide which label runs.
                                case 17:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_ApplicationSource().Slice(1))) goto ApplicationSource;
                                        goto FAIL;
                                    
                                case 12:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_ResourceType().Slice(1))) goto ResourceType;
                                        goto FAIL;
                                    
                                case 10:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_ResourceId().Slice(1))) goto ResourceId;
                                        goto FAIL;
                                    
                                case 16:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_InteractionSetId().Slice(1))) goto InteractionSetId;
                                        goto FAIL;
                                }


                                // Each label reads one value through the string formatter from the
                                // resolver and returns to the loop. Reading the value here, after
                                // the key, keeps key and value consumption in step.
                                BlockId:
                                    
                                    __BlockId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                CourseId:
                                    
                                    __CourseId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                InteractionSetId:
                                    
                                    __InteractionSetId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                ResourceId:
                                    
                                    __ResourceId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                ResourceType:
                                    
                                    __ResourceType__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                ApplicationSource:
                                    
                                    __ApplicationSource__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // The object is built only after every pair is read, using its
                            // parameterless constructor and property setters. Members that never
                            // appeared keep the defaults held in the locals.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectMetadata();
                            ____result.BlockId = __BlockId__;
                            ____result.CourseId = __CourseId__;
                            ____result.InteractionSetId = __InteractionSetId__;
                            ____result.ResourceId = __ResourceId__;
                            ____result.ResourceType = __ResourceType__;
                            ____result.ApplicationSource = __ApplicationSource__;
                            // Undoes the DepthStep at the start. If a nested read throws, this
                            // line does not run, and the exception is left to the caller.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    /// <summary>
                    /// Formatter for AiConnectQuestionsData, a three-member map of
                    /// SupplementalPrompt, Inputs and Metadata.
                    /// </summary>
                    internal sealed class AiConnectQuestionsDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsData>
                    {
                        /// <summary>
                        /// Each key span returns the key bytes with their header byte already in
                        /// front. Serialize can then emit a key with one WriteRaw instead of
                        /// encoding the string each time, and Deserialize reuses the same bytes
                        /// after slicing off the header.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_SupplementalPrompt() { return new byte[]{178, 83, 117, 112, 112, 108, 101, 109, 101, 110, 116, 97, 108, 80, 114, 111, 109, 112, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Inputs() { return new byte[]{166, 73, 110, 112, 117, 116, 115}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Metadata() { return new byte[]{168, 77, 101, 116, 97, 100, 97, 116, 97}; }

                        /// <summary>
                        /// Writes the object as a map with three string keys. Key/value order is
                        /// fixed here, but Deserialize accepts the keys in any order.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsData value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A null object becomes nil, which Deserialize turns back into null.
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The header count must equal the number of key/value pairs written
                            // below. Adding a member means changing this count, adding a key span
                            // and adding a matching case in Deserialize.
                            writer.WriteMapHeader(3);
                            // The raw key bytes come first, then the value written by the next
                            // call, giving one map entry.
                            writer.WriteRaw(GetSpan_SupplementalPrompt());
                            // The string formatter comes from the resolver, so the options decide
                            // how a null SupplementalPrompt is written.
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SupplementalPrompt, options);
                            writer.WriteRaw(GetSpan_Inputs());
                            // The array formatter from the resolver writes the Inputs array and
                            // uses the resolver's AiConnectInput formatter for its elements.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectInput[]>().Serialize(ref writer, value.Inputs, options);
                            writer.WriteRaw(GetSpan_Metadata());
                            // Metadata goes through the resolver's AiConnectMetadata formatter, so
                            // its Deserialize above is the one that reads this nested map back.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectMetadata>().Serialize(ref writer, value.Metadata, options);
                        }

                        /// <summary>
                        /// Reads the three-member map written by Serialize. Missing members stay
                        /// null, and unknown keys are skipped.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsData Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth rises here, and it rises again inside the nested Inputs and
                            // Metadata reads. For example, a top-level AiConnectQuestionsData
                            // whose Metadata is a map reaches one level deeper while that Metadata
                            // is read, then drops back when its Deserialize returns.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            // Key/value pair count. For example, a map holding SupplementalPrompt,
                            // Metadata and one unknown key gives 3: two pairs land in locals and
                            // one is skipped.
                            var length = reader.ReadMapHeader();
                            var __SupplementalPrompt__ = default(string);
                            var __Inputs__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectInput[]);
                            var __Metadata__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectMetadata);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    
                                // The only 18-byte key here is compared in full against the
                                // SupplementalPrompt span, minus its header byte.
                                case 18:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_SupplementalPrompt().Slice(1))) goto SupplementalPrompt;
                                        goto FAIL;
                                    
                                // A 6-byte key is checked with the packed-integer comparison.
                                // AiConnectSummaryDataFormatter uses the same constant for its own
                                // Inputs key.
                                case 6:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 126944023703113UL) goto FAIL;
                                        
                                        goto Inputs;
                                    
                                // The only 8-byte key here is checked the same way. The constant
                                // matches the one used for Metadata in
                                // AiConnectSummaryDataFormatter.
                                case 8:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 7022344802737087821UL) goto FAIL;
                                        
                                        goto Metadata;
                                }


                                // Label targets for the three known keys. Each reads its value
                                // with the formatter for that member's type and then continues the
                                // loop.
                                SupplementalPrompt:
                                    
                                    __SupplementalPrompt__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Inputs:
                                    
                                    __Inputs__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectInput[]>().Deserialize(ref reader, options);
                                    continue;
                                Metadata:
                                    
                                    __Metadata__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectMetadata>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Built after the loop, so the order of keys in the input does not
                            // matter.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsData();
                            ____result.SupplementalPrompt = __SupplementalPrompt__;
                            ____result.Inputs = __Inputs__;
                            ____result.Metadata = __Metadata__;
                            // Pairs with the DepthStep at the top of this method.
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    /// <summary>
                    /// Formatter for AiConnectQuestionsResponse, whose only member is the Outputs
                    /// array.
                    /// </summary>
                    internal sealed class AiConnectQuestionsResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponse>
                    {
                        static global::System.ReadOnlySpan<byte> GetSpan_Outputs() { return new byte[]{167, 79, 117, 116, 112, 117, 116, 115}; }

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // A single-entry map. The header count must stay 1 while only Outputs
                            // is written.
                            writer.WriteMapHeader(1);
                            writer.WriteRaw(GetSpan_Outputs());
                            // Each element of the array goes through the
                            // AiConnectQuestionsResponseOutput formatter below, found through the
                            // resolver.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput[]>().Serialize(ref writer, value.Outputs, options);
                        }

                        /// <summary>
                        /// Reads the one-member map. A map without an Outputs key yields a response
                        /// with null Outputs.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponse Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Stays null unless an Outputs key is found.
                            var __Outputs__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput[]);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    
                                // Only a 7-byte key can match. Any other key, including another
                                // 7-byte key whose packed value differs, is skipped.
                                case 7:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 32497670068401487UL) goto FAIL;
                                        
                                        goto Outputs;
                                }


                                // Reads the Outputs array. With duplicate Outputs keys, the later
                                // array replaces the earlier one.
                                Outputs:
                                    
                                    __Outputs__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput[]>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Assembled after the loop, then depth is restored before returning.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponse();
                            ____result.Outputs = __Outputs__;
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    /// <summary>
                    /// Formatter for one answer: the strings Value, Title and Explanation plus the
                    /// bool Correct.
                    /// </summary>
                    internal sealed class AiConnectQuestionsResponseAnswerFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer>
                    {
                        /// <summary>
                        /// Value and Title are the same length, so Deserialize cannot tell them
                        /// apart by length alone and uses an inner switch.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Value() { return new byte[]{165, 86, 97, 108, 117, 101}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[]{165, 84, 105, 116, 108, 101}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Correct() { return new byte[]{167, 67, 111, 114, 114, 101, 99, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Explanation() { return new byte[]{171, 69, 120, 112, 108, 97, 110, 97, 116, 105, 111, 110}; }

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Four entries, matching the four key/value pairs written below.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_Value());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
                            writer.WriteRaw(GetSpan_Title());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
                            writer.WriteRaw(GetSpan_Correct());
                            // The bool is written directly, with no resolver lookup, since it
                            // cannot be null.
                            writer.Write(value.Correct);
                            writer.WriteRaw(GetSpan_Explanation());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Explanation, options);
                        }

                        /// <summary>
                        /// Reads an answer map. A missing Correct key leaves Correct false, and
                        /// missing strings stay null.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Depth is raised even though the members here are scalars, keeping
                            // this formatter balanced like the others.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __Value__ = default(string);
                            var __Title__ = default(string);
                            // Default false: an answer whose map lacks Correct is read back as not
                            // correct.
                            var __Correct__ = default(bool);
                            var __Explanation__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    
                                // Two known keys share length 5, so the packed key value picks
                                // between Title and Value. A third 5-byte key with neither value
                                // is skipped.
                                case 5:
                                        switch(AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 435611265364UL: goto Title;
                                            case 435761733974UL: goto Value;
                                            default: goto FAIL;
                                        }
                                        
                                        
                                // Correct is read inline with ReadBoolean instead of jumping to a
                                // label. A value under this key that is not a MessagePack boolean
                                // makes ReadBoolean throw rather than being skipped.
                                case 7:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 32760384661385027UL) goto FAIL;
                                        __Correct__ = reader.ReadBoolean();
                                        continue;
                                        
                                // The only 11-byte key is compared in full against the Explanation
                                // span, minus its header byte.
                                case 11:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_Explanation().Slice(1))) goto Explanation;
                                        goto FAIL;
                                }

                                // Title, Value and Explanation each read a string through the
                                // resolver's string formatter and return to the loop.
                                Title:
                                    __Title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Value:
                                    __Value__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Explanation:
                                    __Explanation__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Correct is copied as read, or stays false when absent.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer();
                            ____result.Value = __Value__;
                            ____result.Title = __Title__;
                            ____result.Correct = __Correct__;
                            ____result.Explanation = __Explanation__;
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    /// <summary>
                    /// Formatter for one questions output: a Type string and a Data array of
                    /// output-data items.
                    /// </summary>
                    internal sealed class AiConnectQuestionsResponseOutputFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput>
                    {
                        /// <summary>
                        /// The Type key span here has the same bytes as the one in
                        /// AiConnectQuestionsResponseOutputDataFormatter. Each class keeps its own
                        /// copy.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Type() { return new byte[]{164, 84, 121, 112, 101}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Data() { return new byte[]{164, 68, 97, 116, 97}; }

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Two entries. For example, Type "x" with a null Data writes a 2-entry
                            // header, the Type key, "x", the Data key and then whatever the array
                            // formatter writes for null.
                            writer.WriteMapHeader(2);
                            writer.WriteRaw(GetSpan_Type());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
                            writer.WriteRaw(GetSpan_Data());
                            // Data elements go through the AiConnectQuestionsResponseOutputData
                            // formatter below, found through the resolver.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData[]>().Serialize(ref writer, value.Data, options);
                        }

                        /// <summary>
                        /// Reads an output map. For example, a map with Type, an unknown 5-byte key
                        /// and Data has a length of 3. The unknown key goes to default and its
                        /// value is skipped, while Type and Data are stored.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __Type__ = default(string);
                            var __Data__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData[]);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    
                                // Both known keys are 4 bytes long, so the inner switch on the
                                // packed key value chooses Data or Type. Any other 4-byte key is
                                // skipped.
                                case 4:
                                        switch(AutomataKeyGen.GetKey(ref stringKey))
                                        {
                                            case 1635017028UL: goto Data;
                                            case 1701869908UL: goto Type;
                                            default: goto FAIL;
                                        }
                                        
                                }

                                // The Data array is read through the resolver, which recurses into
                                // the output-data formatter for each element.
                                Data:
                                    
                                    __Data__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData[]>().Deserialize(ref reader, options);
                                    continue;
                                Type:
                                    
                                    __Type__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Type and Data are assigned from locals, so either can stay null when
                            // its key is absent.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutput();
                            ____result.Type = __Type__;
                            ____result.Data = __Data__;
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    /// <summary>
                    /// Formatter for one question item: Type, Topic, Question, an Answers array,
                    /// and three feedback strings.
                    /// </summary>
                    internal sealed class AiConnectQuestionsResponseOutputDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData>
                    {
                        static global::System.ReadOnlySpan<byte> GetSpan_Type() { return new byte[]{164, 84, 121, 112, 101}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Topic() { return new byte[]{165, 84, 111, 112, 105, 99}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Question() { return new byte[]{168, 81, 117, 101, 115, 116, 105, 111, 110}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Answers() { return new byte[]{167, 65, 110, 115, 119, 101, 114, 115}; }
                        /// <summary>
                        /// The three feedback keys share a prefix but have different lengths, so
                        /// the length switch in Deserialize already separates them before the byte
                        /// comparison.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_FeedbackCorrect() { return new byte[]{175, 70, 101, 101, 100, 98, 97, 99, 107, 67, 111, 114, 114, 101, 99, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_FeedbackIncorrect() { return new byte[]{177, 70, 101, 101, 100, 98, 97, 99, 107, 73, 110, 99, 111, 114, 114, 101, 99, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_FeedbackType() { return new byte[]{172, 70, 101, 101, 100, 98, 97, 99, 107, 84, 121, 112, 101}; }

                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Seven entries, matching the seven key/value pairs written below.
                            // Changing the member set means keeping this count in step.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_Type());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
                            writer.WriteRaw(GetSpan_Topic());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Topic, options);
                            writer.WriteRaw(GetSpan_Question());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Question, options);
                            writer.WriteRaw(GetSpan_Answers());
                            // Each answer is written by the AiConnectQuestionsResponseAnswer
                            // formatter above, through the resolver.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer[]>().Serialize(ref writer, value.Answers, options);
                            writer.WriteRaw(GetSpan_FeedbackCorrect());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackCorrect, options);
                            writer.WriteRaw(GetSpan_FeedbackIncorrect());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackIncorrect, options);
                            writer.WriteRaw(GetSpan_FeedbackType());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FeedbackType, options);
                        }

                        /// <summary>
                        /// Reads the seven-member map. Keys may come in any order, unknown keys are
                        /// skipped and missing members stay null.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // A questions response nests, in order, the response, an output, an
                            // output-data item and an answer, and each of those Deserialize calls
                            // raises the depth by one.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __Type__ = default(string);
                            var __Topic__ = default(string);
                            var __Question__ = default(string);
                            var __Answers__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer[]);
                            var __FeedbackCorrect__ = default(string);
                            var __FeedbackIncorrect__ = default(string);
                            var __FeedbackType__ = default(string);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    
                                // Keys of 8 bytes or fewer (Type, Topic, Question, Answers) each
                                // have a length of their own here, so one packed comparison per
                                // case is enough.
                                case 4:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 1701869908UL) goto FAIL;
                                        
                                        goto Type;
                                    
                                case 5:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 426970738516UL) goto FAIL;
                                        
                                        goto Topic;
                                    
                                case 8:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 7957695015460107601UL) goto FAIL;
                                        
                                        goto Question;
                                    
                                case 7:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 32495402443042369UL) goto FAIL;
                                        
                                        goto Answers;
                                    
                                // Longer keys are compared in full. Length 17 means
                                // FeedbackIncorrect in this formatter but BeforeSummaryText in the
                                // summary formatter, because lengths only separate keys within one
                                // formatter.
                                case 15:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_FeedbackCorrect().Slice(1))) goto FeedbackCorrect;
                                        goto FAIL;
                                    
                                case 17:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_FeedbackIncorrect().Slice(1))) goto FeedbackIncorrect;
                                        goto FAIL;
                                    
                                // The 12-byte FeedbackType key is compared in full, minus its
                                // header byte.
                                case 12:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_FeedbackType().Slice(1))) goto FeedbackType;
                                        goto FAIL;
                                }


                                // Each label reads its member with the formatter for its type and
                                // then continues. Answers is the only member that recurses into
                                // another formatter in this file.
                                Type:
                                    
                                    __Type__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Topic:
                                    
                                    __Topic__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Question:
                                    
                                    __Question__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Answers:
                                    
                                    __Answers__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer[]>().Deserialize(ref reader, options);
                                    continue;
                                FeedbackCorrect:
                                    
                                    __FeedbackCorrect__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                FeedbackIncorrect:
                                    
                                    __FeedbackIncorrect__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                FeedbackType:
                                    
                                    __FeedbackType__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Built after all pairs are read, then depth is restored.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData();
                            ____result.Type = __Type__;
                            ____result.Topic = __Topic__;
                            ____result.Question = __Question__;
                            ____result.Answers = __Answers__;
                            ____result.FeedbackCorrect = __FeedbackCorrect__;
                            ____result.FeedbackIncorrect = __FeedbackIncorrect__;
                            ____result.FeedbackType = __FeedbackType__;
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    /// <summary>
                    /// Formatter for AiConnectSummaryData. It has the same SupplementalPrompt,
                    /// Inputs and Metadata members as the questions request, plus BeforeSummaryText
                    /// and AfterSummaryText.
                    /// </summary>
                    internal sealed class AiConnectSummaryDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryData>
                    {
                        static global::System.ReadOnlySpan<byte> GetSpan_SupplementalPrompt() { return new byte[]{178, 83, 117, 112, 112, 108, 101, 109, 101, 110, 116, 97, 108, 80, 114, 111, 109, 112, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_BeforeSummaryText() { return new byte[]{177, 66, 101, 102, 111, 114, 101, 83, 117, 109, 109, 97, 114, 121, 84, 101, 120, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_AfterSummaryText() { return new byte[]{176, 65, 102, 116, 101, 114, 83, 117, 109, 109, 97, 114, 121, 84, 101, 120, 116}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Inputs() { return new byte[]{166, 73, 110, 112, 117, 116, 115}; }
                        static global::System.ReadOnlySpan<byte> GetSpan_Metadata() { return new byte[]{168, 77, 101, 116, 97, 100, 97, 116, 97}; }

                        /// <summary>
                        /// Writes a five-entry map, reusing the resolver's AiConnectInput-array and
                        /// AiConnectMetadata formatters used by the questions request.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectSummaryData value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Five entries, matching the five key/value pairs written below.
                            writer.WriteMapHeader(5);
                            writer.WriteRaw(GetSpan_SupplementalPrompt());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SupplementalPrompt, options);
                            writer.WriteRaw(GetSpan_BeforeSummaryText());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BeforeSummaryText, options);
                            writer.WriteRaw(GetSpan_AfterSummaryText());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AfterSummaryText, options);
                            writer.WriteRaw(GetSpan_Inputs());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectInput[]>().Serialize(ref writer, value.Inputs, options);
                            writer.WriteRaw(GetSpan_Metadata());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectMetadata>().Serialize(ref writer, value.Metadata, options);
                        }

                        /// <summary>
                        /// Reads the five-member map. Unknown keys are skipped, and members whose
                        /// keys are absent stay null.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectSummaryData Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            // Pairs with the reader.Depth-- before the return.
                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var __SupplementalPrompt__ = default(string);
                            var __BeforeSummaryText__ = default(string);
                            var __AfterSummaryText__ = default(string);
                            var __Inputs__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectInput[]);
                            var __Metadata__ = default(global::Zaldaren.ThreeSixty.Model.AiConnectMetadata);

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                switch (stringKey.Length)
                                {
                                    default:
                                    FAIL:
                                        reader.Skip();
                                        continue;
                                    
                                // SupplementalPrompt, BeforeSummaryText and AfterSummaryText are
                                // 18, 17 and 16 bytes long. Each length maps to one key, which is
                                // then compared in full.
                                case 18:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_SupplementalPrompt().Slice(1))) goto SupplementalPrompt;
                                        goto FAIL;
                                    
                                case 17:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_BeforeSummaryText().Slice(1))) goto BeforeSummaryText;
                                        goto FAIL;
                                    
                                case 16:
                                        if(global::System.MemoryExtensions.SequenceEqual(stringKey,  GetSpan_AfterSummaryText().Slice(1))) goto AfterSummaryText;
                                        goto FAIL;
                                    
                                // Inputs and Metadata use the same packed constants as in
                                // AiConnectQuestionsDataFormatter, since the key bytes are
                                // identical.
                                case 6:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 126944023703113UL) goto FAIL;
                                        
                                        goto Inputs;
                                    
                                case 8:
                                        if(AutomataKeyGen.GetKey(ref stringKey) != 7022344802737087821UL) goto FAIL;
                                        
                                        goto Metadata;
                                }


                                // Each label stores one member and continues the loop. A later
                                // duplicate key overwrites an earlier value.
                                SupplementalPrompt:
                                    
                                    __SupplementalPrompt__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                BeforeSummaryText:
                                    
                                    __BeforeSummaryText__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                AfterSummaryText:
                                    
                                    __AfterSummaryText__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                Inputs:
                                    
                                    __Inputs__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectInput[]>().Deserialize(ref reader, options);
                                    continue;
                                Metadata:
                                    
                                    __Metadata__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectMetadata>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Assigned from locals after the loop, so key order in the input does
                            // not matter.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectSummaryData();
                            ____result.SupplementalPrompt = __SupplementalPrompt__;
                            ____result.BeforeSummaryText = __BeforeSummaryText__;
                            ____result.AfterSummaryText = __AfterSummaryText__;
                            ____result.Inputs = __Inputs__;
                            ____result.Metadata = __Metadata__;
                            reader.Depth--;
                            return ____result;
                        }
                    }
                    

                    internal sealed partial class AiConnectSummaryResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponse>
                    {
                        /// <summary>
                        /// Same key bytes as the Outputs key in
                        /// AiConnectQuestionsResponseFormatter, but here it is used only for
                        /// writing.
                        /// </summary>
                        static global::System.ReadOnlySpan<byte> GetSpan_Outputs() { return new byte[]{167, 79, 117, 116, 112, 117, 116, 115}; }

                        /// <summary>
                        /// Writes a one-entry map holding Outputs. Its elements are written by the
                        /// resolver's AiConnectSummaryResponseOutput formatter, and a null response
                        /// becomes nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The header count 1 must match the single key/value pair written
                            // below.
                            writer.WriteMapHeader(1);
                            writer.WriteRaw(GetSpan_Outputs());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.AiConnectSummaryResponseOutput[]>().Serialize(ref writer, value.Outputs, options);
                        }

                    }
                    
                }
            }
        }
    }
}
