/*
 * Carries one appearance property change: the property, its old and new values, and whether the
 * change comes from a restore.
 */
using System;
using System.Collections.Immutable;

namespace Zaldaren.Design
{
    public sealed class AppearanceChangeEventArgs : EventArgs
    {
        public AppearanceProp Prop { get; }
        public object OldValue { get; }
        public object NewValue { get; }
        public bool Restore { get; }

        /// <summary>
        /// The restore flag defaults to false, so ordinary edits can omit it.
        /// </summary>
        public AppearanceChangeEventArgs(AppearanceProp prop, object oldValue, object newValue, bool restore = false)
        {
            this.Prop = prop;
            this.OldValue = oldValue;
            this.NewValue = newValue;
            this.Restore = restore;
        }
    }
}
