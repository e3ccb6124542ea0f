/*
 * Picks a deserializer from the streaming context: legacy theme files, then other file contexts,
 * and anything else, including no context, is treated as copy/paste.
 */
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

public static class DeserializableFactory
{
    public static IDeserializable Create(StreamingContext context)
    {
        // Checked before FileContext, so a legacy theme context is never routed to
        // FileOpenDeserializable.
        if (context.Context is LegacyThemeFileContext)
        {
            return new LegacyThemeDeserializable();
        }

        if (context.Context is FileContext fileContext)
        {
            return new FileOpenDeserializable(fileContext);
        }

        return new CopyPasteStreamingDeserializable();
    }
}
