namespace Zaldaren.ThreeSixty.Model.CloudManager
{
    /// <summary>
    /// Identifies a staged cloud project, carried from the operation that
    /// staged it to the open.
    /// </summary>
    [MessagePack.MessagePackObjectAttribute(true)]
    public sealed class CloudProjectStageTicket
    {
        /// null until the project has been staged.
        public System.Guid? StageId { get; set; }
    }
}
