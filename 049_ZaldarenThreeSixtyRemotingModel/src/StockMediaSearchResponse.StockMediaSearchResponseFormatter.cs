using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using MessagePack;
using MessagePack.Formatters;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public sealed partial class StockMediaSearchResponse
    {
        /// <summary>
        /// Writes a response as a map keyed by property name. It is nested here so that it can use
        /// the private constructor and setters; absent keys keep their defaults and unknown keys are
        /// skipped.
        /// </summary>
        internal sealed class StockMediaSearchResponseFormatter : IMessagePackFormatter<StockMediaSearchResponse>
        {
            public void Serialize(ref MessagePackWriter writer, StockMediaSearchResponse value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                writer.WriteMapHeader(2);
                writer.Write(nameof(Results));
                options.Resolver.GetFormatterWithVerify<IEnumerable<IStockMedia>>().Serialize(ref writer, value.Results, options);
                writer.Write(nameof(MoreResultsAvailable));
                writer.Write(value.MoreResultsAvailable);
            }

            public StockMediaSearchResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                options.Security.DepthStep(ref reader);
                var result = new StockMediaSearchResponse();
                int length = reader.ReadMapHeader();
                for (int i = 0; i < length; i++)
                {
                    switch (reader.ReadString())
                    {
                        case nameof(Results):
                            result.Results = options.Resolver.GetFormatterWithVerify<IEnumerable<IStockMedia>>().Deserialize(ref reader, options);
                            break;
                        case nameof(MoreResultsAvailable):
                            result.MoreResultsAvailable = reader.ReadBoolean();
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }

                reader.Depth--;
                return result;
            }
        }
    }
}
