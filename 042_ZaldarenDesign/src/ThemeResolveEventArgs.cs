using System;

namespace Zaldaren.Design
{
    /// <summary>
    /// The event data of <see cref="ThemeResolveEventHandler"/>.
    /// </summary>
    public class ThemeResolveEventArgs : EventArgs
    {
    }
}
