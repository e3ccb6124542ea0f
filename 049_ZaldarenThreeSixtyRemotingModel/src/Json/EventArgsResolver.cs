/*
 * Supplies a MessagePack formatter for any closed EventArgs<T> and returns null for all other
 * types. For each T, a static cache asks the helper once. The helper maps the open EventArgs<>
 * definition to the open EventArgsFormatter<> and closes it over the same type argument by
 * reflection. The formatter writes only the wrapped value, so on the wire an EventArgs<T> looks
 * the same as a bare T.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    /// <summary>
    /// Returns formatter for <see cref="EventArgs{T}" />.
    /// </summary>
    public sealed class EventArgsResolver : IFormatterResolver
    {
        /// <summary>
        /// Gets an instance of the <see cref="EventArgsResolver" />.
        /// </summary>
        public static readonly IFormatterResolver Instance = new EventArgsResolver();

        private EventArgsResolver()
        {
        }

        /// <inheritdoc/>
        public IMessagePackFormatter<T>? GetFormatter<T>()
        {
            // The first call for a given T pays the reflection cost; later calls only read the
            // cached field.
            return FormatterCache<T>.Formatter;
        }

        private static class FormatterCache<T>
        {
            public static readonly IMessagePackFormatter<T>? Formatter;

            static FormatterCache()
            {
                Formatter = (IMessagePackFormatter<T>?)EventArgsFormatterHelper.GetFormatter(typeof(T));
            }
        }

        internal class EventArgsFormatter<T> : IMessagePackFormatter<EventArgs<T>>
        {
            public void Serialize(ref MessagePackWriter writer, EventArgs<T> value, MessagePackSerializerOptions options)
            {
                // Only value.Value is written, through StandardResolver rather than the resolver
                // in options, so T must be a type that StandardResolver can format.
                StandardResolver.Instance.GetFormatter<T>()!.Serialize(ref writer, value.Value, options);
            }

            public EventArgs<T> Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // Reads a bare T and wraps it again with EventArgs.Create, mirroring Serialize.
                return EventArgs.Create(StandardResolver.Instance.GetFormatter<T>()!.Deserialize(ref reader, options));
            }
        }

        private static class EventArgsFormatterHelper
        {
            private static readonly Dictionary<Type, Type> formatterMap = new()
            {
                [typeof(EventArgs<>)] = typeof(EventArgsFormatter<>),
            };

            internal static object? GetFormatter(Type t)
            {
                var typeInfo = System.Reflection.IntrospectionExtensions.GetTypeInfo(t);
                // Non-generic types such as string fall through to null. So do generic types that
                // are not in the map, such as List<int>.
                if (typeInfo.IsGenericType)
                {
                    var genericType = typeInfo.GetGenericTypeDefinition();
                    if (formatterMap.TryGetValue(genericType, out var formatterType))
                    {
                        // For EventArgs<int>, GenericTypeArguments is [int], which gives an
                        // EventArgsFormatter<int>.
                        return CreateInstance(formatterType, typeInfo.GenericTypeArguments);
                    }
                }

                return null;
            }

            private static object? CreateInstance(Type genericType, Type[] genericTypeArguments, params object?[] arguments)
            {
                // No arguments are passed, so the formatter's parameterless constructor is used.
                return Activator.CreateInstance(genericType.MakeGenericType(genericTypeArguments), arguments);
            }
        }
    }
}
