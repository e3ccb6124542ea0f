/*
 * Hand-written MessagePack formatters for AgentDataEntry and GallerySnapshotDto, two per type. One
 * form writes a positional array and reads fields back by position. The other writes a map whose
 * keys come from MessagePackKeys.Get and reads values by matching MessagePackKeys.Read against the
 * field names, in any order. In all four, a null object is written as nil and nil is read back as
 * null. GallerySnapshotDto's Items list goes to whatever formatter options.Resolver returns for
 * IReadOnlyList<GalleryItemDto>, so the options decide how the items are encoded.
 */
using MessagePack;
using MessagePack.Formatters;

namespace ElbeLia.Agent;

/// <summary>Split formatter facades keep source-generated and manual serializers in separate logical classes.</summary>
public sealed class AgentDataEntrySourceGeneratedMessagePackFormatter : IMessagePackFormatter<AgentDataEntry>
{
    /// <summary>
    /// Positional form: the order Key then Value fixes the positions Deserialize reads, and the
    /// header count of 2 must equal the number of values written after it.
    /// </summary>
    public void Serialize(ref MessagePackWriter writer, AgentDataEntry? value, MessagePackSerializerOptions options)
    {
        if (value is null)
        {
            writer.WriteNil();
            return;
        }

        writer.WriteArrayHeader(2);
        writer.Write(value.Key);
        writer.Write(value.Value);
    }

    public AgentDataEntry Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            // The signature is non-nullable, so the null-forgiving operator hands a nil input back
            // to the caller as null.
            return null!;
        }

        // The header count, not the type's field count, decides how many fields are read.
        int inputCount = reader.ReadArrayHeader();
        var typedValue = new AgentDataEntry();
        // The postfix decrement tests the count before lowering it. With a header of 1, this block
        // reads Key and leaves the count at 0. The next test then fails, so Value keeps whatever
        // the constructor gave it.
        if (inputCount-- > 0)
        {
            // A nil string becomes string.Empty, so a field that is present is never left null.
            typedValue.Key = reader.ReadString() ?? string.Empty;
        }

        if (inputCount-- > 0)
        {
            typedValue.Value = reader.ReadString() ?? string.Empty;
        }

        return typedValue;
    }
}

public sealed class AgentDataEntryMessagePackFormatter : IMessagePackFormatter<AgentDataEntry>
{
    public void Serialize(ref MessagePackWriter writer, AgentDataEntry? value, MessagePackSerializerOptions options)
    {
        if (value is null)
        {
            writer.WriteNil();
            return;
        }

        // Map form: each value is preceded by the key MessagePackKeys.Get returns for that name
        // under these options, and the header count of 2 must match the pairs written.
        writer.WriteMapHeader(2);
        writer.Write(MessagePackKeys.Get(options, "Key"));
        writer.Write(value.Key);
        writer.Write(MessagePackKeys.Get(options, "Value"));
        writer.Write(value.Value);
    }

    public AgentDataEntry Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null!;
        }

        // DepthStep raises the reader's depth and enforces the options' maximum nesting depth. The
        // Depth-- before the return undoes it.
        options.Security.DepthStep(ref reader);
        int inputCount = reader.ReadMapHeader();
        var typedValue = new AgentDataEntry();
        // Keys may come in any order. If a key repeats, its later value overwrites the earlier
        // one.
        for (int index = 0; index < inputCount; index++)
        {
            switch (MessagePackKeys.Read(options, ref reader))
            {
                case "Key":
                    typedValue.Key = reader.ReadString() ?? string.Empty;
                    break;
                case "Value":
                    typedValue.Value = reader.ReadString() ?? string.Empty;
                    break;
                default:
                    // A value whose key is not recognised is skipped whole, so the next iteration
                    // starts at the next key.
                    reader.Skip();
                    break;
            }
        }

        reader.Depth--;
        return typedValue;
    }
}

public sealed class GallerySnapshotDtoSourceGeneratedMessagePackFormatter : IMessagePackFormatter<GallerySnapshotDto>
{
    public void Serialize(ref MessagePackWriter writer, GallerySnapshotDto? value, MessagePackSerializerOptions options)
    {
        if (value is null)
        {
            writer.WriteNil();
            return;
        }

        // The resolver is read once and reused for the list formatter lookup.
        var resolver = options.Resolver;
        writer.WriteArrayHeader(3);
        // The items are handed to the resolver's formatter, so a null Items list is encoded
        // however that formatter encodes null.
        resolver.GetFormatterWithVerify<IReadOnlyList<GalleryItemDto>>().Serialize(ref writer, value.Items, options);
        writer.Write(value.ShowFilter);
        writer.Write(value.IsPublishGallery);
    }

    public GallerySnapshotDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null!;
        }

        IFormatterResolver resolver = options.Resolver;
        int inputCount = reader.ReadArrayHeader();
        var typedValue = new GallerySnapshotDto();
        // Position 0 is the Items list and positions 1 and 2 are the two booleans, matching
        // Serialize's write order. A short array leaves the trailing fields at their constructor
        // values.
        if (inputCount-- > 0)
        {
            typedValue.Items = resolver.GetFormatterWithVerify<IReadOnlyList<GalleryItemDto>>().Deserialize(ref reader, options);
        }

        if (inputCount-- > 0)
        {
            typedValue.ShowFilter = reader.ReadBoolean();
        }

        if (inputCount-- > 0)
        {
            typedValue.IsPublishGallery = reader.ReadBoolean();
        }

        return typedValue;
    }
}

public sealed class GallerySnapshotDtoMessagePackFormatter : IMessagePackFormatter<GallerySnapshotDto>
{
    public void Serialize(ref MessagePackWriter writer, GallerySnapshotDto? value, MessagePackSerializerOptions options)
    {
        if (value is null)
        {
            writer.WriteNil();
            return;
        }

        var resolver = options.Resolver;
        writer.WriteMapHeader(3);
        writer.Write(MessagePackKeys.Get(options, "Items"));
        // The list formatter writes the whole Items value immediately after its key.
        resolver.GetFormatterWithVerify<IReadOnlyList<GalleryItemDto>>().Serialize(ref writer, value.Items, options);
        writer.Write(MessagePackKeys.Get(options, "ShowFilter"));
        writer.Write(value.ShowFilter);
        writer.Write(MessagePackKeys.Get(options, "IsPublishGallery"));
        writer.Write(value.IsPublishGallery);
    }

    public GallerySnapshotDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null!;
        }

        options.Security.DepthStep(ref reader);
        IFormatterResolver resolver = options.Resolver;
        int inputCount = reader.ReadMapHeader();
        var typedValue = new GallerySnapshotDto();
        for (int index = 0; index < inputCount; index++)
        {
            switch (MessagePackKeys.Read(options, ref reader))
            {
                case "Items":
                    // The list formatter consumes the entire Items value, which leaves the reader
                    // positioned at the next key.
                    typedValue.Items = resolver.GetFormatterWithVerify<IReadOnlyList<GalleryItemDto>>().Deserialize(ref reader, options);
                    break;
                case "ShowFilter":
                    typedValue.ShowFilter = reader.ReadBoolean();
                    break;
                case "IsPublishGallery":
                    typedValue.IsPublishGallery = reader.ReadBoolean();
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }

        // This balances the DepthStep at the start of the read.
        reader.Depth--;
        return typedValue;
    }
}
