namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// The folder a backup is filed under; its serialized form names the backup.
    /// </summary>
    internal sealed class BackupFolder
    {
        public string ProjectId { get; set; }
    }
}
