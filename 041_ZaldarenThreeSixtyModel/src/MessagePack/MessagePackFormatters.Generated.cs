/*
 * Resolves MessagePack formatters by type, asking a helper once per type and caching the answer in
 * a static generic class.
 */
using global::MessagePack;
using global::MessagePack.Formatters;

namespace MessagePack {
    using MessagePack;

    internal partial class GeneratedMessagePackResolver : IFormatterResolver {
        GeneratedMessagePackResolver() { }

        public IMessagePackFormatter<T> GetFormatter<T>() {
            return FormatterCache<T>.Formatter;
        }

        public static readonly IFormatterResolver Instance = new GeneratedMessagePackResolver();

        static class FormatterCache<T> {
            internal static readonly IMessagePackFormatter<T> Formatter;

            static FormatterCache() {
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // When the helper returns null, Formatter stays null, so GetFormatter returns null
                // for that type.
                if (f != null) {
                    Formatter = (IMessagePackFormatter<T>)f;
                }
            }
        }
    }
}
