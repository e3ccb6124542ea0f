/*
 * Holds a save status for a cloud project, plus a nullable project ID and file path, serialized by
 * property name.
 */
namespace Zaldaren.ThreeSixty.Model.CloudManager
{
    [MessagePack.MessagePackObjectAttribute(true)]
    public sealed record CloudProjectCreateResult
    {
        public CloudProjectSaveStatus Status { get; init; }

        public string? ProjectId { get; init; }

        public string? FilePath { get; init; }
    }
}
