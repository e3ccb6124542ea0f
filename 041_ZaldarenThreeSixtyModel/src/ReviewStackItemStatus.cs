/*
 * Pairs a review status value with a text form of it.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewStackItemStatus
{
    public string Status { get; set; }

    public string StatusText { get; set; }
}
