/*
 * Supplies MessagePack formatters for exactly two types, CultureInfo and SignInResult, and returns
 * null for every other type so that an outer composite resolver can try the next one.
 * GetFormatter<T> reads a per-type static cache. The cache's static constructor runs once for each
 * T and asks the helper's dictionary for an exact type match. A CultureInfo is sent as a (name,
 * user-override) tuple, while SignInResult writes and reads itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Internal;
using MessagePack.Resolvers;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    /// <summary>
    /// Returns formatter for <see cref="CultureInfo" />, and <see cref="SignInResult" />.
    /// </summary>
    public sealed class CultureInfoResolver : IFormatterResolver // Standard resolver cannot serialize CultureInfo because it has a constructor with parameters.
    {
        /// <summary>
        /// Gets an instance of the <see cref="CultureInfoResolver" />.
        /// </summary>
        public static readonly IFormatterResolver Instance = new CultureInfoResolver();

        /// <summary>
        /// Private, so the shared Instance is the only resolver object.
        /// </summary>
        private CultureInfoResolver()
        {
        }

        /// <inheritdoc/>
        public IMessagePackFormatter<T>? GetFormatter<T>()
        {
            // No lock is needed here: the runtime runs FormatterCache<T>'s static constructor once
            // per T, before the field is first read.
            return FormatterCache<T>.Formatter;
        }

        private static class FormatterCache<T>
        {
            public static readonly IMessagePackFormatter<T>? Formatter;

            static FormatterCache()
            {
                // The cast succeeds because the map keys each formatter by the type it formats.
                // For example, T = CultureInfo yields CultureInfoFormatter and T = string yields
                // null. The lookup is by exact type, so a subclass of CultureInfo also gets null.
                Formatter = (IMessagePackFormatter<T>?)CultureInfoFormatterResolverHelper.GetFormatter(typeof(T));
            }
        }

        internal sealed class CultureInfoFormatter : IMessagePackFormatter<CultureInfo>
        {
            public void Serialize(ref MessagePackWriter writer, CultureInfo value, MessagePackSerializerOptions options)
            {
                // Writes the culture as a two-element tuple of Name and UseUserOverride, so fr-FR
                // with overrides on is sent as ("fr-FR", true).
                StandardResolver.Instance.GetFormatter<ValueTuple<string, bool>>().Serialize(ref writer, new ValueTuple<string, bool>(value.Name, value.UseUserOverride), options);
            }

            public CultureInfo Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                var (name, useUserOverride) = StandardResolver.Instance.GetFormatter<ValueTuple<string, bool>>().Deserialize(ref reader, options);
                // The tuple is read back in the order it was written, and the pair is handed to
                // CultureInfoFactory to obtain the culture instead of calling a constructor.
                return CultureInfoFactory.GetCultureInfo(name, useUserOverride);
            }
        }

        internal sealed class SignInResultFormatter : IMessagePackFormatter<SignInResult>
        {
            public void Serialize(ref MessagePackWriter writer, SignInResult value, MessagePackSerializerOptions options)
            {
                // Delegates to SignInResult's own Serialize, so that type alone decides its wire
                // layout; its static Deserialize must read the same layout back.
                value.Serialize(ref writer, options);
            }

            public SignInResult Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                return SignInResult.Deserialize(ref reader, options);
            }
        }

        private static class CultureInfoFormatterResolverHelper
        {
            private static readonly Dictionary<Type, object> formatterMap = new()
            {
                { typeof(CultureInfo), new CultureInfoFormatter() },
                { typeof(SignInResult), new SignInResultFormatter() },
            };

            internal static object? GetFormatter(Type t)
            {
                if (formatterMap.TryGetValue(t, out var formatter))
                {
                    return formatter;
                }

                return null;
            }
        }
    }
}
