namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// A photographic character configuration.
    /// </summary>
    public interface IPhotographicCharacterConfiguration : ICharacterConfiguration
    {
        /// <summary>
        /// Gets the current pose ID.
        /// </summary>
        string PoseId { get; }
    }
}
