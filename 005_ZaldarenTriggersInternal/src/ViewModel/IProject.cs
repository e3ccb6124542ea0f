/*
 * Exposes a project's scenes and looks up a slide by its Guid.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IProject
    {
        IEnumerable<IScene> Scenes { get; }

        ISlide FindSlideFromGuid(Guid guid);
    }
}
