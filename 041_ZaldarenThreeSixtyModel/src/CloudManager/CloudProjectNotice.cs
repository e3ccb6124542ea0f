namespace Zaldaren.ThreeSixty.Model.CloudManager
{
    /// <summary>
    /// A notice about a cloud project, such as a finished save.
    /// </summary>
    [MessagePack.MessagePackObjectAttribute(true)]
    public sealed record CloudProjectNotice
    {
        public System.Guid Id { get; init; }

        public CloudProjectNoticeKind Kind { get; init; }

        public string ProjectId { get; init; }

        public string? Title { get; init; }

        public string? OwnerUserId { get; init; }

        /// <summary>
        /// May be null, so check HasValue before reading Value.
        /// </summary>
        public System.Guid? PendingSaveId { get; init; }

        public bool IsKeptUntilAcknowledged { get; init; }

        /// <summary>
        /// DateTimeOffset keeps the sender's offset, so order notices by instant.
        /// </summary>
        public System.DateTimeOffset RaisedAt { get; init; }
    }
}
