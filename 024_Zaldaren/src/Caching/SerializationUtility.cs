using System.Collections.Generic;
using MessagePack;
using MessagePack.Resolvers;

namespace Zaldaren.Caching;

/// <summary>
/// The MessagePack options cached items are written and read with: the standard resolvers, after
/// the custom ones a part registers for its own types (each registered once).
/// </summary>
public static class SerializationUtility
{
    private static readonly object Gate = new object();
    private static readonly List<IFormatterResolver> CustomResolvers = new List<IFormatterResolver>();
    private static MessagePackSerializerOptions options = MessagePackSerializerOptions.Standard;

    public static MessagePackSerializerOptions Options
    {
        get
        {
            lock (Gate)
            {
                return options;
            }
        }
    }

    public static void AddCustomResolver(IFormatterResolver resolver)
    {
        lock (Gate)
        {
            if (resolver == null || CustomResolvers.Contains(resolver))
            {
                return;
            }

            CustomResolvers.Add(resolver);
            var resolvers = new List<IFormatterResolver>(CustomResolvers) { StandardResolver.Instance };
            options = MessagePackSerializerOptions.Standard.WithResolver(CompositeResolver.Create(resolvers.ToArray()));
        }
    }
}
