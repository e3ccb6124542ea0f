/*
 * Holds one page of administrator profiles, with paging counts alongside the results.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.ReachThreeSixty;

[System.Serializable]
public record AdminProfiles
{
    public int Total { get; set; }
    public int Limit { get; set; }
    public int Offset { get; set; }
    public List<AdminProfile> Results { get; set; } = [];
}
