/*
 * Holds the result of creating a Cloud project. The failure kinds are shared instances that carry
 * no project id or path, and only Created carries both. Because the constructor is private, each
 * kind is always paired with its data this way.
 */
namespace ElbeLia.CloudManager
{
    internal sealed record CloudProjectCreateOutcome
    {
        public static CloudProjectCreateOutcome Offline { get; } =
            new(CloudProjectCreateOutcomeKind.Offline);
        public static CloudProjectCreateOutcome AccountChanged { get; } =
            new(CloudProjectCreateOutcomeKind.AccountChanged);
        public static CloudProjectCreateOutcome NotSignedIn { get; } =
            new(CloudProjectCreateOutcomeKind.NotSignedIn);
        public static CloudProjectCreateOutcome Failed { get; } =
            new(CloudProjectCreateOutcomeKind.Failed);

        public CloudProjectCreateOutcomeKind Kind { get; }
        public string ProjectId { get; }
        public string FilePath { get; }

        private CloudProjectCreateOutcome(
            CloudProjectCreateOutcomeKind kind,
            string projectId = null,
            string filePath = null)
        {
            Kind = kind;
            ProjectId = projectId;
            FilePath = filePath;
        }

        /// <summary>
        /// Each call makes a new instance; as a record, two Created outcomes with equal kind, id
        /// and path compare equal.
        /// </summary>
        public static CloudProjectCreateOutcome Created(
            string projectId,
            string filePath) => new(
                CloudProjectCreateOutcomeKind.Created,
                projectId,
                filePath);
    }
}
