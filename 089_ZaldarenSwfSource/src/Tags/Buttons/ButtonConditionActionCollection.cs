using System;
using System.Collections.Generic;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Buttons
{
    /// <summary>
    /// A collection of ButtonConditionActions objects.
    /// </summary>
    public sealed class ButtonConditionActionCollection : CollectionBase
    {
        /// <summary>
        /// Adds a ButtonConditionAction.
        /// </summary>
        /// <param name="r">The ButtonConditionAction.</param>
        /// <returns>The index position of the ButtonConditionAction.</returns>
        public int Add(ButtonConditionAction r)
        {
            // The order of addition is the order in which the conditions are kept.
            return List.Add(r);
        }

        /// <summary>
        /// Inserts a ButtonConditionAction.
        /// </summary>
        /// <param name="i">The position to insert it into.</param>
        /// <param name="r">The ButtonConditionAction.</param>
        public void Insert(int i, ButtonConditionAction r)
        {
            // Insert accepts i from zero up to Count.
            List.Insert(i, r);
        }

        /// <summary>
        /// Removes a ButtonConditionAction.
        /// </summary>
        /// <param name="r">The ButtonConditionAction.</param>
        public void Remove(ButtonConditionAction r)
        {
            // Removing an entry that is absent does nothing.
            List.Remove(r);
        }

        /// <summary>
        /// Gets the index of a ButtonConditionAction.
        /// </summary>
        /// <param name="r">The ButtonConditionAction to get the index of.</param>
        /// <returns>The index position of a ButtonConditionAction.</returns>
        public int IndexOf(ButtonConditionAction r)
        {
            // Returns minus one when absent; equality is by reference.
            return List.IndexOf(r);
        }

        /// <summary>
        /// A ButtonConditionAction within this collection.
        /// </summary>
        public ButtonConditionAction this[int i]
        {
            // The cast is safe only because the typed members are the only way items get stored.
            get { return (ButtonConditionAction)List[i]; }
            set { List[i] = value; }
        }
    }
}
