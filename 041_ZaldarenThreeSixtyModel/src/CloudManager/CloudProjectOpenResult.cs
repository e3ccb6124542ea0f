namespace Zaldaren.ThreeSixty.Model.CloudManager
{
    // The result of opening a cloud project. It is passed between processes in
    // MessagePack form, so it holds plain data only.

    [MessagePack.MessagePackObjectAttribute(true)]
    public sealed class CloudProjectOpenResult
    {
        /// <summary>
        /// An unset Outcome is 0, which IsOpening counts as opening.
        /// </summary>
        public CloudProjectOpenOutcome Outcome { get; set; }

        /// <summary>
        /// May be null, so check it before opening the file.
        /// </summary>
        public string? FilePath { get; set; }

        /// The paths of the local project copies that were kept aside.
        public System.Collections.Generic.List<string> PreservedCopyPaths { get; set; } = new();

        public string? UserId { get; set; }

        /// Whether the cloud holds a copy of this project newer than this
        /// machine's.
        public bool IsCloudVersionNewer { get; set; }
    }
}
