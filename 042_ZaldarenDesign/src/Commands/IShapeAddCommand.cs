/*
 * Command that adds shapes and returns the added shapes as a list.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Commands
{
    public interface IShapeAddCommand
    {
        IList<IShape> Add();
    }
}
