/*
 * Describes a scene by Guid and display name, along with the slides it contains.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IScene
    {
        string DisplayName { get; }

        Guid Guid { get; }

        IEnumerable<ISlide> Slides { get; }
    }
}
