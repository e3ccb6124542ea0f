/*
 * Maps seven configuration and subscription types to MessagePack formatters and hands them out
 * through one shared resolver instance. A caller asks GetFormatter<T>, and the per-type cache asks
 * the helper. The helper finds the type's index in a dictionary and builds the matching formatter,
 * or returns null for any type not listed. The object formatters write each value as a map with
 * string keys and read maps back by matching key names, skipping keys they do not know; the enum
 * formatters store the numeric value as an Int32. The formatters for members such as strings,
 * DateTime and the feature dictionary come from options.Resolver, so those types must be
 * resolvable there.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;

namespace MessagePack
{
    /// <summary>
    /// Returns formatters for the seven listed types only and null for every other type, which
    /// under the IFormatterResolver contract lets a composite resolver try its next resolver.
    /// </summary>
    internal class ConfigurationGeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// Shared singleton; with the private constructor below, this field is the only instance.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new ConfigurationGeneratedMessagePackResolver();

        ConfigurationGeneratedMessagePackResolver()
        {
        }

        /// <summary>
        /// Reads a static field of a closed generic class, so after the first call for a given T no
        /// dictionary lookup or allocation happens.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// The runtime runs this class's static constructor once per closed type T, so each T is
        /// looked up once and its formatter, or null, is kept for the life of the process.
        /// </summary>
        private static class FormatterCache<T>
        {
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // A null result leaves Formatter at its default null, which is how an unsupported
                // type is reported to callers.
                if (f != null)
                {
                    // The cast holds because each switch case builds a formatter for the same type
                    // its dictionary key names; if the two fell out of step, the cast would throw
                    // inside this type initializer and T could not be resolved at all.
                    FormatterCache<T>.Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }

        private static class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Maps each supported type to the switch index used by GetFormatter, so adding a type
            /// needs both a dictionary entry and a matching case.
            /// </summary>
            static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

            static GeneratedMessagePackResolverGetFormatterHelper()
            {
                // The capacity of 7 matches the seven entries. Matching is by exact Type: a member
                // declared as Dictionary<string, SubscriptionFeatureMetadata> would not hit the
                // IDictionary entry at index 0 and would get null here.
                lookup = new global::System.Collections.Generic.Dictionary<Type, int>(7)
                {
                    {typeof(System.Collections.Generic.IDictionary<string, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata>), 0 },
                    {typeof(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel), 1 },
                    {typeof(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan), 2 },
                    {typeof(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus), 3 },
                    {typeof(global::Zaldaren.Configuration.SharedLabsEntry), 4 },
                    {typeof(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata), 5 },
                    {typeof(global::Zaldaren.Configuration.Subscriptions.SubscriptionMetadata), 6 },
                };
            }

            /// <summary>
            /// Builds a new formatter on every call; FormatterCache&lt;T&gt; calls it once per type
            /// and keeps the result.
            /// </summary>
            internal static object GetFormatter(Type t)
            {
                int key;
                // Types that are not listed return null before the switch is reached.
                if (!lookup.TryGetValue(t, out key)) return null;

                switch (key)
                {
                    // Library formatter for the interface-typed dictionary that
                    // SubscriptionMetadata writes as its Features value.
                    case 0: return new global::MessagePack.Formatters.InterfaceDictionaryFormatter<string, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata>();
                    case 1: return new ConfigurationGeneratedMessagePackResolver.Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModelFormatter();
                    case 2: return new ConfigurationGeneratedMessagePackResolver.Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlanFormatter();
                    case 3: return new ConfigurationGeneratedMessagePackResolver.Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatusFormatter();
                    case 4: return new ConfigurationGeneratedMessagePackResolver.Zaldaren.Configuration.SharedLabsEntryFormatter();
                    case 5: return new ConfigurationGeneratedMessagePackResolver.Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadataFormatter();
                    case 6: return new ConfigurationGeneratedMessagePackResolver.Zaldaren.Configuration.Subscriptions.SubscriptionMetadataFormatter();
                    // Not reached while every dictionary value 0 to 6 has a case, but keeps the
                    // method returning on every path.
                    default: return null;
                }
            }
        }

        /// <summary>
        /// These nested classes mirror the namespace path of the types they format. Inside this
        /// resolver the name Zaldaren binds to this nested class, so the real types are written
        /// with global:: throughout.
        /// </summary>
        internal class Zaldaren
        {
            internal class Configuration
            {
                /// <summary>
                /// Writes a SharedLabsEntry as a two-entry map of strings and reads it back by key
                /// name.
                /// </summary>
                internal sealed class SharedLabsEntryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.SharedLabsEntry>
                {
                    /// <summary>
                    /// Each GetSpan_ method returns one map key in encoded form, header byte first,
                    /// which Serialize copies verbatim with WriteRaw.
                    /// </summary>
                    private static global::System.ReadOnlySpan<byte> GetSpan_Key() { return new byte[] { 163, 75, 101, 121 }; }

                    private static global::System.ReadOnlySpan<byte> GetSpan_Link() { return new byte[] { 164, 76, 105, 110, 107 }; }

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.SharedLabsEntry value, global::MessagePack.MessagePackSerializerOptions options)
                    {
                        // A null object is written as nil, and Deserialize turns nil back into
                        // null.
                        if (value is null)
                        {
                            writer.WriteNil();
                            return;
                        }

                        // Member formatters come from options.Resolver, not from this class, so
                        // the resolver chain in use decides how strings are encoded.
                        var formatterResolver = options.Resolver;
                        // The count must equal the key/value pairs written below, because a reader
                        // uses it to know how many entries to read; adding or removing a member
                        // means changing both.
                        writer.WriteMapHeader(2);
                        // WriteRaw copies the bytes without encoding them, so they must already
                        // form a complete string key.
                        writer.WriteRaw(GetSpan_Key());
                        formatterResolver.GetFormatterWithVerify<System.String>().Serialize(ref writer, value.Key, options);
                        writer.WriteRaw(GetSpan_Link());
                        formatterResolver.GetFormatterWithVerify<System.String>().Serialize(ref writer, value.Link, options);
                    }

                    /// <summary>
                    /// Accepts the two keys in any order, and does not require either one to be
                    /// present.
                    /// </summary>
                    public global::Zaldaren.Configuration.SharedLabsEntry Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                    {
                        if (reader.TryReadNil())
                        {
                            return null;
                        }

                        // Raises reader.Depth and checks it against the security policy's maximum
                        // nesting depth before nested data is read; the reader.Depth decrement
                        // before return restores it, so the two must stay paired.
                        options.Security.DepthStep(ref reader);
                        var formatterResolver = options.Resolver;
                        // The map header gives the entry count the loop below runs over; a map
                        // with zero entries yields an object whose members are all null.
                        var length = reader.ReadMapHeader();
                        // Locals start at default, so a key that never appears leaves its property
                        // null.
                        var _Key = default(System.String);
                        var _Link = default(System.String);

                        for (int i = 0; i < length; i++)
                        {
                            // Reads the key's content bytes, without the string header, and leaves
                            // the reader positioned at that key's value.
                            ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                            // Switching on key length first narrows each key to a single
                            // candidate, so one comparison confirms it.
                            switch (stringKey.Length)
                            {
                                case 3:
                                    // A short key is confirmed by comparing the ulong that GetKey
                                    // builds from its bytes with a fixed constant; on a mismatch,
                                    // break leaves the switch and falls through to the Skip below.
                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7955787UL) break;
                                    _Key = formatterResolver.GetFormatterWithVerify<System.String>().Deserialize(ref reader, options);
                                    // continue bypasses reader.Skip, since the value has already
                                    // been consumed.
                                    continue;
                                case 4:
                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1802398028UL) break;
                                    _Link = formatterResolver.GetFormatterWithVerify<System.String>().Deserialize(ref reader, options);
                                    continue;
                            }

                            // Reached for unknown keys and failed matches. Skipping the value
                            // keeps the reader aligned; without it, the next iteration would read
                            // this value as a key. Unknown keys are therefore ignored, and a
                            // repeated known key overwrites its earlier value.
                            reader.Skip();
                        }

                        // The object initializer needs a parameterless constructor and settable
                        // Key and Link that this class can access.
                        var ____result = new global::Zaldaren.Configuration.SharedLabsEntry {
                        Key = _Key,
                        Link = _Link };
                        reader.Depth--;
                        return ____result;
                    }
                }

                internal class Subscriptions
                {
                    /// <summary>
                    /// Writes SubscriptionFeatureMetadata as an eight-entry map. Strings, the three
                    /// enums and the two DateTime values each use whatever formatter
                    /// options.Resolver returns for their type.
                    /// </summary>
                    internal sealed class SubscriptionFeatureMetadataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_Status() { return new byte[] { 166, 83, 116, 97, 116, 117, 115 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionStatus() { return new byte[] { 178, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 83, 116, 97, 116, 117, 115 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_FeatureStatus() { return new byte[] { 173, 70, 101, 97, 116, 117, 114, 101, 83, 116, 97, 116, 117, 115 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_Plan() { return new byte[] { 164, 80, 108, 97, 110 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_FeaturePlan() { return new byte[] { 171, 70, 101, 97, 116, 117, 114, 101, 80, 108, 97, 110 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_TermStart() { return new byte[] { 169, 84, 101, 114, 109, 83, 116, 97, 114, 116 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_TermEnd() { return new byte[] { 167, 84, 101, 114, 109, 69, 110, 100 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_BillingModel() { return new byte[] { 172, 66, 105, 108, 108, 105, 110, 103, 77, 111, 100, 101, 108 }; }

                        /// <summary>
                        /// Writes the eight pairs in a fixed order; Deserialize accepts them in any
                        /// order.
                        /// </summary>
                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value is null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // The header count must equal the eight key/value pairs below, or
                            // readers will misread the entries that follow the map.
                            writer.WriteMapHeader(8);
                            writer.WriteRaw(GetSpan_Status());
                            formatterResolver.GetFormatterWithVerify<System.String>().Serialize(ref writer, value.Status, options);
                            writer.WriteRaw(GetSpan_SubscriptionStatus());
                            formatterResolver.GetFormatterWithVerify<System.String>().Serialize(ref writer, value.SubscriptionStatus, options);
                            writer.WriteRaw(GetSpan_FeatureStatus());
                            // The enum is resolved through options.Resolver; when that chain
                            // includes this resolver, the Int32 enum formatter at the end of this
                            // class is used.
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus>().Serialize(ref writer, value.FeatureStatus, options);
                            writer.WriteRaw(GetSpan_Plan());
                            formatterResolver.GetFormatterWithVerify<System.String>().Serialize(ref writer, value.Plan, options);
                            writer.WriteRaw(GetSpan_FeaturePlan());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan>().Serialize(ref writer, value.FeaturePlan, options);
                            writer.WriteRaw(GetSpan_TermStart());
                            // How a DateTime is encoded, including its Kind, is decided by the
                            // formatter that options.Resolver returns, not here.
                            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.TermStart, options);
                            writer.WriteRaw(GetSpan_TermEnd());
                            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.TermEnd, options);
                            writer.WriteRaw(GetSpan_BillingModel());
                            formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel>().Serialize(ref writer, value.BillingModel, options);
                        }

                        /// <summary>
                        /// Uses the same nil, depth and skip handling as SharedLabsEntryFormatter,
                        /// extended to eight keys.
                        /// </summary>
                        public global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var _Status = default(System.String);
                            var _SubscriptionStatus = default(System.String);
                            // A missing key leaves an enum at its zero value and a DateTime at
                            // DateTime.MinValue, the default for each type.
                            var _FeatureStatus = default(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus);
                            var _Plan = default(System.String);
                            var _FeaturePlan = default(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan);
                            var _TermStart = default(System.DateTime);
                            var _TermEnd = default(System.DateTime);
                            var _BillingModel = default(global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel);

                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // In this formatter each length belongs to exactly one key, so
                                // each case needs one comparison; a new key whose length matches
                                // an existing case would need a second check inside that case.
                                switch (stringKey.Length)
                                {
                                    case 6:
                                        // Keys of six, four and seven bytes are matched through
                                        // GetKey against a constant.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 126948300911699UL) break;
                                        _Status = formatterResolver.GetFormatterWithVerify<System.String>().Deserialize(ref reader, options);
                                        continue;
                                    case 18:
                                        // Keys of nine or more bytes are compared byte by byte
                                        // with the stored key; Slice(1) drops the header byte,
                                        // which ReadStringSpan does not return.
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubscriptionStatus().Slice(1))) break;
                                        _SubscriptionStatus = formatterResolver.GetFormatterWithVerify<System.String>().Deserialize(ref reader, options);
                                        continue;
                                    case 13:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FeatureStatus().Slice(1))) break;
                                        _FeatureStatus = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus>().Deserialize(ref reader, options);
                                        continue;
                                    case 4:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1851878480UL) break;
                                        _Plan = formatterResolver.GetFormatterWithVerify<System.String>().Deserialize(ref reader, options);
                                        continue;
                                    case 11:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FeaturePlan().Slice(1))) break;
                                        _FeaturePlan = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan>().Deserialize(ref reader, options);
                                        continue;
                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TermStart().Slice(1))) break;
                                        _TermStart = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                                        continue;
                                    case 7:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28268742139077972UL) break;
                                        _TermEnd = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                                        continue;
                                    case 12:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_BillingModel().Slice(1))) break;
                                        _BillingModel = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel>().Deserialize(ref reader, options);
                                        continue;
                                }

                                // Same rule as above: unknown keys are skipped, and a later
                                // duplicate of a known key wins.
                                reader.Skip();
                            }

                            // All eight properties must be settable for this initializer; any
                            // absent key leaves its default from the locals above.
                            var ____result = new global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata {
                            Status = _Status,
                            SubscriptionStatus = _SubscriptionStatus,
                            FeatureStatus = _FeatureStatus,
                            Plan = _Plan,
                            FeaturePlan = _FeaturePlan,
                            TermStart = _TermStart,
                            TermEnd = _TermEnd,
                            BillingModel = _BillingModel };
                            // Balances the DepthStep taken at the start of this method.
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// Writes SubscriptionMetadata as a four-entry map whose Features value is the
                    /// feature dictionary, which in turn nests SubscriptionFeatureMetadata maps.
                    /// </summary>
                    internal sealed class SubscriptionMetadataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.SubscriptionMetadata>
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_Plan() { return new byte[] { 164, 80, 108, 97, 110 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_TermStart() { return new byte[] { 169, 84, 101, 114, 109, 83, 116, 97, 114, 116 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_TermEnd() { return new byte[] { 167, 84, 101, 114, 109, 69, 110, 100 }; }

                        private static global::System.ReadOnlySpan<byte> GetSpan_Features() { return new byte[] { 168, 70, 101, 97, 116, 117, 114, 101, 115 }; }

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.SubscriptionMetadata value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (value is null)
                            {
                                writer.WriteNil();
                                return;
                            }

                            var formatterResolver = options.Resolver;
                            // Four pairs follow; the count and the writes must change together.
                            writer.WriteMapHeader(4);
                            writer.WriteRaw(GetSpan_Plan());
                            formatterResolver.GetFormatterWithVerify<System.String>().Serialize(ref writer, value.Plan, options);
                            writer.WriteRaw(GetSpan_TermStart());
                            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.TermStart, options);
                            writer.WriteRaw(GetSpan_TermEnd());
                            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.TermEnd, options);
                            writer.WriteRaw(GetSpan_Features());
                            // Resolved by its declared IDictionary type, which this resolver
                            // covers through index 0 when it is part of the options.Resolver
                            // chain.
                            formatterResolver.GetFormatterWithVerify<System.Collections.Generic.IDictionary<System.String, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata>>().Serialize(ref writer, value.Features, options);
                        }

                        /// <summary>
                        /// Reading Features descends into nested maps, each of which takes its own
                        /// DepthStep on top of the one here.
                        /// </summary>
                        public global::Zaldaren.Configuration.Subscriptions.SubscriptionMetadata Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            if (reader.TryReadNil())
                            {
                                return null;
                            }

                            options.Security.DepthStep(ref reader);
                            var formatterResolver = options.Resolver;
                            var length = reader.ReadMapHeader();
                            var _Plan = default(System.String);
                            var _TermStart = default(System.DateTime);
                            var _TermEnd = default(System.DateTime);
                            // When the Features key is absent, the property stays null rather than
                            // an empty dictionary.
                            var _Features = default(System.Collections.Generic.IDictionary<System.String, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata>);

                            for (int i = 0; i < length; i++)
                            {
                                ReadOnlySpan<byte> stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                // Lengths 4, 9, 7 and 8 each select one key; of these, only the
                                // nine-byte key is compared byte by byte.
                                switch (stringKey.Length)
                                {
                                    case 4:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1851878480UL) break;
                                        _Plan = formatterResolver.GetFormatterWithVerify<System.String>().Deserialize(ref reader, options);
                                        continue;
                                    case 9:
                                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TermStart().Slice(1))) break;
                                        _TermStart = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                                        continue;
                                    case 7:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28268742139077972UL) break;
                                        _TermEnd = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                                        continue;
                                    case 8:
                                        // The eight-byte key is still matched with a single GetKey
                                        // constant.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 8315178135798768966UL) break;
                                        _Features = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.IDictionary<System.String, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureMetadata>>().Deserialize(ref reader, options);
                                        continue;
                                }

                                // Unknown keys are skipped so the reader stays aligned for the
                                // next key.
                                reader.Skip();
                            }

                            var ____result = new global::Zaldaren.Configuration.Subscriptions.SubscriptionMetadata {
                            Plan = _Plan,
                            TermStart = _TermStart,
                            TermEnd = _TermEnd,
                            Features = _Features };
                            reader.Depth--;
                            return ____result;
                        }
                    }

                    /// <summary>
                    /// These three enum formatters store the enum's numeric value, not its name, so
                    /// changing a member's number changes what stored data means, while renaming a
                    /// member does not.
                    /// </summary>
                    internal sealed class SubscriptionFeatureBillingModelFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel>
                    {
                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The cast to Int32 makes the value go out as a MessagePack integer.
                            writer.Write((Int32)value);
                        }

                        public global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // Any Int32 read is cast without checking that the enum declares it,
                            // so an unknown number comes back as an undeclared enum value; a token
                            // that is not an integer makes ReadInt32 throw.
                            return (global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureBillingModel)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Same Int32 mapping as the billing model formatter, for
                    /// SubscriptionFeaturePlan.
                    /// </summary>
                    internal sealed class SubscriptionFeaturePlanFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan>
                    {
                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((Int32)value);
                        }

                        public global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The unchecked cast also lets undeclared plan numbers through.
                            return (global::Zaldaren.Configuration.Subscriptions.SubscriptionFeaturePlan)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Same Int32 mapping, for SubscriptionFeatureStatus.
                    /// </summary>
                    internal sealed class SubscriptionFeatureStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus>
                    {
                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((Int32)value);
                        }

                        public global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The unchecked cast also lets undeclared status numbers through.
                            return (global::Zaldaren.Configuration.Subscriptions.SubscriptionFeatureStatus)reader.ReadInt32();
                        }
                    }
                }
            }
        }
    }
}
