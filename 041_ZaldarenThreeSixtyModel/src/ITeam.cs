using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Used to get and manipulate team content (players, users, characters, templates, etc)
/// </summary>
public interface ITeam
{
    /// <summary>
    /// Performs an API call to retrieve users for a subscription based on supplied parameters
    /// </summary>
    /// <param name="parameters">Name value collection of parameters to include in the query string. Supports the following: page=integer.</param>
    /// <returns>A JSON encoded result list of Team User records</returns>
    Task<string> GetUsersAsync(IDictionary<string, string> parameters);
}
