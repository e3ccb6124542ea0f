using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// Maps an element to the key used for lookups or ordering.
    /// </summary>
    public delegate TKey KeySelector<in TSource, out TKey> (TSource arg);

    /// <summary>
    /// Compares a <see cref="TElement"/> object and <see cref="TValue"/> object of diffrent types.
    /// </summary>
    /// <typeparam name="TElement">The type of the element to compare.</typeparam>
    /// <typeparam name="TValue">The type of the object it's being compared to.</typeparam>
    /// <param name="element">The first type of the object to compare.</param>
    /// <param name="value">The second type to compare to.</param>
    public delegate int AsymmetricalComparison<in TElement, in TValue>(TElement element, TValue value);

    /// <summary>
    /// Returns true when the two values count as equal.
    /// </summary>
    public delegate bool EqualityComparison<in T>(T value1, T value2);

    /// <summary>
    /// Set contract; some comments here call it a graph and its members nodes.
    /// </summary>
    public interface ISet<T> : IEnumerable<T>
    {
        #region Basic Accessors

        /// <summary>
        /// Gets an empty graph.
        /// </summary>
        ISet<T> Empty { get; }

        /// <summary>
        /// True when the set has no members.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Gets the equality comparer used to equal nodes in this graph.
        /// </summary>
        IEqualityComparer<T> Comparer { get; }

        #endregion

        #region Basic Queries

        /// <summary>
        /// Runs the action once for each member.
        /// </summary>
        void ForEach(Action<T> action);

        /// <summary>
        /// Returns the total number of members.
        /// </summary>
        int Count();

        /// <summary>
        /// Returns the number of items in the member list.
        /// </summary>
        /// <returns>The total number of items in the member list.</returns>
        int Count(Predicate<T> predicate);

        /// <summary>
        /// Gets the first node in the graph that matches the <paramref name="predicate"/>.
        /// </summary>
        T Find(Predicate<T> predicate);

        /// <summary>
        /// Returns the members that match, as a new set.
        /// </summary>
        ISet<T> FindAll(Predicate<T> predicate);

        #endregion

        #region Add and Remove

        #region Add and AddRange

        /// <summary>
        /// Adds one member; whether duplicates are kept depends on Comparer.
        /// </summary>
        void Add(T item);

        /// <summary>
        /// Adds every member from the list.
        /// </summary>
        void AddRange(List<T> items);

        /// <summary>
        /// Adds every member from the other set.
        /// </summary>
        void AddRange(ISet<T> set);

        #endregion

        #region Remove

        /// <summary>
        /// Removes all members.
        /// </summary>
        void Clear();

        #endregion

        #endregion

        #region Contains

        /// <summary>
        /// Equality is decided by Comparer.
        /// </summary>
        bool Contains(T item);

        /// <summary>
        /// True only when every listed item is a member.
        /// </summary>
        bool ContainsRange(List<T> items);

        /// <summary>
        /// True only when every member of the other set is also a member here.
        /// </summary>
        bool ContainsRange(ISet<T> set);

        #endregion

        #region Match

        /// <summary>
        /// Compares the set against the given items as a whole.
        /// </summary>
        bool MatchesRange(List<T> items);

        /// <summary>
        /// Compares the set against another set as a whole.
        /// </summary>
        bool MatchesRange(ISet<T> set);

        #endregion

        #region Remove

        /// <summary>
        /// Removes one member.
        /// </summary>
        void Remove(T item);

        /// <summary>
        /// Removes every member that matches the predicate.
        /// </summary>
        void Remove(Predicate<T> predicate);

        #endregion

        #region Retain

        /// <summary>
        /// Keeps only the members that match the predicate, the opposite of Remove(predicate).
        /// </summary>
        void Retain(Predicate<T> predicate);

        #endregion
    }

    /// <summary>
    /// Represents an ordered list that supports serialization, multicast notification, undo and redo, versioning, diagnostics and trace information generation.
    /// </summary>
    public interface IThreadSafeList : IList, IDisposable
    {
        /// <summary>
        /// Moves the item at the source index to a new destination index.
        /// </summary>
        /// <param name="newIndex">The new zero based index to the move the object in the list.</param>
        /// <param name="value">The item being moved.</param>
        void Move(int newIndex, object value);

        /// <summary>
        /// Defers notification and change tracking events until the next <see cref="EndUpdate"/> is called.  Calls can be nested, each call to <see cref="EndUpdate"/> decrements the count until all batched operations are complete.
        /// </summary>
        void BeginUpdate();
        /// <summary>
        /// Each call must be matched with an earlier BeginUpdate; deferred notifications are
        /// released only when the outermost EndUpdate runs.
        /// </summary>
        void EndUpdate();

        /// <summary>
        /// Tells the list that the Guid of one of its items changed.
        /// </summary>
        void UpdateGuid(Guid oldGuid, Guid newGuid, object item);
    }
}
