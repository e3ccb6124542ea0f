/*
 * Defines an editor that is shown inside given bounds and receives a callback for when it hides.
 */
using System;
using System.Drawing;

namespace Zaldaren.Triggers.Internal.View
{
    internal interface ITriggerEditor
    {
        void Show(Rectangle bounds, Action hideCallback);
    }
}
