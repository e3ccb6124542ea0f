/*
 * Identifies a quiz by the Guid of its result slide.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Player;

namespace Zaldaren.Design
{
    public interface IResultSlideIdentifier 
    {
        Guid ResultSlideGuid { get; }
    }
}
