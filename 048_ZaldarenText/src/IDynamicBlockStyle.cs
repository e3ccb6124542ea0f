/*
 * Block style that can change, raising Changed, and is disposable.
 */
using System;

namespace Zaldaren.Text {
    public interface IDynamicBlockStyle : IBlockStyle, IDisposable {
        event EventHandler Changed;
    }
}
