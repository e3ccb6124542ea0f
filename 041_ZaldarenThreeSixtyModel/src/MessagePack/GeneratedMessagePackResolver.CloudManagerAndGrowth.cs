/*
 * Converts several cloud project and growth model types to and from MessagePack maps whose keys
 * are property-name strings. Each object formatter writes a map header with a fixed pair count,
 * then raw key bytes and values. On reading, it takes each key, narrows the candidates by the
 * key's byte length, compares against a packed integer or a stored span, and skips anything it
 * does not recognize. Nested strings, lists, dates and GUIDs are handled by formatters from the
 * resolver in the options, and enum types are stored as plain 32-bit integers. Every deserializer
 * pairs a depth step on entry with a depth decrement before it returns.
 */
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
                    internal partial class CloudManager
                    {
                        internal sealed partial class CloudProjectOpenResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenResult>
                        {
            
                            /// <summary>
                            /// Builds a default-constructed result and assigns each property as its
                            /// key turns up, so the order of keys in the input does not matter. A
                            /// key that never appears leaves the value the parameterless
                            /// constructor gave it. A repeated key is read again and the later
                            /// value overwrites the earlier one.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // A nil token stands for a null object, so nothing else is read
                                // and no map header is expected.
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }
            
                                // DepthStep raises the reader's depth and checks it against the
                                // limit in the security options. The matching Depth-- before the
                                // return lowers it again, so sibling objects read one after
                                // another do not add up against the limit.
                                options.Security.DepthStep(ref reader);
                                // Cached once because every nested value below asks the same
                                // resolver for its formatter.
                                var formatterResolver = options.Resolver;
                                // The pair count from the header drives the loop, and each pass
                                // consumes exactly one key and one value. An empty map skips the
                                // loop and returns the freshly constructed object unchanged.
                                var length = reader.ReadMapHeader();
                                // The object is created before any key is read, so every property
                                // assigned below must be settable after construction.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenResult();
            
                                for (int i = 0; i < length; i++)
                                {
                                    // Returns the key's raw string bytes as a span. The switch
                                    // below works on those bytes directly rather than building a
                                    // string.
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // Switching on byte length first rules out most keys cheaply.
                                    // Each case then needs one exact comparison for the single key
                                    // of that length.
                                    switch (stringKey.Length)
                                    {
                                        case 7:
                                            // GetKey packs up to eight bytes of the span into a
                                            // ulong and advances the span past them. A seven-byte
                                            // key fits in one call, so one equality test decides
                                            // an exact match.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28549297825150287uL)
                                            {
                                                // The enum value is read by whatever formatter the
                                                // resolver returns for CloudProjectOpenOutcome, so
                                                // the stored number must match what that formatter
                                                // wrote.
                                                ____result.Outcome = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcome>().Deserialize(ref reader, options);
                                                // The value has already been consumed, so continue
                                                // goes straight to the next key and bypasses the
                                                // Skip at the bottom of the loop.
                                                continue;
                                            }

                                            // Reached when the length matched but the bytes did
                                            // not; leaving the switch sends the unread value to
                                            // Skip.
                                            break;
                                        case 8:
                                            // Eight bytes is the most one packed key holds, so
                                            // this single comparison still covers the whole key.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7526747875169823046uL)
                                            {
                                                ____result.FilePath = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 6:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 110266614641493uL)
                                            {
                                                ____result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 19:
                                            // Keys longer than eight bytes are compared byte for
                                            // byte against a stored span. Slice(1) drops the
                                            // span's first byte so that what remains has the same
                                            // length as the key and can be compared directly.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsCloudVersionNewer().Slice(1)))
                                            {
                                                // ReadBoolean expects a boolean token here; any
                                                // other token type makes the read fail rather than
                                                // being converted.
                                                ____result.IsCloudVersionNewer = reader.ReadBoolean();
                                                continue;
                                            }

                                            break;
                                        case 18:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PreservedCopyPaths().Slice(1)))
                                            {
                                                // The list comes from the resolver's List<string>
                                                // formatter, which also decides how a nil list or
                                                // nil elements are read back.
                                                ____result.PreservedCopyPaths = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Skip consumes the entire value of an unknown or unmatched
                                    // key, nested maps and arrays included. This keeps the reader
                                    // positioned on the next key, so extra keys in the input are
                                    // tolerated.
                                    reader.Skip();
                                }
            
                                // Undoes the DepthStep taken at entry; without it, depth would
                                // keep climbing across calls on the same reader.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Reads and writes a ticket holding a single nullable GUID as a one-pair
                        /// map.
                        /// </summary>
                        internal sealed class CloudProjectStageTicketFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectStageTicket>
                        {
                            /// <summary>
                            /// Used only by Serialize as the ready-made key token. Deserialize
                            /// recognizes the same key through a packed ulong instead.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_StageId() { return new byte[] { 167, 83, 116, 97, 103, 101, 73, 100 }; }

                            /// <summary>
                            /// A null ticket is written as nil; otherwise the output is a map with
                            /// exactly one pair.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectStageTicket value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }
            
                                var formatterResolver = options.Resolver;
                                // The header count must equal the number of key/value pairs
                                // written after it. Adding a property without raising the count
                                // would make readers misalign on the next value.
                                writer.WriteMapHeader(1);
                                // WriteRaw copies the bytes unchanged and adds no header of its
                                // own, so the span must already be a complete key token.
                                writer.WriteRaw(GetSpan_StageId());
                                // The nullable GUID goes through the resolver's Guid? formatter,
                                // which decides how a null StageId is written.
                                formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.StageId, options);
                            }

                            /// <summary>
                            /// A map without the StageId key yields a ticket whose StageId keeps
                            /// the constructor's value.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectStageTicket Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectStageTicket();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 7:
                                            // The seven-byte key fits in one packed ulong, so one
                                            // comparison is an exact match.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228197546030163uL)
                                            {
                                                ____result.StageId = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Any other key, or one whose bytes did not match, has its
                                    // value skipped so the loop stays aligned.
                                    reader.Skip();
                                }
            
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Reads and writes a project summary: two integer counts, a language
                        /// string and a list of language strings.
                        /// </summary>
                        internal sealed class CloudProjectSummaryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSummary>
                        {
                            /// <summary>
                            /// The two count spans serve Serialize only. Deserialize matches those
                            /// keys with two packed ulongs instead.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_SceneCount() { return new byte[] { 170, 83, 99, 101, 110, 101, 67, 111, 117, 110, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_SlideCount() { return new byte[] { 170, 83, 108, 105, 100, 101, 67, 111, 117, 110, 116 }; }
                            /// <summary>
                            /// Used both as the written key and, after Slice(1), as the comparison
                            /// target. Fifteen bytes minus the first leaves fourteen, which is why
                            /// the reader tests it under case 14.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_SourceLanguage() { return new byte[] { 174, 83, 111, 117, 114, 99, 101, 76, 97, 110, 103, 117, 97, 103, 101 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_TranslatedLanguages() { return new byte[] { 179, 84, 114, 97, 110, 115, 108, 97, 116, 101, 100, 76, 97, 110, 103, 117, 97, 103, 101, 115 }; }

                            /// <summary>
                            /// Writes four pairs in a fixed order: SceneCount, SlideCount,
                            /// SourceLanguage, TranslatedLanguages. Deserialize does not depend on
                            /// this order.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSummary value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }
            
                                var formatterResolver = options.Resolver;
                                // Four matches the four WriteRaw/value pairs below; this number
                                // must change together with them.
                                writer.WriteMapHeader(4);
                                writer.WriteRaw(GetSpan_SceneCount());
                                // The counts are written directly as integers, so the writer picks
                                // the integer encoding without going through the resolver.
                                writer.Write(value.SceneCount);
                                writer.WriteRaw(GetSpan_SlideCount());
                                writer.Write(value.SlideCount);
                                writer.WriteRaw(GetSpan_SourceLanguage());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceLanguage, options);
                                writer.WriteRaw(GetSpan_TranslatedLanguages());
                                // A null list is handed to the resolver's list formatter as is;
                                // that formatter determines how it is written.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.TranslatedLanguages, options);
                            }

                            /// <summary>
                            /// Assigns properties on a default-constructed summary; counts missing
                            /// from the input keep their initial values.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSummary Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var ____result = new global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSummary();

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        // Ten-byte keys do not fit in one packed ulong, so they
                                        // are matched in two steps.
                                        case 10:
                                            // The first GetKey consumes the first eight bytes and
                                            // advances stringKey, leaving the last two for the
                                            // second call.
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                // The two count keys differ within their first eight
                                                // bytes, so this outer switch tells them apart.
                                                // Their remaining two bytes pack to the same value,
                                                // 29806, which the inner test then checks.
                                                case 8462056327607839827uL:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 29806uL)
                                                    {
                                                        // ReadInt32 requires an integer token whose value
                                                        // fits in 32 bits; anything else makes the read
                                                        // fail.
                                                        ____result.SlideCount = reader.ReadInt32();
                                                        continue;
                                                    }

                                                    // Breaks only out of the inner switch; the outer
                                                    // break below then sends the value to Skip.
                                                    break;
                                                case 8462056327775347539uL:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 29806uL)
                                                    {
                                                        ____result.SceneCount = reader.ReadInt32();
                                                        continue;
                                                    }

                                                    break;
                                            }

                                            // Reached when either packed comparison fails for a
                                            // ten-byte key, so the value is skipped rather than
                                            // assigned.
                                            break;
                                        case 14:
                                            // A fourteen-byte key matches only if every byte
                                            // equals the stored span after its first byte.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SourceLanguage().Slice(1)))
                                            {
                                                ____result.SourceLanguage = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 19:
                                            // The twenty-byte span sliced by one gives the
                                            // nineteen bytes that case 19 needs.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TranslatedLanguages().Slice(1)))
                                            {
                                                ____result.TranslatedLanguages = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Consumes values for keys this formatter does not know.
                                    reader.Skip();
                                }
            
                                // Restores the depth raised on entry.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Stores CloudProjectNoticeKind as its underlying integer rather than as a
                        /// name.
                        /// </summary>
                        internal sealed class CloudProjectNoticeKindFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeKind>
                        {
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeKind value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // The enum is cast to int before writing, so renaming members
                                // leaves stored data unaffected but renumbering them changes its
                                // meaning.
                                writer.Write((int)value);
                            }

                            public global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeKind Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // The cast accepts any 32-bit integer, including one that matches
                                // no named member. This formatter has no nil branch, so a nil
                                // token in this position makes ReadInt32 fail.
                                return (global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectNoticeKind)reader.ReadInt32();
                            }
                        }
                        

                        /// <summary>
                        /// Same integer storage as the notice kind, applied to
                        /// CloudProjectOpenOutcome.
                        /// </summary>
                        internal sealed class CloudProjectOpenOutcomeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcome>
                        {
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcome value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // Writes the numeric value; the stored number is tied to the
                                // enum's member values.
                                writer.Write((int)value);
                            }

                            public global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcome Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // Any integer read back becomes an outcome value, whether or not a
                                // member with that number is defined.
                                return (global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectOpenOutcome)reader.ReadInt32();
                            }
                        }

                        /// <summary>
                        /// Same integer storage, applied to CloudProjectSaveStatus.
                        /// </summary>
                        internal sealed class CloudProjectSaveStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSaveStatus>
                        {
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSaveStatus value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // The numeric value is written, so changing member numbers breaks
                                // reading of data already stored.
                                writer.Write((int)value);
                            }

                            public global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSaveStatus Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                // Casts the read integer without checking it against the defined
                                // members.
                                return (global::Zaldaren.ThreeSixty.Model.CloudManager.CloudProjectSaveStatus)reader.ReadInt32();
                            }
                        }

                    }

                    internal partial class Growth
                    {
                        /// <summary>
                        /// Public parameterless constructor that does no work.
                        /// </summary>
                        public Growth()
                        {
                        }

                        /// <summary>
                        /// Reads and writes a campaign with two dates, a list of engagements and a
                        /// name. The campaign is created only after the whole map has been read.
                        /// </summary>
                        internal sealed class CampaignFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.Campaign>
                        {
                            /// <summary>
                            /// Used only by Serialize; Deserialize matches this seven-byte key with
                            /// a packed ulong.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_EndDate() { return new byte[] { 167, 69, 110, 100, 68, 97, 116, 101 }; }
                            /// <summary>
                            /// Twelve bytes; Slice(1) leaves the eleven compared under case 11.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Engagements() { return new byte[] { 171, 69, 110, 103, 97, 103, 101, 109, 101, 110, 116, 115 }; }
                            /// <summary>
                            /// Used only by Serialize; the four-byte key is matched in Deserialize
                            /// through a packed ulong.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[] { 164, 78, 97, 109, 101 }; }
                            /// <summary>
                            /// Ten bytes; Slice(1) leaves the nine compared under case 9.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_StartDate() { return new byte[] { 169, 83, 116, 97, 114, 116, 68, 97, 116, 101 }; }

                            /// <summary>
                            /// Writes four pairs in the order EndDate, Engagements, Name,
                            /// StartDate; a null campaign becomes nil.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Growth.Campaign value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }
            
                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(4);
                                writer.WriteRaw(GetSpan_EndDate());
                                // Dates are encoded by the resolver's DateTime formatter, so
                                // writer and reader must use resolvers that agree on that
                                // formatter.
                                formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.EndDate, options);
                                writer.WriteRaw(GetSpan_Engagements());
                                // Each element of the engagement list is written by whatever
                                // formatter the resolver supplies for EngagementEntity.
                                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity>>().Serialize(ref writer, value.Engagements, options);
                                writer.WriteRaw(GetSpan_Name());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                writer.WriteRaw(GetSpan_StartDate());
                                formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.StartDate, options);
                            }

                            /// <summary>
                            /// Collects each value into a local and calls the constructor only
                            /// after the loop. Keys can therefore arrive in any order, and the type
                            /// does not need settable properties.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Growth.Campaign Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                // Missing keys leave these defaults in place: default(DateTime)
                                // for both dates and null for the list and the name. The
                                // constructor receives those values as they are.
                                var __EndDate__ = default(global::System.DateTime);
                                var __Engagements__ = default(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity>);
                                var __Name__ = default(string);
                                var __StartDate__ = default(global::System.DateTime);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 7:
                                            // A seven-byte key fits in one packed ulong, so one
                                            // comparison settles it.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28556933755858501uL)
                                            {
                                                __EndDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 11:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Engagements().Slice(1)))
                                            {
                                                __Engagements__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity>>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 4:
                                            // The four-byte key is packed whole by a single GetKey
                                            // call.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150uL)
                                            {
                                                __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 9:
                                            // Nine bytes exceeds a single packed key, so the
                                            // sliced span is compared byte for byte.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_StartDate().Slice(1)))
                                            {
                                                __StartDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Values of unknown keys are consumed so the next iteration
                                    // starts on a key.
                                    reader.Skip();
                                }
                                
                                // Arguments are passed positionally as EndDate, Engagements, Name,
                                // StartDate. EndDate and StartDate share a type, so swapping them
                                // here or in the constructor would still compile but would
                                // exchange the dates.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Growth.Campaign(__EndDate__, __Engagements__, __Name__, __StartDate__);
                                // Restores the depth raised on entry.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Reads and writes a purchaser identity made of four booleans and a
                        /// subscription string.
                        /// </summary>
                        internal sealed class CreditPurchaserIdentityFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.CreditPurchaserIdentity>
                        {
                            private static global::System.ReadOnlySpan<byte> GetSpan_IsPurchaser() { return new byte[] { 171, 73, 115, 80, 117, 114, 99, 104, 97, 115, 101, 114 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_PurchasedByReseller() { return new byte[] { 179, 80, 117, 114, 99, 104, 97, 115, 101, 100, 66, 121, 82, 101, 115, 101, 108, 108, 101, 114 }; }
                            /// <summary>
                            /// Twenty-seven bytes; Slice(1) leaves the twenty-six compared under
                            /// case 26.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_SelfServiceCheckoutEnabled() { return new byte[] { 186, 83, 101, 108, 102, 83, 101, 114, 118, 105, 99, 101, 67, 104, 101, 99, 107, 111, 117, 116, 69, 110, 97, 98, 108, 101, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionId() { return new byte[] { 174, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_WasFetched() { return new byte[] { 170, 87, 97, 115, 70, 101, 116, 99, 104, 101, 100 }; }

                            /// <summary>
                            /// Writes five pairs in the order IsPurchaser, PurchasedByReseller,
                            /// SelfServiceCheckoutEnabled, SubscriptionId, WasFetched. A null
                            /// identity becomes nil.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Growth.CreditPurchaserIdentity value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }

                                var formatterResolver = options.Resolver;
                                writer.WriteMapHeader(5);
                                writer.WriteRaw(GetSpan_IsPurchaser());
                                // Booleans are written directly by the writer and do not go
                                // through the resolver.
                                writer.Write(value.IsPurchaser);
                                writer.WriteRaw(GetSpan_PurchasedByReseller());
                                writer.Write(value.PurchasedByReseller);
                                writer.WriteRaw(GetSpan_SelfServiceCheckoutEnabled());
                                writer.Write(value.SelfServiceCheckoutEnabled);
                                writer.WriteRaw(GetSpan_SubscriptionId());
                                // Only the subscription string goes through the resolver, which
                                // also decides how a null string is encoded.
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubscriptionId, options);
                                writer.WriteRaw(GetSpan_WasFetched());
                                writer.Write(value.WasFetched);
                            }

                            /// <summary>
                            /// Gathers values in locals and builds the result after the loop;
                            /// absent flags read as false and an absent subscription as null.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Growth.CreditPurchaserIdentity Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var __IsPurchaser__ = default(bool);
                                var __PurchasedByReseller__ = default(bool);
                                var __SelfServiceCheckoutEnabled__ = default(bool);
                                var __SubscriptionId__ = default(string);
                                var __WasFetched__ = default(bool);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    // The five keys have five different lengths (11, 19, 26, 14,
                                    // 10), so the length alone leaves at most one candidate. Each
                                    // case therefore needs a single span comparison.
                                    switch (stringKey.Length)
                                    {
                                        case 11:
                                            // Each of these keys is longer than eight bytes, so
                                            // every case compares against a sliced span rather
                                            // than a packed ulong.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsPurchaser().Slice(1)))
                                            {
                                                __IsPurchaser__ = reader.ReadBoolean();
                                                continue;
                                            }

                                            break;
                                        case 19:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PurchasedByReseller().Slice(1)))
                                            {
                                                __PurchasedByReseller__ = reader.ReadBoolean();
                                                continue;
                                            }

                                            break;
                                        case 26:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SelfServiceCheckoutEnabled().Slice(1)))
                                            {
                                                __SelfServiceCheckoutEnabled__ = reader.ReadBoolean();
                                                continue;
                                            }

                                            break;
                                        case 14:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubscriptionId().Slice(1)))
                                            {
                                                __SubscriptionId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 10:
                                            // An eleven-byte span minus its first byte gives the
                                            // ten bytes compared here.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_WasFetched().Slice(1)))
                                            {
                                                __WasFetched__ = reader.ReadBoolean();
                                                continue;
                                            }

                                            break;
                                    }

                                    reader.Skip();
                                }

                                // The result starts as a parameterless instance and each following
                                // with expression produces a new copy with one property replaced.
                                // After five steps the last copy holds every value read; the
                                // properties only need to accept values in with expressions.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Growth.CreditPurchaserIdentity();
                                ____result = ____result with { IsPurchaser = __IsPurchaser__ };
                                ____result = ____result with { PurchasedByReseller = __PurchasedByReseller__ };
                                ____result = ____result with { SelfServiceCheckoutEnabled = __SelfServiceCheckoutEnabled__ };
                                ____result = ____result with { SubscriptionId = __SubscriptionId__ };
                                ____result = ____result with { WasFetched = __WasFetched__ };
                                // Restores the depth raised on entry.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        /// <summary>
                        /// Reads and writes an engagement with four strings, a creation date and
                        /// two optional dates, building it through its constructor.
                        /// </summary>
                        internal sealed class EngagementEntityFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity>
                        {
                            /// <summary>
                            /// The Id, Name, UserId and SeenAt spans serve Serialize only;
                            /// Deserialize matches those keys with packed ulongs. The other three
                            /// spans are also sliced and compared when reading.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] { 162, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[] { 164, 78, 97, 109, 101 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_UserId() { return new byte[] { 166, 85, 115, 101, 114, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionId() { return new byte[] { 174, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 73, 100 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_CreatedAt() { return new byte[] { 169, 67, 114, 101, 97, 116, 101, 100, 65, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_SeenAt() { return new byte[] { 166, 83, 101, 101, 110, 65, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_DismissedAt() { return new byte[] { 171, 68, 105, 115, 109, 105, 115, 115, 101, 100, 65, 116 }; }

                            /// <summary>
                            /// Writes seven pairs in constructor order: Id, Name, UserId,
                            /// SubscriptionId, CreatedAt, SeenAt, DismissedAt.
                            /// </summary>
                            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity value, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (value == null)
                                {
                                    writer.WriteNil();
                                    return;
                                }
            
                                var formatterResolver = options.Resolver;
                                // Seven must equal the number of key/value pairs that follow.
                                writer.WriteMapHeader(7);
                                writer.WriteRaw(GetSpan_Id());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                writer.WriteRaw(GetSpan_Name());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                writer.WriteRaw(GetSpan_UserId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
                                writer.WriteRaw(GetSpan_SubscriptionId());
                                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubscriptionId, options);
                                writer.WriteRaw(GetSpan_CreatedAt());
                                formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedAt, options);
                                writer.WriteRaw(GetSpan_SeenAt());
                                // The optional dates go through the resolver's DateTime?
                                // formatter, which decides how an unset date is written.
                                formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.SeenAt, options);
                                writer.WriteRaw(GetSpan_DismissedAt());
                                formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.DismissedAt, options);
                            }

                            /// <summary>
                            /// Collects every value into locals and constructs the entity once all
                            /// pairs are read.
                            /// </summary>
                            public global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                            {
                                if (reader.TryReadNil())
                                {
                                    return null;
                                }

                                options.Security.DepthStep(ref reader);
                                var formatterResolver = options.Resolver;
                                var length = reader.ReadMapHeader();
                                var __Id__ = default(string);
                                var __Name__ = default(string);
                                var __UserId__ = default(string);
                                var __SubscriptionId__ = default(string);
                                // A missing CreatedAt becomes default(DateTime). A missing SeenAt
                                // or DismissedAt stays null, which keeps an absent optional date
                                // separate from a zero date.
                                var __CreatedAt__ = default(global::System.DateTime);
                                var __SeenAt__ = default(global::System.DateTime?);
                                var __DismissedAt__ = default(global::System.DateTime?);

                                for (int i = 0; i < length; i++)
                                {
                                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                    switch (stringKey.Length)
                                    {
                                        case 2:
                                            // The two-byte key is packed in a single GetKey call
                                            // and compared once.
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673uL)
                                            {
                                                __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 4:
                                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150uL)
                                            {
                                                __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 6:
                                            // UserId and SeenAt are both six bytes long. One
                                            // GetKey consumes all six bytes, so each case value is
                                            // already an exact match and needs no further check.
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                case 110266614641493uL:
                                                    __UserId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                case 127824373835091uL:
                                                    __SeenAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                                                    continue;
                                            }

                                            // A six-byte key matching neither case falls out here,
                                            // and its value is skipped.
                                            break;
                                        case 14:
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubscriptionId().Slice(1)))
                                            {
                                                __SubscriptionId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 9:
                                            // A ten-byte span sliced by one gives the nine bytes
                                            // compared under case 9.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedAt().Slice(1)))
                                            {
                                                __CreatedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                        case 11:
                                            // A twelve-byte span sliced by one gives the eleven
                                            // bytes compared under case 11.
                                            if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_DismissedAt().Slice(1)))
                                            {
                                                __DismissedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                                                continue;
                                            }

                                            break;
                                    }

                                    // Unknown keys and their values are skipped, so additional
                                    // fields in the input are ignored.
                                    reader.Skip();
                                }
                                
                                // The four leading arguments are all strings. Reordering them here
                                // or in the constructor would compile without complaint but store
                                // the values in the wrong properties.
                                var ____result = new global::Zaldaren.ThreeSixty.Model.Growth.EngagementEntity(__Id__, __Name__, __UserId__, __SubscriptionId__, __CreatedAt__, __SeenAt__, __DismissedAt__);
                                // Restores the depth raised on entry.
                                reader.Depth--;
                                return ____result;
                            }
                        }

                        internal sealed partial class GrowthIdentityResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse>
                        {
                            /// <summary>
                            /// Key spans for GrowthIdentityResponse, in the same form as the other
                            /// spans here: written raw as the key, or compared after their first
                            /// byte is dropped.
                            /// </summary>
                            private static global::System.ReadOnlySpan<byte> GetSpan_Engagement() { return new byte[] { 170, 69, 110, 103, 97, 103, 101, 109, 101, 110, 116 }; }
                            private static global::System.ReadOnlySpan<byte> GetSpan_Campaigns() { return new byte[] { 169, 67, 97, 109, 112, 97, 105, 103, 110, 115 }; }
                        }
                    }
                }
            }
        }
    }
}
