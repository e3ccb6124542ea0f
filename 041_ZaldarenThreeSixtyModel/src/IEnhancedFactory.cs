using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Asynchronous helpers for localization and download state.
    /// </summary>
    public interface IEnhancedFactory
    {
        /// <summary>
        /// Gets strings localized for User's Language. 
        /// </summary>
        /// <param name="localizedStrings">String keys to be localized.</param>
        /// <returns>Localized strings.</returns>
        Task<Dictionary<string, string>> GetLocalizationsAsync(string[] localizedStrings);

        /// <summary>
        /// Get the latest download information for a package meta
        /// from the respective package's library
        /// </summary>
        /// <param name="packageMetaId">Package Id</param>
        Task<DownloadState> GetDownloadStateAsync(string packageMetaId);
    }
}
