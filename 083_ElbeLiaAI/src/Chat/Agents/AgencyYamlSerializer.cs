using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// Reads and writes agents and agencies as YAML. Keys are the property names as they stand; unknown
/// keys are ignored, so files written by another version still load.
/// </summary>
internal static class AgencyYamlSerializer
{
    private static IDeserializer CreateDeserializer() =>
        new DeserializerBuilder()
            .WithNamingConvention(NullNamingConvention.Instance)
            .IgnoreUnmatchedProperties()
            .Build();

    public static Agent? DeserializeAgent(string yaml) =>
        string.IsNullOrWhiteSpace(yaml) ? null : CreateDeserializer().Deserialize<Agent>(yaml);

    public static Agency? DeserializeAgency(string yaml) =>
        string.IsNullOrWhiteSpace(yaml) ? null : CreateDeserializer().Deserialize<Agency>(yaml);

    public static string SerializeAgency(Agency agency) =>
        new SerializerBuilder()
            .WithNamingConvention(NullNamingConvention.Instance)
            .ConfigureDefaultValuesHandling(DefaultValuesHandling.OmitNull)
            .Build()
            .Serialize(agency);
}
