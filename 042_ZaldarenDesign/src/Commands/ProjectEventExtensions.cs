using System.Runtime.CompilerServices;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    ///     Extension methods for <see cref="ProjectEvent" />.
    /// </summary>
    public static class ProjectEventExtensions
    {
        /// <summary>
        ///     Determines whether this event can potentially affect the availability of features (in Zaldaren Core/360).
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns><c>true</c> if this event can potentially affect the availability of features (in Zaldaren Core/360), <c>false</c> otherwise.</returns>
        public static bool CanAffectFeatureAvailability(this ProjectEvent source) => source.HasFlag(ProjectEvent.LicenseStateChanged);
    }
}
