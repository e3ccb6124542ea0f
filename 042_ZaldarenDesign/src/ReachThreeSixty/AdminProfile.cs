/*
 * Holds one administrator profile as read from JSON, with snake_case keys mapped onto the name and
 * id properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaldaren.Design.ReachThreeSixty;

[System.Serializable]
public record AdminProfile
{
    [JsonProperty("user_id")]
    public string UserId { get; set; }
    [JsonProperty("first_name")]
    public string FirstName { get; set; }
    [JsonProperty("last_name")]
    public string LastName { get; set; }

    /// <summary>
    /// Starts as an empty dictionary, so a profile without avatars never has a null map.
    /// </summary>
    public Dictionary<string, string> Avatars { get; set; } = [];
}
