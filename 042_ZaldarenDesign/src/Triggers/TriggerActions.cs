/*
 * Builds one TriggerAction for each Action value once, in the static constructor, and serves
 * lookups by the action's integer value.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers
{
    public static class TriggerActions
    {
        public static List<TriggerAction> Items { get; }

        static TriggerActions()
        {
            var actions = Enum.GetValues(typeof(Action));

            Items = new List<TriggerAction>(actions.Length);

            foreach (Action action in actions)
            {
                // Inserting at the enum value keeps each list position equal to (int)action, which
                // FindByAction relies on; this holds when the values run from zero without gaps.
                Items.Insert((int)action, new TriggerAction(action));
            }
        }

        public static TriggerAction FindByAction(Action action)
        {
            if ((int)action >= Items.Count)
            {
                return null;
            }

            return Items[(int)action];
        }

        public static string InlineString(Action action)
        {
            var item = FindByAction(action);

            if (item == null)
            {
                // Falls back to the enum name when the list has no entry for the action.
                return action.ToString();
            }

            return item.InlineString;
        }
    }
}
