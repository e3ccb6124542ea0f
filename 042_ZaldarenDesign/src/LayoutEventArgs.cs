/*
 * Event data that carries the single layout an event refers to.
 */
using System;
namespace Zaldaren.Design
{
    public sealed class LayoutEventArgs : EventArgs
    {
        public ILayout Layout { get; }

        public LayoutEventArgs(ILayout layout)
        {
            Layout = layout;
        }
    }
}
