using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    /// <summary>
    /// A switch over any value (tuples included), written as a chain: Case(value, action) runs the
    /// action when the value equals the one switched on; a Case without an action falls through to
    /// the next Case that has one, as stacked case labels do; Default runs when no Case matched. Only
    /// the first matching action runs.
    /// </summary>
    internal sealed class Switch<T>
    {
        private readonly T value;
        private bool matched;
        private bool done;

        private Switch(T value)
        {
            this.value = value;
        }

        public static void On(T value, Action<Switch<T>> cases)
        {
            cases(new Switch<T>(value));
        }

        public Switch<T> Case(T caseValue)
        {
            matched |= !done && EqualityComparer<T>.Default.Equals(value, caseValue);
            return this;
        }

        public Switch<T> Case(T caseValue, Action action)
        {
            Case(caseValue);
            if (matched && !done)
            {
                done = true;
                action();
            }

            return this;
        }

        public void Default(Action action)
        {
            if (!done)
            {
                done = true;
                action();
            }
        }
    }
}
