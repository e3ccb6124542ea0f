using System;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// The menu of a product's row; it is disposed with the row.
    /// </summary>
    public interface IProductMenuItems : IMenuItems, IDisposable
    {
    }
}
