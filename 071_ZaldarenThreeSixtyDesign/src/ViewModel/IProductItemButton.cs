using System;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// The action button of a product's row (install, update, open ...); it is disposed with the row.
    /// </summary>
    public interface IProductItemButton : IButton, IDisposable
    {
    }
}
