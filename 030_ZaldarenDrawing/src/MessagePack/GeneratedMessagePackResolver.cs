/*
 * A MessagePack formatter resolver for this library's single custom type, BitmapPrimitive, which
 * it maps to BitmapPrimitiveFormatter. For any other type it gives null. Each type's formatter is
 * looked up once and then kept in a generic static cache.
 */
namespace MessagePack
{
    using System;
    using MessagePack;
    using MessagePack.Formatters;

    internal class DrawingGeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        public static readonly global::MessagePack.IFormatterResolver Instance = new DrawingGeneratedMessagePackResolver();

        private DrawingGeneratedMessagePackResolver()
        {
        }

        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            // FormatterCache<T> has its own static field for each T, so the lookup runs only once
            // per type.
            return FormatterCache<T>.Formatter;
        }

        private static class FormatterCache<T>
        {
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // When the helper returns null, Formatter stays null for that T.
                if (f != null)
                {
                    FormatterCache<T>.Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }

        private static class GeneratedMessagePackResolverGetFormatterHelper
        {
            private static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

            static GeneratedMessagePackResolverGetFormatterHelper()
            {
                // Maps each supported type to a small integer key that the switch below turns into
                // a formatter.
                lookup = new global::System.Collections.Generic.Dictionary<Type, int>(1)
                {
                    { typeof(global::Zaldaren.Drawing.Imaging.BitmapPrimitive), 0 }
                };
            }

            internal static object GetFormatter(Type t)
            {
                int key;
                if (!lookup.TryGetValue(t, out key))
                {
                    return null;
                }

                switch (key)
                {
                    // Only one formatter instance is created for each T, because the cache keeps
                    // the first result.
                    case 0: return new global::Zaldaren.Drawing.Imaging.BitmapPrimitiveResolver.BitmapPrimitiveFormatter();
                    default: return null;
                }
            }
        }
    }
}
