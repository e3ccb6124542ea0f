/*
 * Supplies MessagePack formatters for ten enum types, each storing a value as its integer number
 * rather than its name. Every formatter takes the same path: Serialize casts the enum to int and
 * writes it, and Deserialize reads an Int32 and casts it back. The number behind each enum member
 * is therefore the stored format. The formatters keep no state, so one instance can serve any
 * number of calls. They are nested in partial classes of the resolver, with the nesting following
 * the namespaces of the enums they handle.
 */
using MessagePack;
using Zaldaren.ThreeSixty.Model;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 219
#pragma warning disable 168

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

                    /// <summary>
                    /// Because only the integer is written, renumbering or reordering the members
                    /// of SharedVoiceAge changes what already stored bytes decode to.
                    /// </summary>
                    internal sealed class SharedVoiceAgeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoiceAge>
                    {

                        /// <summary>
                        /// Write(int) picks the shortest MessagePack integer encoding for the
                        /// value, so 3 takes a single byte and 200 takes two bytes.
                        /// </summary>
                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SharedVoiceAge value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        /// <summary>
                        /// ReadInt32 accepts any MessagePack integer encoding that fits in an int,
                        /// so anything the paired Serialize wrote reads back unchanged; a nil or
                        /// non-integer token makes the read throw.
                        /// </summary>
                        public global::Zaldaren.ThreeSixty.Model.SharedVoiceAge Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // The cast does no range check: an integer that matches no declared
                            // member still converts and comes back as that raw number in the enum
                            // type.
                            return (global::Zaldaren.ThreeSixty.Model.SharedVoiceAge)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Follows the same integer scheme as the age formatter, so the category
                    /// numbering must match on both writing and reading sides.
                    /// </summary>
                    internal sealed class SharedVoiceCategoryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoiceCategory>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SharedVoiceCategory value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A category value such as 5 is written as the single byte for 5, and
                            // nothing about the member's name is stored.
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SharedVoiceCategory Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SharedVoiceCategory)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Gender values travel as plain integers too; adding a member at the end keeps
                    /// older stored numbers decoding as before.
                    /// </summary>
                    internal sealed class SharedVoiceGenderFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoiceGender>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SharedVoiceGender value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SharedVoiceGender Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SharedVoiceGender)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Notice periods are stored by their enum number, not by any duration, so the
                    /// enum's numbering alone decides what a stored value means.
                    /// </summary>
                    internal sealed class SharedVoiceNoticePeriodFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoiceNoticePeriod>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SharedVoiceNoticePeriod value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SharedVoiceNoticePeriod Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // A stored integer too large for an int makes ReadInt32 throw, before
                            // any cast is attempted.
                            return (global::Zaldaren.ThreeSixty.Model.SharedVoiceNoticePeriod)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Sort choices go through the same write-int, read-int path, so the enum
                    /// numbering is the only contract between the writing and reading sides.
                    /// </summary>
                    internal sealed class SharedVoiceSortFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoiceSort>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SharedVoiceSort value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SharedVoiceSort Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SharedVoiceSort)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Use-case values are handled exactly like the other shared voice enums, one
                    /// integer per value.
                    /// </summary>
                    internal sealed class SharedVoiceUseCaseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.SharedVoiceUseCase>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.SharedVoiceUseCase value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.SharedVoiceUseCase Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.ThreeSixty.Model.SharedVoiceUseCase)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Placed under the Model nesting alongside the shared voice formatters because
                    /// XmlTagHandling belongs to the same namespace.
                    /// </summary>
                    internal sealed class XmlTagHandlingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.ThreeSixty.Model.XmlTagHandling>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.ThreeSixty.Model.XmlTagHandling value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.ThreeSixty.Model.XmlTagHandling Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // As with the others, a number outside the declared members is
                            // returned as is rather than rejected.
                            return (global::Zaldaren.ThreeSixty.Model.XmlTagHandling)reader.ReadInt32();
                        }
                    }

                }
            }

            /// <summary>
            /// Nesting mirrors the Zaldaren.Configuration.Subscriptions namespace of the formatted
            /// types, as the Model classes above mirror theirs.
            /// </summary>
            internal class Configuration
            {
                /// <summary>
                /// Only the nesting is declared here; the formatters inside it carry all of the
                /// behaviour.
                /// </summary>
                internal class Subscriptions
                {

                    /// <summary>
                    /// Billing results are stored as their integer value, so the billing enum's
                    /// numbering must stay stable for stored data to keep its meaning.
                    /// </summary>
                    internal sealed class LocalizationBillingResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.LocalizationBillingResult>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.LocalizationBillingResult value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // For example, a member numbered 0 is written as the single
                            // MessagePack byte for zero.
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.Configuration.Subscriptions.LocalizationBillingResult Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.Configuration.Subscriptions.LocalizationBillingResult)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Credit-system values take the same integer path, with no checking of the
                    /// number on either side.
                    /// </summary>
                    internal sealed class LocalizationCreditSystemFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.LocalizationCreditSystem>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.LocalizationCreditSystem value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.Configuration.Subscriptions.LocalizationCreditSystem Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return (global::Zaldaren.Configuration.Subscriptions.LocalizationCreditSystem)reader.ReadInt32();
                        }
                    }

                    /// <summary>
                    /// Credit status values use the same scheme as every formatter here: write the
                    /// cast int, read an Int32 and cast it back.
                    /// </summary>
                    internal sealed class NovaCreditStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus>
                    {

                        public void Serialize(ref MessagePackWriter writer, global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            writer.Write((int)value);
                        }

                        public global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            // If the read fails, the exception propagates to the caller and no
                            // default status is substituted.
                            return (global::Zaldaren.Configuration.Subscriptions.NovaCreditStatus)reader.ReadInt32();
                        }
                    }

                }
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 414
#pragma warning restore 612
#pragma warning restore 618
