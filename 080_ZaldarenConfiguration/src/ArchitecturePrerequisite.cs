using System.Runtime.InteropServices;

namespace Zaldaren.Configuration
{
    /// <summary>
    /// Represents a prerequisite for running a feature, related to architecture.
    /// </summary>
    internal sealed class ArchitecturePrerequisite : IFeaturePrerequisite<Static>
    {
        private readonly Architecture architecture;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchitecturePrerequisite"/> class.
        /// </summary>
        /// <param name="architecture">The architecture.</param>
        public ArchitecturePrerequisite(Architecture architecture)
        {
            this.architecture = architecture;
        }

        public bool IsMet(IFeaturePrerequisiteCriteria criteria)
        {
            // Only the architecture passed to the constructor is checked; the criteria argument is
            // ignored, so the result is fixed for the lifetime of the instance.
            return (architecture == Architecture.X64);
        }

        public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria)
        {
            // ToLower turns the bool into "true" or "false", e.g. "Architecture 'X64' enabled
            // (true)".
            return $"Architecture '{architecture}' enabled ({IsMet(criteria).ToString().ToLower()})";
        }
    }
}
