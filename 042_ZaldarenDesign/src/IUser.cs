using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.Design;

/// <summary>
/// Interface for a user of the 360 and Zaldaren world
/// </summary>
public interface IUser : IProfileMeta, IDisposable
{
    /// <summary>
    /// Raw image bytes for the user's picture; UserInitials gives a text alternative.
    /// </summary>
    byte[] Avatar { get; set; }
    string UserInitials { get; }

    Task UpdateUserAsync();
}
