using System;
using System.Globalization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using MessagePack;
using MessagePack.Formatters;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Who a JSON-RPC client is: the product and version it runs, the API version it speaks, its
    /// culture and its process. Equal values stand for the same client, so the service keys its
    /// per-client helpers on it.
    /// </summary>
    public sealed record ClientInfo(Product Product, Version ProductVersion, Version ApiVersion, CultureInfo CultureInfo, int ProcessId) : IClientInfo
    {
        /// <summary>
        /// Writes the five values as an array in declaration order; the members go through the
        /// options' resolver, which carries the culture formatter.
        /// </summary>
        internal sealed class ClientInfoFormatter : IMessagePackFormatter<ClientInfo>
        {
            public void Serialize(ref MessagePackWriter writer, ClientInfo value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                writer.WriteArrayHeader(5);
                resolver.GetFormatterWithVerify<Product>().Serialize(ref writer, value.Product, options);
                resolver.GetFormatterWithVerify<Version>().Serialize(ref writer, value.ProductVersion, options);
                resolver.GetFormatterWithVerify<Version>().Serialize(ref writer, value.ApiVersion, options);
                resolver.GetFormatterWithVerify<CultureInfo>().Serialize(ref writer, value.CultureInfo, options);
                writer.Write(value.ProcessId);
            }

            public ClientInfo Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                IFormatterResolver resolver = options.Resolver;
                reader.ReadArrayHeader();
                Product product = resolver.GetFormatterWithVerify<Product>().Deserialize(ref reader, options);
                Version productVersion = resolver.GetFormatterWithVerify<Version>().Deserialize(ref reader, options);
                Version apiVersion = resolver.GetFormatterWithVerify<Version>().Deserialize(ref reader, options);
                CultureInfo cultureInfo = resolver.GetFormatterWithVerify<CultureInfo>().Deserialize(ref reader, options);
                int processId = reader.ReadInt32();
                return new ClientInfo(product, productVersion, apiVersion, cultureInfo, processId);
            }
        }
    }
}
