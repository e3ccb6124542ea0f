/*
 * Converts the subscription response records and two AiConnect response classes to and from
 * MessagePack maps whose keys are property names. Serialize writes a map header with a fixed entry
 * count, then for each property writes its pre-encoded key bytes with WriteRaw and the value
 * through a formatter from options.Resolver. Deserialize reads the map header, picks each key
 * first by its byte length and then by a packed-integer or byte-by-byte comparison, and skips any
 * value whose key it does not recognise. Nested values are handed to the resolver in turn:
 * GetSubscriptionData holds a GetSubscription, which holds a Features, which holds an AiAssistant
 * and a Localization. The only state shared across calls is the reader's depth, which each
 * Deserialize raises on entry and lowers before it returns.
 */
using System;
using System.Runtime.CompilerServices;
using Zaldaren.ThreeSixty.Model;
using MessagePack;
using MessagePack.Formatters;

// ReSharper disable once CheckNamespace
namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class Zaldaren
        {
            internal partial class ThreeSixty
            {
                internal partial class Model
                {
                    internal partial record OrcaGetSubscriptionResponse
                    {
                        internal sealed partial class FeaturesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features>
                        {
                            /// <summary>
                            /// Writes Features as a two-entry map: the Ai_Assistant key and value
                            /// first, then the Localization key and value, each value encoded by
                            /// the resolver's formatter for its type.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A null record is written as a single nil instead of a map, and
                                // Deserialize turns that nil back into null.
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                // The resolver is fetched once and used for both nested values.
                                // GetFormatterWithVerify throws if the resolver has no formatter
                                // for the requested type.
                                var formatterResolver = options.Resolver;
                                // The header count has to equal the number of key/value pairs
                                // written below. If a pair is added or removed without changing
                                // this count, the output is a corrupt map.
                                writer.WriteMapHeader(2);
                                // WriteRaw copies the key bytes straight into the output, with no
                                // encoding step at write time. These bytes come from
                                // GetSpan_Ai_Assistant in the other part of this partial class.
                                writer.WriteRaw(GetSpan_Ai_Assistant());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant>().Serialize(ref writer, value.Ai_Assistant, options);
                                writer.WriteRaw(GetSpan_Localization());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization>().Serialize(ref writer, value.Localization, options);
                            }

                            /// <summary>
                            /// Rebuilds a Features record from a map, accepting its keys in any
                            /// order. A property whose key is absent keeps its default value, which
                            /// is null for both reference-typed properties.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // TryReadNil consumes the nil token only when one is present, so a
                                // nil value gives null and the reader moves past it.
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // DepthStep raises reader.Depth and checks it against the security
                                // options' maximum depth, which stops deeply nested input before
                                // it can exhaust the stack. The matching decrement just before the
                                // return keeps the count balanced for the caller.
                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                // The count read here drives the loop below. With a count of zero
                                // no keys are read, and the result has both properties null.
                                var length = reader.ReadMapHeader();
                                // Values are collected in locals first because the record is
                                // created only after the loop, and its properties are set through
                                // with-expressions.
                                var __Ai_Assistant__ = default(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant);
                                var __Localization__ = default(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization);

                                // If a key appears twice, each occurrence is deserialized and the
                                // later one overwrites the earlier, so the last value wins.
                                for (int i = 0; i < length; i++)
                                {
                                    // ReadStringSpan returns the key's UTF-8 bytes without
                                    // allocating a string, so matching a key costs only integer or
                                    // byte comparisons.
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // Switching on the key's length first rules out most keys
                                    // cheaply. Both property keys of this record are 12 bytes
                                    // long, so only that one case exists.
                                    switch (stringKey.Length)
                                    {
                                        // A key of 12 bytes does not fit in one ulong, so it is
                                        // matched in two GetKey calls. GetKey takes the span by
                                        // ref and advances it, so the second call reads the bytes
                                        // that remain after the first.
                                        case 12:
                                            // Only the first part of the key is held in a
                                            // variable, because it is compared against two
                                            // constants.
                                            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            // This first-part match picks the Localization branch.
                                            // If the remaining bytes then differ, no continue
                                            // runs, control falls to the break below, and the
                                            // value is skipped.
                                            if (key == 7024042483049000780ul)
                                            {
                                                // The second GetKey call sees only the bytes left
                                                // after the first call, so it compares the tail of
                                                // the key.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1852795252ul)
                                                {
                                                    __Localization__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization>().Deserialize(ref reader, options);
                                                    continue;
                                                }
                                            }
                                            else if (key == 8316305125771536705ul && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1953390964ul)
                                            {
                                                // This branch is reached only when both parts of the
                                                // key matched the Ai_Assistant constants checked on
                                                // the line above.
                                                __Ai_Assistant__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.AiAssistant>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            // A 12-byte key that matched neither pair of constants
                                            // ends up here. The break leaves the switch, and the
                                            // Skip that follows discards the value.
                                            break;
                                    }

                                    // Skip steps over the whole value of an unknown key, including
                                    // any nested map or array, so the next pass of the loop starts
                                    // at the next key.
                                    reader.Skip();
                                }

                                // The record is created with its parameterless constructor, and
                                // each with-expression below produces a copy that has one property
                                // replaced.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features();
                                // Properties are applied in declaration order, not in the order
                                // the keys arrived, so the final values do not depend on key
                                // order.
                                ____result = ____result with { Ai_Assistant = __Ai_Assistant__ };
                                ____result = ____result with { Localization = __Localization__ };
                                // This undoes the DepthStep done on entry. It is reached only on
                                // the normal path; if a nested call throws, the depth is left
                                // raised.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles GetSubscription, whose Features value is delegated to the
                        /// Features formatter above through the resolver.
                        /// </summary>
                        internal sealed class GetSubscriptionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription>
                        {
                            // Id
                            static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[]{162, 73, 100};
                            // Plan
                            static global::System.ReadOnlySpan<byte> GetSpan_Plan() => new byte[]{164, 80, 108, 97, 110};
                            // Start_Date
                            static global::System.ReadOnlySpan<byte> GetSpan_Start_Date() => new byte[]{170, 83, 116, 97, 114, 116, 95, 68, 97, 116, 101};
                            // End_Date
                            static global::System.ReadOnlySpan<byte> GetSpan_End_Date() => new byte[]{168, 69, 110, 100, 95, 68, 97, 116, 101};
                            // Features
                            static global::System.ReadOnlySpan<byte> GetSpan_Features() => new byte[]{168, 70, 101, 97, 116, 117, 114, 101, 115};

                            /// <summary>
                            /// Writes five entries in a fixed order: Id, Plan, Start_Date, End_Date
                            /// and Features. The header count of five must match these pairs.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // The count is written before any entries, so every property is
                                // always written, null ones included. A null value is written as
                                // nil through its formatter.
                                writer.WriteMapHeader(5);
                                writer.WriteRaw(GetSpan_Id());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                writer.WriteRaw(GetSpan_Plan());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Plan, options);
                                writer.WriteRaw(GetSpan_Start_Date());
                                // Start_Date is typed as object, so the object formatter decides
                                // its encoding from the value's runtime type. The type that comes
                                // back after a round trip is decided by that formatter, not by
                                // this code.
                                formatterResolver.GetFormatterWithVerify<object>().Serialize(ref writer, value.Start_Date, options);
                                writer.WriteRaw(GetSpan_End_Date());
                                formatterResolver.GetFormatterWithVerify<object>().Serialize(ref writer, value.End_Date, options);
                                writer.WriteRaw(GetSpan_Features());
                                // A null Features comes back out as nil, because
                                // FeaturesFormatter.Serialize writes nil for null.
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features>().Serialize(ref writer, value.Features, options);
                            }

                            /// <summary>
                            /// Reads the five properties in any order and builds the record after
                            /// the loop. Keys that are missing leave nulls, and unknown keys are
                            /// skipped.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                // Raises reader.Depth against the configured limit. The nested
                                // Features read raises it again, so each level of nesting counts
                                // once.
                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                // Each pass of the loop below consumes one key and its value, so a
                                // map with three entries, for example, runs the loop three times.
                                var length = reader.ReadMapHeader();
                                var __Id__ = default(string);
                                var __Plan__ = default(string);
                                // Both date fields are held as object, matching the object
                                // formatter used to read them.
                                var __Start_Date__ = default(object);
                                var __End_Date__ = default(object);
                                var __Features__ = default(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features);

                                // Worked trace: a map with the entries Id, Plan and Extra runs
                                // three passes. Id has length 2 and matches case 2, and Plan has
                                // length 4 and matches case 4. Extra has length 5, matches no
                                // case, and so its value is skipped.
                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        // A two-byte key fits in one GetKey result, so a single
                                        // integer comparison identifies it.
                                        case 2:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673ul)
                                            {
                                                __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        case 4:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1851878480ul)
                                            {
                                                __Plan__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        // Both End_Date and Features are 8 bytes long, so one
                                        // GetKey read is tested against two constants.
                                        case 8:
                                            // Eight bytes fill exactly one ulong, so this single
                                            // value covers the whole key and no second GetKey call
                                            // is needed.
                                            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                            if (key == 7310575041415245381ul)
                                            {
                                                __End_Date__ = formatterResolver.GetFormatterWithVerify<object>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            // A key of the same length that equals neither
                                            // constant reaches the break below, and its value is
                                            // skipped.
                                            if (key == 8315178135798768966ul)
                                            {
                                                __Features__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Features>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        // Ten-byte keys are matched by comparing bytes against the
                                        // stored key span instead of by packed integers.
                                        case 10:
                                            // Slice(1) drops the first byte of the stored span,
                                            // which is the string header written by WriteRaw, so
                                            // the rest lines up with the bare key bytes from
                                            // ReadStringSpan.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Start_Date().Slice(1)))
                                            {
                                                __Start_Date__ = formatterResolver.GetFormatterWithVerify<object>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                    }

                                    // Every key that did not continue above comes here, whether
                                    // its length matched a case or not, and its value is
                                    // discarded.
                                    reader.Skip();
                                }

                                // As with Features, the record is built only after all keys are
                                // read, and each property is set through a with-expression copy.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription();
                                ____result = ____result with { Id = __Id__ };
                                ____result = ____result with { Plan = __Plan__ };
                                ____result = ____result with { Start_Date = __Start_Date__ };
                                ____result = ____result with { End_Date = __End_Date__ };
                                // Features may be null here, either because its key was absent or
                                // because its value was nil.
                                ____result = ____result with { Features = __Features__ };
                                // This balances the DepthStep at the top of the method before the
                                // caller continues reading.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Wraps a single GetSubscription under one key. This is the outermost of
                        /// the nested subscription formatters shown here.
                        /// </summary>
                        internal sealed class GetSubscriptionDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData>
                        {
                            // GetSubscription
                            static global::System.ReadOnlySpan<byte> GetSpan_GetSubscription() => new byte[]{175, 71, 101, 116, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110};

                            /// <summary>
                            /// Writes a map with one entry. A null GetSubscription inside it is
                            /// written as nil by the nested formatter.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // The count of one matches the single WriteRaw and Serialize pair
                                // that follows.
                                writer.WriteMapHeader(1);
                                writer.WriteRaw(GetSpan_GetSubscription());
                                formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription>().Serialize(ref writer, value.GetSubscription, options);
                            }

                            /// <summary>
                            /// Reads a one-property map. A GetSubscription key that is missing, or
                            /// a map with zero entries, gives a record whose GetSubscription is
                            /// null.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var __GetSubscription__ = default(global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // With only one known key, there is no switch: the length
                                    // check is done first so that SequenceEqual runs only on keys
                                    // of that length, and Slice(1) drops the stored header byte.
                                    if (stringKey.Length == 15 && global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_GetSubscription().Slice(1)))
                                    {
                                        __GetSubscription__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscription>().Deserialize(ref reader, options);
                                        continue;
                                    }

                                    // Any other key, for example one of 15 bytes that differs in
                                    // its content, has its value skipped.
                                    reader.Skip();
                                }

                                var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.GetSubscriptionData();
                                // A duplicate GetSubscription key has already overwritten the
                                // local in the loop, so the last value read is the one applied
                                // here.
                                ____result = ____result with { GetSubscription = __GetSubscription__ };
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Handles Localization, a six-property record with one int property,
                        /// Credit_Limit, and two object-typed term dates.
                        /// </summary>
                        internal sealed class LocalizationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization>
                        {
                            // Status
                            static global::System.ReadOnlySpan<byte> GetSpan_Status() => new byte[]{166, 83, 116, 97, 116, 117, 115};
                            // Plan
                            static global::System.ReadOnlySpan<byte> GetSpan_Plan() => new byte[]{164, 80, 108, 97, 110};
                            // Billing_Model
                            static global::System.ReadOnlySpan<byte> GetSpan_Billing_Model() => new byte[]{173, 66, 105, 108, 108, 105, 110, 103, 95, 77, 111, 100, 101, 108};
                            // Credit_Limit
                            static global::System.ReadOnlySpan<byte> GetSpan_Credit_Limit() => new byte[]{172, 67, 114, 101, 100, 105, 116, 95, 76, 105, 109, 105, 116};
                            // Term_Start
                            static global::System.ReadOnlySpan<byte> GetSpan_Term_Start() => new byte[]{170, 84, 101, 114, 109, 95, 83, 116, 97, 114, 116};
                            // Term_End
                            static global::System.ReadOnlySpan<byte> GetSpan_Term_End() => new byte[]{168, 84, 101, 114, 109, 95, 69, 110, 100};

                            /// <summary>
                            /// Writes six entries in a fixed order. Credit_Limit is written
                            /// directly and does not go through the resolver.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                // The count of six must match the six pairs written below.
                                writer.WriteMapHeader(6);
                                writer.WriteRaw(GetSpan_Status());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Status, options);
                                writer.WriteRaw(GetSpan_Plan());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Plan, options);
                                writer.WriteRaw(GetSpan_Billing_Model());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Billing_Model, options);
                                writer.WriteRaw(GetSpan_Credit_Limit());
                                // writer.Write(int) uses the smallest MessagePack integer form
                                // that holds the value, and ReadInt32 in Deserialize accepts those
                                // forms.
                                writer.Write(value.Credit_Limit);
                                writer.WriteRaw(GetSpan_Term_Start());
                                formatterResolver.GetFormatterWithVerify<object>().Serialize(ref writer, value.Term_Start, options);
                                writer.WriteRaw(GetSpan_Term_End());
                                formatterResolver.GetFormatterWithVerify<object>().Serialize(ref writer, value.Term_End, options);
                            }

                            /// <summary>
                            /// Reads the six properties in any order. A Credit_Limit that is
                            /// missing stays 0, and missing strings or dates stay null.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var __Status__ = default(string);
                                var __Plan__ = default(string);
                                var __Billing_Model__ = default(string);
                                // Credit_Limit is an int, so its default is 0, not null, and a
                                // record read without this key cannot be told apart from one
                                // holding 0.
                                var __Credit_Limit__ = default(int);
                                var __Term_Start__ = default(object);
                                var __Term_End__ = default(object);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        // Plan is four bytes long and is identified by a single
                                        // packed comparison.
                                        case 4:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1851878480ul)
                                            {
                                                __Plan__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        // Six bytes still fit in one ulong, so Status also needs
                                        // only one GetKey call.
                                        case 6:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126948300911699ul)
                                            {
                                                __Status__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        case 8:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7236797927391389012ul)
                                            {
                                                __Term_End__ = formatterResolver.GetFormatterWithVerify<object>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        // Term_Start is 10 bytes long, too long for one packed
                                        // key, so it is checked with SequenceEqual against the
                                        // stored span with its header byte removed.
                                        case 10:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Term_Start().Slice(1)))
                                            {
                                                __Term_Start__ = formatterResolver.GetFormatterWithVerify<object>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                        // Credit_Limit is the only known key of 12 bytes, so a
                                        // single byte comparison settles this case.
                                        case 12:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Credit_Limit().Slice(1)))
                                            {
                                                // The value is read as a 32-bit integer. If the
                                                // stored number lies outside the int range,
                                                // ReadInt32 throws instead of truncating it.
                                                __Credit_Limit__ = reader.ReadInt32();
                                                continue;
                                            }
                                            break;
                                        case 13:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Billing_Model().Slice(1)))
                                            {
                                                __Billing_Model__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }
                                            break;
                                    }

                                    // Keys of lengths with no case here, such as 5 or 7, come
                                    // straight to Skip, as do keys whose content failed the
                                    // comparison in their case.
                                    reader.Skip();
                                }

                                // The record is rebuilt from the collected locals through a chain
                                // of with-expressions, one for each property.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.OrcaGetSubscriptionResponse.Localization();
                                ____result = ____result with { Status = __Status__ };
                                ____result = ____result with { Plan = __Plan__ };
                                ____result = ____result with { Billing_Model = __Billing_Model__ };
                                ____result = ____result with { Credit_Limit = __Credit_Limit__ };
                                ____result = ____result with { Term_Start = __Term_Start__ };
                                ____result = ____result with { Term_End = __Term_End__ };
                                // This restores the reader depth raised on entry before the record
                                // is returned.
                                reader.Depth--;
                                return ____result;
                            }
                        }
                    }

                    /// <summary>
                    /// Handles AiConnectAddSharedVoiceResponse, a class with one string property
                    /// that is set directly on the instance instead of through with-expressions.
                    /// </summary>
                    internal sealed class AiConnectAddSharedVoiceResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectAddSharedVoiceResponse>
                    {
                        // VoiceId
                        static global::System.ReadOnlySpan<byte> GetSpan_VoiceId() => new byte[]{167, 86, 111, 105, 99, 101, 73, 100};

                        /// <summary>
                        /// Writes a one-entry map holding VoiceId, or nil when the object is null.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectAddSharedVoiceResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            writer.WriteMapHeader(1);
                            writer.WriteRaw(GetSpan_VoiceId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VoiceId, options);
                        }

                        /// <summary>
                        /// Unlike the record formatters above, this one creates the result first
                        /// and assigns each matched property to it during the loop.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectAddSharedVoiceResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // Creating the object before the loop means a map with zero entries
                            // still returns a non-null instance whose VoiceId is left at its
                            // initial value.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectAddSharedVoiceResponse();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // The length check runs first, so GetKey is called only for
                                // seven-byte keys, and seven bytes fit in one packed comparison.
                                if (stringKey.Length == 7 && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228197479444310ul)
                                {
                                    // A repeated VoiceId key overwrites the earlier assignment, so
                                    // the last value read wins.
                                    ____result.VoiceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                reader.Skip();
                            }

                            // This undoes the DepthStep taken on entry.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Handles AiConnectAvatarVideoResponse, whose seven properties are all
                    /// strings. Each is read into the instance as soon as its key is matched.
                    /// </summary>
                    internal sealed class AiConnectAvatarVideoResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectAvatarVideoResponse>
                    {
                        // Id
                        static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[]{162, 73, 100};
                        // Status
                        static global::System.ReadOnlySpan<byte> GetSpan_Status() => new byte[]{166, 83, 116, 97, 116, 117, 115};
                        // GenerationRequestId
                        static global::System.ReadOnlySpan<byte> GetSpan_GenerationRequestId() => new byte[]{179, 71, 101, 110, 101, 114, 97, 116, 105, 111, 110, 82, 101, 113, 117, 101, 115, 116, 73, 100};
                        // FoundryAssetId
                        static global::System.ReadOnlySpan<byte> GetSpan_FoundryAssetId() => new byte[]{174, 70, 111, 117, 110, 100, 114, 121, 65, 115, 115, 101, 116, 73, 100};
                        // VideoUrl
                        static global::System.ReadOnlySpan<byte> GetSpan_VideoUrl() => new byte[]{168, 86, 105, 100, 101, 111, 85, 114, 108};
                        // FailureReason
                        static global::System.ReadOnlySpan<byte> GetSpan_FailureReason() => new byte[]{173, 70, 97, 105, 108, 117, 114, 101, 82, 101, 97, 115, 111, 110};
                        // FailureCode
                        static global::System.ReadOnlySpan<byte> GetSpan_FailureCode() => new byte[]{171, 70, 97, 105, 108, 117, 114, 101, 67, 111, 100, 101};

                        /// <summary>
                        /// Writes seven string entries in a fixed order, each through the
                        /// resolver's string formatter, so a null property is written as nil.
                        /// </summary>
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.AiConnectAvatarVideoResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value == null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The count of seven must equal the number of WriteRaw and Serialize
                            // pairs below.
                            writer.WriteMapHeader(7);
                            writer.WriteRaw(GetSpan_Id());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                            writer.WriteRaw(GetSpan_Status());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Status, options);
                            writer.WriteRaw(GetSpan_GenerationRequestId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.GenerationRequestId, options);
                            writer.WriteRaw(GetSpan_FoundryAssetId());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FoundryAssetId, options);
                            writer.WriteRaw(GetSpan_VideoUrl());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VideoUrl, options);
                            writer.WriteRaw(GetSpan_FailureReason());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FailureReason, options);
                            writer.WriteRaw(GetSpan_FailureCode());
                            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FailureCode, options);
                        }

                        /// <summary>
                        /// Reads the map into an instance created up front. The properties take
                        /// their values in the order the keys arrive, and unknown keys are skipped.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.AiConnectAvatarVideoResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            // The instance exists before any key is read, so properties without a
                            // key in the input keep whatever values the constructor gives them.
                            var ____result = new global::Zaldaren.ThreeSixty.Model.AiConnectAvatarVideoResponse();

                            for (int i = 0; i < length; i++)
                            {
                                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Keys of up to eight bytes (Id, Status, VideoUrl) are matched by
                                // packed integers. Longer keys are compared byte by byte against
                                // their stored spans.
                                switch (stringKey.Length)
                                {
                                    case 2:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673ul)
                                        {
                                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 6:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126948300911699ul)
                                        {
                                            ____result.Status = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 8:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7814402240372042070ul)
                                        {
                                            ____result.VideoUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    // Worked trace: an eleven-byte key is compared with the
                                    // FailureCode bytes after Slice(1) drops the header byte. An
                                    // equal key sets FailureCode, and any other eleven-byte key is
                                    // skipped.
                                    case 11:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FailureCode().Slice(1)))
                                        {
                                            ____result.FailureCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 13:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FailureReason().Slice(1)))
                                        {
                                            ____result.FailureReason = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    case 14:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FoundryAssetId().Slice(1)))
                                        {
                                            ____result.FoundryAssetId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                    // Nineteen bytes is the longest key in this class, and
                                    // GenerationRequestId is the only key of that length.
                                    case 19:
                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_GenerationRequestId().Slice(1)))
                                        {
                                            ____result.GenerationRequestId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }
                                        break;
                                }

                                // Skip also handles values that contain nested structures, so an
                                // unknown key whose value is a large map or array is passed over
                                // whole.
                                reader.Skip();
                            }

                            // This balances the depth increase made at the start of Deserialize.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    internal sealed partial class AiConnectBlockGenerationWorkflowDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.AiConnectBlockGenerationWorkflowData>
                    {
                        // Context
                        static global::System.ReadOnlySpan<byte> GetSpan_Context() => new byte[]{167, 67, 111, 110, 116, 101, 120, 116};
                        // CurrentStep
                        static global::System.ReadOnlySpan<byte> GetSpan_CurrentStep() => new byte[]{171, 67, 117, 114, 114, 101, 110, 116, 83, 116, 101, 112};
                        // CurrentStepMessageIndex
                        static global::System.ReadOnlySpan<byte> GetSpan_CurrentStepMessageIndex() => new byte[]{183, 67, 117, 114, 114, 101, 110, 116, 83, 116, 101, 112, 77, 101, 115, 115, 97, 103, 101, 73, 110, 100, 101, 120};
                        // Block
                        static global::System.ReadOnlySpan<byte> GetSpan_Block() => new byte[]{165, 66, 108, 111, 99, 107};
                        // SourceBlockKey
                        static global::System.ReadOnlySpan<byte> GetSpan_SourceBlockKey() => new byte[]{174, 83, 111, 117, 114, 99, 101, 66, 108, 111, 99, 107, 75, 101, 121};
                        // ToBlockKey
                        static global::System.ReadOnlySpan<byte> GetSpan_ToBlockKey() => new byte[]{170, 84, 111, 66, 108, 111, 99, 107, 75, 101, 121};
                        // FormData
                        static global::System.ReadOnlySpan<byte> GetSpan_FormData() => new byte[]{168, 70, 111, 114, 109, 68, 97, 116, 97};
                        // UserInput
                        static global::System.ReadOnlySpan<byte> GetSpan_UserInput() => new byte[]{169, 85, 115, 101, 114, 73, 110, 112, 117, 116};
                        // Metadata
                        static global::System.ReadOnlySpan<byte> GetSpan_Metadata() => new byte[]{168, 77, 101, 116, 97, 100, 97, 116, 97};
                    }
                }
            }
        }
    }
}
