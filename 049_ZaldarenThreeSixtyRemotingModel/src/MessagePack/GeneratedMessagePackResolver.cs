/*
 * Serializes a fixed set of remoting model types to MessagePack maps keyed by property name and
 * reads them back, handing MessagePack one formatter per type through a single resolver object. A
 * table from CLR type to a small number picks which formatter to build, and a static cache per
 * type keeps that formatter for the life of the process. Object formatters write a map header with
 * a fixed pair count, then each prebuilt key followed by its value. Reading matches keys by length
 * and then by content, skips unknown keys and builds the object last. Enum formatters write and
 * read plain 32-bit integers.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169
#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1307 // Accessible fields should begin with upper-case letter
#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable SA1403 // File may only contain a single namespace
#pragma warning disable SA1649 // File name should match first type name

namespace MessagePack {
    using System;

    /// <summary>
    /// Answers MessagePack's request for a formatter of a given T from the static cache below, and
    /// returns null for types it does not list, which lets a composite resolver move on to its next
    /// resolver. The formatters live in nested classes named Zaldaren and System that mirror the
    /// namespaces of the types they handle. Inside this class those nested names hide the real
    /// namespaces, so every outside type in the body is written with global::.
    /// </summary>
    internal class RemotingModelGeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// The single instance callers register, typically as one member of a composite resolver
        /// placed in MessagePackSerializerOptions. The class has no instance fields, so sharing
        /// this one object across threads carries no state from one call to the next.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new RemotingModelGeneratedMessagePackResolver();
        
        /// <summary>
        /// Private, so Instance remains the only object of this class. The body is empty because
        /// every lookup structure is static and is built lazily on first use of each type.
        /// </summary>
        RemotingModelGeneratedMessagePackResolver()
        {
        }

        /// <summary>
        /// Reading FormatterCache&lt;T&gt;.Formatter runs that class's static constructor the first
        /// time a given T is asked for. Every later call for the same T is a plain static field
        /// read with no dictionary lookup. The result is null for any T without an entry in the
        /// lookup table, and MessagePack reads null as "this resolver has no formatter for T".
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            // No locking is needed here: the runtime guarantees the static constructor has
            // finished before this field can be read.
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// Each closed type, such as FormatterCache&lt;RpcSession&gt;, is a separate class with its
        /// own static field and static constructor, so the cache needs no dictionary keyed by type.
        /// The runtime runs a static constructor once and blocks other threads until it finishes.
        /// Two threads asking for the same T at the same moment therefore still share a single
        /// formatter instance.
        /// </summary>
        static class FormatterCache<T>
        {
            /// <summary>
            /// Assigned only inside the static constructor. It is left null when the helper returns
            /// null, so an unknown type stays unknown for the whole process and is never looked up
            /// again.
            /// </summary>
            public static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                // The helper takes a Type and returns object, so one switch can build formatters
                // for all 45 listed types. typeof(T) is the exact closed type:
                // List<RpcFilterValue> matches entry 2, while a List of any other element type
                // matches nothing.
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // The cast below runs only for a non-null result. It succeeds only if the switch
                // case for T builds a formatter that implements IMessagePackFormatter<T>. A lookup
                // entry paired with the wrong case would throw InvalidCastException inside this
                // static constructor. The runtime then reports TypeInitializationException on
                // every later use of that T.
                if (f != null)
                {
                    // The cast is done once per T here, so GetFormatter<T> can return the field as
                    // is, with no cast on the hot path.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }

        /// <summary>
        /// Turns a runtime Type into a new formatter instance in two steps: Type to number through
        /// the dictionary, then number to constructor call through a switch. The class is private
        /// to the resolver and is called only from FormatterCache&lt;T&gt;. Each formatter it
        /// builds is therefore created once per type and then reused.
        /// </summary>
        static class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Written only by the static constructor and only read afterwards, so concurrent
            /// TryGetValue calls from different FormatterCache&lt;T&gt; initializers need no lock.
            /// </summary>
            static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> lookup;

            /// <summary>
            /// Runs once, before the first GetFormatter call on this helper, so the table is
            /// complete before any lookup reads it.
            /// </summary>
            static GeneratedMessagePackResolverGetFormatterHelper()
            {
                // The capacity 45 equals the number of entries, numbered 0 to 44, so filling the
                // dictionary never resizes it. The numbers only pair each type with a case in
                // GetFormatter. A new type needs a new entry, the next free number and a matching
                // case. Listing a type twice makes the collection initializer's Add throw, which
                // fails this static constructor and with it every formatter lookup from this
                // resolver.
                lookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(45)
                {
                    {typeof(global::System.Collections.Generic.Dictionary<global::Zaldaren.ThreeSixty.Model.CropType, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>), 0 },
                    {typeof(global::System.Collections.Generic.IEnumerable<global::Zaldaren.ThreeSixty.Model.IStockMedia>), 1 },
                    {typeof(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue>), 2 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.CharacterType), 3 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.CropType), 4 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.DownloadResultStatus), 5 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression), 6 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective), 7 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose), 8 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.PlatformOs), 9 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.PlatformType), 10 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.ProductChannel), 11 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.SlideCategory), 12 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionRegion), 13 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionState), 14 },
                    {typeof(global::Zaldaren.ThreeSixty.Model.SubscriptionType), 15 },
                    {typeof(global::System.Runtime.InteropServices.Architecture), 16 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta[]), 17 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta), 18 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]), 19 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta[]), 20 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.ClientInfo), 21 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.StockMediaSearchResponse), 22 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.AdminInfo), 23 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCompletedArgs), 24 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCreatedArgs), 25 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadProgressArgs), 26 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset), 27 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta), 28 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilter), 29 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue), 30 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference), 31 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcIllustratedCharacterConfiguration), 32 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage), 33 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPhotographicCharacterConfiguration), 34 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform), 35 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProductMeta), 36 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProfileMeta), 37 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcReviewItemMeta), 38 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSession), 39 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta), 40 },
                    {typeof(global::Zaldaren.Model.Product), 41 },
                    {typeof(global::Zaldaren.Model.ProductFamily), 42 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType), 43 },
                    {typeof(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcTemplateMeta), 44 },
                };
            }

            /// <summary>
            /// Returns a new formatter for a listed type and null for anything else. Example:
            /// typeof(RpcPlatform) yields 35 from the table, and case 35 builds
            /// RpcPlatformFormatter. The three generic collection entries (0 to 2) and the three
            /// array entries (17, 19, 20) use library formatters closed over their element types.
            /// Those library formatters fetch their element or key formatter from the options'
            /// resolver, which can lead back to other entries of this same table.
            /// </summary>
            internal static object GetFormatter(Type t)
            {
                int key;
                // A miss returns null instead of throwing, which is how types outside this table
                // fall through to other resolvers. TryGetValue compares Type objects for equality,
                // so only the exact type matches; a class derived from a listed type is not found.
                if (!lookup.TryGetValue(t, out key)) return null;

                // Each case constructs a fresh formatter. The caller caches it, so these
                // constructors run at most once per type per process.
                switch (key)
                {
                    // The keys of this dictionary go through the CropType formatter of case 4 and
                    // the values through the RpcApiAsset formatter of case 27. Both are fetched
                    // again through the options' resolver whenever a dictionary is written or
                    // read.
                    case 0: return new global::MessagePack.Formatters.DictionaryFormatter<global::Zaldaren.ThreeSixty.Model.CropType, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>();
                    // The library's interface enumerable formatter writes the sequence as a
                    // MessagePack array. Each item is handled by whatever formatter the options'
                    // resolver gives for the element interface type.
                    case 1: return new global::MessagePack.Formatters.InterfaceEnumerableFormatter<global::Zaldaren.ThreeSixty.Model.IStockMedia>();
                    // The list formatter writes an array header with the list's count, followed by
                    // each element through the RpcFilterValue formatter of case 30.
                    // RpcFilter.Values is written through this entry.
                    case 2: return new global::MessagePack.Formatters.ListFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue>();
                    // Cases 3 to 16 build the Int32 enum formatters nested further down. The path
                    // starts with this class's own name, so Zaldaren resolves to the nested
                    // container class and not to the namespace of the same name.
                    case 3: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.CharacterTypeFormatter();
                    case 4: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.CropTypeFormatter();
                    case 5: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.DownloadResultStatusFormatter();
                    case 6: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.IllustratedCharacterExpressionFormatter();
                    case 7: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspectiveFormatter();
                    case 8: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.IllustratedCharacterPoseFormatter();
                    case 9: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.PlatformOsFormatter();
                    case 10: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.PlatformTypeFormatter();
                    case 11: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.ProductChannelFormatter();
                    case 12: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.SlideCategoryFormatter();
                    case 13: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.SubscriptionRegionFormatter();
                    case 14: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.SubscriptionStateFormatter();
                    case 15: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Model.SubscriptionTypeFormatter();
                    // Here System names the nested container class in this resolver, not the
                    // framework namespace. That is why the framework enum Architecture is written
                    // with global:: everywhere else in this file.
                    case 16: return new RemotingModelGeneratedMessagePackResolver.System.Runtime.InteropServices.ArchitectureFormatter();
                    // Array formatters write a length header and then each element. The element
                    // formatter comes from the options' resolver, which for this table means case
                    // 18 for RpcPoseMeta, case 31 for RpcFilterValueReference and case 40 for
                    // RpcSlideMeta.
                    case 17: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta>();
                    // The formatter for the nested model type RpcCharacterMeta.RpcPoseMeta is
                    // itself nested inside a record with the same simple name, declared in this
                    // resolver, so its path mirrors the model type's path.
                    case 18: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMetaFormatter();
                    case 19: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference>();
                    case 20: return new global::MessagePack.Formatters.ArrayFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta>();
                    // Cases 21 and 22 start with global::, so these two formatters are nested in
                    // the model types ClientInfo and StockMediaSearchResponse rather than in this
                    // resolver's container classes. Their wire layout is defined alongside those
                    // types.
                    case 21: return new global::Zaldaren.ThreeSixty.Remoting.Model.ClientInfo.ClientInfoFormatter();
                    case 22: return new global::Zaldaren.ThreeSixty.Remoting.Model.StockMediaSearchResponse.StockMediaSearchResponseFormatter();
                    // Cases 23 to 40, 43 and 44 build map formatters from the nested Json
                    // container. Each writes properties under their names, so the order of keys in
                    // the input does not matter when reading.
                    case 23: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.AdminInfoFormatter();
                    case 24: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCompletedArgsFormatter();
                    case 25: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCreatedArgsFormatter();
                    case 26: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadProgressArgsFormatter();
                    case 27: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAssetFormatter();
                    case 28: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMetaFormatter();
                    case 29: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterFormatter();
                    case 30: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueFormatter();
                    case 31: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReferenceFormatter();
                    case 32: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcIllustratedCharacterConfigurationFormatter();
                    case 33: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackageFormatter();
                    case 34: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPhotographicCharacterConfigurationFormatter();
                    case 35: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatformFormatter();
                    case 36: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProductMetaFormatter();
                    case 37: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProfileMetaFormatter();
                    case 38: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcReviewItemMetaFormatter();
                    case 39: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSessionFormatter();
                    case 40: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMetaFormatter();
                    // Cases 41 and 42 come from the second Model container, which sits directly
                    // under Zaldaren and mirrors the Zaldaren.Model namespace. It is separate from
                    // the Zaldaren.ThreeSixty.Model container used by cases 3 to 15.
                    case 41: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.Model.ProductFormatter();
                    case 42: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.Model.ProductFamilyFormatter();
                    case 43: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideTypeFormatter();
                    case 44: return new RemotingModelGeneratedMessagePackResolver.Zaldaren.ThreeSixty.Remoting.Model.Json.RpcTemplateMetaFormatter();
                    // Reached only if the dictionary holds a number that has no case above. It
                    // returns null, the same answer as for an unlisted type.
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Outermost container, mirroring the Zaldaren namespace. It and the classes nested in it
        /// hold only formatter types; their names exist so that each formatter's full path matches
        /// the type it serializes.
        /// </summary>
        internal class Zaldaren
        {
            /// <summary>
            /// Mirrors Zaldaren.ThreeSixty. It holds the Remoting container for the map formatters
            /// and the Model container for the enum formatters.
            /// </summary>
            internal class ThreeSixty
            {
                /// <summary>
                /// One more level of the mirrored namespace path. It has no members besides the
                /// nested Model container.
                /// </summary>
                internal class Remoting
                {
                    internal class Model
                    {
                        /// <summary>
                        /// Holds the map formatters for the Json model types. All follow the same
                        /// contract. A null object becomes nil; otherwise the object is a map with
                        /// a fixed number of string keys. On reading, unknown keys are skipped and
                        /// missing keys leave defaults.
                        /// </summary>
                        internal class Json
                        {
                            /// <summary>
                            /// Writes RpcPhotographicCharacterConfiguration as a three-pair map and
                            /// reads it back through the type's three-argument constructor, so the
                            /// object is created only after every pair has been read.
                            /// </summary>
                            internal sealed class RpcPhotographicCharacterConfigurationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPhotographicCharacterConfiguration>
                            {

                                /// <summary>
                                /// Writes nil for a null value. Otherwise it writes the map header,
                                /// then CharacterType, CharacterId and PoseId in that fixed order,
                                /// each key as prebuilt bytes and each value through the formatter
                                /// the options' resolver supplies.
                                /// </summary>
                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPhotographicCharacterConfiguration value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    // The null test comes before the header, so a null object
                                    // costs a single nil byte and a reader can recognize it with
                                    // TryReadNil.
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    // Value formatters come from options.Resolver rather than from
                                    // this class. The resolver configured by the caller must
                                    // therefore also supply formatters for string and for the
                                    // CharacterType enum.
                                    var formatterResolver = options.Resolver;
                                    // The header count 3 must equal the number of key and value
                                    // pairs written below. A reader consumes exactly that many
                                    // pairs, so adding a fourth pair without raising the count
                                    // would leave it unread and corrupt the reading of whatever
                                    // follows.
                                    writer.WriteMapHeader(3);
                                    // WriteRaw copies the whole 14-byte span, including its
                                    // leading byte, straight into the output. The key is written
                                    // already encoded, without converting a string on every call.
                                    writer.WriteRaw(GetSpan_CharacterType());
                                    // GetFormatterWithVerify throws when the resolver has no
                                    // formatter for the type, rather than returning null, so a
                                    // missing registration shows up on the first write.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CharacterType>().Serialize(ref writer, value.CharacterType, options);
                                    writer.WriteRaw(GetSpan_CharacterId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CharacterId, options);
                                    writer.WriteRaw(GetSpan_PoseId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PoseId, options);
                                }

                                /// <summary>
                                /// Reads nil as null. Otherwise it reads a map of any length, keeps
                                /// the last value seen for each of the three known keys, skips
                                /// every other pair and passes the collected values to the
                                /// constructor. Example: a map holding PoseId and one unknown key
                                /// yields the PoseId that was read, a null CharacterId and
                                /// CharacterType at its default.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPhotographicCharacterConfiguration Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    // TryReadNil moves past the nil only when one is present. For
                                    // any other value the reader does not move, so the map header
                                    // read below starts at the right byte.
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    // DepthStep raises reader.Depth by one and throws when it
                                    // exceeds the maximum depth set in options.Security. The
                                    // matching reader.Depth-- before the return keeps the count
                                    // balanced for sibling values the caller reads next.
                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    // ReadMapHeader throws when the next value is not a map. The
                                    // count it returns comes from the input, not from the three
                                    // keys this formatter knows, so the loop can run more or fewer
                                    // than three times.
                                    var length = reader.ReadMapHeader();
                                    // Locals start at their type's default, so an absent key
                                    // passes that default to the constructor: null for both
                                    // strings and the zero value of CharacterType.
                                    var __CharacterType__ = default(global::Zaldaren.ThreeSixty.Model.CharacterType);
                                    var __CharacterId__ = default(string);
                                    var __PoseId__ = default(string);

                                    // Each pass reads one key and exactly one value: a matched key
                                    // reads its value and continues, and anything else reaches
                                    // Skip. That one-to-one rule keeps the reader aligned. A key
                                    // that appears twice simply overwrites the earlier local.
                                    for (int i = 0; i < length; i++)
                                    {
                                        // ReadStringSpan returns the key's UTF-8 bytes without
                                        // building a string. Every match below is a byte
                                        // comparison, so keys are case-sensitive.
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // Switching on the key's length first means only keys of a
                                        // matching length are ever compared. Here the lengths 13,
                                        // 11 and 6 each belong to exactly one known key.
                                        switch (stringKey.Length)
                                        {
                                            case 13:
                                                // Slice(1) drops the leading byte of the 14-byte
                                                // span, so the remaining 13 bytes line up with the
                                                // key bytes read from input, which carry no such
                                                // prefix.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CharacterType().Slice(1)))
                                                {
                                                    __CharacterType__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CharacterType>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                // A 13-byte key with different content leaves the
                                                // switch here and reaches Skip, which discards its
                                                // value.
                                                break;
                                            case 11:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CharacterId().Slice(1)))
                                                {
                                                    __CharacterId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 6:
                                                // GetKey packs up to eight bytes of the span into
                                                // one ulong and advances the span past them. A
                                                // six-byte key fits in one call, so this single
                                                // comparison decides the match.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 110266397454160UL) // PoseId
                                                {
                                                    __PoseId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        // Skip consumes one complete value, including any nested
                                        // map or array, so an unknown key costs no more than
                                        // reading past its value.
                                        reader.Skip();
                                    }

                                    // Arguments go in the constructor's parameter order. The two
                                    // strings share a type, so swapping them would compile and
                                    // silently exchange the two fields.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPhotographicCharacterConfiguration(__CharacterType__, __CharacterId__, __PoseId__);
                                    // Undoes the DepthStep above. It runs only on the success
                                    // path, after every nested read has returned.
                                    reader.Depth--;
                                    return ____result;
                                }

                                /// <summary>
                                /// A constant byte array returned as ReadOnlySpan&lt;byte&gt; is
                                /// backed by static data in C#, so these helpers allocate nothing
                                /// per call. Each span is one leading byte plus the key bytes, 1 +
                                /// 13 here. Serialize writes the whole span, and Deserialize
                                /// compares only Slice(1).
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_CharacterType() => new byte[1 + 13] { 173, 67, 104, 97, 114, 97, 99, 116, 101, 114, 84, 121, 112, 101 };

                                /// <summary>
                                /// Same layout with an 11-byte key. Deserialize uses it only for
                                /// the comparison under case 11.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_CharacterId() => new byte[1 + 11] { 171, 67, 104, 97, 114, 97, 99, 116, 101, 114, 73, 100 };

                                /// <summary>
                                /// Only Serialize uses this span. Reading matches this key by its
                                /// GetKey number, so this array and that number must change
                                /// together if the key is ever renamed.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_PoseId() => new byte[1 + 6] { 166, 80, 111, 115, 101, 73, 100 };
                            }

                            /// <summary>
                            /// Writes RpcIllustratedCharacterConfiguration as a five-pair map and
                            /// rebuilds it through its five-argument constructor. Three of the
                            /// values are enums, written as integers by the formatters of cases 6
                            /// to 8.
                            /// </summary>
                            internal sealed class RpcIllustratedCharacterConfigurationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcIllustratedCharacterConfiguration>
                            {

                                /// <summary>
                                /// Writes CharacterType, CharacterId, Expression, Pose and
                                /// Perspective in that order. The order on the wire need not match
                                /// any reading order, because the reader matches each value by its
                                /// key.
                                /// </summary>
                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcIllustratedCharacterConfiguration value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Five pairs follow; this count must move with every pair
                                    // added or removed below.
                                    writer.WriteMapHeader(5);
                                    writer.WriteRaw(GetSpan_CharacterType());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CharacterType>().Serialize(ref writer, value.CharacterType, options);
                                    writer.WriteRaw(GetSpan_CharacterId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CharacterId, options);
                                    writer.WriteRaw(GetSpan_Expression());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression>().Serialize(ref writer, value.Expression, options);
                                    writer.WriteRaw(GetSpan_Pose());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose>().Serialize(ref writer, value.Pose, options);
                                    writer.WriteRaw(GetSpan_Perspective());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective>().Serialize(ref writer, value.Perspective, options);
                                }

                                /// <summary>
                                /// Reads up to five known keys, skips the rest and calls the
                                /// constructor with defaults for any key that was absent. With an
                                /// empty map, CharacterId is null, and CharacterType and the three
                                /// character enums take their zero values.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcIllustratedCharacterConfiguration Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    // Each nested object formatter steps the depth again, so the
                                    // security limit in options bounds the total nesting across
                                    // all of them.
                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __CharacterType__ = default(global::Zaldaren.ThreeSixty.Model.CharacterType);
                                    var __CharacterId__ = default(string);
                                    var __Expression__ = default(global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression);
                                    var __Pose__ = default(global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose);
                                    var __Perspective__ = default(global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // Key lengths here are 13, 11, 10 and 4. Two known keys
                                        // share length 11, so that case needs a second level of
                                        // matching.
                                        switch (stringKey.Length)
                                        {
                                            case 13:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CharacterType().Slice(1)))
                                                {
                                                    __CharacterType__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CharacterType>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 11:
                                                // With two 11-byte keys, the first GetKey reads the
                                                // first eight bytes and advances stringKey, and this
                                                // switch picks the candidate from them. Each case
                                                // then checks the three bytes that remain.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 7310577365311121475UL: // CharacterId
                                                        // The second GetKey packs the three bytes left after
                                                        // the first call. The value is read only when both
                                                        // parts match; otherwise the break leads to Skip.
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6572402UL)
                                                        {
                                                            __CharacterId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 8386658464741614928UL: // Perspective
                                                        // Same two-part check as above: eight bytes decided
                                                        // by the switch, the last three here.
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6649449UL)
                                                        {
                                                            __Perspective__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                // Reached when the first eight bytes matched neither
                                                // candidate or a tail did not match. Control leaves
                                                // the length switch and the value is skipped.
                                                break;
                                            case 10:
                                                // A single 10-byte key, so a direct byte comparison
                                                // against the span without its first byte is enough.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Expression().Slice(1)))
                                                {
                                                    __Expression__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 4:
                                                // Four bytes fit in one GetKey number. The length
                                                // case already fixes the byte count, so the number
                                                // alone decides.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1702063952UL) // Pose
                                                {
                                                    __Pose__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Five arguments in constructor order. CharacterId is the only
                                    // string, and the enum arguments are of distinct types, so a
                                    // swap among them would fail to compile rather than mix
                                    // values.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcIllustratedCharacterConfiguration(__CharacterType__, __CharacterId__, __Expression__, __Pose__, __Perspective__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_CharacterType() => new byte[1 + 13] { 173, 67, 104, 97, 114, 97, 99, 116, 101, 114, 84, 121, 112, 101 };

                                /// <summary>
                                /// Used only by Serialize in this formatter, because the reader
                                /// matches CharacterId by two GetKey numbers. In the photographic
                                /// formatter above, the same bytes are compared with SequenceEqual
                                /// instead.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_CharacterId() => new byte[1 + 11] { 171, 67, 104, 97, 114, 97, 99, 116, 101, 114, 73, 100 };

                                /// <summary>
                                /// Used both for writing and, through Slice(1), for the single
                                /// 10-byte comparison in Deserialize.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_Expression() => new byte[1 + 10] { 170, 69, 120, 112, 114, 101, 115, 115, 105, 111, 110 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Pose() => new byte[1 + 4] { 164, 80, 111, 115, 101 };

                                /// <summary>
                                /// Used only for writing. The reader recognizes this key through
                                /// the two GetKey numbers under case 11.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_Perspective() => new byte[1 + 11] { 171, 80, 101, 114, 115, 112, 101, 99, 116, 105, 118, 101 };
                            }

                            /// <summary>
                            /// Writes RpcSlideType as a two-pair map of a string Value and a
                            /// SlideCategory enum, and reads it back through the two-argument
                            /// constructor.
                            /// </summary>
                            internal sealed class RpcSlideTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    // RpcSlideMeta writes its SerializedType through this
                                    // formatter, so a null there is stored as nil and comes back
                                    // as null.
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Two pairs: Value first, then Category.
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Value());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
                                    writer.WriteRaw(GetSpan_Category());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SlideCategory>().Serialize(ref writer, value.Category, options);
                                }

                                /// <summary>
                                /// Reads Value and Category by key and ignores any other key. A
                                /// missing Category leaves the enum at zero, and a missing Value
                                /// leaves null.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Value__ = default(string);
                                    var __Category__ = default(global::Zaldaren.ThreeSixty.Model.SlideCategory);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 5:
                                                // Five bytes fit in one GetKey number, so a single
                                                // comparison matches this key.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435761733974UL)
                                                {
                                                    __Value__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 8:
                                                // Eight bytes are the most one GetKey call packs, so
                                                // an eight-byte key is matched by exactly one
                                                // number.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 8751179515808735555UL) // Category
                                                {
                                                    __Category__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SlideCategory>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Value then Category, matching the constructor; the two have
                                    // different types, so a swap would not compile.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType(__Value__, __Category__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                /// <summary>
                                /// Used only by Serialize. Both keys of this type are matched on
                                /// reading by GetKey numbers, so these spans and those numbers
                                /// describe the same keys in two forms.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_Value() => new byte[1 + 5] { 165, 86, 97, 108, 117, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Category() => new byte[1 + 8] { 168, 67, 97, 116, 101, 103, 111, 114, 121 };
                            }

                            /// <summary>
                            /// Writes RpcSlideMeta as a seven-pair map. Unlike the
                            /// constructor-based formatters above, reading builds the object with
                            /// an object initializer, so the type's properties must be settable
                            /// from this assembly.
                            /// </summary>
                            internal sealed class RpcSlideMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta>
                            {

                                /// <summary>
                                /// Thumbnail, FilterValues and SerializedType are nested objects
                                /// written through the options' resolver. Each appears inside this
                                /// map as its own nested map, array or nil.
                                /// </summary>
                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Seven pairs: Id, FourThreeId, SixteenNineId, Name,
                                    // Thumbnail, FilterValues and SerializedType.
                                    writer.WriteMapHeader(7);
                                    writer.WriteRaw(GetSpan_Id());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                    writer.WriteRaw(GetSpan_FourThreeId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FourThreeId, options);
                                    writer.WriteRaw(GetSpan_SixteenNineId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SixteenNineId, options);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                    writer.WriteRaw(GetSpan_Thumbnail());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>().Serialize(ref writer, value.Thumbnail, options);
                                    writer.WriteRaw(GetSpan_FilterValues());
                                    // The array formatter writes nil for a null array. Otherwise
                                    // it writes an array header followed by each reference,
                                    // through case 31's formatter.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Serialize(ref writer, value.FilterValues, options);
                                    writer.WriteRaw(GetSpan_SerializedType());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType>().Serialize(ref writer, value.SerializedType, options);
                                }

                                /// <summary>
                                /// Reads all seven known keys in any order. Nested values go
                                /// through their own formatters, each stepping the reader depth
                                /// again, so deeply nested input is bounded by the same security
                                /// limit.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    // The depth step covers this map; the thumbnail, the filter
                                    // references and the slide type each add their own step while
                                    // they are being read.
                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Id__ = default(string);
                                    var __FourThreeId__ = default(string);
                                    var __SixteenNineId__ = default(string);
                                    var __Name__ = default(string);
                                    var __Thumbnail__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset);
                                    var __FilterValues__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]);
                                    var __SerializedType__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // Seven known keys with seven distinct lengths (2, 11, 13,
                                        // 4, 9, 12, 14), so each case checks a single candidate.
                                        switch (stringKey.Length)
                                        {
                                            case 2:
                                                // Two bytes, one GetKey number. The same number
                                                // identifies the Id key in every formatter of this
                                                // file that has one.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL) // Id
                                                {
                                                    __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 11:
                                                // In this formatter, keys longer than eight bytes
                                                // are compared as whole byte runs, while keys of
                                                // eight bytes or fewer, such as Id and Name, use a
                                                // single GetKey number.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FourThreeId().Slice(1)))
                                                {
                                                    __FourThreeId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 13:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SixteenNineId().Slice(1)))
                                                {
                                                    __SixteenNineId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 4:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL) // Name
                                                {
                                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 9:
                                                // Nine bytes exceed one GetKey number, and Thumbnail
                                                // is the only 9-byte key here, so it is compared
                                                // whole.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Thumbnail().Slice(1)))
                                                {
                                                    __Thumbnail__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 12:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FilterValues().Slice(1)))
                                                {
                                                    __FilterValues__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 14:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SerializedType().Slice(1)))
                                                {
                                                    __SerializedType__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideType>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Every property is assigned from its local, even when its key
                                    // was absent. Any default the class sets in its own
                                    // initializers is therefore replaced by null or zero.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta
                                    {
                                        Id = __Id__,
                                        FourThreeId = __FourThreeId__,
                                        SixteenNineId = __SixteenNineId__,
                                        Name = __Name__,
                                        Thumbnail = __Thumbnail__,
                                        FilterValues = __FilterValues__,
                                        SerializedType = __SerializedType__,
                                    };
                                    // Balances the DepthStep above once the object is built; the
                                    // nested reads have already balanced their own steps.
                                    reader.Depth--;
                                    return ____result;
                                }

                                /// <summary>
                                /// Shared layout: one leading byte, then the key. Id, Name and the
                                /// long keys below are all written whole by Serialize.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_FourThreeId() => new byte[1 + 11] { 171, 70, 111, 117, 114, 84, 104, 114, 101, 101, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_SixteenNineId() => new byte[1 + 13] { 173, 83, 105, 120, 116, 101, 101, 110, 78, 105, 110, 101, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Thumbnail() => new byte[1 + 9] { 169, 84, 104, 117, 109, 98, 110, 97, 105, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_FilterValues() => new byte[1 + 12] { 172, 70, 105, 108, 116, 101, 114, 86, 97, 108, 117, 101, 115 };

                                /// <summary>
                                /// The longest key in this formatter, 14 bytes; Deserialize
                                /// compares its Slice(1) under case 14.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_SerializedType() => new byte[1 + 14] { 174, 83, 101, 114, 105, 97, 108, 105, 122, 101, 100, 84, 121, 112, 101 };
                            }

                            /// <summary>
                            /// Writes AdminInfo as a seven-pair map of four strings, two booleans
                            /// and a byte array, and rebuilds it with an object initializer.
                            /// </summary>
                            internal sealed class AdminInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.AdminInfo>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.AdminInfo value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Seven pairs. The three values that are not strings are
                                    // written directly by the writer instead of through the
                                    // resolver.
                                    writer.WriteMapHeader(7);
                                    writer.WriteRaw(GetSpan_UserId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
                                    writer.WriteRaw(GetSpan_Email());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Email, options);
                                    writer.WriteRaw(GetSpan_FirstName());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FirstName, options);
                                    writer.WriteRaw(GetSpan_LastName());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LastName, options);
                                    writer.WriteRaw(GetSpan_HasAvatar());
                                    // Booleans are written with writer.Write directly, one byte
                                    // each, so they need no resolver lookup.
                                    writer.Write(value.HasAvatar);
                                    writer.WriteRaw(GetSpan_AvatarMini());
                                    // Writing a byte array writes nil for null and otherwise a
                                    // binary value carrying the array's length. The reader below
                                    // turns a nil back into null.
                                    writer.Write(value.AvatarMini);
                                    writer.WriteRaw(GetSpan_IsLoaded());
                                    writer.Write(value.IsLoaded);
                                }

                                /// <summary>
                                /// Reads seven known keys. Lengths 6, 5, 9, 8 and 10 route each
                                /// key, and lengths 9 and 8 are each shared by two keys.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.AdminInfo Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    // The depth step covers only this map; no nested object
                                    // formatters are called here, only strings, booleans and
                                    // bytes.
                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __UserId__ = default(string);
                                    var __Email__ = default(string);
                                    var __FirstName__ = default(string);
                                    var __LastName__ = default(string);
                                    var __HasAvatar__ = default(bool);
                                    var __AvatarMini__ = default(byte[]);
                                    var __IsLoaded__ = default(bool);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 6:
                                                // Six bytes, one GetKey number. RpcSession matches
                                                // its own UserId key with the same number.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 110266614641493UL)
                                                {
                                                    __UserId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 5:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 465624460613UL)
                                                {
                                                    __Email__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 9:
                                                // FirstName and HasAvatar are both nine bytes.
                                                // GetKey packs the first eight and leaves one byte
                                                // in stringKey, which each case then checks.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 7881667084935129414UL: // FirstName
                                                        // After GetKey, stringKey holds exactly one byte, so
                                                        // indexing it at 0 is safe here and cheaper than a
                                                        // second GetKey.
                                                        if (stringKey[0] == 101U)
                                                        {
                                                            __FirstName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 7022344879509561672UL: // HasAvatar
                                                        // The same one-byte check, for the other nine-byte
                                                        // key.
                                                        if (stringKey[0] == 114U)
                                                        {
                                                            __HasAvatar__ = reader.ReadBoolean();
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 8:
                                                // LastName and IsLoaded are exactly eight bytes, so
                                                // the GetKey number covers the whole key and the
                                                // cases read the value without any further check.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 7308604759881245004UL: // LastName
                                                        __LastName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    case 7234298746082456393UL: // IsLoaded
                                                        // ReadBoolean throws when the stored value is not a
                                                        // boolean, which aborts the whole read.
                                                        __IsLoaded__ = reader.ReadBoolean();
                                                        continue;
                                                }

                                                break;
                                            case 10:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_AvatarMini().Slice(1)))
                                                {
                                                    // ReadBytes returns a byte sequence that is null for
                                                    // nil. GetArrayFromNullableSequence keeps null as
                                                    // null and otherwise copies the bytes into a new
                                                    // array, so the result does not point into the
                                                    // reader's buffer.
                                                    __AvatarMini__ = global::MessagePack.Internal.CodeGenHelpers.GetArrayFromNullableSequence(reader.ReadBytes());
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // The object initializer sets all seven properties, so
                                    // HasAvatar and IsLoaded are false and AvatarMini is null
                                    // whenever their keys were absent.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.AdminInfo
                                    {
                                        UserId = __UserId__,
                                        Email = __Email__,
                                        FirstName = __FirstName__,
                                        LastName = __LastName__,
                                        HasAvatar = __HasAvatar__,
                                        AvatarMini = __AvatarMini__,
                                        IsLoaded = __IsLoaded__,
                                    };
                                    reader.Depth--;
                                    return ____result;
                                }

                                /// <summary>
                                /// Only Serialize uses this span, because UserId is matched on
                                /// reading by one GetKey number.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[1 + 6] { 166, 85, 115, 101, 114, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Email() => new byte[1 + 5] { 165, 69, 109, 97, 105, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_FirstName() => new byte[1 + 9] { 169, 70, 105, 114, 115, 116, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_LastName() => new byte[1 + 8] { 168, 76, 97, 115, 116, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_HasAvatar() => new byte[1 + 9] { 169, 72, 97, 115, 65, 118, 97, 116, 97, 114 };

                                /// <summary>
                                /// The one AdminInfo span used for comparison on reading, under
                                /// case 10, through Slice(1).
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_AvatarMini() => new byte[1 + 10] { 170, 65, 118, 97, 116, 97, 114, 77, 105, 110, 105 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsLoaded() => new byte[1 + 8] { 168, 73, 115, 76, 111, 97, 100, 101, 100 };
                            }

                            /// <summary>
                            /// Writes RpcSession as a nineteen-pair map and rebuilds it through a
                            /// nineteen-argument constructor. Its key matching uses single GetKey
                            /// numbers, two-part GetKey checks, whole-key comparisons and
                            /// split-span comparisons.
                            /// </summary>
                            internal sealed class RpcSessionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSession>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSession value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Nineteen pairs. This count must equal the number of key and
                                    // value pairs below, since a reader stops after this many.
                                    writer.WriteMapHeader(19);
                                    writer.WriteRaw(GetSpan_EmailAddress());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.EmailAddress, options);
                                    writer.WriteRaw(GetSpan_UserId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
                                    writer.WriteRaw(GetSpan_MachineId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MachineId, options);
                                    writer.WriteRaw(GetSpan_IdToken());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IdToken, options);
                                    writer.WriteRaw(GetSpan_SignInResult());
                                    // SignInResult and the three subscription enums go through the
                                    // resolver. SubscriptionRegion, SubscriptionState and
                                    // SubscriptionType map to cases 13 to 15 of this resolver.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SignInResult>().Serialize(ref writer, value.SignInResult, options);
                                    writer.WriteRaw(GetSpan_SubscriptionId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubscriptionId, options);
                                    writer.WriteRaw(GetSpan_SubscriptionRegion());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SubscriptionRegion>().Serialize(ref writer, value.SubscriptionRegion, options);
                                    writer.WriteRaw(GetSpan_SubscriptionState());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SubscriptionState>().Serialize(ref writer, value.SubscriptionState, options);
                                    writer.WriteRaw(GetSpan_SubscriptionType());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SubscriptionType>().Serialize(ref writer, value.SubscriptionType, options);
                                    writer.WriteRaw(GetSpan_IsTeamAdmin());
                                    // The seven feature flags are written directly as booleans, in
                                    // the same order as the constructor parameters that receive
                                    // them.
                                    writer.Write(value.IsTeamAdmin);
                                    writer.WriteRaw(GetSpan_IsTeamSlidesEnabled());
                                    writer.Write(value.IsTeamSlidesEnabled);
                                    writer.WriteRaw(GetSpan_IsTeamMediaEnabled());
                                    writer.Write(value.IsTeamMediaEnabled);
                                    writer.WriteRaw(GetSpan_IsPublishToReviewEnabled());
                                    writer.Write(value.IsPublishToReviewEnabled);
                                    writer.WriteRaw(GetSpan_IsReachEnabled());
                                    writer.Write(value.IsReachEnabled);
                                    writer.WriteRaw(GetSpan_IsRiseEnabled());
                                    writer.Write(value.IsRiseEnabled);
                                    writer.WriteRaw(GetSpan_IsTextToSpeechEnabled());
                                    writer.Write(value.IsTextToSpeechEnabled);
                                    writer.WriteRaw(GetSpan_TrialExpiration());
                                    // The Nullable<DateTimeOffset> formatter writes nil when there
                                    // is no value and the DateTimeOffset otherwise, so an absent
                                    // expiration round-trips as null.
                                    formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Serialize(ref writer, value.TrialExpiration, options);
                                    writer.WriteRaw(GetSpan_RateLimitReset());
                                    formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Serialize(ref writer, value.RateLimitReset, options);
                                    writer.WriteRaw(GetSpan_ServiceVersion());
                                    // System.Version goes through the resolver like the other
                                    // reference types. On reading it is matched among the 14-byte
                                    // keys.
                                    formatterResolver.GetFormatterWithVerify<global::System.Version>().Serialize(ref writer, value.ServiceVersion, options);
                                }

                                /// <summary>
                                /// Reads nineteen known keys over lengths 6, 7, 9, 11 to 19, 21 and
                                /// 24. Keys can arrive in any order, and a missing key passes its
                                /// default, so a payload without any flag keys yields every flag
                                /// false.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSession Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    // One depth step for the session map; the Version and
                                    // DateTimeOffset values read below are handled by the
                                    // formatters the resolver returns for them.
                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __EmailAddress__ = default(string);
                                    var __UserId__ = default(string);
                                    var __MachineId__ = default(string);
                                    var __IdToken__ = default(string);
                                    var __SignInResult__ = default(global::Zaldaren.ThreeSixty.Model.SignInResult);
                                    var __SubscriptionId__ = default(string);
                                    var __SubscriptionRegion__ = default(global::Zaldaren.ThreeSixty.Model.SubscriptionRegion);
                                    var __SubscriptionState__ = default(global::Zaldaren.ThreeSixty.Model.SubscriptionState);
                                    var __SubscriptionType__ = default(global::Zaldaren.ThreeSixty.Model.SubscriptionType);
                                    var __IsTeamAdmin__ = default(bool);
                                    var __IsTeamSlidesEnabled__ = default(bool);
                                    var __IsTeamMediaEnabled__ = default(bool);
                                    var __IsPublishToReviewEnabled__ = default(bool);
                                    var __IsReachEnabled__ = default(bool);
                                    var __IsRiseEnabled__ = default(bool);
                                    var __IsTextToSpeechEnabled__ = default(bool);
                                    var __TrialExpiration__ = default(global::System.Nullable<global::System.DateTimeOffset>);
                                    var __RateLimitReset__ = default(global::System.Nullable<global::System.DateTimeOffset>);
                                    var __ServiceVersion__ = default(global::System.Version);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 12:
                                                // EmailAddress and SignInResult are both twelve
                                                // bytes. The switch matches the first eight bytes,
                                                // and each case checks the last four with a second
                                                // GetKey.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 7233978835344125253UL: // EmailAddress
                                                        // The second GetKey packs the four remaining bytes.
                                                        // Only when both parts match is the string read;
                                                        // otherwise the break leads to Skip.
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1936942450UL)
                                                        {
                                                            __EmailAddress__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 7301019207584934227UL: // SignInResult
                                                        // The same four-byte tail check, for the other
                                                        // twelve-byte key.
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1953265011UL)
                                                        {
                                                            __SignInResult__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SignInResult>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 6:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 110266614641493UL)
                                                {
                                                    __UserId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 9:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_MachineId().Slice(1)))
                                                {
                                                    __MachineId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 7:
                                                // Seven bytes fit in one GetKey number, so this
                                                // comparison alone decides.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 31073759541879881UL)
                                                {
                                                    __IdToken__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 14:
                                                // Four keys share length 14. The first eight bytes
                                                // pick one, and a second GetKey over the six bytes
                                                // left must match as well.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 5001356656157815625UL: // IsReachEnabled
                                                        // Six bytes remain after the first GetKey, and they
                                                        // fit in one more number.
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 110386772861294UL)
                                                        {
                                                            __IsReachEnabled__ = reader.ReadBoolean();
                                                            continue;
                                                        }

                                                        break;
                                                    case 6225491364519503187UL: // ServiceVersion
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 121424789598821UL)
                                                        {
                                                            __ServiceVersion__ = formatterResolver.GetFormatterWithVerify<global::System.Version>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 7596843923284451666UL: // RateLimitReset
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 127979076538996UL)
                                                        {
                                                            __RateLimitReset__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 8100131176265708883UL: // SubscriptionId
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 110266548185460UL)
                                                        {
                                                            __SubscriptionId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 18:
                                                // IsTeamMediaEnabled and SubscriptionRegion share
                                                // length 18. After GetKey has taken eight bytes, ten
                                                // remain, which is more than one number holds, so
                                                // they are compared directly.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 7299610836116730697UL: // IsTeamMediaEnabled
                                                        // Slice(9) skips the span's leading byte plus the
                                                        // eight bytes GetKey already consumed. The 19-byte
                                                        // span minus 9 leaves 10 bytes, exactly what
                                                        // stringKey now holds.
                                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsTeamMediaEnabled().Slice(9)))
                                                        {
                                                            __IsTeamMediaEnabled__ = reader.ReadBoolean();
                                                            continue;
                                                        }

                                                        break;
                                                    // This first-eight-byte number also appears under
                                                    // length 14, because SubscriptionId starts with the
                                                    // same eight bytes. The outer switch on length keeps
                                                    // the two keys apart.
                                                    case 8100131176265708883UL: // SubscriptionRegion
                                                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubscriptionRegion().Slice(9)))
                                                        {
                                                            __SubscriptionRegion__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SubscriptionRegion>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 17:
                                                // A single 17-byte key, compared whole after
                                                // dropping the span's leading byte.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubscriptionState().Slice(1)))
                                                {
                                                    __SubscriptionState__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SubscriptionState>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 16:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubscriptionType().Slice(1)))
                                                {
                                                    __SubscriptionType__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.SubscriptionType>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 11:
                                                // IsTeamAdmin is the only 11-byte key in this
                                                // formatter, so it needs no GetKey split, unlike the
                                                // 11-byte keys elsewhere in the file.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsTeamAdmin().Slice(1)))
                                                {
                                                    __IsTeamAdmin__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 19:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsTeamSlidesEnabled().Slice(1)))
                                                {
                                                    __IsTeamSlidesEnabled__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 24:
                                                // The longest key in the file, 24 bytes, compared
                                                // whole.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsPublishToReviewEnabled().Slice(1)))
                                                {
                                                    __IsPublishToReviewEnabled__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 13:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsRiseEnabled().Slice(1)))
                                                {
                                                    __IsRiseEnabled__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 21:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsTextToSpeechEnabled().Slice(1)))
                                                {
                                                    __IsTextToSpeechEnabled__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 15:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TrialExpiration().Slice(1)))
                                                {
                                                    __TrialExpiration__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Nineteen positional arguments: seven bool, five string and
                                    // two nullable DateTimeOffset. Arguments of the same type can
                                    // be swapped without a compile error, so this order must
                                    // follow the constructor's parameter list exactly.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSession(__EmailAddress__, __UserId__, __MachineId__, __IdToken__, __SignInResult__, __SubscriptionId__, __SubscriptionRegion__, __SubscriptionState__, __SubscriptionType__, __IsTeamAdmin__, __IsTeamSlidesEnabled__, __IsTeamMediaEnabled__, __IsPublishToReviewEnabled__, __IsReachEnabled__, __IsRiseEnabled__, __IsTextToSpeechEnabled__, __TrialExpiration__, __RateLimitReset__, __ServiceVersion__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_EmailAddress() => new byte[1 + 12] { 172, 69, 109, 97, 105, 108, 65, 100, 100, 114, 101, 115, 115 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[1 + 6] { 166, 85, 115, 101, 114, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_MachineId() => new byte[1 + 9] { 169, 77, 97, 99, 104, 105, 110, 101, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IdToken() => new byte[1 + 7] { 167, 73, 100, 84, 111, 107, 101, 110 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_SignInResult() => new byte[1 + 12] { 172, 83, 105, 103, 110, 73, 110, 82, 101, 115, 117, 108, 116 };

                                /// <summary>
                                /// Written by Serialize only. Reading identifies this key through
                                /// two GetKey numbers in the 14-byte case.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionId() => new byte[1 + 14] { 174, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 73, 100 };

                                /// <summary>
                                /// Serialize writes this span whole. The reader compares its
                                /// Slice(9) with the ten bytes left after GetKey, so the first
                                /// eight bytes of this key must keep matching the number in the
                                /// 18-byte case.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionRegion() => new byte[1 + 18] { 178, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 82, 101, 103, 105, 111, 110 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionState() => new byte[1 + 17] { 177, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 83, 116, 97, 116, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_SubscriptionType() => new byte[1 + 16] { 176, 83, 117, 98, 115, 99, 114, 105, 112, 116, 105, 111, 110, 84, 121, 112, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsTeamAdmin() => new byte[1 + 11] { 171, 73, 115, 84, 101, 97, 109, 65, 100, 109, 105, 110 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsTeamSlidesEnabled() => new byte[1 + 19] { 179, 73, 115, 84, 101, 97, 109, 83, 108, 105, 100, 101, 115, 69, 110, 97, 98, 108, 101, 100 };

                                /// <summary>
                                /// Same split use as the SubscriptionRegion span: Serialize writes
                                /// it whole, and the reader compares only bytes 9 onward.
                                /// </summary>
                                private static global::System.ReadOnlySpan<byte> GetSpan_IsTeamMediaEnabled() => new byte[1 + 18] { 178, 73, 115, 84, 101, 97, 109, 77, 101, 100, 105, 97, 69, 110, 97, 98, 108, 101, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsPublishToReviewEnabled() => new byte[1 + 24] { 184, 73, 115, 80, 117, 98, 108, 105, 115, 104, 84, 111, 82, 101, 118, 105, 101, 119, 69, 110, 97, 98, 108, 101, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsReachEnabled() => new byte[1 + 14] { 174, 73, 115, 82, 101, 97, 99, 104, 69, 110, 97, 98, 108, 101, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsRiseEnabled() => new byte[1 + 13] { 173, 73, 115, 82, 105, 115, 101, 69, 110, 97, 98, 108, 101, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsTextToSpeechEnabled() => new byte[1 + 21] { 181, 73, 115, 84, 101, 120, 116, 84, 111, 83, 112, 101, 101, 99, 104, 69, 110, 97, 98, 108, 101, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_TrialExpiration() => new byte[1 + 15] { 175, 84, 114, 105, 97, 108, 69, 120, 112, 105, 114, 97, 116, 105, 111, 110 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_RateLimitReset() => new byte[1 + 14] { 174, 82, 97, 116, 101, 76, 105, 109, 105, 116, 82, 101, 115, 101, 116 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_ServiceVersion() => new byte[1 + 14] { 174, 83, 101, 114, 118, 105, 99, 101, 86, 101, 114, 115, 105, 111, 110 };
                            }

                            /// <summary>
                            /// Writes RpcCharacterMeta as an eleven-pair map, including an array of
                            /// poses, a dictionary of thumbnails keyed by CropType and a nested
                            /// package, and rebuilds it with an object initializer.
                            /// </summary>
                            internal sealed class RpcCharacterMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Eleven pairs, starting with Poses. Each nested value becomes
                                    // its own array, map or nil inside this map.
                                    writer.WriteMapHeader(11);
                                    writer.WriteRaw(GetSpan_Poses());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta[]>().Serialize(ref writer, value.Poses, options);
                                    writer.WriteRaw(GetSpan_CharacterType());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CharacterType>().Serialize(ref writer, value.CharacterType, options);
                                    writer.WriteRaw(GetSpan_Thumbnails());
                                    // The dictionary formatter of case 0 writes a map whose keys
                                    // are CropType integers and whose values are RpcApiAsset maps.
                                    formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::Zaldaren.ThreeSixty.Model.CropType, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>>().Serialize(ref writer, value.Thumbnails, options);
                                    writer.WriteRaw(GetSpan_FilterValues());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Serialize(ref writer, value.FilterValues, options);
                                    writer.WriteRaw(GetSpan_AutoInstall());
                                    // AutoInstall and IsAvailableInTrial are written directly as
                                    // booleans.
                                    writer.Write(value.AutoInstall);
                                    writer.WriteRaw(GetSpan_IsAvailableInTrial());
                                    writer.Write(value.IsAvailableInTrial);
                                    writer.WriteRaw(GetSpan_Url());
                                    // Url goes through the resolver's Uri formatter. RpcPackage
                                    // and RpcApiAsset write their own Url keys the same way.
                                    formatterResolver.GetFormatterWithVerify<global::System.Uri>().Serialize(ref writer, value.Url, options);
                                    writer.WriteRaw(GetSpan_Id());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                    writer.WriteRaw(GetSpan_Package());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>().Serialize(ref writer, value.Package, options);
                                    writer.WriteRaw(GetSpan_PublishedAt());
                                    // PublishedAt is a non-nullable DateTimeOffset, so it is
                                    // always written, and a missing key on reading leaves
                                    // default(DateTimeOffset).
                                    formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.PublishedAt, options);
                                }

                                /// <summary>
                                /// Reads eleven known keys. Poses and Thumbnails are rebuilt by the
                                /// array and dictionary formatters of cases 17 and 0, which call
                                /// back into this resolver for their elements.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    // Steps depth for this map; Poses, Thumbnails and Package each
                                    // add a further level while they are read.
                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Poses__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta[]);
                                    var __CharacterType__ = default(global::Zaldaren.ThreeSixty.Model.CharacterType);
                                    var __Thumbnails__ = default(global::System.Collections.Generic.Dictionary<global::Zaldaren.ThreeSixty.Model.CropType, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>);
                                    var __FilterValues__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]);
                                    var __AutoInstall__ = default(bool);
                                    var __IsAvailableInTrial__ = default(bool);
                                    var __Url__ = default(global::System.Uri);
                                    var __Id__ = default(string);
                                    var __Name__ = default(string);
                                    var __Package__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage);
                                    var __PublishedAt__ = default(global::System.DateTimeOffset);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 5:
                                                // Poses is five bytes, one GetKey number.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 495623302992UL)
                                                {
                                                    __Poses__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta[]>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 13:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CharacterType().Slice(1)))
                                                {
                                                    __CharacterType__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.CharacterType>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 10:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Thumbnails().Slice(1)))
                                                {
                                                    __Thumbnails__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::Zaldaren.ThreeSixty.Model.CropType, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 12:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FilterValues().Slice(1)))
                                                {
                                                    __FilterValues__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 11:
                                                // AutoInstall and PublishedAt share length 11. The
                                                // switch matches the first eight bytes, and each
                                                // case checks the remaining three.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 8391171792402937153UL: // AutoInstall
                                                        // The second GetKey packs the three-byte tail. A key
                                                        // that shares only the first eight bytes falls to
                                                        // Skip.
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7105633UL)
                                                        {
                                                            __AutoInstall__ = reader.ReadBoolean();
                                                            continue;
                                                        }

                                                        break;
                                                    case 7307217292035781968UL: // PublishedAt
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7618916UL)
                                                        {
                                                            __PublishedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 18:
                                                // IsAvailableInTrial is the only 18-byte key here,
                                                // so a whole-span comparison suffices.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsAvailableInTrial().Slice(1)))
                                                {
                                                    __IsAvailableInTrial__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 3:
                                                // The three-byte Url key fits in one GetKey number.
                                                // The same number is used by the other formatters
                                                // that read a Url key.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7107157UL)
                                                {
                                                    __Url__ = formatterResolver.GetFormatterWithVerify<global::System.Uri>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 2:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                                                {
                                                    __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 4:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL)
                                                {
                                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 7:
                                                // Package is the only seven-byte key here, so one
                                                // GetKey comparison decides.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28542640758939984UL)
                                                {
                                                    __Package__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Every property is set, missing keys included. Poses,
                                    // Thumbnails and the other reference properties end up null
                                    // when absent rather than keeping any value the type's
                                    // initializers give them.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta
                                    {
                                        Poses = __Poses__,
                                        CharacterType = __CharacterType__,
                                        Thumbnails = __Thumbnails__,
                                        FilterValues = __FilterValues__,
                                        AutoInstall = __AutoInstall__,
                                        IsAvailableInTrial = __IsAvailableInTrial__,
                                        Url = __Url__,
                                        Id = __Id__,
                                        Name = __Name__,
                                        Package = __Package__,
                                        PublishedAt = __PublishedAt__,
                                    };
                                    // Balances this formatter's depth step after all eleven
                                    // properties are in place.
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Poses() => new byte[1 + 5] { 165, 80, 111, 115, 101, 115 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_CharacterType() => new byte[1 + 13] { 173, 67, 104, 97, 114, 97, 99, 116, 101, 114, 84, 121, 112, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Thumbnails() => new byte[1 + 10] { 170, 84, 104, 117, 109, 98, 110, 97, 105, 108, 115 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_FilterValues() => new byte[1 + 12] { 172, 70, 105, 108, 116, 101, 114, 86, 97, 108, 117, 101, 115 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_AutoInstall() => new byte[1 + 11] { 171, 65, 117, 116, 111, 73, 110, 115, 116, 97, 108, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsAvailableInTrial() => new byte[1 + 18] { 178, 73, 115, 65, 118, 97, 105, 108, 97, 98, 108, 101, 73, 110, 84, 114, 105, 97, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Url() => new byte[1 + 3] { 163, 85, 114, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Package() => new byte[1 + 7] { 167, 80, 97, 99, 107, 97, 103, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_PublishedAt() => new byte[1 + 11] { 171, 80, 117, 98, 108, 105, 115, 104, 101, 100, 65, 116 };
                            }

                            /// <summary>
                            /// A record declared inside this resolver with the same simple name as
                            /// the model type. Its body declares only the nested formatter below,
                            /// so that formatter's path mirrors the model's nested RpcPoseMeta. The
                            /// model type itself is always named with global::.
                            /// </summary>
                            internal record RpcCharacterMeta
                            {
                                /// <summary>
                                /// Writes RpcPoseMeta as a two-pair map of Id and Filters, and
                                /// reads it back through its two-argument constructor. The
                                /// RpcCharacterMeta.Poses arrays hold these maps as their elements.
                                /// </summary>
                                internal sealed class RpcPoseMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta>
                                {

                                    /// <summary>
                                    /// A null pose inside the Poses array is written as a nil
                                    /// element through the branch below.
                                    /// </summary>
                                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                    {
                                        if (value == null)
                                        {
                                            writer.WriteNil();
                                            return;
                                        }

                                        var formatterResolver = options.Resolver;
                                        // Two pairs: Id, then Filters.
                                        writer.WriteMapHeader(2);
                                        writer.WriteRaw(GetSpan_Id());
                                        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                        writer.WriteRaw(GetSpan_Filters());
                                        formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Serialize(ref writer, value.Filters, options);
                                    }

                                    /// <summary>
                                    /// Reads Id and Filters by key. An empty map yields a pose with
                                    /// a null Id and null Filters.
                                    /// </summary>
                                    public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                    {
                                        if (reader.TryReadNil())
                                        {
                                            return null;
                                        }

                                        options.Security.DepthStep(ref reader);
                                        var formatterResolver = options.Resolver;
                                        var length = reader.ReadMapHeader();
                                        var __Id__ = default(string);
                                        var __Filters__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]);

                                        for (int i = 0; i < length; i++)
                                        {
                                            var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                            // The known keys have lengths 2 and 7, and each is
                                            // matched by one GetKey number.
                                            switch (stringKey.Length)
                                            {
                                                case 2:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL) // Id
                                                    {
                                                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    break;
                                                case 7:
                                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 32495402392250694UL) // Filters
                                                    {
                                                        __Filters__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Deserialize(ref reader, options);
                                                        continue;
                                                    }

                                                    break;
                                            }

                                            reader.Skip();
                                        }

                                        // Id then Filters, matching the constructor's two
                                        // parameters of different types.
                                        var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcCharacterMeta.RpcPoseMeta(__Id__, __Filters__);
                                        reader.Depth--;
                                        return ____result;
                                    }

                                    private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };

                                    private static global::System.ReadOnlySpan<byte> GetSpan_Filters() => new byte[1 + 7] { 167, 70, 105, 108, 116, 101, 114, 115 };
                                }
                            }

                            /// <summary>
                            /// Writes RpcPlatform as a two-pair map of two enums, Os and Type,
                            /// stored as integers by the formatters of cases 9 and 10, and reads it
                            /// back through the two-argument constructor.
                            /// </summary>
                            internal sealed class RpcPlatformFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Two pairs. RpcProductMeta and RpcReviewItemMeta embed this
                                    // map under their Platform key.
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Os());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.PlatformOs>().Serialize(ref writer, value.Os, options);
                                    writer.WriteRaw(GetSpan_Type());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.PlatformType>().Serialize(ref writer, value.Type, options);
                                }

                                /// <summary>
                                /// With no known keys present, both enums come back as their zero
                                /// value.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Os__ = default(global::Zaldaren.ThreeSixty.Model.PlatformOs);
                                    var __Type__ = default(global::Zaldaren.ThreeSixty.Model.PlatformType);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 2:
                                                // A two-byte key fits in one GetKey number. Length 2
                                                // is the Id key in other formatters, but here the
                                                // case compares only against Os.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 29519UL)
                                                {
                                                    __Os__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.PlatformOs>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 4:
                                                // Four bytes, one number; in this formatter length 4
                                                // belongs to Type alone.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701869908UL)
                                                {
                                                    __Type__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.PlatformType>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Os then Type, matching the constructor; the two enum types
                                    // differ, so a swap would not compile.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform(__Os__, __Type__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Os() => new byte[1 + 2] { 162, 79, 115 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Type() => new byte[1 + 4] { 164, 84, 121, 112, 101 };
                            }

                            /// <summary>
                            /// Writes RpcFilter as a two-pair map of Name and a list of
                            /// RpcFilterValue, and reads it back through the two-argument
                            /// constructor.
                            /// </summary>
                            internal sealed class RpcFilterFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilter>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilter value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                    writer.WriteRaw(GetSpan_Values());
                                    // The list formatter of case 2 writes nil for a null list, and
                                    // otherwise an array of RpcFilterValue maps.
                                    formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue>>().Serialize(ref writer, value.Values, options);
                                }

                                /// <summary>
                                /// Reads Name and Values. Lengths 4 and 6 each belong to a single
                                /// key, so every match is one GetKey comparison.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilter Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Name__ = default(string);
                                    var __Values__ = default(global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue>);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 4:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL) // Name
                                                {
                                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 6:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126879598928214UL) // Values
                                                {
                                                    __Values__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue>>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // A missing Values key passes null, not an empty list, to the
                                    // constructor.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilter(__Name__, __Values__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Values() => new byte[1 + 6] { 166, 86, 97, 108, 117, 101, 115 };
                            }

                            /// <summary>
                            /// Writes RpcProductMeta as an eleven-pair map that mixes strings,
                            /// enums, a Version, a Guid, a nested package and a platform, and
                            /// rebuilds it through an eleven-argument constructor.
                            /// </summary>
                            internal sealed class RpcProductMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProductMeta>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProductMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Eleven pairs. The nested Package and Platform values become
                                    // maps inside this one.
                                    writer.WriteMapHeader(11);
                                    writer.WriteRaw(GetSpan_Id());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                    writer.WriteRaw(GetSpan_Package());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>().Serialize(ref writer, value.Package, options);
                                    writer.WriteRaw(GetSpan_PublishedAt());
                                    formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.PublishedAt, options);
                                    writer.WriteRaw(GetSpan_ProductChannel());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.ProductChannel>().Serialize(ref writer, value.ProductChannel, options);
                                    writer.WriteRaw(GetSpan_ProductFamily());
                                    // ProductFamily is an enum from the shared Zaldaren.Model
                                    // namespace, written as an integer by case 42's formatter.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.Model.ProductFamily>().Serialize(ref writer, value.ProductFamily, options);
                                    writer.WriteRaw(GetSpan_Version());
                                    formatterResolver.GetFormatterWithVerify<global::System.Version>().Serialize(ref writer, value.Version, options);
                                    writer.WriteRaw(GetSpan_UpgradeCode());
                                    // The Guid goes through the resolver's Guid formatter. A
                                    // missing UpgradeCode key on reading leaves Guid.Empty.
                                    formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.UpgradeCode, options);
                                    writer.WriteRaw(GetSpan_Platform());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform>().Serialize(ref writer, value.Platform, options);
                                    writer.WriteRaw(GetSpan_ReleaseNotesUri());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReleaseNotesUri, options);
                                    writer.WriteRaw(GetSpan_PlatformArchitecture());
                                    // Architecture is written by case 16's formatter as a plain
                                    // integer.
                                    formatterResolver.GetFormatterWithVerify<global::System.Runtime.InteropServices.Architecture>().Serialize(ref writer, value.PlatformArchitecture, options);
                                }

                                /// <summary>
                                /// Reads eleven known keys over lengths 2, 4, 7, 8, 11, 13, 14, 15
                                /// and 20. Two of these lengths, 7 and 11, hold two keys each.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProductMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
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
                                    var __Package__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage);
                                    var __PublishedAt__ = default(global::System.DateTimeOffset);
                                    var __ProductChannel__ = default(global::Zaldaren.ThreeSixty.Model.ProductChannel);
                                    var __ProductFamily__ = default(global::Zaldaren.Model.ProductFamily);
                                    var __Version__ = default(global::System.Version);
                                    var __UpgradeCode__ = default(global::System.Guid);
                                    var __Platform__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform);
                                    var __ReleaseNotesUri__ = default(string);
                                    var __PlatformArchitecture__ = default(global::System.Runtime.InteropServices.Architecture);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 2:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                                                {
                                                    __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 4:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL)
                                                {
                                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 7:
                                                // Package and Version are both seven bytes. One
                                                // GetKey number covers all seven, so each case reads
                                                // its value without a further check.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 28542640758939984UL: // Package
                                                        __Package__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>().Deserialize(ref reader, options);
                                                        continue;
                                                    case 31084746137298262UL: // Version
                                                        __Version__ = formatterResolver.GetFormatterWithVerify<global::System.Version>().Deserialize(ref reader, options);
                                                        continue;
                                                }

                                                break;
                                            case 11:
                                                // UpgradeCode and PublishedAt share length 11. The
                                                // first eight bytes choose the case, and the second
                                                // GetKey checks the last three.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 4856398142882934869UL: // UpgradeCode
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6644847UL)
                                                        {
                                                            __UpgradeCode__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 7307217292035781968UL: // PublishedAt
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7618916UL)
                                                        {
                                                            __PublishedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 14:
                                                // A single 14-byte key, compared whole after
                                                // dropping the span's leading byte.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProductChannel().Slice(1)))
                                                {
                                                    __ProductChannel__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.ProductChannel>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 13:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProductFamily().Slice(1)))
                                                {
                                                    __ProductFamily__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Model.ProductFamily>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 8:
                                                // Platform is the only eight-byte key here, so one
                                                // number decides.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7886488383309048912UL)
                                                {
                                                    __Platform__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 15:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReleaseNotesUri().Slice(1)))
                                                {
                                                    __ReleaseNotesUri__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 20:
                                                // The 20-byte key is compared whole; its value goes
                                                // through this resolver's Architecture formatter if
                                                // the options' resolver reaches it.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PlatformArchitecture().Slice(1)))
                                                {
                                                    __PlatformArchitecture__ = formatterResolver.GetFormatterWithVerify<global::System.Runtime.InteropServices.Architecture>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Eleven positional arguments in constructor order. Id, Name
                                    // and ReleaseNotesUri are all strings, so their positions are
                                    // checked only against the parameter list, not by the
                                    // compiler.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProductMeta(__Id__, __Name__, __Package__, __PublishedAt__, __ProductChannel__, __ProductFamily__, __Version__, __UpgradeCode__, __Platform__, __ReleaseNotesUri__, __PlatformArchitecture__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Package() => new byte[1 + 7] { 167, 80, 97, 99, 107, 97, 103, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_PublishedAt() => new byte[1 + 11] { 171, 80, 117, 98, 108, 105, 115, 104, 101, 100, 65, 116 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_ProductChannel() => new byte[1 + 14] { 174, 80, 114, 111, 100, 117, 99, 116, 67, 104, 97, 110, 110, 101, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_ProductFamily() => new byte[1 + 13] { 173, 80, 114, 111, 100, 117, 99, 116, 70, 97, 109, 105, 108, 121 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Version() => new byte[1 + 7] { 167, 86, 101, 114, 115, 105, 111, 110 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_UpgradeCode() => new byte[1 + 11] { 171, 85, 112, 103, 114, 97, 100, 101, 67, 111, 100, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Platform() => new byte[1 + 8] { 168, 80, 108, 97, 116, 102, 111, 114, 109 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_ReleaseNotesUri() => new byte[1 + 15] { 175, 82, 101, 108, 101, 97, 115, 101, 78, 111, 116, 101, 115, 85, 114, 105 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_PlatformArchitecture() => new byte[1 + 20] { 180, 80, 108, 97, 116, 102, 111, 114, 109, 65, 114, 99, 104, 105, 116, 101, 99, 116, 117, 114, 101 };
                            }

                            /// <summary>
                            /// Writes RpcFilterValueReference as a two-pair map of the strings Name
                            /// and Value, and reads it back through the two-argument constructor.
                            /// </summary>
                            internal sealed class RpcFilterValueReferenceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                    writer.WriteRaw(GetSpan_Value());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
                                }

                                /// <summary>
                                /// Reads Name and Value. Both are strings, so a mix-up between a
                                /// key and its local would pass type checks; each case must assign
                                /// the local named by its key.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Name__ = default(string);
                                    var __Value__ = default(string);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 4:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL) // Name
                                                {
                                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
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

                                        reader.Skip();
                                    }

                                    // Name then Value. Both are strings, so swapping them would
                                    // compile.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference(__Name__, __Value__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Value() => new byte[1 + 5] { 165, 86, 97, 108, 117, 101 };
                            }

                            /// <summary>
                            /// Writes RpcFilterValue as a single-pair map holding Name, and reads
                            /// it back through the one-argument constructor.
                            /// </summary>
                            internal sealed class RpcFilterValueFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // One pair, so a reader expects exactly one key and value
                                    // after the header.
                                    writer.WriteMapHeader(1);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Name__ = default(string);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // With one known key, the length switch collapses into an
                                        // if. The length test runs first, so the GetKey number is
                                        // compared only for four-byte keys.
                                        if (stringKey.Length == 4 && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL) // Name
                                        {
                                            __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        reader.Skip();
                                    }

                                    // An input without a Name key produces an RpcFilterValue with
                                    // a null name.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValue(__Name__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };
                            }

                            /// <summary>
                            /// Writes RpcProfileMeta as a two-pair map of FirstName and LastName,
                            /// and reads it back through the two-argument constructor.
                            /// </summary>
                            internal sealed class RpcProfileMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProfileMeta>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProfileMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_FirstName());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FirstName, options);
                                    writer.WriteRaw(GetSpan_LastName());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LastName, options);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProfileMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __FirstName__ = default(string);
                                    var __LastName__ = default(string);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // FirstName, at 9 bytes, is longer than one GetKey number
                                        // holds and is the only 9-byte key here, so it is compared
                                        // whole. LastName, at 8 bytes, fits in one number.
                                        switch (stringKey.Length)
                                        {
                                            case 9:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FirstName().Slice(1)))
                                                {
                                                    __FirstName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 8:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7308604759881245004UL)
                                                {
                                                    __LastName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // First name, then last name. Both are strings, so the order
                                    // is checked only against the constructor's parameter list.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcProfileMeta(__FirstName__, __LastName__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_FirstName() => new byte[1 + 9] { 169, 70, 105, 114, 115, 116, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_LastName() => new byte[1 + 8] { 168, 76, 97, 115, 116, 78, 97, 109, 101 };
                            }

                            /// <summary>
                            /// Writes DownloadCreatedArgs as a single-pair map holding a Download,
                            /// and reads it back through the one-argument constructor.
                            /// </summary>
                            internal sealed class DownloadCreatedArgsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCreatedArgs>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCreatedArgs value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(1);
                                    writer.WriteRaw(GetSpan_Download());
                                    // The Download formatter comes from the options' resolver.
                                    // Download has no entry in this resolver's table, so another
                                    // resolver in the options must supply it, or
                                    // GetFormatterWithVerify throws.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Download>().Serialize(ref writer, value.Download, options);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCreatedArgs Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Download__ = default(global::Zaldaren.ThreeSixty.Model.Download);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // The only known key is eight bytes long: the length test
                                        // and a single GetKey number together identify it.
                                        if (stringKey.Length == 8 && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7233184988034199364UL)
                                        {
                                            __Download__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Download>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        reader.Skip();
                                    }

                                    // A missing Download key passes null to the constructor.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCreatedArgs(__Download__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Download() => new byte[1 + 8] { 168, 68, 111, 119, 110, 108, 111, 97, 100 };
                            }

                            /// <summary>
                            /// Writes DownloadProgressArgs as a two-pair map of a Download and an
                            /// integer Progress, and reads it back through the two-argument
                            /// constructor.
                            /// </summary>
                            internal sealed class DownloadProgressArgsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadProgressArgs>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadProgressArgs value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Download());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Download>().Serialize(ref writer, value.Download, options);
                                    writer.WriteRaw(GetSpan_Progress());
                                    // Progress is written directly as an integer, in the smallest
                                    // MessagePack integer form that holds it.
                                    writer.Write(value.Progress);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadProgressArgs Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Download__ = default(global::Zaldaren.ThreeSixty.Model.Download);
                                    var __Progress__ = default(int);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // Both known keys are eight bytes, so one length test
                                        // guards a switch on the GetKey number. A key of another
                                        // length, or with another number, drops to Skip.
                                        if (stringKey.Length == 8)
                                        {
                                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                            {
                                                case 7233184988034199364UL: // Download
                                                    __Download__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Download>().Deserialize(ref reader, options);
                                                    continue;
                                                case 8319104478719472208UL: // Progress
                                                    // ReadInt32 accepts any MessagePack integer form and
                                                    // throws when the value does not fit in an int.
                                                    __Progress__ = reader.ReadInt32();
                                                    continue;
                                            }
                                        }

                                        reader.Skip();
                                    }

                                    // A missing Progress key passes 0.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadProgressArgs(__Download__, __Progress__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Download() => new byte[1 + 8] { 168, 68, 111, 119, 110, 108, 111, 97, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Progress() => new byte[1 + 8] { 168, 80, 114, 111, 103, 114, 101, 115, 115 };
                            }

                            /// <summary>
                            /// Writes DownloadCompletedArgs as a two-pair map of a Download and a
                            /// DownloadResultStatus enum, and reads it back through the
                            /// two-argument constructor.
                            /// </summary>
                            internal sealed class DownloadCompletedArgsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCompletedArgs>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCompletedArgs value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Download());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Download>().Serialize(ref writer, value.Download, options);
                                    writer.WriteRaw(GetSpan_Status());
                                    // Status goes through case 5's enum formatter, so it is stored
                                    // as its integer value.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.DownloadResultStatus>().Serialize(ref writer, value.Status, options);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCompletedArgs Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Download__ = default(global::Zaldaren.ThreeSixty.Model.Download);
                                    var __Status__ = default(global::Zaldaren.ThreeSixty.Model.DownloadResultStatus);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        // Download (8 bytes) and Status (6 bytes) differ in
                                        // length, so each is matched by one number.
                                        switch (stringKey.Length)
                                        {
                                            case 8:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7233184988034199364UL)
                                                {
                                                    __Download__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.Download>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 6:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126948300911699UL)
                                                {
                                                    __Status__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Model.DownloadResultStatus>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.DownloadCompletedArgs(__Download__, __Status__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Download() => new byte[1 + 8] { 168, 68, 111, 119, 110, 108, 111, 97, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Status() => new byte[1 + 6] { 166, 83, 116, 97, 116, 117, 115 };
                            }

                            /// <summary>
                            /// Writes RpcPackage as a three-pair map of a checksum string, a Uri
                            /// and an unsigned 64-bit file size, and reads it back through the
                            /// three-argument constructor.
                            /// </summary>
                            internal sealed class RpcPackageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(3);
                                    writer.WriteRaw(GetSpan_Md5Checksum());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Md5Checksum, options);
                                    writer.WriteRaw(GetSpan_Url());
                                    formatterResolver.GetFormatterWithVerify<global::System.Uri>().Serialize(ref writer, value.Url, options);
                                    writer.WriteRaw(GetSpan_FileSizeBytes());
                                    // FileSizeBytes is a ulong written directly; small sizes take
                                    // fewer bytes on the wire.
                                    writer.Write(value.FileSizeBytes);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Md5Checksum__ = default(string);
                                    var __Url__ = default(global::System.Uri);
                                    var __FileSizeBytes__ = default(ulong);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 11:
                                                // The 11-byte checksum key is the only key of that
                                                // length here, so it is compared whole.
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Md5Checksum().Slice(1)))
                                                {
                                                    __Md5Checksum__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 3:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7107157UL)
                                                {
                                                    __Url__ = formatterResolver.GetFormatterWithVerify<global::System.Uri>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 13:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FileSizeBytes().Slice(1)))
                                                {
                                                    // ReadUInt64 accepts any integer form whose value
                                                    // fits an unsigned 64-bit number and throws for
                                                    // negative values.
                                                    __FileSizeBytes__ = reader.ReadUInt64();
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Checksum, Url and size in constructor order; a missing size
                                    // key passes 0.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage(__Md5Checksum__, __Url__, __FileSizeBytes__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Md5Checksum() => new byte[1 + 11] { 171, 77, 100, 53, 67, 104, 101, 99, 107, 115, 117, 109 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Url() => new byte[1 + 3] { 163, 85, 114, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_FileSizeBytes() => new byte[1 + 13] { 173, 70, 105, 108, 101, 83, 105, 122, 101, 66, 121, 116, 101, 115 };
                            }

                            /// <summary>
                            /// Writes RpcTemplateMeta as an eleven-pair map, including a Product
                            /// enum, a thumbnail asset and an array of slide metadata, and rebuilds
                            /// it through an eleven-argument constructor.
                            /// </summary>
                            internal sealed class RpcTemplateMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcTemplateMeta>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcTemplateMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(11);
                                    writer.WriteRaw(GetSpan_FilterValues());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Serialize(ref writer, value.FilterValues, options);
                                    writer.WriteRaw(GetSpan_AutoInstall());
                                    writer.Write(value.AutoInstall);
                                    writer.WriteRaw(GetSpan_IsAvailableInTrial());
                                    writer.Write(value.IsAvailableInTrial);
                                    writer.WriteRaw(GetSpan_Url());
                                    formatterResolver.GetFormatterWithVerify<global::System.Uri>().Serialize(ref writer, value.Url, options);
                                    writer.WriteRaw(GetSpan_Id());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                    writer.WriteRaw(GetSpan_Name());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                                    writer.WriteRaw(GetSpan_Package());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>().Serialize(ref writer, value.Package, options);
                                    writer.WriteRaw(GetSpan_PublishedAt());
                                    formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.PublishedAt, options);
                                    writer.WriteRaw(GetSpan_Product());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.Model.Product>().Serialize(ref writer, value.Product, options);
                                    writer.WriteRaw(GetSpan_Thumbnail());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>().Serialize(ref writer, value.Thumbnail, options);
                                    writer.WriteRaw(GetSpan_Slides());
                                    // Slides go through case 20's array formatter, so each element
                                    // is a full RpcSlideMeta map with its own nested thumbnail and
                                    // filter references. Reading them steps the reader depth at
                                    // each level.
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta[]>().Serialize(ref writer, value.Slides, options);
                                }

                                /// <summary>
                                /// Reads eleven known keys over lengths 2, 3, 4, 6, 7, 9, 11, 12
                                /// and 18. Lengths 7 and 11 hold two keys each.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcTemplateMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __FilterValues__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]);
                                    var __AutoInstall__ = default(bool);
                                    var __IsAvailableInTrial__ = default(bool);
                                    var __Url__ = default(global::System.Uri);
                                    var __Id__ = default(string);
                                    var __Name__ = default(string);
                                    var __Package__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage);
                                    var __PublishedAt__ = default(global::System.DateTimeOffset);
                                    var __Product__ = default(global::Zaldaren.Model.Product);
                                    var __Thumbnail__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset);
                                    var __Slides__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta[]);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 12:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FilterValues().Slice(1)))
                                                {
                                                    __FilterValues__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcFilterValueReference[]>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 11:
                                                // AutoInstall and PublishedAt share length 11 here
                                                // too, and use the same pair of numbers as in
                                                // RpcCharacterMeta.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 8391171792402937153UL: // AutoInstall
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7105633UL)
                                                        {
                                                            __AutoInstall__ = reader.ReadBoolean();
                                                            continue;
                                                        }

                                                        break;
                                                    case 7307217292035781968UL: // PublishedAt
                                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7618916UL)
                                                        {
                                                            __PublishedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 18:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsAvailableInTrial().Slice(1)))
                                                {
                                                    __IsAvailableInTrial__ = reader.ReadBoolean();
                                                    continue;
                                                }

                                                break;
                                            case 3:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7107157UL)
                                                {
                                                    __Url__ = formatterResolver.GetFormatterWithVerify<global::System.Uri>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 2:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                                                {
                                                    __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 4:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701667150UL)
                                                {
                                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 7:
                                                // Package and Product are both seven bytes, and each
                                                // fits in a single GetKey number, so the switch
                                                // value alone picks the case.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 28542640758939984UL: // Package
                                                        __Package__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPackage>().Deserialize(ref reader, options);
                                                        continue;
                                                    case 32760453145784912UL: // Product
                                                        __Product__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Model.Product>().Deserialize(ref reader, options);
                                                        continue;
                                                }

                                                break;
                                            case 9:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Thumbnail().Slice(1)))
                                                {
                                                    __Thumbnail__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 6:
                                                // Slides is the only six-byte key, so one number
                                                // decides.
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126879313521747UL)
                                                {
                                                    __Slides__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcSlideMeta[]>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Eleven positional arguments. AutoInstall and
                                    // IsAvailableInTrial are both bool, and Id and Name are both
                                    // string, so those pairs depend on following the constructor's
                                    // order by hand.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcTemplateMeta(__FilterValues__, __AutoInstall__, __IsAvailableInTrial__, __Url__, __Id__, __Name__, __Package__, __PublishedAt__, __Product__, __Thumbnail__, __Slides__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_FilterValues() => new byte[1 + 12] { 172, 70, 105, 108, 116, 101, 114, 86, 97, 108, 117, 101, 115 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_AutoInstall() => new byte[1 + 11] { 171, 65, 117, 116, 111, 73, 110, 115, 116, 97, 108, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_IsAvailableInTrial() => new byte[1 + 18] { 178, 73, 115, 65, 118, 97, 105, 108, 97, 98, 108, 101, 73, 110, 84, 114, 105, 97, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Url() => new byte[1 + 3] { 163, 85, 114, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Package() => new byte[1 + 7] { 167, 80, 97, 99, 107, 97, 103, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_PublishedAt() => new byte[1 + 11] { 171, 80, 117, 98, 108, 105, 115, 104, 101, 100, 65, 116 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Product() => new byte[1 + 7] { 167, 80, 114, 111, 100, 117, 99, 116 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Thumbnail() => new byte[1 + 9] { 169, 84, 104, 117, 109, 98, 110, 97, 105, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Slides() => new byte[1 + 6] { 166, 83, 108, 105, 100, 101, 115 };
                            }

                            /// <summary>
                            /// Writes RpcApiAsset as a two-pair map of Md5Checksum and Url, and
                            /// reads it back through the two-argument constructor. It serves single
                            /// thumbnails and the values of the thumbnail dictionary alike.
                            /// </summary>
                            internal sealed class RpcApiAssetFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    writer.WriteMapHeader(2);
                                    writer.WriteRaw(GetSpan_Md5Checksum());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Md5Checksum, options);
                                    writer.WriteRaw(GetSpan_Url());
                                    // The Uri goes through the resolver; the same Url key and
                                    // number are used by RpcPackage.
                                    formatterResolver.GetFormatterWithVerify<global::System.Uri>().Serialize(ref writer, value.Url, options);
                                }

                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Md5Checksum__ = default(string);
                                    var __Url__ = default(global::System.Uri);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            // Md5Checksum, at 11 bytes, is compared whole; Url, at
                                            // 3 bytes, is matched by one GetKey number.
                                            case 11:
                                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Md5Checksum().Slice(1)))
                                                {
                                                    __Md5Checksum__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 3:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7107157UL)
                                                {
                                                    __Url__ = formatterResolver.GetFormatterWithVerify<global::System.Uri>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Checksum then Url; a missing key passes null for that
                                    // argument.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset(__Md5Checksum__, __Url__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Md5Checksum() => new byte[1 + 11] { 171, 77, 100, 53, 67, 104, 101, 99, 107, 115, 117, 109 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Url() => new byte[1 + 3] { 163, 85, 114, 108 };
                            }

                            /// <summary>
                            /// Writes RpcReviewItemMeta as an eight-pair map and rebuilds it
                            /// through an eight-argument constructor.
                            /// </summary>
                            internal sealed class RpcReviewItemMetaFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcReviewItemMeta>
                            {

                                public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcReviewItemMeta value, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (value == null)
                                    {
                                        writer.WriteNil();
                                        return;
                                    }

                                    var formatterResolver = options.Resolver;
                                    // Eight pairs, starting with the Product enum and ending with
                                    // the nested Platform map.
                                    writer.WriteMapHeader(8);
                                    writer.WriteRaw(GetSpan_Product());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.Model.Product>().Serialize(ref writer, value.Product, options);
                                    writer.WriteRaw(GetSpan_Id());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
                                    writer.WriteRaw(GetSpan_ProjectId());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProjectId, options);
                                    writer.WriteRaw(GetSpan_Title());
                                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
                                    writer.WriteRaw(GetSpan_Url());
                                    formatterResolver.GetFormatterWithVerify<global::System.Uri>().Serialize(ref writer, value.Url, options);
                                    writer.WriteRaw(GetSpan_UpdatedAt());
                                    formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.UpdatedAt, options);
                                    writer.WriteRaw(GetSpan_Thumbnail());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>().Serialize(ref writer, value.Thumbnail, options);
                                    writer.WriteRaw(GetSpan_Platform());
                                    formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform>().Serialize(ref writer, value.Platform, options);
                                }

                                /// <summary>
                                /// Reads eight known keys over lengths 2, 3, 5, 7, 8 and 9; three
                                /// of the keys share length 9.
                                /// </summary>
                                public global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcReviewItemMeta Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                                {
                                    if (reader.TryReadNil())
                                    {
                                        return null;
                                    }

                                    options.Security.DepthStep(ref reader);
                                    var formatterResolver = options.Resolver;
                                    var length = reader.ReadMapHeader();
                                    var __Product__ = default(global::Zaldaren.Model.Product);
                                    var __Id__ = default(string);
                                    var __ProjectId__ = default(string);
                                    var __Title__ = default(string);
                                    var __Url__ = default(global::System.Uri);
                                    var __UpdatedAt__ = default(global::System.DateTimeOffset);
                                    var __Thumbnail__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset);
                                    var __Platform__ = default(global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform);

                                    for (int i = 0; i < length; i++)
                                    {
                                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                                        switch (stringKey.Length)
                                        {
                                            case 7:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 32760453145784912UL) // Product
                                                {
                                                    __Product__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.Model.Product>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 8:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7886488383309048912UL) // Platform
                                                {
                                                    __Platform__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcPlatform>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 2:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                                                {
                                                    __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 9:
                                                // ProjectId, UpdatedAt and Thumbnail are all nine
                                                // bytes. The switch matches their first eight bytes,
                                                // and each case checks the one byte left in
                                                // stringKey.
                                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                                {
                                                    case 5292964749295710800UL: // ProjectId
                                                        // After GetKey, stringKey holds exactly one byte, so
                                                        // this single comparison completes the match.
                                                        if (stringKey[0] == 100U)
                                                        {
                                                            __ProjectId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 4712002660660965461UL: // UpdatedAt
                                                        if (stringKey[0] == 116U)
                                                        {
                                                            __UpdatedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                    case 7593471815745628244UL: // Thumbnail
                                                        if (stringKey[0] == 108U)
                                                        {
                                                            __Thumbnail__ = formatterResolver.GetFormatterWithVerify<global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcApiAsset>().Deserialize(ref reader, options);
                                                            continue;
                                                        }

                                                        break;
                                                }

                                                break;
                                            case 5:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435611265364UL)
                                                {
                                                    __Title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                            case 3:
                                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7107157UL)
                                                {
                                                    __Url__ = formatterResolver.GetFormatterWithVerify<global::System.Uri>().Deserialize(ref reader, options);
                                                    continue;
                                                }

                                                break;
                                        }

                                        reader.Skip();
                                    }

                                    // Eight positional arguments. Id, ProjectId and Title are all
                                    // strings, so their relative order is checked only against the
                                    // constructor.
                                    var ____result = new global::Zaldaren.ThreeSixty.Remoting.Model.Json.RpcReviewItemMeta(__Product__, __Id__, __ProjectId__, __Title__, __Url__, __UpdatedAt__, __Thumbnail__, __Platform__);
                                    reader.Depth--;
                                    return ____result;
                                }

                                private static global::System.ReadOnlySpan<byte> GetSpan_Product() => new byte[1 + 7] { 167, 80, 114, 111, 100, 117, 99, 116 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[1 + 2] { 162, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_ProjectId() => new byte[1 + 9] { 169, 80, 114, 111, 106, 101, 99, 116, 73, 100 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[1 + 5] { 165, 84, 105, 116, 108, 101 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Url() => new byte[1 + 3] { 163, 85, 114, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_UpdatedAt() => new byte[1 + 9] { 169, 85, 112, 100, 97, 116, 101, 100, 65, 116 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Thumbnail() => new byte[1 + 9] { 169, 84, 104, 117, 109, 98, 110, 97, 105, 108 };

                                private static global::System.ReadOnlySpan<byte> GetSpan_Platform() => new byte[1 + 8] { 168, 80, 108, 97, 116, 102, 111, 114, 109 };
                            }
                        }
                    }
                }

                /// <summary>
                /// Mirrors Zaldaren.ThreeSixty.Model and holds the enum formatters of cases 3 to
                /// 15. Each writes the enum's value cast to int and reads it back with ReadInt32.
                /// </summary>
                internal class Model
                {
                    /// <summary>
                    /// Enums are value types, so there is no nil branch: a nil in the input makes
                    /// ReadInt32 throw instead of yielding a default.
                    /// </summary>
                    internal sealed class CharacterTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CharacterType>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CharacterType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The cast to int sends the underlying number. Renaming a member
                            // changes nothing on the wire, but renumbering it changes what older
                            // data means.
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.CharacterType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The cast back performs no range check, so a number with no named
                            // member, for example 99, is returned as (CharacterType)99 rather than
                            // rejected.
                            return (global::Zaldaren.ThreeSixty.Model.CharacterType)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Used both directly and as the key type of case 0's thumbnail dictionary, so
                    /// every thumbnail key on the wire is one of these integers.
                    /// </summary>
                    internal sealed class CropTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.CropType>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.CropType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.CropType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // As with the other enums, an unknown number becomes an unnamed
                            // CropType value; a dictionary key read this way is not checked
                            // against the members.
                            return (global::Zaldaren.ThreeSixty.Model.CropType)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Stores DownloadCompletedArgs.Status as an integer. Example: a member whose
                    /// value is 1 is written as 1 and read back as (DownloadResultStatus)1.
                    /// </summary>
                    internal sealed class DownloadResultStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.DownloadResultStatus>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.DownloadResultStatus value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.DownloadResultStatus Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.DownloadResultStatus)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Expression of an illustrated character configuration is written through this
                    /// formatter as its integer value.
                    /// </summary>
                    internal sealed class IllustratedCharacterExpressionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Perspective of an illustrated character configuration is written through
                    /// this formatter as its integer value.
                    /// </summary>
                    internal sealed class IllustratedCharacterPerspectiveFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Pose of an illustrated character configuration is written through this
                    /// formatter; it is not related to the RpcPoseMeta formatter, which writes
                    /// maps.
                    /// </summary>
                    internal sealed class IllustratedCharacterPoseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.IllustratedCharacterPose)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Writes RpcPlatform.Os as an integer. The smallest integer form is chosen per
                    /// value, so small members take one byte.
                    /// </summary>
                    internal sealed class PlatformOsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.PlatformOs>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.PlatformOs value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.PlatformOs Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.PlatformOs)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Writes RpcPlatform.Type as an integer, like Os.
                    /// </summary>
                    internal sealed class PlatformTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.PlatformType>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.PlatformType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.PlatformType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.PlatformType)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Written inside RpcProductMeta under the ProductChannel key.
                    /// </summary>
                    internal sealed class ProductChannelFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.ProductChannel>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.ProductChannel value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.ProductChannel Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.ProductChannel)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Written inside RpcSlideType under the Category key.
                    /// </summary>
                    internal sealed class SlideCategoryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SlideCategory>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SlideCategory value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SlideCategory Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SlideCategory)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// One of the three subscription enums in RpcSession. Each is read with
                    /// ReadInt32, so a session map whose value here is not an integer fails to
                    /// read.
                    /// </summary>
                    internal sealed class SubscriptionRegionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SubscriptionRegion>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SubscriptionRegion value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SubscriptionRegion Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SubscriptionRegion)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Subscription state in RpcSession, stored as its integer value.
                    /// </summary>
                    internal sealed class SubscriptionStateFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SubscriptionState>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SubscriptionState value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SubscriptionState Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SubscriptionState)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Subscription type in RpcSession, stored as its integer value.
                    /// </summary>
                    internal sealed class SubscriptionTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SubscriptionType>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SubscriptionType value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SubscriptionType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SubscriptionType)reader.ReadInt32();
                        }
                    }
                }
            }

            /// <summary>
            /// Enums from the shared Zaldaren.Model namespace, written the same way as Int32.
            /// </summary>
            internal class Model
            {
                /// <summary>
                /// Writes the Product enum used by RpcTemplateMeta and RpcReviewItemMeta as an
                /// integer, and reads it back with no range check.
                /// </summary>
                internal sealed class ProductFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Model.Product>
                {

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Model.Product value, global::MessagePack.MessagePackSerializerOptions options)
                    {
                        // The number written is the enum's value cast to int; the member's name
                        // never reaches the wire.
                        writer.Write((int)value);
                    }

                    public global::Zaldaren.Model.Product Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                    {
                        return (global::Zaldaren.Model.Product)reader.ReadInt32();
                    }
                }

                /// <summary>
                /// Writes ProductFamily, used in RpcProductMeta, in the same integer form.
                /// </summary>
                internal sealed class ProductFamilyFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Model.ProductFamily>
                {

                    public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Model.ProductFamily value, global::MessagePack.MessagePackSerializerOptions options)
                    {
                        writer.Write((int)value);
                    }

                    public global::Zaldaren.Model.ProductFamily Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                    {
                        return (global::Zaldaren.Model.ProductFamily)reader.ReadInt32();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the framework namespace path for the Architecture formatter. Because this nested
        /// class is named System, framework types must be written with global:: throughout the
        /// resolver.
        /// </summary>
        internal class System
        {
            internal class Runtime
            {
                internal class InteropServices
                {
                    /// <summary>
                    /// Writes the framework's Architecture enum as an int. The numbers are the ones
                    /// the framework assigns, so both ends must agree on that numbering for values
                    /// to round-trip.
                    /// </summary>
                    internal sealed class ArchitectureFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::System.Runtime.InteropServices.Architecture>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::System.Runtime.InteropServices.Architecture value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::System.Runtime.InteropServices.Architecture Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // As with the other enum formatters, the cast accepts any integer, so
                            // a number the framework does not define passes through unchanged.
                            return (global::System.Runtime.InteropServices.Architecture)reader.ReadInt32();
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 618
#pragma warning restore 649
#pragma warning restore 169
#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1307 // Accessible fields should begin with upper-case letter
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1403 // File may only contain a single namespace
#pragma warning restore SA1649 // File name should match first type name
