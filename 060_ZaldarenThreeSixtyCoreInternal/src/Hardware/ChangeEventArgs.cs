/*
 * Describes a change to an element under a name, with a second constructor that also records a
 * collection item and the CollectionChangeAction applied to it; each instance gets its own empty
 * Stack.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Zaldaren.ThreeSixty.Core.Internal.Hardware
{
    internal sealed class ChangeEventArgs : EventArgs
    {
        public string Name { get; set; }

        public object Element { get; set; }

        public object CollectionItem { get; set; }

        public CollectionChangeAction CollectionAction { get; set; }

        /// <summary>
        /// Getter-only, so the Stack itself can't be replaced.
        /// </summary>
        public Stack BubbleStack { get; } = new Stack();

        public ChangeEventArgs(string name, object element)
        {
            Name = name;
            Element = element;
        }

        public ChangeEventArgs(string name, object element, object item, CollectionChangeAction action)
        {
            Name = name;
            Element = element;
            CollectionItem = item;
            CollectionAction = action;
        }
    }
}
